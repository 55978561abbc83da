/*
 * Shows a modal dialog, fixed at 470 by 250, for entering a new Institution when a Prism
 * interaction request arrives. The request's Confirmation goes to the dialog's view model, and the
 * request's callback runs once the window closes.
 */
namespace VELRATOR.ModelModuleProject.CommonModel.DbData
{
    using GraphicsModuleProject.Wpf.CustomizableDialog;
    using GraphicsModuleProject.Wpf.CustomizableDialog.CustomizableDialog.NotMandatoryInterfaces;
    using Prism.Interactivity.InteractionRequest;
    using SpeciesIdentification;
    using System;
    using DialogType = VELRATOR.ModelModuleProject.Interfaces.TypeBehavior.DialogType;

    public abstract class InstitutionDialogAction : DialogAction
    {
        public override void SetFixedSize()
        {
            Width = 470;
            Height = 250;
        }
    }

    public class InstitutionInputDialogAction : InstitutionDialogAction
    {
        /// <summary>
        /// Does nothing unless the parameter is interaction args carrying a Confirmation; the
        /// Confirmation's Content must be an Institution, or the cast throws.
        /// </summary>
        protected override void Invoke(object parameter)
        {
            var args = parameter as InteractionRequestedEventArgs;
            if (args != null)
            {
                var context = args.Context as Confirmation;
                if (context != null)
                {
                    var institution = (Institution)context.Content;
                    var cnt = institution.DialogInfo.Count;
                    var dlg = new CustomizableDialog();
                    dlg.Initialize<Institution, Address, object, object>(SIGlobal.Container, institution, DialogType.New, true);
                    CreateWindow(dlg, "Nowa Instytucja");
                    var ctx = (DialogViewModel)dlg.DataContext;
                    // The view model gets the same Confirmation object that the requester holds.
                    ctx.Notification = context;
                    ctx.FinishInteraction = () => win.Close();
                    EventHandler closeHandler = null;
                    // The handler removes itself before calling back, so the callback runs once
                    // per dialog.
                    closeHandler = (sender, e) =>
                    {
                        win.Closed -= closeHandler;
                        args.Callback();
                    };
                    win.Closed += closeHandler;
                    // ShowDialog blocks until the window closes.
                    win.ShowDialog();
                }
            }
        }
    }
}
