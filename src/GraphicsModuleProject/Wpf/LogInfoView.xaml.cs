/*
 * Shows the info log. The constructor sets sort position 2, titles the injected LogViewModel
 * "Info", and assigns it as DataContext before InitializeComponent builds the bindings.
 */
using VELRATOR.GraphicsModuleProject.Interfaces;
using System.Windows.Controls;

namespace VELRATOR.GraphicsModuleProject.Wpf
{
    /// <summary>
    /// Interaction logic for LogInfoView.xaml
    /// </summary>
    public partial class LogInfoView : UserControl, ISortable
    {
        private int _sortIndex;

        public LogInfoView(LogViewModel vm)
        {
            SortIndex = 2;
            vm.Initialize("Info");
            DataContext = vm;
            InitializeComponent();
        }

        public int SortIndex { get => _sortIndex; set => _sortIndex = value; }
    }
}
