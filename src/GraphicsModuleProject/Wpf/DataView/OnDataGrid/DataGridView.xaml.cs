/*
 * Gives the grid a new view model for T; a non-null list is copied into an ObservableCollection,
 * while null leaves Items as the view model creates it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using Prism.Regions;
using System.Collections.Generic;

namespace VELRATOR.GraphicsModuleProject.Wpf.DataView.OnDataGrid
{
    [ViewSortHint("103")]
    public partial class DataGridView
    {
        public DataGridView()
        {
            InitializeComponent();
        }

        public void Init<T>(List<T> items)
        {
            DataGridViewModel<T> ctx = new DataGridViewModel<T>();
            if (items != null)
                ctx.Items = new ObservableCollection<T>(items);
            DataContext = ctx;
        }
    }
}
