/*
 * Opens a modal window for entering a new address when an interaction request fires. Invoke takes
 * the request's Confirmation, builds the customizable dialog on its Address, places it in the base
 * window and calls the request's callback once that window closes.
 */
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using VELRATOR.ModelModuleProject.SpeciesIdentification;
using VELRATOR.GraphicsModuleProject.Wpf.CustomizableDialog;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.GraphicsModuleProject.Wpf.CustomizableDialog.CustomizableDialog.NotMandatoryInterfaces;
using System.Windows;
using System.Windows.Interactivity;
using Prism.Interactivity.InteractionRequest;
using System;

namespace VELRATOR.ModelModuleProject.CommonModel.DbData
{
    public abstract class AddressDialogAction : DialogAction
    {
        /// <summary>
        /// Overrides the base 700 by 850 with a smaller size; it takes effect only if it is called
        /// before CreateWindow reads Width and Height.
        /// </summary>
        public override void SetFixedSize()
        {
            Width = 420;
            Height = 620;
        }

    }

    public class AddressInputDialogAction : AddressDialogAction
    {
        protected override void Invoke(object parameter)
        {
            InteractionRequestedEventArgs args = parameter as InteractionRequestedEventArgs;

            // Anything other than a request carrying a Confirmation is ignored, and no window
            // opens.
            if (args != null)
            {
                Confirmation con = args.Context as Confirmation;
                if (con != null)
                {
                    Address init = (Address)con.Content;
                    var customCtrl = new CustomizableDialog();
                    // The container reaches the country, province, locality and correspondence combo boxes.
                    customCtrl.Initialize<Address, Address, object, object>(SIGlobal.Container, init, DialogType.New, true);
                    CreateWindow(customCtrl, "Nowy adres");
                    var vm = (DialogViewModel)customCtrl.DataContext;
                    vm.Notification = con;
                    vm.FinishInteraction = () =>
                    {
                        win.Close();
                    };

                    EventHandler closeHandler = null;
                    // The handler detaches itself before calling back, so the callback runs once
                    // however the window closes. It must be attached before ShowDialog, which
                    // blocks until the window closes.
                    closeHandler = (sender, e) =>
                    {
                        win.Closed -= closeHandler;
                        args.Callback();
                    };
                    win.Closed += closeHandler;
                    win.ShowDialog();

                }
            }

        }
    }
}
