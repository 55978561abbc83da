/*
 * Status bar control that uses the injected view model as its DataContext, set after
 * InitializeComponent builds the markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

namespace VELRATOR.GraphicsModuleProject.Wpf.SatusBar
{
    public partial class StatusBarView : UserControl
    {
        public StatusBarView(StatusBarViewModel vm)
        {
            this.InitializeComponent();
            this.DataContext = vm;
        }
    }
}
