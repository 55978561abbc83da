using System.Windows.Controls;

namespace VELRATOR.GraphicsModuleProject.Wpf
{
    /// <summary>
    /// Interaction logic for WaitText.xaml
    /// </summary>
    public partial class WaitText : UserControl
    {
        /// <summary>
        /// The XAML declares no content, so this control shows nothing until content is set from
        /// outside.
        /// </summary>
        public WaitText()
        {
            this.InitializeComponent();
        }
    }
}
