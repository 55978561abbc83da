/*
 * View model for the tests tab, built on MainViewModelBase, which receives all the injected
 * services. The constructor adds an export command, sets the title, subscribes to a test-grid
 * refresh event and builds filtered views over the test model's collection, child and grandchild
 * sets. Both the window load and that event start an async refresh of the animal, sample and test
 * views, with IsBusy raised around it. Activation publishes events that show or hide the status
 * bar. Export writes the multi-selected tests through a CSV exporter resolved by name from the
 * container.
 */
using Prism;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using VELRATOR.IOModuleProject;
using VELRATOR.ModelModuleProject.ClisModel;
using Prism.Events;
using Unity;
using ModelDataAccess;
using VELRATOR.ServicesModuleProject.Interfaces;
using VELRATOR.ServicesModuleProject;
using Prism.Commands;
using Prism.Logging;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Views
{
    public class TestViewModel : MainViewModelBase, ITestViewModel, IActiveAware
    {
        /// <summary>
        /// Takes the services the module registers for this view (see ClisMainModule) and adds
        /// this view's export command to the header commands the base class makes.
        /// </summary>
        public TestViewModel(IUnityContainer container, IEventAggregator eventAggregator, ILoggerFacade loggerService, IDictionariesService dictionariesService, ISelectionGenericNonGenericBridge selection, IMultiSelectionService multiselection, IAnimalModelService animalModel, ISampleModelService sampleModel, ITestModelService testModel, IAnimalFilterService animalFilterService, ISampleFilterService sampleFilterService, ITestFilterService testFilterService, IErrorHandlerService errorHandler, ISharedScaffoldingService sharedScaffoldingService, ISharedReportingService sharedReportingService, IPathService pathService, IHeaderService gridHeadersService, IRefreshService refreshService, INewDialogsService newDialogService, IEditDialogsService editDialogService, ILabDeleteDialogsService deleteDialogService)
            : base(container, eventAggregator, loggerService, dictionariesService, selection, multiselection, animalModel, sampleModel, testModel, animalFilterService, sampleFilterService, testFilterService, errorHandler, sharedScaffoldingService, sharedReportingService, pathService, gridHeadersService, refreshService, newDialogService, editDialogService, deleteDialogService)
        {
            ExportTestCommand = new DelegateCommand<object>(ExportTests);
            Title = "Tests";
            // Subscribe without options uses the publisher's thread and a weak reference to the
            // handler.
            eventAggregator.GetEvent<RefreshTestDataGridEvent>().Subscribe(OnRefreshTestDataGrid);
            // The grids' views over this view's model, each with its filter (see CreateFilter2).
            CreateFilter2(TestModel.Collection);
            CreateFilter2(TestModel.Child);
            CreateFilter2(TestModel.GrandChild);
        }

        /// <summary>
        /// A single static logger shared by all instances.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(TestViewModel));

        private string title;
        private bool _IsActive;

        public string Title
        {
            get
            {
                return this.title;
            }
            set
            {
                this.title = value;
            }
        }

        /// <summary>
        /// OnWindowLoadedAction is async void, so this call returns at its first await and the
        /// refresh goes on in the background.
        /// </summary>
        private void OnRefreshTestDataGrid(object obj)
        {
            // ohne await! wg. commands
            OnWindowLoadedAction();
        }

        /// <summary>
        /// Callers cannot await this method, so every exception from the refresh is caught here,
        /// logged by its message only, and IsBusy is cleared on both paths.
        /// </summary>
        protected override async void OnWindowLoadedAction()
        {
            try
            {
                // IsBusy is set before the await, so anything bound to it reflects the refresh
                // while it runs.
                IsBusy = true;
                await refreshService.RefreshView(animalView, sampleView, testView);
                IsBusy = false;
            }
            catch (Exception ex)
            {
                log.Error("OnWindowLoaded: " + ex.Message);
                IsBusy = false;
            }
        }

        #region Commands

        /// <summary>
        /// Resolves the named exporter on each call and initialises it with the export path for
        /// "Tests". It writes a header and then one row per selected test; with no selection only
        /// the header is written. The writer is disposed asynchronously before the export is
        /// reported.
        /// </summary>
        async void ExportTests(Object obj)
        {
            IExportType<Test> export = container.Resolve<IExportType<Test>>("ExportTestMultiSelectionCsv");
            export.Initialize(pathService.ExportPath("Tests"));
            export.WriteHeader();
            foreach (var item in MultiSelectionService.SelectedTests)
            {
                export.WriteObjAsRow(item);
            }
            await export.DisposeAsync();
            RaportExport("Tests");
        }

        #endregion


        #region Helper

        /// <summary>
        /// Prefers the last selected test id and falls back to the first test's id. An empty
        /// collection leaves firstItem null, so reading TestId throws a NullReferenceException.
        /// </summary>
        private string SetFocus()
        {
            string lastId = SelectionService.LastTestId;
            if (lastId != null)
            {
                return lastId;
            }
            else
            {
                var firstItem = TestModel.Collection.FirstOrDefault();
                return firstItem.TestId;
            }
        }

        #endregion

        private void MainWindowClosing(object sender, CancelEventArgs e)
        {
        }

        #region IActiveAware

        public bool IsActive
        {
            get { return _IsActive; }
            set
            {
                // Only a real change acts: activation publishes ShowStatusBar with 3, and
                // deactivation publishes HideStatusBar with null. IsActiveChanged is raised after
                // the publish.
                if (_IsActive != value)
                {
                    _IsActive = value;
                    if (_IsActive)
                        eventAggregator.GetEvent<ShowStatusBar>().Publish(3);
                    else
                        eventAggregator.GetEvent<HideStatusBar>().Publish(null);
                    IsActiveChanged(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler IsActiveChanged = delegate { };
        #endregion
    }
}
