/*
 * Holds the rows that DataGridView binds to; replacing Items raises PropertyChanged through
 * SetProperty, while adding or removing rows notifies through the collection itself.
 */
using Prism.Mvvm;
using System.Collections.ObjectModel;

namespace VELRATOR.GraphicsModuleProject.Wpf.DataView.OnDataGrid
{
    /// <summary>
    /// The rows that DataGridView shows.
    /// </summary>
    public class DataGridViewModel<T> : BindableBase
    {
        private ObservableCollection<T> items = new ObservableCollection<T>();

        public ObservableCollection<T> Items
        {
            get { return items; }
            set { SetProperty(ref items, value); }
        }
    }
}
