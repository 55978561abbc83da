/*
 * Window whose constructor only loads its XAML-defined content.
 */
using System.Windows;

namespace VELRATOR.GraphicsModuleProject.Wpf.CanvasControls.Groups
{
    public partial class PointDialog : Window
    {
        public PointDialog()
        {
            InitializeComponent();
        }
    }
}
