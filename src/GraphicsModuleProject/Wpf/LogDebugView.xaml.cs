/*
 * Shows the debug log. The constructor sets sort position 1, gives the injected LogViewModel the
 * title "Debug", and makes it the DataContext before InitializeComponent.
 */
using VELRATOR.GraphicsModuleProject.Interfaces;
using System.Windows.Controls;

namespace VELRATOR.GraphicsModuleProject.Wpf
{
    /// <summary>
    /// Interaction logic for LogDebugView.xaml
    /// </summary>
    public partial class LogDebugView : UserControl, ISortable
    {
        private int _sortIndex;

        public LogDebugView(LogViewModel vm)
        {
            SortIndex = 1;
            vm.Initialize("Debug");
            DataContext = vm;
            InitializeComponent();
        }

        public int SortIndex { get => _sortIndex; set => _sortIndex = value; }
    }
}
