/*
 * Search bar control whose view model is created in Init rather than injected.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace VELRATOR.GraphicsModuleProject.Wpf.SearchBar
{
    /// <summary>
    /// Interaction logic for SearchBarView.xaml
    /// </summary>
    public partial class SearchBarView : UserControl
    {
        public SearchBarView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Each call makes a fresh view model around item and replaces the DataContext.
        /// </summary>
        public void Init<T>(T item)
        {
            SearchBarViewModel<T> vm = new SearchBarViewModel<T>();
            vm.Item = item;
            this.DataContext = vm;
        }
    }
}
