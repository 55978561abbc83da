/*
 * An empty code-behind for a filter control whose content is defined in XAML.
 */
using System.Windows.Controls;

namespace VELRATOR.GraphicsModuleProject.Wpf
{
    /// <summary>
    /// Interaction logic for ModularFilterControl.xaml
    /// </summary>
    public partial class ModularFilterControl : UserControl
    {
        public ModularFilterControl()
        {
            InitializeComponent();
        }
    }
}
