/*
 * Shows the log tab. The constructor sets sort position 4, titles its own LogTabViewModel "Log",
 * and makes it the DataContext before the XAML loads.
 */
using VELRATOR.GraphicsModuleProject.Interfaces;
using System.Windows.Controls;

namespace VELRATOR.GraphicsModuleProject.Wpf
{
    /// <summary>
    /// Interaction logic for LogTabView.xaml
    /// </summary>
    public partial class LogTabView : UserControl, ISortable
    {
        private int _sortIndex;
        
        public LogTabView(LogTabViewModel vm)
        {
            SortIndex = 4;
            vm.Initialize("Log");
            DataContext = vm;
            InitializeComponent();
        }

        public int SortIndex { get => _sortIndex; set => _sortIndex = value; }
    }

    /// <summary>
    /// A plain holder with no change notification, so Title must be set through Initialize before
    /// it becomes a DataContext.
    /// </summary>
    public class LogTabViewModel
    {
        public int SortIndex { get => _sortIndex; set => _sortIndex = value; }
        private int _sortIndex;

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        /// <summary>
        /// Title stays null until Initialize is called.
        /// </summary>
        private string _title = null;

        public LogTabViewModel()
        {

        }

        public void Initialize(string title)
        {
            Title = title;
        }
    }

}
