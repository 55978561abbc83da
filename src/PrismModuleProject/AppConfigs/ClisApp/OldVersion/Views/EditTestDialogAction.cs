/*
 * Shows the test dialog for an interaction request whose context is an EditTestConfirmation. It
 * wires a view model resolved from the confirmation's container to that confirmation, then calls
 * back when the window closes.
 */
namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Views
{
    using System;
    using System.Windows;
    using System.Windows.Interactivity;

    using Unity;
    using Prism.Interactivity.InteractionRequest;
    using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services;

    /// <summary>
    /// Shows the test dialog for editing a test.
    /// </summary>
    /// <seealso cref="System.Windows.Interactivity.TriggerAction{System.Windows.FrameworkElement}"/>
    public class EditTestDialogAction : TriggerAction<FrameworkElement>
    {
        protected override void Invoke(object parameter)
        {
            var args = parameter as InteractionRequestedEventArgs;
            // Any other argument or context type leaves the request unanswered, with no dialog
            // shown.
            if (args != null)
            {
                var confirmation = args.Context as EditTestConfirmation;
                if (confirmation != null)
                {
                    var window = confirmation.Container.Resolve<TestDialog>();
                    var viewModel = confirmation.Container.Resolve<DialogViewModel2>();
                    // This links the confirmation to the view model, whose commands set its
                    // Confirmed flag.
                    viewModel.Notification = confirmation;
                    ((EditTestConfirmation)viewModel.Notification).Validation.SendValidationError();

                    viewModel.FinishInteraction = () => window.Close();

                    EventHandler closeHandler = null;
                    // The handler removes itself first, so a single close triggers a single
                    // callback.
                    closeHandler = (sender, e) =>
                    {
                        window.Closed -= closeHandler;
                        args.Callback();
                    };

                    window.Closed += closeHandler;
                    window.DataContext = viewModel;
                    // This is modal: execution waits here until the dialog is closed by a command
                    // or by the user.
                    window.ShowDialog();
                }
            }
        }
    }
}
