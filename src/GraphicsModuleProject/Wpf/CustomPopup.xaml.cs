using System.Security;
using System.Windows;
using System.Windows.Controls;

namespace VELRATOR.GraphicsModuleProject.Wpf
{
    /// <summary>
    /// CustomPopup.xaml の相互作用ロジック
    /// </summary>
    public partial class CustomPopup : UserControl
    {
        /// <summary>
        /// Empty control; InitializeComponent only loads its XAML.
        /// </summary>
        public CustomPopup()
        {
            this.InitializeComponent();
        }
    }
}
