/*
 * Opens a modal ConfirmationPopupView when a Prism interaction request fires, then runs the
 * request's callback after the window closes, by which time Yes may have set Confirmed.
 */
using Prism.Interactivity.InteractionRequest;
using System;
using System.Windows;
using System.Windows.Interactivity;

namespace VELRATOR.GraphicsModuleProject.Wpf
{
    /// <summary>
    /// Shows a ConfirmationPopupView for a raised confirmation and invokes
    /// the request's callback once the window has been closed.
    /// </summary>
    public class ConfirmationPopupAction : TriggerAction<FrameworkElement>
    {
        protected override void Invoke(object parameter)
        {
            var args = parameter as InteractionRequestedEventArgs;
            if (args == null)
                return;

            var confirmation = args.Context as Confirmation;
            // A context that is not a Confirmation shows nothing, and the callback is never run.
            if (confirmation != null)
            {
                var window = new ConfirmationPopupView(confirmation);
                EventHandler closeHandler = null;
                closeHandler = (sender, e) =>
                {
                    // Unsubscribes before calling back so the callback runs once per window.
                    window.Closed -= closeHandler;
                    args.Callback();
                };

                window.Closed += closeHandler;

                // Blocks until the window closes; the callback runs from Closed before this
                // returns.
                window.ShowDialog();
            }
        }
    }
}
