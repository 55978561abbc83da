/*
 * Opens a modal window for entering a new Sample in response to an interaction request. It
 * prepares the Sample held in the Confirmation, builds a CustomizableDialog in New mode, and
 * connects the view model to the request. While the window is open, RefreshParentDialog messages
 * are re-published as RefreshFilteredComboBox messages carrying the payload's text and control id.
 * Closing the window detaches the close handler and calls the request's callback.
 */
namespace VELRATOR.ModelModuleProject.SpeciesIdentification
{
    using Prism.Interactivity.InteractionRequest;
    using VELRATOR.GraphicsModuleProject.Wpf.CustomizableComboBox;
    using VELRATOR.GraphicsModuleProject.Wpf.CustomizableDialog;
    using VELRATOR.GraphicsModuleProject.Wpf.CustomizableDialog.CustomizableDialog.NotMandatoryInterfaces;
    using VELRATOR.ModelModuleProject.CommonModel.DbData;
    using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;

    using System;
    using Unity;
    using Prism.Events;

    /// <summary>
    /// Action that displays a dialog for entering a new <see cref="Sample"/>
    /// as a window.
    /// </summary>
    public class SampleInputDialogAction : DialogAction
    {
        /// <summary>
        /// Executes the action (displays the window).
        /// </summary>
        /// <param name="parameter">The parameter to the action. If the action does not require a paramater, the
        /// parameter may be set to a null reference.
        /// </param>
        protected override void Invoke(object parameter)
        {
            // Anything other than an interaction request carrying a Confirmation is ignored, and
            // no window opens.
            InteractionRequestedEventArgs args = parameter as InteractionRequestedEventArgs;
            if (args != null)
            {
                Confirmation confirmation = args.Context as Confirmation;
                if (confirmation != null)
                {
                    // Set the ViewModel as the data context for the window
                    Sample item = (Sample)confirmation.Content;
                    item.AutoGenerateNewLGM();
                    // Any Expertise already on the item is replaced by an empty one with new
                    // OrderedDNA and ResultDNA objects.
                    item.Expertise = new Expertise();
                    item.Expertise.OrderedDNA = new OrderedDNA();
                    item.Expertise.ResultDNA = new ResultDNA();

                    // Defaults for the paired radio buttons, one true and its partner false in
                    // each pair: fodder over meat, state OK, customer over institution.
                    item.IsFodder = true;
                    item.IsMeat = false;

                    item.StateOk = true;
                    item.StateNotOk = false;

                    item.RBtnCustomer = true;
                    item.RBtnInstitution = false;

                    // The dialog must be not-mandatory to have a close button.
                    // The object type "Sample" is used for POCO binding.
                    CustomizableDialog dialog = new CustomizableDialog();
                    dialog.Initialize<Sample,
                        VELRATOR.ModelModuleProject.CommonModel.DbData.Person,
                        VELRATOR.ModelModuleProject.CommonModel.DbData.Institution,
                        VELRATOR.ModelModuleProject.CommonModel.DbData.Note>(
                            SIGlobal.Container,                                                  // Unity container
                            item,                                                       // POCO Type
                            VELRATOR.ModelModuleProject.Interfaces.TypeBehavior.DialogType.New,  // Dialog Type
                            true);                                                      // Info Groupbox visible
                    this.CreateWindow(dialog, "Nowa ekspertyza");

                    // Set DataContext with Model and show the window
                    var model = dialog.DataContext as DialogViewModel;
                    // The view model receives the same Confirmation whose Content is the Sample
                    // being entered.
                    model.Notification = confirmation;

                    // subscribe refreshing method
                    var eventAggregator =
                        SIGlobal.Container.Resolve<IEventAggregator>();
                    // Subscribers to RefreshParentDialog hand over an object; this handler
                    // translates it into a combo-box refresh message.
                    eventAggregator.GetEvent<RefreshParentDialog>().Subscribe(
                        (someType) =>
                        {
                            try
                            {
                                // update filtered data
                                FilteredComboBoxData filterData;
                                filterData = new FilteredComboBoxData();

                                // The payload's ToString text becomes the filter key; a null
                                // payload throws here and is reported by the catch block.
                                string typeName = someType.ToString();
                                filterData.filter = typeName;

                                // Only Person, Institution and Note payloads supply a filterId;
                                // for any other type, filterId keeps the value a new
                                // FilteredComboBoxData starts with.
                                if (someType is VELRATOR.ModelModuleProject.CommonModel.DbData.Person)
                                {
                                    filterData.filterId = ((VELRATOR.ModelModuleProject.CommonModel.DbData.Person)someType).ControlId;
                                }
                                
                                if (someType is VELRATOR.ModelModuleProject.CommonModel.DbData.Institution)
                                {
                                    filterData.filterId = ((VELRATOR.ModelModuleProject.CommonModel.DbData.Institution)someType).ControlId;
                                }

                                if (someType is VELRATOR.ModelModuleProject.CommonModel.DbData.Note)
                                {
                                    filterData.filterId = ((VELRATOR.ModelModuleProject.CommonModel.DbData.Note)someType).ControlId;
                                }

                                // update filtered data
                                eventAggregator.GetEvent<RefreshFilteredComboBox>().Publish(filterData);
                            }
                            catch (Exception ex)
                            {
                                // Errors are shown to the user instead of escaping into the event
                                // publisher.
                                System.Windows.MessageBox.Show(ex.ToString());
                            }
                        }
                    );

                    // FinishInteraction lets the view model close the window, which in turn raises
                    // Closed and the handler below.
                    model.FinishInteraction = () => { win.Close(); };

                    EventHandler closeHandler = null;
                    closeHandler = (sender, e) =>
                    {
                        // The handler detaches itself before calling back, so the window keeps no
                        // reference to it after closing.
                        win.Closed -= closeHandler;
                        args.Callback();
                    };

                    win.Closed += closeHandler;
                    // ShowDialog blocks until the window closes, so Invoke returns only after the
                    // Closed handler has called the callback.
                    win.ShowDialog();
                }
            }
        }
    }
}
