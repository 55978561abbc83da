namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Views
{
    using System;
    using System.Windows;
    using System.Windows.Interactivity;

    using Unity;
    using Prism.Interactivity.InteractionRequest;
    using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services;

    /// <summary>
    /// Shows the animal dialog for adding a new animal.
    /// </summary>
    /// <seealso cref="System.Windows.Interactivity.TriggerAction{System.Windows.FrameworkElement}"/>
    public class NewAnimalDialogAction : TriggerAction<FrameworkElement>
    {
        /// <summary>
        /// Acts only on a NewAnimalNotification; any other context is ignored.
        /// </summary>
        protected override void Invoke(object parameter)
        {
            var args = parameter as InteractionRequestedEventArgs;
            if (args != null)
            {
                var notification = args.Context as NewAnimalNotification;
                if (notification != null)
                {
                    var window = notification.Container.Resolve<AnimalDialog>();
                    // Populate the view-model that will be bound to the view
                    var viewModel = notification.Container.Resolve<DialogViewModel2>();
                    viewModel.Notification = notification;
                    var notification2 = (NewAnimalNotification)viewModel.Notification;
                    // A new animal starts with an empty AnimalId. The errors sent next therefore
                    // describe a blank record, and the view model is already subscribed to receive
                    // them.
                    notification2.Validation.AnimalId = "";
                    notification2.Validation.SendValidationError();

                    // Save and Cancel both end by closing the window, and the Closed handler below
                    // then hands control back to the caller.
                    viewModel.FinishInteraction = () => window.Close();

                    // Subscribe to the window’s Closed event to determine that the interaction
                    // is finished, and can dispose of the window and deregister the handler
                    EventHandler closeHandler = null;
                    closeHandler = (sender, e) =>
                    {
                        window.Closed -= closeHandler;
                        args.Callback();
                    };

                    // Subscribe to the window’s Closed event to determine that the interaction
                    // is finished, and can dispose of the window and deregister the handler
                    window.Closed += closeHandler;
                    window.DataContext = viewModel;
                    // ShowDialog blocks until the window closes. Callback has already run by the
                    // time this call returns.
                    window.ShowDialog();
                }
            }
        }

    }
}
