/*
 * Opens a modal CustomPopupView2 for a raised Confirmation and calls the request's callback after
 * it closes; any other context shows nothing.
 */
using Prism.Interactivity.InteractionRequest;
using System;
using System.Windows;
using System.Windows.Interactivity;

namespace VELRATOR.GraphicsModuleProject.Wpf
{
    /// <summary>
    /// Shows a CustomPopupView2 for a raised confirmation and invokes
    /// the request's callback once the window has been closed.
    /// </summary>
    public class CustomMessageBoxAction2 : TriggerAction<FrameworkElement>
    {
        protected override void Invoke(object parameter)
        {
            var args = parameter as InteractionRequestedEventArgs;
            if (args == null)
                return;

            var confirmation = args.Context as Confirmation;
            if (confirmation != null)
            {
                var window = new CustomPopupView2(confirmation);
                EventHandler closeHandler = null;
                closeHandler = (sender, e) =>
                {
                    // The handler removes itself first, so the callback fires a single time.
                    window.Closed -= closeHandler;
                    args.Callback();
                };

                window.Closed += closeHandler;

                // Gives the view a way to close itself through FinishInteraction, which leads to
                // the same Closed handler and callback.
                window.FinishInteraction = window.Close;

                window.ShowDialog();
            }
        }
    }
}
