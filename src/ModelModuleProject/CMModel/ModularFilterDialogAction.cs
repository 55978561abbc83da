/*
 * Opens a modal dialog for editing a sample filter when an interaction request arrives, then
 * notifies the requester once the window closes. Invoke wraps the request's filter content in a
 * customizable dialog and passes the request's Confirmation to the dialog's view model. Closing
 * the window runs the request callback once.
 */
using VELRATOR.GraphicsModuleProject.Wpf.CustomizableDialog.CustomizableDialog.NotMandatoryInterfaces;
using VELRATOR.GraphicsModuleProject.Wpf.CustomizableDialog;
using VELRATOR.ModelModuleProject.SpeciesIdentification;
using System;
using System.Windows.Controls;
using Prism.Interactivity.InteractionRequest;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;

namespace VELRATOR.ModelModuleProject.CMModel
{
    public class ModularFilterDialogAction : SpeciesIdentification.DialogAction
    {
        protected override void Invoke(Object parameter)
        {
            var args = parameter as InteractionRequestedEventArgs;
            if (args != null)
            {
                var confirmation = args.Context as Confirmation;
                if (confirmation != null)
                {
                    // The hard cast throws if the content is any type other than SISampleFilter2.
                    SISampleFilter2 content = ((SISampleFilter2)confirmation.Content);

                    var modularDialog = new CustomizableDialog();
                    modularDialog.Initialize<SISampleFilter2, object, object, object>(content, DialogType.New, true);
                    this.CreateWindow(modularDialog, "");

                    // These steps use the inherited win, so they must stay after CreateWindow.
                    var context = (DialogViewModel)modularDialog.DataContext;
                    context.Notification = confirmation;
                    // The view model ends the dialog by closing the window, and that close raises
                    // the Closed handler below.
                    context.FinishInteraction = () => win.Close();

                    System.EventHandler closeHandler = null;
                    // The handler unsubscribes itself before calling back, so the callback runs
                    // once per window.
                    closeHandler = (sender, e) =>
                    {
                        win.Closed -= closeHandler;
                        args.Callback();
                    };
                    win.Closed += closeHandler;
                    // ShowDialog blocks until the window closes, so Invoke returns after the
                    // callback has run.
                    win.ShowDialog();
                }
            }
        }
    }
}
