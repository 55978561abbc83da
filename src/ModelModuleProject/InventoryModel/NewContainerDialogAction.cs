using System;
using System.Windows;
using System.Windows.Interactivity;
using Prism.Interactivity.InteractionRequest;
using VELRATOR.GraphicsModuleProject.Wpf.CustomizableDialog;
using VELRATOR.GraphicsModuleProject.Wpf.CustomizableDialog.CustomizableDialog.MandatoryInterfaces;

namespace VELRATOR.ModelModuleProject.InventoryModel
{
    /// <summary>
    /// Shows the new container dialog, built from Container.DialogInfo, for the raised
    /// confirmation's container; the request's callback runs once the window has closed.
    /// </summary>
    public class NewContainerDialogAction : TriggerAction<FrameworkElement>
    {
        protected override void Invoke(object parameter)
        {
            var args = parameter as InteractionRequestedEventArgs;
            var confirmation = args?.Context as Confirmation;
            if (confirmation == null)
                return;

            var dialog = new CustomizableDialog();
            dialog.Initialize((Container)confirmation.Content);
            var win = new Window
            {
                Content = dialog,
                Title = confirmation.Title,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize
            };
            var viewModel = (DialogViewModel)dialog.DataContext;
            viewModel.Notification = confirmation;
            viewModel.FinishInteraction = () => win.Close();
            EventHandler closeHandler = null;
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
