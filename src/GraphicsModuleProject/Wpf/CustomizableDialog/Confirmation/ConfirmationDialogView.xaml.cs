/*
 * A confirmation dialog view that gives each instance its own new DialogViewModel as DataContext,
 * which child bindings inherit.
 */
using System.Windows.Controls;

namespace VELRATOR.GraphicsModuleProject.Wpf.CustomizableDialog.Confirmation
{
    /// <summary>
    /// Interaction logic for ConfirmationDialogView.xaml
    /// </summary>
    public partial class ConfirmationDialogView : UserControl
    {

        public ConfirmationDialogView()
        {
            InitializeComponent();

            this.DataContext = new DialogViewModel();

        }
    }
}
