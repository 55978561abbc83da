/*
 * View model for the samples tab, built on MainViewModelBase. The constructor wires the export
 * command, subscribes to the sample-grid refresh event and calls CreateFilter2 for
 * SampleModel.Collection, Child and GrandChild. A refresh event or a window load reruns the
 * refresh service over the animal, sample and test views while IsBusy is raised. The export writes
 * each sample in the multi-selection through a named CSV exporter. Becoming active or inactive
 * shows or hides the status bar through the event aggregator.
 */
using ModelDataAccess;
using VELRATOR.IOModuleProject;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ServicesModuleProject.Interfaces;
using Prism;
using Prism.Commands;
using Prism.Events;
using System;
using System.ComponentModel;
using System.Linq;
using Unity;
using Prism.Logging;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;


namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Views
{
    /// <summary>
    /// Implements IActiveAware so Prism can report when its tab becomes active; SamplesItemView
    /// passes its own IsActive on to this class.
    /// </summary>
    public class SampleViewModel : MainViewModelBase, ISampleViewModel, IActiveAware
    {
        /// <summary>
        /// Takes the services the module registers for this view (see ClisMainModule) and adds
        /// this view's export command to the header commands the base class makes.
        /// </summary>
        public SampleViewModel(IUnityContainer container, IEventAggregator eventAggregator, ILoggerFacade loggerService, IDictionariesService dictionariesService, ISelectionGenericNonGenericBridge selection, IMultiSelectionService multiselection, IAnimalModelService animalModel, ISampleModelService sampleModel, ITestModelService testModel, IAnimalFilterService animalFilterService, ISampleFilterService sampleFilterService, ITestFilterService testFilterService, IErrorHandlerService errorHandler, ISharedScaffoldingService sharedScaffoldingService, ISharedReportingService sharedReportingService, IPathService pathService, IHeaderService gridHeadersService, IRefreshService refreshService, INewDialogsService newDialogService, IEditDialogsService editDialogService, ILabDeleteDialogsService deleteDialogService)
            : base(container, eventAggregator, loggerService, dictionariesService, selection, multiselection, animalModel, sampleModel, testModel, animalFilterService, sampleFilterService, testFilterService, errorHandler, sharedScaffoldingService, sharedReportingService, pathService, gridHeadersService, refreshService, newDialogService, editDialogService, deleteDialogService)
        {
            // Runs ExportCsv2, which writes out the samples picked in the sample grid.
            ExportSampleCommand = new DelegateCommand(ExportCsv2);
            Title = "Samples";
            // Each RefreshSampleDataGridEvent reloads the views through OnWindowLoadedAction.
            eventAggregator.GetEvent<RefreshSampleDataGridEvent>().Subscribe(OnRefreshSampleDataGrid);
            // The grids' views over this view's model, each with its filter (see CreateFilter2).
            CreateFilter2(SampleModel.Collection);
            CreateFilter2(SampleModel.Child);
            CreateFilter2(SampleModel.GrandChild);
        }

        #region Props
        private string title;
        /// <summary>
        /// The setter raises no change notification.
        /// </summary>
        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
            }
        }
        #endregion

        #region ISampleViewModel Implementation
        private void OnRefreshSampleDataGrid(object obj)
        {
            this.OnWindowLoadedAction();
        }
        #endregion

        #region Public Function
        //needed asynchron reload to adapt scope to new organisation unit if any
        protected async override void OnWindowLoadedAction()
        {
            // IsBusy stays true for the whole awaited refresh; because this is an async void
            // override, callers cannot await it, and control returns to them at the first await.
            this.IsBusy = true;
            await this.refreshService.RefreshView(this.animalView, this.sampleView, this.testView);
            this.IsBusy = false;
        }

        private async void ExportCsv2()
        {
         
            // The path service and the exporter registered under the name
            // ExportSampleMultiSelectionCsv are taken from the container on each export.
            var pathService = container.Resolve<IPathService>();
            var exporter = container.Resolve<IExportType<ModelModuleProject.ClisModel.Sample>>("ExportSampleMultiSelectionCsv");
            exporter.Initialize(pathService.ExportPath("Samples"), false);
            exporter.WriteHeader();
            // The rows come from the multi-selection service, which the sample grid feeds on every
            // selection change; an empty selection leaves only the header.
            foreach (Sample item in this.MultiSelectionService.SelectedSamples)
            {
                exporter.WriteObjAsRow(item);
            }
            // The exporter is disposed before RaportExport runs, so the report comes after the
            // exporter is done.
            await exporter.DisposeAsync();
            this.RaportExport("Samples");
        }

        /// <summary>
        /// Returns the selected sample when it has at least one test; otherwise, including when the
        /// sample or its Tests is null, returns the first sample in the collection, which is null
        /// if the collection is empty.
        /// </summary>
        private Sample  SetFocus()
        {
            Sample result = SelectionService.SelectedSample;
            if (result != null)
            {
                if (result.Tests != null)
                {
                    if (result.Tests.Count > 0) { return result; }
                    else { return SampleModel.Collection.FirstOrDefault(); }
                }
                else { return SampleModel.Collection.FirstOrDefault(); }

            }
            else { return SampleModel.Collection.FirstOrDefault(); }

        }

        private void MainWindowClosing(object sender, CancelEventArgs e)
        {

        }
        #endregion

        #region Interface IActiveAware
        /// <summary>
        /// Backing field for IsActive; the view model starts inactive.
        /// </summary>
        private bool _IsActive = false;

        public bool IsActive
        {
            get
            {
                return _IsActive;
            }
            set
            {
                // Acts only on a real change. Activation publishes ShowStatusBar with 2, the sample
                // status bar. Deactivation publishes HideStatusBar. IsActiveChanged
                // is raised in both cases.
                if (_IsActive != value)
                {
                    _IsActive = value;
                    if (_IsActive)
                    {
                        eventAggregator.GetEvent<ShowStatusBar>().Publish(2);
                    }
                    else
                    {
                        eventAggregator.GetEvent<HideStatusBar>().Publish(null);
                    }

                    IsActiveChanged(this, EventArgs.Empty);
                }
            }
        }


        /// <summary>
        /// The empty default delegate lets IsActiveChanged be raised without a null check, even
        /// with no subscribers.
        /// </summary>
        public event EventHandler IsActiveChanged = delegate { };
        #endregion




    
    }
}
