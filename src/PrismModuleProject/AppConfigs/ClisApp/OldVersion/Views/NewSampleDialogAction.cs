namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Views
{
    using System;
    using System.Windows;
    using System.Windows.Interactivity;

    using Unity;
    using Prism.Interactivity.InteractionRequest;
    using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services;

    /// <summary>
    /// Shows the sample dialog for adding a new sample.
    /// </summary>
    /// <seealso cref="System.Windows.Interactivity.TriggerAction{System.Windows.FrameworkElement}"/>
    public class NewSampleDialogAction : TriggerAction<FrameworkElement>
    {
        /// <summary>
        /// Acts only on a NewSampleNotification; other contexts are ignored.
        /// </summary>
        protected override void Invoke(object parameter)
        {
            var args = parameter as InteractionRequestedEventArgs;
            if (args != null)
            {
                var notification = args.Context as NewSampleNotification;
                if (notification != null)
                {
                    var window = notification.Container.Resolve<SampleDialog>();
                    // Populate the view-model that will be bound to the view
                    var viewModel = notification.Container.Resolve<DialogViewModel2>();
                    viewModel.Notification = notification;
                    var notification2 = (NewSampleNotification)viewModel.Notification;
                    // Runs after the view model is resolved, so its constructor subscription gets
                    // these initial errors. Otherwise Errors stays null and Save stays disabled.
                    notification2.Validation.SendValidationError();

                    // Save and Cancel both close the window through this delegate; a title-bar
                    // close skips setting Confirmed.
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
                    // Blocks until the window closes, so Callback has run before this returns.
                    window.ShowDialog();
                }
            }
        }
    }
}
