/*
 * Opens a modal dialog for creating a new ReportField from a Prism interaction request. It follows
 * the edit action's flow, but in New mode. The Confirmation's ReportField is the object filled in,
 * and closing the window calls the request's callback through a self-removing Closed handler.
 */
using System;
using Prism.Interactivity.InteractionRequest;
using VELRATOR.GraphicsModuleProject.Wpf.CustomizableDialog.CustomizableDialog.NotMandatoryInterfaces;
using VELRATOR.GraphicsModuleProject.Wpf.CustomizableDialog;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.ModelModuleProject.SpeciesIdentification;

namespace VELRATOR.ModelModuleProject.CommonModel.DbData
{
    public class ReportFieldInputDialogAction : DialogAction
    {
        protected override void Invoke(object parameter)
        {
            var args = parameter as InteractionRequestedEventArgs;


            if (args != null)
            {
                var confirmation = args.Context as Confirmation;
                if (confirmation != null)
                {
                    var content = (ReportField)(confirmation).Content;
                    var view = new CustomizableDialog();
                    // New mode, with the request's ReportField as the object being filled in.
                    view.Initialize<ReportField, object, object, object>(content, DialogType.New, false);
                    CreateWindow(view, "Pola Raportu");

                    var viewModel = (DialogViewModel)view.DataContext;
                    viewModel.Notification = confirmation;
                    // The view model closes the window through this when the user finishes.
                    // Closing by any route triggers the Closed handler below.
                    viewModel.FinishInteraction = () => win.Close();
                    EventHandler closeHandler = null;
                    closeHandler = (sender, e) =>
                    {
                        win.Closed -= closeHandler;
                        args.Callback();
                    };
                    win.Closed += closeHandler;

                    // Modal; the callback runs as the window closes, before this call returns.
                    win.ShowDialog();
                }
            }
        }
    }
}
