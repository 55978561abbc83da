/*
 * Code-behind for a toolbar image window; its only logic is loading the XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace VELRATOR.GraphicsModuleProject.Wpf.ToolBar
{
    /// <summary>
    /// Interaction logic for ToolBarImage.xaml
    /// </summary>
    public partial class ToolBarImage : Window
    {
        public ToolBarImage()
        {
            InitializeComponent();
        }
    }
}
