/*
 * Answers a new-container interaction request by opening a modal window around a parent-selection
 * dialog. The dialog's view model gets the request's Confirmation and a way to close the window,
 * and closing the window runs the request's callback.
 */
using System;
using System.Windows;
using System.Windows.Interactivity;
using VELRATOR.GraphicsModuleProject.Wpf.CustomizableDialog;
using Prism.Interactivity.InteractionRequest;

namespace VELRATOR.ModelModuleProject.InventoryModel
{
    /// <summary>
    /// Shows the dialog of a new container, with its parent container to choose, in a modal
    /// window; closing the window answers the request.
    /// </summary>
    public class NewContainerDialogAction : TriggerAction<FrameworkElement>
    {
        protected override void Invoke(object parameter)
        {
            var args = parameter as InteractionRequestedEventArgs;
            var confirmation = args?.Context as Confirmation;
            // A request whose context is not a Confirmation is ignored.
            if (confirmation != null)
            {
                var container = (Container)confirmation.Content;
                // The height grows with the dialog's rows, 40 per DialogInfo entry: 5 entries give
                // a window 200 high and 620 wide.
                var window = new Window { ResizeMode = ResizeMode.NoResize, Height = 40 * container.DialogInfo.Count, Width = 620 };

                var dialogView = new ParentSelectionDialogView();
                dialogView.Initialize<Container, Container>(container);
                window.Content = dialogView;

                var dialog = (DialogViewModel)dialogView.DataContext;
                dialog.Notification = confirmation;
                // Finishing the dialog closes the window, which raises Closed and so runs the
                // callback.
                dialog.FinishInteraction = () => window.Close();

                EventHandler closeHandler = null;
                closeHandler = (sender, e) =>
                {
                    // The handler removes itself first, so the callback runs once per window.
                    window.Closed -= closeHandler;
                    args.Callback();
                };
                window.Closed += closeHandler;
                // ShowDialog blocks until the window is closed, so Invoke returns only after the
                // callback has run.
                window.ShowDialog();
            }
        }
    }
}
