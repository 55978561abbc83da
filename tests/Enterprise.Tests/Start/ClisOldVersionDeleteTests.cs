/*
 * Tests two parts of the old Clis version's delete. The first builds ClisMainModule around a
 * one-region fake of Prism's region manager and subscribes the module's private confirmation
 * handler by reflection. It then checks that the request from DeleteDialogGenericTestService
 * reaches the header's popup with its title, and that answering it runs the finish callback. The
 * second fills the animal, sample and test models with separate instances that share keys. It then
 * checks that RefreshModelsOnAnimalDelete empties all three lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using Prism.Regions;
using Unity;
using VELRATOR.GraphicsModuleProject.Wpf;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Views;
using VELRATOR.PrismModuleProject.Configs;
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

        /// <summary>
        /// The shell's regions as far as the handler reads them: the header region (Prism's own,
        /// which the shell's header host makes), holding the header view.
        /// </summary>
        private sealed class HeaderRegion : IRegionManager, IRegionCollection
        {
            /// <summary>
            /// Prism's own Region class is made by name, through reflection on Prism's assembly,
            /// and given the header region's name.
            /// </summary>
            private readonly IRegion header = (IRegion)Activator.CreateInstance(typeof(IRegion).Assembly.GetType("Prism.Regions.Region"), RegionNames.HeaderRegion, false);

            public HeaderRegion(object view) => header.Add(view);

            public IRegionCollection Regions => this;

            /// <summary>
            /// Only the header's name is known here; any other name throws KeyNotFoundException.
            /// </summary>
            public IRegion this[string regionName] => regionName == header.Name ? header : throw new KeyNotFoundException(regionName);

            public bool ContainsRegionWithName(string regionName) => regionName == header.Name;

            /// <summary>
            /// Registering views is outside this fake and throws.
            /// </summary>
            public IRegionManager RegisterViewWithRegion(string regionName, Type viewType) => throw new NotSupportedException();

            public IRegionManager RegisterViewWithRegion(string regionName, Func<object> getContentDelegate) => throw new NotSupportedException();

            /// <summary>
            /// Enumeration yields only the header region.
            /// </summary>
            public IEnumerator<IRegion> GetEnumerator() => new List<IRegion> { header }.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }

        /// <summary>
        /// The shell's handler (ClisMainModule) hands the delete's payload to the header's
        /// confirmation popup; the header view and its popup are made without their XAML.
        /// </summary>
        [Fact]
        public void DeleteTests_AsksTheShellsConfirmationAndDecliningFinishes()
        {
            var events = new EventAggregator();
            var container = new UnityContainer();
            // The module and the delete service share this aggregator, so the event the service
            // publishes reaches the handler subscribed below.
            container.RegisterInstance<IEventAggregator>(events);
            var scaffolding = new SharedScaffoldingService(new StopwatchService(), new Log4NetService(), new ErrorHandlerService(new Log4NetService()), new SharedReportingService(new Log4NetService()));
            container.RegisterInstance<ISharedScaffoldingService>(scaffolding);
            var popupModel = new ConfirmationPopupViewModel();
            // Made without running its constructor, so no XAML is loaded. Only its DataContext is
            // set, to the view model whose request the test watches.
            var popup = (ConfirmationPopup)FormatterServices.GetUninitializedObject(typeof(ConfirmationPopup));
            popup.DataContext = popupModel;
            var header = FormatterServices.GetUninitializedObject(typeof(AppHeaderView));
            // The header's constructor never ran, so its private popup field is filled by hand.
            typeof(AppHeaderView).GetField("confirmationPopup", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(header, popup);
            container.RegisterInstance<IRegionManager>(new HeaderRegion(header));
            var module = new ClisMainModule(container);
            // The private handler is subscribed directly, so the test relies on that handler and
            // not on how the module subscribes itself.
            var handler = typeof(ClisMainModule).GetMethod("HandleShowConfirmationPopup", BindingFlags.Instance | BindingFlags.NonPublic);
            events.GetEvent<ShowConfirmationPopup>().Subscribe(c => handler.Invoke(module, new[] { c }));

            var selection = new TestMultiSelectionService(container);
            selection.SelectedTests.Add(new Test { Id = 1, TestId = "T1|1" });
            // The title set here is the one expected on the confirmation.
            var delete = new DeleteDialogGenericTestService(events, selection, null, scaffolding) { Title = "Delete Tests" };
            bool finished = false;
            delete.FinishCallback = () => finished = true;
            IConfirmation asked = null;
            // Stands in for the popup: it keeps the confirmation and calls back at once without
            // setting Confirmed, which acts as a declined request.
            popupModel.ConfirmationPopupViewRequest.Raised += (s, e) =>
            {
                asked = (IConfirmation)e.Context;
                e.Callback();
            };

            delete.DeleteList();

            Assert.Equal("Delete Tests", asked.Title);
            Assert.True(finished);
        }

        /// <summary>
        /// Each list is read in its own context, so the deleted animal's samples and tests are
        /// other instances with the same keys.
        /// </summary>
        [Fact]
        public void AnimalDelete_TakesItsSamplesAndTestsOutOfTheLoadedLists()
        {
            // Runs UI-thread work inline, so the selection services update the models before
            // RefreshModels returns.
            var scaffolding = new ClisOldVersionScreensTests.OnThisThread();
            var animals = new AnimalModel();
            var samples = new SampleModel();
            var tests = new TestModel(null, null, new Log4NetService(), null, null, null);
            var container = new UnityContainer();
            container.RegisterInstance<IAnimalModelService>(animals);
            container.RegisterInstance<ISampleModelService>(samples);
            container.RegisterInstance<ITestModelService>(tests);
            container.RegisterInstance<IAnimalGenericSelectionService>(new AnimalGenericSelectionService(animals, scaffolding));
            container.RegisterInstance<ISampleGenericSelectionService>(new SampleGenericSelectionService(samples, scaffolding));
            container.RegisterInstance<ITestGenericSelectionService>(new TestGenericSelectionService(tests, scaffolding));
            // The model lists hold their own objects, while adam carries separate Sample and Test
            // objects with the same Id and lab numbers.
            samples.Collection.Add(new Sample { Id = 1, LabNr = "17" });
            tests.Collection.Add(new Test { Id = 1, TestId = "T1|1" });
            var adam = new Animal { Id = 1, IdStr = "005000001", Samples = new List<Sample>
                { new Sample { Id = 1, LabNr = "17", Tests = new List<Test> { new Test { Id = 1, TestId = "T1|1" } } } } };
            animals.Collection.Add(adam);

            // All three lists end up empty even though their entries are other instances, so
            // removal has to match the loaded entries by key and not by reference.
            new RefreshModelsOnAnimalDelete(container, new Log4NetService(), null).RefreshModels(adam);

            Assert.Empty(animals.Collection);
            Assert.Empty(samples.Collection);
            Assert.Empty(tests.Collection);
        }
    }
}
