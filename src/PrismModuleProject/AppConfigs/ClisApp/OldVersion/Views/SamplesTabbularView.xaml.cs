/*
 * Tab view for samples that takes SampleViewModel as its DataContext and runs the view model's
 * LoadedCommand once the view is loaded. It gives the refresh service a callback that binds the
 * animal, sample and test grids to the view model's views. IsActive is passed on to the
 * DataContext, and SortIndex places the view among the tabs.
 */
using ModelDataAccess;
using VELRATOR;
using VELRATOR.GraphicsModuleProject.Interfaces;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ServicesModuleProject.Interfaces;
using Prism;
using Prism.Commands;
using System;
using System.Windows;
using System.Windows.Controls;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Views
{
    /// <summary>
    /// Interaction logic for SamplesTabbularView.xaml
    /// </summary>
    public partial class SamplesItemView : UserControl, IActiveAware, ISortable
    {
        //annex the item's viewModel to the View
        #region Constructor
        public SamplesItemView(SampleViewModel viewModel)
        {
            SortIndex = 1;
            InitializeComponent();
            this.Loaded += new System.Windows.RoutedEventHandler(MainWindow_Loaded);
            this.viewModel = viewModel;
            this.DataContext = this.viewModel;
            // The refresh rebinds the grids once it has reloaded the models.
            viewModel.refreshService.RefreshItemSources = RefreshItemsSources;
        }

        #endregion
        /// <summary>
        /// WPF can raise Loaded again when the view is re-added to the visual tree, and
        /// LoadedCommand then runs each time.
        /// </summary>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            viewModel.LoadedCommand.Execute();
        }
        /// <summary>
        /// Needs the XAML-named AnimalCtrl, SampleCtrl and TestCtrl; each grid gets the matching
        /// view, which replaces any earlier source.
        /// </summary>
        public void RefreshItemsSources()
        {
            this.AnimalCtrl.AnimalGrid.ItemsSource = viewModel.AnimalsView;
            this.SampleCtrl.SampleGrid.ItemsSource = viewModel.SamplesView;  
            this.TestCtrl.TestGrid.ItemsSource = viewModel.TestsView;
        }

        #region viewModel

        private SampleViewModel viewModel = null;

        #endregion

        #region IActiveAware
        private bool _IsActive = false;

        public bool IsActive
        {
            get
            {
                return _IsActive;
            }
            set
            {
                // Only a real change is passed on; a DataContext that implements IActiveAware, as
                // SampleViewModel does, then shows or hides the status bar.
                if (_IsActive != value)
                {
                    _IsActive = value;
                    IActiveAware viewModel = this.DataContext as IActiveAware;
                    if (viewModel != null)
                        viewModel.IsActive = value;
                }
            }
        }


        public event EventHandler IsActiveChanged = delegate { };
        #endregion

        # region ISortAble implementation
        // order of the this view in the tab controll
        public int SortIndex { get; set; } 
        #endregion
    }
}
