/*
 * A title-only confirmation dialog view that owns a new DialogViewModel, resolved from the
 * enclosing CustomizableDialog namespace.
 */
using System.Windows.Controls;

namespace VELRATOR.GraphicsModuleProject.Wpf.CustomizableDialog.Confirmation
{
    public partial class ConfirmationDialogOnlyTitleView : UserControl
    {
        /// <summary>
        /// ctor
        /// </summary>
        public ConfirmationDialogOnlyTitleView()
        {
            this.InitializeComponent();

            this.DataContext = new DialogViewModel();
        }
    }
}
