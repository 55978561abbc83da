using Prism.Commands;
using Prism.Mvvm;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;

namespace VELRATOR.GraphicsModuleProject.Wpf.DataView.DataGridWithInteractions
{
    /// <summary>
    /// The rows, the selected row and the master menu commands of DataGridWithInteractionsView.
    /// </summary>
    public class DataGridWithInteractionsViewModel<T> : BindableBase
        where T : ITestEntity<T>, IViewResource, IFilter, IInteractions<T>, new()
    {
        private string title;
        private T selectedItem;

        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        public ObservableCollection<T> Items { get; } = new ObservableCollection<T>();

        public T SelectedItem
        {
            get { return selectedItem; }
            set { SetProperty(ref selectedItem, value); }
        }

        public List<DelegateCommand<T>> MenuCommands { get; } = new List<DelegateCommand<T>>();

        /// <summary>
        /// Adds 50 generated entities, as SearchDataGridViewModelServerPaging.TestData does.
        /// </summary>
        public void TestData()
        {
            var item = new T();
            for (int i = 0; i < 50; i++)
            {
                Items.Add(item.RandomEntity);
            }
        }

        /// <summary>
        /// A null list is ignored.
        /// </summary>
        public void RealData(List<T> data)
        {
            if (data != null)
            {
                foreach (var item in data)
                {
                    Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Opens the double-clicked row: the grid then shows that row's slaves in its place.
        /// </summary>
        public void MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var slaves = (SelectedItem as ISlaves<T>)?.Slaves();
            if (slaves != null)
            {
                Items.Clear();
                RealData(slaves);
            }
        }
    }
}
