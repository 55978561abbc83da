using System;
using System.Windows;
using System.Windows.Interactivity;
using VELRATOR.GraphicsModuleProject.Wpf.CustomizableDialog;
using VELRATOR.GraphicsModuleProject.Wpf.CustomizableDialog.ParentsSelection;
using Prism.Interactivity.InteractionRequest;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    /// <summary>
    /// The animal input dialog (Animal.TriggerActionsFactory(0)), as TestInputDialogAction is the
    /// test one; the animal picks its sire and dam in the dialog. Content must be an Animal.
    /// </summary>
    public class AnimalInputDialogAction : TriggerAction<FrameworkElement>
    {
        protected override void Invoke(object parameter)
        {
            var args = parameter as InteractionRequestedEventArgs;
            var confirmation = args?.Context as Confirmation;
            if (confirmation == null) return;

            var animal = (Animal)confirmation.Content;
            var window = new Window { ResizeMode = ResizeMode.NoResize, Height = animal.DialogInfo.Count * 40, Width = 620 };
            var dialogView = new MFParentsSelectionDialogView();
            dialogView.Initialize<Animal, Animal>(animal);
            window.Content = dialogView;

            var dialog = (DialogViewModel)dialogView.DataContext;
            dialog.Notification = confirmation;
            dialog.FinishInteraction = () => window.Close();

            // Runs the callback once, however the window is closed; ShowDialog blocks until then.
            EventHandler closeHandler = null;
            closeHandler = (sender, e) =>
            {
                window.Closed -= closeHandler;
                args.Callback();
            };
            window.Closed += closeHandler;
            window.ShowDialog();
        }
    }
}
