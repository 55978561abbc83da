/*
 * Code-behind for the sample dialog window; the constructor only loads the content defined in
 * XAML.
 */
using Unity;
using System.Windows;
using System.Windows.Controls;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Views
{
    /// <summary>
    /// SampleDialog.xaml 的交互逻辑
    /// </summary>
    public partial class SampleDialog : Window
    {
        public SampleDialog(IUnityContainer container)
        {
            InitializeComponent();
        }
    }
}
