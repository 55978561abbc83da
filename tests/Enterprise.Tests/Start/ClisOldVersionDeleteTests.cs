using System.Collections.Generic;
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using Unity;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services;
using VELRATOR.ServicesModuleProject;
using VELRATOR.ServicesModuleProject.Interfaces;
using Xunit;

namespace Enterprise.Tests.Start
{
    /// <summary>
    /// The old Clis version's group delete: the confirmation it asks the shell for.
    /// </summary>
    public class ClisOldVersionDeleteTests
    {
        public ClisOldVersionDeleteTests() => WpfOnMono.Install();

        [Fact]
        public void DeleteTests_AsksTheShellsConfirmationAndDecliningFinishes()
        {
            var events = new EventAggregator();
            var container = new UnityContainer();
            container.RegisterInstance<IEventAggregator>(events);
            var selection = new TestMultiSelectionService(container);
            var test = new Test { Id = 1, TestId = "T1|1" };
            selection.SelectedTests.Add(test);
            var scaffolding = new SharedScaffoldingService(new StopwatchService(), new Log4NetService(), new ErrorHandlerService(new Log4NetService()), new SharedReportingService(new Log4NetService()));
            var delete = new DeleteDialogGenericTestService(events, selection, null, scaffolding) { Title = "Delete Tests" };
            bool finished = false;
            delete.FinishCallback = () => finished = true;
            IConfirmation asked = null;
            // As ClisMainModule.HandleShowConfirmationPopup reads the payload.
            events.GetEvent<ShowConfirmationPopup>().Subscribe(c =>
            {
                dynamic popupArgs = c;
                System.Action<IConfirmation> callback = popupArgs.PopupCallback;
                if (popupArgs.FinishCallback != null)
                    callback = popupArgs.FinishCallback;
                asked = popupArgs.Confirmation;
                callback(asked);
            });

            delete.DeleteList();

            Assert.Equal("Delete Tests", asked.Title);
            Assert.True(finished);
        }
    }
}
