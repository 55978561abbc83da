/*
 * Opens the new-animal dialog, with its parent choices, in a modal window when an interaction
 * request arrives. The dialog's view model holds the request's Confirmation and closes the window
 * when it finishes. Closing the window by any route invokes the request's callback once.
 */
using System;
using System.Windows;
using System.Windows.Interactivity;
using VELRATOR.GraphicsModuleProject.Wpf.CustomizableDialog;
using VELRATOR.GraphicsModuleProject.Wpf.CustomizableDialog.ParentsSelection;
using Prism.Interactivity.InteractionRequest;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    /// <summary>
    /// Shows the dialog of a new animal, with its parents (dad and mom) to choose, in a modal
    /// window; closing the window answers the request.
    /// </summary>
    public class AnimalInputDialogAction : TriggerAction<FrameworkElement>
    {
        protected override void Invoke(object parameter)
        {
            var args = parameter as InteractionRequestedEventArgs;
            var confirmation = args?.Context as Confirmation;
            // Any parameter that is not a request carrying a Confirmation is ignored.
            if (confirmation != null)
            {
                var animal = (Animal)confirmation.Content;
                // The window is 40 units high per DialogInfo entry, so ten entries give a height
                // of 400.
                var window = new Window { ResizeMode = ResizeMode.NoResize, Height = 40 * animal.DialogInfo.Count, Width = 620 };

                var dialogView = new MFParentsSelectionDialogView();
                dialogView.Initialize<Animal, Animal>(animal);
                window.Content = dialogView;

                var dialog = (DialogViewModel)dialogView.DataContext;
                dialog.Notification = confirmation;
                dialog.FinishInteraction = () => window.Close();

                EventHandler closeHandler = null;
                // The handler unsubscribes itself before calling back, so the callback runs once
                // for this window.
                closeHandler = (sender, e) =>
                {
                    window.Closed -= closeHandler;
                    args.Callback();
                };
                window.Closed += closeHandler;
                // ShowDialog blocks until the window closes, and by then the callback has already
                // run.
                window.ShowDialog();
            }
        }
    }
}
