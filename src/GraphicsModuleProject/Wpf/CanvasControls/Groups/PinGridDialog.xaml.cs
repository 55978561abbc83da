/*
 * Window that PinGridDialogViewModel closes after OK sends the grid layout.
 */
using System.Windows;

namespace VELRATOR.GraphicsModuleProject.Wpf.CanvasControls.Groups
{
    public partial class PinGridDialog : Window
    {
        public PinGridDialog()
        {
            InitializeComponent();
        }
    }
}
