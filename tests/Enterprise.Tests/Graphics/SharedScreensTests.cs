/*
 * Exercises two shared dialog view models with Prism's Confirmation. DialogViewModel's Save and
 * Cancel commands set the answer and close through FinishInteraction. ConfirmationPopupViewModel
 * raises an interaction request whose callback hands the confirmation back.
 */
using Prism.Interactivity.InteractionRequest;
using VELRATOR.GraphicsModuleProject.Wpf;
using VELRATOR.GraphicsModuleProject.Wpf.CustomizableDialog;
using Xunit;

namespace Enterprise.Tests.Graphics
{
    public class SharedScreensTests
    {
        public SharedScreensTests() => WpfOnMono.Install();

        [Fact]
        public void DialogSaveConfirmsAndCancelDeclines_BothClose()
        {
            var vm = new DialogViewModel();
            var confirmation = new Confirmation();
            int closed = 0;
            vm.Notification = confirmation;
            // Counts the closes, so the test can show that both commands close the dialog.
            vm.FinishInteraction = () => closed++;

            vm.SaveCommand.Execute(null);
            Assert.True(confirmation.Confirmed);

            vm.CancelCommand.Execute(null);
            Assert.False(confirmation.Confirmed);
            Assert.Equal(2, closed);
        }

        [Fact]
        public void ConfirmationPopupShowsTheConfirmation_AndClosingItAnswersTheCallback()
        {
            var question = new Confirmation { Title = "Delete", Content = "Animal 12" };
            IConfirmation answered = null;
            INotification shown = null;
            var vm = new ConfirmationPopupViewModel { Confirmation = question, PopupCallback = c => answered = c };
            // The handler plays the view's part: it records the context shown and calls the
            // callback at once, as closing the popup would.
            vm.ConfirmationPopupViewRequest.Raised += (s, e) => { shown = e.Context; e.Callback(); };

            vm.RaiseConfirmationPopupViewCommand.Execute(null);

            Assert.Same(question, shown);
            Assert.Same(question, answered);
        }
    }
}
