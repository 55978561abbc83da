/*
 * Shows a dialog-list view bound to its own new DialogViewModel.
 */
using VELRATOR.GraphicsModuleProject.Wpf.CustomizableDialog;
using System.Windows.Controls;

namespace VELRATOR.GraphicsModuleProject.Wpf
{
    public partial class ConfirmationDialogListView : UserControl
    {
        /// <summary>
        /// ctor
        /// </summary>
        public ConfirmationDialogListView()
        {
            this.InitializeComponent();

            // Set after InitializeComponent, so it replaces any DataContext assigned in XAML.
            this.DataContext = new DialogViewModel();
        }
    }
}
