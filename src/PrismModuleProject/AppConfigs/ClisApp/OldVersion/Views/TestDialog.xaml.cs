/*
 * Code-behind for the test dialog window; the constructor only loads the content defined in XAML.
 */
using Unity;
using System.Windows;
using System.Windows.Controls;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Views
{
    /// <summary>
    /// TestDialog.xaml 的交互逻辑
    /// </summary>
    public partial class TestDialog : Window
    {
        public TestDialog(IUnityContainer container)
        {
            InitializeComponent();
        }
    }
}
