/*
 * Opens the animal dialog for an interaction request whose context is an EditAnimalConfirmation.
 * It binds a container-resolved view model to that confirmation and runs the request's callback
 * once the window closes.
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
    /// Shows the animal dialog for editing an animal.
    /// </summary>
    /// <seealso cref="System.Windows.Interactivity.TriggerAction{System.Windows.FrameworkElement}"/>
    public class EditAnimalDialogAction : TriggerAction<FrameworkElement>
    {
        protected override void Invoke(object parameter)
        {
            var args = parameter as InteractionRequestedEventArgs;
            // Arguments or contexts of any other type are ignored, and no window opens.
            if (args != null)
            {
                var confirmation = args.Context as EditAnimalConfirmation;
                if (confirmation != null)
                {
                    var window = confirmation.Container.Resolve<AnimalDialog>();
                    var viewModel = confirmation.Container.Resolve<DialogViewModel2>();
                    // Assigning Notification first lets Accept and Cancel set Confirmed on this
                    // same confirmation.
                    viewModel.Notification = confirmation;
                    ((EditAnimalConfirmation)viewModel.Notification).Validation.SendValidationError();

                    viewModel.FinishInteraction = () => window.Close();

                    EventHandler closeHandler = null;
                    // The handler detaches itself before calling back, so the callback runs once
                    // per dialog.
                    closeHandler = (sender, e) =>
                    {
                        window.Closed -= closeHandler;
                        args.Callback();
                    };

                    window.Closed += closeHandler;
                    window.DataContext = viewModel;
                    // This blocks until the window closes, whether by Save, Cancel or the window's
                    // own close button.
                    window.ShowDialog();
                }
            }
        }
    }
}
