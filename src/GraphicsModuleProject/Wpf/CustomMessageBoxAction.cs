/*
 * Opens a modal CustomPopupView for a raised Confirmation and runs the request's callback when the
 * window closes; other contexts are ignored.
 */
using Prism.Interactivity.InteractionRequest;
using System;
using System.Windows;
using System.Windows.Interactivity;

namespace VELRATOR.GraphicsModuleProject.Wpf
{
    /// <summary>
    /// Shows a CustomPopupView for a raised confirmation and invokes
    /// the request's callback once the window has been closed.
    /// </summary>
    public class CustomMessageBoxAction : TriggerAction<FrameworkElement>
    {
        protected override void Invoke(object parameter)
        {
            var args = parameter as InteractionRequestedEventArgs;
            if (args == null)
                return;

            var confirmation = args.Context as Confirmation;
            if (confirmation != null)
            {
                var window = new CustomPopupView(confirmation);
                EventHandler closeHandler = null;
                closeHandler = (sender, e) =>
                {
                    // Detaches before calling back so the callback runs once per shown window.
                    window.Closed -= closeHandler;
                    args.Callback();
                };

                window.Closed += closeHandler;

                // Lets the view end the interaction through its FinishInteraction, which closes
                // the window and so also runs the callback.
                window.FinishInteraction = window.Close;

                window.ShowDialog();
            }
        }
    }
}
