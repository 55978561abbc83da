/*
 * Opens a modal dialog for entering a new Note when a Prism interaction request arrives. The
 * request's Confirmation carries the Note, which the dialog fills in New mode. The view model gets
 * the Confirmation and a way to close the window, and closing the window calls the request's
 * callback.
 */
using System;
using Prism.Interactivity.InteractionRequest;
using VELRATOR.GraphicsModuleProject.Wpf.CustomizableDialog.CustomizableDialog.NotMandatoryInterfaces;
using VELRATOR.GraphicsModuleProject.Wpf.CustomizableDialog;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;

namespace VELRATOR.ModelModuleProject.CommonModel.DbData
{
    public class NoteInputDialogAction : NoteDialogAction
    {
        protected override void Invoke(object parameter)
        {
            var args = parameter as InteractionRequestedEventArgs;


            if (args != null)
            {
                var confirmation = args.Context as Confirmation;
                if (confirmation != null)
                {
                    // The content must be a Note; any other type throws here.
                    var content = (Note)(confirmation).Content;
                    var view = new CustomizableDialog();
                    view.Initialize<Note, object, object, object>(content, DialogType.New, false);
                    CreateWindow(view, "Nowa uwaga");

                    var viewModel = (DialogViewModel)view.DataContext;
                    viewModel.Notification = confirmation;
                    viewModel.FinishInteraction = () => win.Close();
                    // Declared null first so the lambda can unsubscribe itself, which makes the
                    // callback run once per close.
                    EventHandler closeHandler = null;
                    closeHandler = (sender, e) =>
                    {
                        win.Closed -= closeHandler;
                        args.Callback();
                    };
                    win.Closed += closeHandler;

                    // Blocks until the window closes, so the callback has run before Invoke
                    // returns.
                    win.ShowDialog();
                }
            }
        }
    }
}
