/*
 * Opens a fixed-width modal window for a Sample when an interaction request carries a
 * Confirmation. The window height grows with the number of DialogInfo rows. The requester's
 * callback runs once the window has closed.
 */
using Prism.Interactivity.InteractionRequest;
using VELRATOR.GraphicsModuleProject.Wpf.CustomizableDialog;
using System;
using System.Windows;
using System.Windows.Interactivity;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    public class NewSampleDialogAction : TriggerAction<FrameworkElement>
    {
        protected override void Invoke(object parameter)
        {
            var args = parameter as InteractionRequestedEventArgs;
            if (args != null)
            {
                var confirmation = args.Context as Confirmation;
                if (confirmation != null)
                {
                    // This is a direct cast, so content that is not a Sample throws here instead
                    // of being skipped.
                    var sample = (Sample)confirmation.Content;
                    int rows = sample.DialogInfo.Count;

                    var window = new Window();
                    window.ResizeMode = ResizeMode.NoResize;
                    // The window gets 40 pixels per row, so five DialogInfo entries give a 200
                    // pixel window.
                    window.Height = 40 * rows;
                    window.Width = 620;
                    ParentSelectionDialogView dialog = new ParentSelectionDialogView();

                    dialog.Initialize<Animal, Sample>(sample);

                    window.Content = dialog;

                    DialogViewModel viewModel = (DialogViewModel)dialog.DataContext;
                    viewModel.Notification = confirmation;
                    viewModel.FinishInteraction = () => window.Close();
                    EventHandler closeHandler = null;
                    // The handler unsubscribes itself before calling back, so the callback fires
                    // exactly once, however the window is closed.
                    closeHandler =
                    (sender, e) =>
                    {
                        window.Closed -= closeHandler;
                        args.Callback();
                    };
                    window.Closed += closeHandler;

                    // This blocks until the window closes.
                    window.ShowDialog();
                }
            }
        }
    }
}
