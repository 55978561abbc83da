/*
 * Opens the sample dialog when an interaction request carries an EditSampleConfirmation. A
 * container-resolved view model is bound to that confirmation, and the request's callback fires
 * after the window closes.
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
    /// Shows the sample dialog for editing a sample.
    /// </summary>
    /// <seealso cref="System.Windows.Interactivity.TriggerAction{System.Windows.FrameworkElement}"/>
    public class EditSampleDialogAction : TriggerAction<FrameworkElement>
    {
        protected override void Invoke(object parameter)
        {
            var args = parameter as InteractionRequestedEventArgs;
            // Nothing happens unless both the arguments and their context have the expected types.
            if (args != null)
            {
                var confirmation = args.Context as EditSampleConfirmation;
                if (confirmation != null)
                {
                    var window = confirmation.Container.Resolve<SampleDialog>();
                    var viewModel = confirmation.Container.Resolve<DialogViewModel2>();
                    // The view model keeps this confirmation, so the dialog's Save or Cancel
                    // decides its Confirmed value.
                    viewModel.Notification = confirmation;
                    ((EditSampleConfirmation)viewModel.Notification).Validation.SendValidationError();

                    viewModel.FinishInteraction = () => window.Close();

                    EventHandler closeHandler = null;
                    // Unsubscribing inside the handler keeps the window from holding it, and the
                    // callback runs exactly once.
                    closeHandler = (sender, e) =>
                    {
                        window.Closed -= closeHandler;
                        args.Callback();
                    };

                    window.Closed += closeHandler;
                    window.DataContext = viewModel;
                    // The call returns only after the window has closed, by any route, including
                    // its close button.
                    window.ShowDialog();
                }
            }
        }
    }
}
