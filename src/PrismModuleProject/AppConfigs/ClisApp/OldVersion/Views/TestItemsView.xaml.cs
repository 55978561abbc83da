/*
 * Code-behind for the tests tab. It takes a TestViewModel as its DataContext and runs the model's
 * loaded command once the control has loaded. It gives the refresh service a callback that rebinds
 * its three grids to the model's animal, sample and test views. It forwards Prism's IsActive flag
 * to its DataContext whenever that implements IActiveAware, and reports a sort index of 2.
 */
using VELRATOR.GraphicsModuleProject.Interfaces;
using Prism;
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Views
{
    /// <summary>
    /// Interaction logic for TestItemsView.xaml
    /// </summary>
    public partial class TestItemsView : UserControl, IActiveAware, ISortable
    {
        private bool _IsActive;
        TestViewModel viewModel = null;

        public TestItemsView(TestViewModel viewModel)
        {
            SortIndex = 2;
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(MainWindow_Loaded);
            this.viewModel = viewModel;
            this.DataContext = this.viewModel;
            // The refresh rebinds the grids once it has reloaded the models.
            viewModel.refreshService.RefreshItemSources = RefreshItemsSources;
        }

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            viewModel.LoadedCommand.Execute();
        }

        /// <summary>
        /// Runs through the delegate set in the constructor and reads the model's views on every
        /// call, so the grids show whatever views the model holds at that moment.
        /// </summary>
        public void RefreshItemsSources()
        {
            AnimalCtrl.AnimalGrid.ItemsSource = viewModel.AnimalsView;
            SampleCtrl.SampleGrid.ItemsSource = viewModel.SamplesView;
            TestCtrl.TestGrid.ItemsSource = viewModel.TestsView;
        }      

        #region IActiveAware

        public bool IsActive
        {
            get { return _IsActive; }
            set
            {
                // Only a real change is stored and passed on to the DataContext.
                if (_IsActive != value)
                {
                    _IsActive = value;
                    var activeAware = this.DataContext as IActiveAware;
                    if (activeAware != null) activeAware.IsActive = value;
                }
            }
        }

        /// <summary>
        /// Starts with an empty delegate, so raising the event needs no null check.
        /// </summary>
        public event EventHandler IsActiveChanged = delegate { };
        #endregion

        #region ISortable

        private int index;

        public int SortIndex
        {
            get
            {
                return index;
            }

            set
            {
                index = value;
            }
        }

        #endregion
    }
}
