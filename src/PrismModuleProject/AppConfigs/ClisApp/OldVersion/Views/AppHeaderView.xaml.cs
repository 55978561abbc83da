/*
 * A header control that takes its view model through its constructor and binds its XAML to it.
 */
using VELRATOR.GraphicsModuleProject.Wpf;
using System.Windows.Controls;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Views
{
    /// <summary>
    /// Interaction logic for AppHeaderView
    /// </summary>
    public partial class AppHeaderView : UserControl
    {
        public AppHeaderView(AppHeaderViewModel viewModel)
        {
            InitializeComponent();

            // Setting this after InitializeComponent makes the XAML bindings resolve against the
            // passed view model.
            this.DataContext = viewModel;
        }
    }
}
