/*
 * Shows the error log. The constructor sets sort position 0, titles the injected LogViewModel
 * "Error", and assigns it as DataContext before loading the XAML.
 */
using VELRATOR.GraphicsModuleProject.Interfaces;
using System.Windows.Controls;

namespace VELRATOR.GraphicsModuleProject.Wpf
{
    /// <summary>
    /// Interaction logic for LogErrorView.xaml
    /// </summary>
    public partial class LogErrorView : UserControl, ISortable
    {
        private int _sortIndex;

        public LogErrorView(LogViewModel vm)
        {
            SortIndex = 0;
            vm.Initialize("Error");
            DataContext = vm;
            InitializeComponent();
        }

        public int SortIndex { get => _sortIndex; set => _sortIndex = value; }
    }
}
