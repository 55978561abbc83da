/*
 * Opens a modal dialog for editing an existing ReportField in response to a Prism interaction
 * request. The Confirmation's content is shown in Edit mode. The view model receives the
 * Confirmation and a close action. A one-shot Closed handler then calls the request's callback. It
 * derives from DialogAction directly, so it does not take the fixed note dialog size.
 */
using System;
using Prism.Interactivity.InteractionRequest;
using VELRATOR.GraphicsModuleProject.Wpf.CustomizableDialog.CustomizableDialog.NotMandatoryInterfaces;
using VELRATOR.GraphicsModuleProject.Wpf.CustomizableDialog;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.ModelModuleProject.SpeciesIdentification;

namespace VELRATOR.ModelModuleProject.CommonModel.DbData
{
    public class ReportFieldEditDialogAction : DialogAction
    {
        protected override void Invoke(object parameter)
        {
            var args = parameter as InteractionRequestedEventArgs;

            if (args != null)
            {
                var confirmation = args.Context as Confirmation;
                if (confirmation != null)
                {
                    // Content that is not a ReportField throws on this cast.
                    var content = (ReportField)(confirmation).Content;
                    var view = new CustomizableDialog();
                    view.Initialize<ReportField, object, object, object>(content, DialogType.Edit, false);
                    CreateWindow(view, "Edycja pól raportu");

                    var viewModel = (DialogViewModel)view.DataContext;
                    viewModel.Notification = confirmation;
                    viewModel.FinishInteraction = () => win.Close();
                    // The handler detaches itself before calling back, so the callback runs once
                    // per close.
                    EventHandler closeHandler = null;
                    closeHandler = (sender, e) =>
                    {
                        win.Closed -= closeHandler;
                        args.Callback();
                    };
                    win.Closed += closeHandler;
                    // ShowDialog blocks, so the callback completes before Invoke returns.
                    win.ShowDialog();
                }
            }
        }
    }
}
