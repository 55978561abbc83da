/*
 * View that binds three data grids to the animal view model's collection views and passes its
 * activation state on to its data context. The constructor sets the DataContext, hands
 * RefreshItemsSources to the view model's refresh service as a callback, and marks the view
 * active. Once the view is loaded, the view model's LoadedCommand runs. It also carries a sort
 * index, starting at 0.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VELRATOR.GraphicsModuleProject.Interfaces;
using Prism;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Views
{
    /// <summary>
    /// AnimalItemsView.xaml 的交互逻辑
    /// </summary>
    public partial class AnimalItemsView : UserControl, IActiveAware, ISortable
    {
        public event EventHandler IsActiveChanged = (param0, param1) => { };

        bool _IsActive;
        public bool IsActive
        {
            set
            {
                // Equal values return early, so the data context only sees real changes.
                if (_IsActive == value) return;

                _IsActive = value;
                if (this.DataContext is IActiveAware) (this.DataContext as IActiveAware).IsActive = value;
            }
            get { return _IsActive; }
        }

        AnimalViewModel viewModel = null;

        public AnimalItemsView(AnimalViewModel viewModel)
        {
            this.SortIndex = 0;
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(MainWindow_Loaded);
            this.viewModel = viewModel;
            this.DataContext = viewModel;
            // The refresh rebinds the grids once it has reloaded the models.
            viewModel.refreshService.RefreshItemSources = RefreshItemsSources;
            // This runs after DataContext is assigned, so the view model receives IsActive = true
            // if it implements IActiveAware.
            this.IsActive = true;
        }

        public void RefreshItemsSources()
        {
            AnimalCtrl.AnimalGrid.ItemsSource = viewModel.AnimalsView;
            SampleCtrl.SampleGrid.ItemsSource = viewModel.SamplesView;
            TestCtrl.TestGrid.ItemsSource = viewModel.TestsView;
        }

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            viewModel.LoadedCommand.Execute();
        }

        int sortIndex;
        public int SortIndex
        {
            get { return sortIndex; }
            set { sortIndex = value; }
        }
    }
}
