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
    /// Action that displays a dialog for editing an existing <see cref="Sample"/>
    /// as a window.
    /// </summary>
    public class SampleEditDialogAction : DialogAction
    {
        /// <summary>
        /// Executes the action (displays the window).
        /// </summary>
        /// <param name="parameter">The parameter to the action. If the action does not require a paramater, the
        /// parameter may be set to a null reference.
        /// </param>
        protected override void Invoke(object parameter)
        {
            InteractionRequestedEventArgs args = parameter as InteractionRequestedEventArgs;
            if (args != null)
            {
                Confirmation confirmation = args.Context as Confirmation;
                if (confirmation != null)
                {
                    // Set the ViewModel as the data context for the window
                    Sample item = (Sample)confirmation.Content;

                    // setting state / hack for radio button collision when typing
                    if (item.State != null && item.State.Value)
                    {
                        item.StateOk = true;
                        item.StateNotOk = false;
                    }
                    else if (item.State != null && !item.State.Value)
                    {
                        item.StateOk = false;
                        item.StateNotOk = true;
                    }

                    // setting fodder / hack for radio button collision when typing
                    if (item.Type != null && item.Type.Value)
                    {
                        item.IsFodder = true;
                        item.IsMeat = false;
                    }
                    else if (item.Type != null && !item.Type.Value)
                    {
                        item.IsFodder = false;
                        item.IsMeat = true;
                    }

                    // setting RBtnCustomer / RBtnInstitution based on logic differenciating customers from institutions
                    if (item.Expertise.Customer != null && item.Expertise.Institution == null)
                    {
                        item.RBtnCustomer = true;
                        item.RBtnInstitution = false;
                    }
                    else if (item.Expertise.Customer == null && item.Expertise.Institution != null)
                    {
                        item.RBtnCustomer = false;
                        item.RBtnInstitution = true;
                    }
                    else if (item.Expertise.Customer != null && item.Expertise.Institution != null)
                    {
                        item.RBtnCustomer = false;
                        item.RBtnInstitution = true;
                    }

                    // The dialog must be not-mandatory to have a close button.
                    // The object type "Sample" is used for POCO binding.
                    CustomizableDialog dialog = new CustomizableDialog();
                    dialog.Initialize<Sample,
                        VELRATOR.ModelModuleProject.CommonModel.DbData.Person,
                        VELRATOR.ModelModuleProject.CommonModel.DbData.Institution,
                        VELRATOR.ModelModuleProject.CommonModel.DbData.Note>(
                            SIGlobal.Container,                                                 // Unity container
                            item,                                                       // POCO Type
                            VELRATOR.ModelModuleProject.Interfaces.TypeBehavior.DialogType.Edit,     // Dialog Type
                            true);                                                      // Info Groupbox visible
                    this.CreateWindow(dialog, "Edycja ekspertyzy");

                    // Set DataContext with Model and show the window
                    var model = dialog.DataContext as DialogViewModel;
                    model.Notification = confirmation;

                    // subscribe refreshing method
                    var eventAggregator =
                        SIGlobal.Container.Resolve<IEventAggregator>();
                    // Subscribes the same refresh handler as the input dialog and publishes the
                    // changed item's ControlId so linked combo boxes reload.
                    eventAggregator.GetEvent<RefreshParentDialog>().Subscribe(
                        (someType) =>
                        {
                            try
                            {
                                // update filtered data
                                FilteredComboBoxData filterData;
                                filterData = new FilteredComboBoxData();

                                string typeName = someType.ToString();
                                filterData.filter = typeName;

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
                                System.Windows.MessageBox.Show(ex.ToString());
                            }
                        }
                    );

                    // Closing from the view model goes through the same Closed handler as the
                    // window's close button, so the callback always runs on close.
                    model.FinishInteraction = () => { win.Close(); };

                    EventHandler closeHandler = null;
                    // Detaches itself first so a later close of this window does not call the
                    // callback again.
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
