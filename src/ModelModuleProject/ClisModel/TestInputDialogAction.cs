/*
 * Shows a modal window for a Prism interaction request whose context is a Confirmation carrying a
 * Test. The window is sized from the test's DialogInfo and hosts a ParentSelectionDialogView
 * initialised for Sample and Test. The confirmation is handed to that view's DialogViewModel.
 * Finishing the interaction closes the window, and closing it calls the request's callback. Any
 * other parameter or context does nothing.
 */
using System;
using System.Windows;
using System.Windows.Interactivity;
using VELRATOR.GraphicsModuleProject.Wpf.CustomizableDialog;
using VELRATOR.ModelModuleProject.CommonModel;
using Prism.Interactivity.InteractionRequest;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    public class TestInputDialogAction : TriggerAction<FrameworkElement>
    {
        protected override void Invoke(object parameter)
        {
            var args = parameter as InteractionRequestedEventArgs;
            if (args != null)
            {
                var confirmation = args.Context as Confirmation;
                if (confirmation != null)
                {
                    var dn = (Test)confirmation.Content;
                    int size = dn.DialogInfo.Count;
                    var window = new Window();
                    window.ResizeMode = ResizeMode.NoResize;
                    // The height grows 40 pixels per DialogInfo entry, so five entries give 200.
                    window.Height = size * 40;
                    window.Width = 620;


                    var dialogView = new ParentSelectionDialogView();
                    dialogView.Initialize<Sample, Test>(dn);
                    window.Content = dialogView;
                    
                    var dialog = (DialogViewModel)dialogView.DataContext;
                    dialog.Notification = confirmation;
                    dialog.FinishInteraction = () =>
                    { 
                        window.Close();
                     };

                    EventHandler closeHandler = null;
                    closeHandler = (sender, e) =>
                    {
                        // The handler unsubscribes itself before calling back, so the callback
                        // runs once for this window.
                        window.Closed -= closeHandler;
                        args.Callback();
                    };
                    window.Closed += closeHandler;

                    // Blocks until the window closes, and by then the callback has already run.
                    window.ShowDialog();


                }
            }
        }
    }
}
