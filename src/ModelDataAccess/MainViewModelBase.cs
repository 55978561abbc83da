/*
 * Base view model for a window that lists animals, samples and tests. Derived classes implement
 * OnWindowLoadedAction, which LoadedCommand runs once per instance, and call CreateFilter or
 * CreateFilter2 to wrap their collections in filtered views shared with the matching filter
 * service. The constructor stores every injected service and builds the commands inside a delegate
 * handed to the shared scaffolding service's TryCatch. New and edit commands each prepare a shared
 * dialog service with an enum value and then open its popup. Delete commands pass the caller's
 * completion callback to a delete dialog service. RaportExport logs and announces an export
 * through the event aggregator.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.Reporting.WinForms;
using Prism.Commands;
using Prism.Events;
using Prism.Interactivity;
using Prism.Interactivity.InteractionRequest;
using Prism.Logging;
using Prism.Mvvm;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ServicesModuleProject;
using VELRATOR.ServicesModuleProject.Interfaces;
using Unity;

namespace ModelDataAccess
{
    /// <summary>
    /// Abstract, so a concrete view model must supply OnWindowLoadedAction and decide which
    /// collections feed the animal, sample and test views.
    /// </summary>
    public abstract class MainViewModelBase : BindableBase
    {
        #region General

        #region Field
        /// <summary>
        /// Guard flag for LoadedAction: it starts false in the constructor and becomes true only
        /// after the load hook has returned once.
        /// </summary>
        private bool loaded;
        private DelegateCommand loadedCmd;
        /// <summary>
        /// Raised through SetProperty so a bound busy indicator updates; no code in this class sets
        /// it.
        /// </summary>
        private bool isBusy;
        #endregion

        #region Service Field
        /// <summary>
        /// Protected services are meant for derived classes; the constructor assigns all of them.
        /// </summary>
        protected IUnityContainer container;
        protected IEventAggregator eventAggregator;
        protected ILoggerFacade logger;
        protected IErrorHandlerService errorHandler;

        private ISelectionService selectionService;
        private ISelectionGenericNonGenericBridge selectionService2;
        private IMultiSelectionService multiSelectionService;
        private IAnimalModelService animalModel;
        private ISampleModelService sampleModel;
        private ITestModelService testModel;
        protected IDictionariesService dictionariesService;
        protected ISharedScaffoldingService sharedScaffoldingService;
        protected ISharedReportingService sharedReportingService;
        protected IPathService pathService;
        /// <summary>
        /// Public field, not a property, so bindings cannot observe it and callers may overwrite it
        /// directly.
        /// </summary>
        public IRefreshService refreshService;
        protected ILabDeleteDialogsService deleteDialogService;
        private INewDialogsService newDialogService;
        private IEditDialogsService editDialogService;
        #endregion

        #region General Props
        public IDictionariesService DictionariesModel
        {
            get { return dictionariesService; }
        }

        public DelegateCommand LoadedCommand
        {
            get { return loadedCmd; }
            private set
            {
                loadedCmd = value;
            }
        }
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }

        /// <summary>
        /// SetProperty in these setters raises PropertyChanged only when the new value differs from
        /// the stored one.
        /// </summary>
        public ISelectionService SelectionService
        {
            get { return selectionService; }
            set
            {
                SetProperty(ref selectionService, value);
            }
        }
        /// <summary>
        /// The constructor fills this from its selection argument; SelectionService above is not
        /// set by the constructor.
        /// </summary>
        public ISelectionGenericNonGenericBridge SelectionService2
        {
            get { return selectionService2; }
            set
            {
                SetProperty(ref selectionService2, value);
            }
        }
        public IMultiSelectionService MultiSelectionService
        {
            get { return multiSelectionService; }
            set
            {
                SetProperty(ref multiSelectionService, value);
            }
        }
        public IAnimalModelService AnimalModel
        {
            get { return animalModel; }
            set
            {
                SetProperty(ref animalModel, value);
            }
        }
        public ISampleModelService SampleModel
        {
            get { return sampleModel; }
            set
            {
                SetProperty(ref sampleModel, value);
            }
        }
        public ITestModelService TestModel
        {
            get { return testModel; }
            set
            {
                SetProperty(ref testModel, value);
            }
        }

        #endregion
        #endregion

        #region Command && functions && Propery Fields

        #region Create New
        /// <summary>
        /// Backing fields for the new, edit and delete commands; the constructor fills them all
        /// through the public properties below.
        /// </summary>
        private ICommand _NewAnimalCommand;
        private ICommand _NewSampleCommand;
        private ICommand _NewTestCommand;
        #endregion

        #region Edit selected
        private ICommand _EditAnimalCommand;
        private ICommand _EditSampleCommand;
        private ICommand _EditTestCommand;
        #endregion

        #region Delete Command
        private ICommand deleteTestCommand;
        private ICommand deleteSampleCommand;
        private ICommand deleteAnimalCommand;
        #endregion

        #region Animal Props
        /// <summary>
        /// Source and view pairs that CreateFilter2 replaces on each call; derived classes can also
        /// pass the view fields by ref to CreateFilter.
        /// </summary>
        protected CollectionViewSource animalCollectionViewSource;
        protected ICollectionView animalView;
        #endregion

        #region Sample Props
        protected CollectionViewSource sampleCollectionViewSource;
        protected ICollectionView sampleView; 
        #endregion

        #region Test Props
        protected CollectionViewSource testCollectionViewSource;
        protected ICollectionView testView;
        #endregion
        #region Headers
        /// <summary>
        /// Exposed read-only through GridHeaders; set once from the constructor's header service
        /// argument.
        /// </summary>
        private IHeaderService gridHeaders;
        #endregion
        #region Raport
        /// <summary>
        /// Export command slots; the constructor leaves them null, so a derived class must assign
        /// them through the public setters.
        /// </summary>
        private ICommand exportAnimalCommand;
        private ICommand exportSampleCommand;
        private ICommand exportTestCommand;

        #endregion

        #region Popup Command
        /// <summary>
        /// Popup commands and interaction requests; the private setters mean only this class can
        /// replace them, while views bind to the getters.
        /// </summary>
        private ICommand newAnimalPopupViewCommand;
        private ICommand newSamplePopupViewCommand;
        private InteractionRequest<IDialogConfirmationService<Animal, Sample, Test>> newTestPopupViewRequest;
        private ICommand newTestPopupViewCommand;
        private InteractionRequest<IDialogConfirmationService<Animal, Sample, Test>> editAnimalPopupViewRequest;
        private ICommand editAnimalPopupViewCommand;
        private InteractionRequest<IDialogConfirmationService<Animal, Sample, Test>> editSamplePopupViewRequest;
        private ICommand editSamplePopupViewCommand;
        private InteractionRequest<IDialogConfirmationService<Animal, Sample, Test>> editTestPopupViewRequest;
        private ICommand editTestPopupViewCommand;
        #endregion
        public ICommand NewAnimalPopupViewCommand
        {
            get => newAnimalPopupViewCommand;
            private set => newAnimalPopupViewCommand = value;
        }

        public ICommand NewSamplePopupViewCommand
        {
            get => newSamplePopupViewCommand;
            private set => newSamplePopupViewCommand = value;
        }

        public InteractionRequest<IDialogConfirmationService<Animal, Sample, Test>> NewTestPopupViewRequest
        {
            get => newTestPopupViewRequest;
            private set => newTestPopupViewRequest = value;
        }

        public ICommand NewTestPopupViewCommand
        {
            get => newTestPopupViewCommand;
            private set => newTestPopupViewCommand = value;
        }

        public InteractionRequest<IDialogConfirmationService<Animal, Sample, Test>> EditAnimalPopupViewRequest
        {
            get => editAnimalPopupViewRequest;
            private set => editAnimalPopupViewRequest = value;
        }

        public ICommand EditAnimalPopupViewCommand
        {
            get => editAnimalPopupViewCommand;
            private set => editAnimalPopupViewCommand = value;
        }

        public InteractionRequest<IDialogConfirmationService<Animal, Sample, Test>> EditSamplePopupViewRequest
        {
            get => editSamplePopupViewRequest;
            private set => editSamplePopupViewRequest = value;
        }

        public ICommand EditSamplePopupViewCommand
        {
            get => editSamplePopupViewCommand;
            private set => editSamplePopupViewCommand = value;
        }

        public InteractionRequest<IDialogConfirmationService<Animal, Sample, Test>> EditTestPopupViewRequest
        {
            get => editTestPopupViewRequest;
            private set => editTestPopupViewRequest = value;
        }

        public ICommand EditTestPopupViewCommand
        {
            get => editTestPopupViewCommand;
            private set => editTestPopupViewCommand = value;
        }


        // Command
        public ICommand NewAnimalCommand
        {
            // Public setters let a derived class replace the command built in the constructor; no
            // change notification is raised, so a replacement made after binding is not seen by
            // the view.
            get { return _NewAnimalCommand; }
            set
            { 
                _NewAnimalCommand = value;
            }
        }
        public ICommand NewSampleCommand
        {
            get { return _NewSampleCommand; }
            set
            {
                _NewSampleCommand = value;
            }
        }
        public ICommand NewTestCommand
        {
            get { return _NewTestCommand; }
            set
            {
                _NewTestCommand = value;
            }
        }
        public ICommand EditAnimalCommand
        {
            get { return _EditAnimalCommand; }
            set
            {
                _EditAnimalCommand = value;
            }
        }
        public ICommand EditSampleCommand
        {
            get { return _EditSampleCommand; }
            set
            {
                _EditSampleCommand = value;
            }
        }

        public ICommand EditTestCommand
        {
            get { return _EditTestCommand; }
            set
            {
                _EditTestCommand = value;
            }
        }
        public ICommand DeleteTestCommand
        {
            get => deleteTestCommand;
            set => deleteTestCommand = value;
        }

        public ICommand DeleteSampleCommand
        {
            get => deleteSampleCommand;
            set => deleteSampleCommand = value;
        }

        public ICommand DeleteAnimalCommand
        {
            get => deleteAnimalCommand;
            set => deleteAnimalCommand = value;
        }
        /// <summary>
        /// Plain auto-property with no change notification, so a binding reads only its value at
        /// the time of binding.
        /// </summary>
        public string InteractionResultMessage { get; set; }

        /// <summary>
        /// Plain getter over animalView with no change notification: a binding that reads it before
        /// CreateFilter2 or CreateFilter has filled the field gets null and is not told when the
        /// view appears.
        /// </summary>
        public ICollectionView AnimalsView => animalView;

        private IAnimalFilterService animalFilterService;
        /// <summary>
        /// Also read by CreateFilter and CreateFilter2, which take the Filter method from whatever
        /// service this holds at that moment.
        /// </summary>
        public IAnimalFilterService AnimalFilter
        {
            get => animalFilterService;
            set => animalFilterService = value;
        }
        public ICollectionView SamplesView => sampleView;

        private ISampleFilterService sampleFilterService;
        public ISampleFilterService SampleFilter
        {
            get => sampleFilterService;
            set => sampleFilterService = value;
        }
        public ICollectionView TestsView => testView;

        private ITestFilterService testFilterService;
        public ITestFilterService TestFilter
        {
            get => testFilterService;
            set => testFilterService = value;
        }
        
        public IHeaderService GridHeaders
        {
            get { return gridHeaders; }
        }

        public ICommand ExportAnimalCommand
        {
            get => exportAnimalCommand;
            set => exportAnimalCommand = value;
        }

        public ICommand ExportSampleCommand
        {
            get => exportSampleCommand;
            set => exportSampleCommand = value;
        }

        public ICommand ExportTestCommand
        {
            get => exportTestCommand;
            set => exportTestCommand = value;
        }

        #region Constructors
        /// <summary>
        /// Everything except loaded and the scaffolding service is assigned inside the TryCatch
        /// delegate, so sharedScaffoldingService must be stored first; it is the object that runs
        /// the rest.
        /// </summary>
        public MainViewModelBase(IUnityContainer container, IEventAggregator eventAggregator, ILoggerFacade loggerService, IDictionariesService dictionariesService, ISelectionGenericNonGenericBridge selection, IMultiSelectionService multiselection, IAnimalModelService animalModel, ISampleModelService sampleModel, ITestModelService testModel, IAnimalFilterService animalFilterService, ISampleFilterService sampleFilterService, ITestFilterService testFilterService, IErrorHandlerService errorHandler,ISharedScaffoldingService sharedScaffoldingService, ISharedReportingService sharedReportingService, IPathService pathService, IHeaderService gridHeadersService, IRefreshService refreshService, INewDialogsService newDialogService, IEditDialogsService editDialogService, ILabDeleteDialogsService deleteDialogService)
        {
            loaded = false;
            this.sharedScaffoldingService = sharedScaffoldingService;
            this.sharedScaffoldingService.TryCatch(() => {

                this.container = container;
                this.eventAggregator = eventAggregator;
                logger = loggerService;
                this.errorHandler = errorHandler;

                this.dictionariesService = dictionariesService;
                SelectionService2 = selection;
                MultiSelectionService = multiselection;
                AnimalModel = animalModel;
                SampleModel = sampleModel;
                TestModel = testModel;
                this.animalFilterService = animalFilterService;
                this.sampleFilterService = sampleFilterService;
                this.testFilterService = testFilterService;
                // These property assignments store the same instances the three lines above
                // already wrote to the backing fields.
                AnimalFilter = animalFilterService;
                SampleFilter = sampleFilterService;
                TestFilter = testFilterService;
                this.errorHandler = errorHandler;
                this.sharedReportingService = sharedReportingService;
                this.pathService = pathService;
                gridHeaders = gridHeadersService;
                this.refreshService = refreshService;
                this.newDialogService = newDialogService;
                this.editDialogService = editDialogService;
                this.deleteDialogService = deleteDialogService;

                // LoadedCommand has no CanExecute; repeated executions are absorbed by the loaded
                // flag in LoadedAction.
                LoadedCommand = new DelegateCommand(LoadedAction);
                // All three new commands share one NewDialog service, so Initialize must run
                // before PopupViewCommand.Execute to select which kind of item the popup creates;
                // CanExecute is always true.
                NewAnimalCommand = new DelegateCommand(
                    () => {
                        NewDialog.Initialize(NewDialogEnum.NewAnimal);
                        NewDialog.PopupViewCommand.Execute(null);
                    }, () => true);
                NewSampleCommand = new DelegateCommand(
                    () => {
                        NewDialog.Initialize(NewDialogEnum.NewSample);
                        NewDialog.PopupViewCommand.Execute(null);
                    }, () => true);
                NewTestCommand = new DelegateCommand(
                    () => {
                        NewDialog.Initialize(NewDialogEnum.NewTest);
                        NewDialog.PopupViewCommand.Execute(null);
                    }, () => true);
                // Same pattern on the shared EditDialog service: the enum set by Initialize
                // decides which entity the following popup edits.
                EditAnimalCommand = new DelegateCommand(
                    () => {
                        EditDialog.Initialize( EditDialogEnum.EditAnimal );
                        EditDialog.PopupViewCommand.Execute(null);
                    }, () => true);
                EditSampleCommand = new DelegateCommand(
                    () => {
                        EditDialog.Initialize(EditDialogEnum.EditSample);
                        EditDialog.PopupViewCommand.Execute(null);
                    }, () => true);
                EditTestCommand = new DelegateCommand(
                    () => {
                        EditDialog.Initialize(EditDialogEnum.EditTest);
                        EditDialog.PopupViewCommand.Execute(null);
                    }, () => true);

                // The command parameter is cast to Action and stored as the dialog's
                // FinishCallback before DeleteList runs, so the dialog already holds the caller's
                // callback when deletion starts; a null parameter leaves the callback null.
                DeleteTestCommand = new MyDelegateCommand(
                (finishCallback) =>
                {
                    // Uses the constructor argument captured by the closure, which is the same
                    // object stored in the deleteDialogService field.
                    deleteDialogService.TestsDeleteDialogs.FinishCallback = (Action)finishCallback;
                    deleteDialogService.TestsDeleteDialogs.DeleteList();
                });
                DeleteSampleCommand = new MyDelegateCommand(
                (finishCallback) =>
                {
                    deleteDialogService.SamplesDeleteDialogs.FinishCallback = (Action)finishCallback;
                    deleteDialogService.SamplesDeleteDialogs.DeleteList();
                });
                DeleteAnimalCommand = new MyDelegateCommand(
                (finishCallback) =>
                {
                    deleteDialogService.AnimalsDeleteDialogs.FinishCallback = (Action)finishCallback;
                    deleteDialogService.AnimalsDeleteDialogs.DeleteList();
                });


            });
        }
        #endregion
        /// <summary>
        /// Read at execute time by the new commands, so they always use the service passed to the
        /// constructor; there is no setter.
        /// </summary>
        public INewDialogsService NewDialog
        {
            get => newDialogService;
        }

        public IEditDialogsService EditDialog
        {
            get => editDialogService;
        }

        #endregion

        #region General
        /// <summary>
        /// Hook for one-time setup once the window has loaded, typically filling collections and
        /// calling CreateFilter or CreateFilter2.
        /// </summary>
        protected abstract void OnWindowLoadedAction();
        /// <summary>
        /// The flag is set only after the hook returns, so if OnWindowLoadedAction throws, loaded
        /// stays false and the next LoadedCommand execution runs the hook again.
        /// </summary>
        private void LoadedAction()
        {
            if (!loaded)
            {
                OnWindowLoadedAction();
                loaded = true;
            }
        }
        /// <summary>
        /// Uses the WPF default view for the collection, which is the same view object every other
        /// binding to that collection gets, so the filter applies wherever the collection is shown.
        /// The caller's variable receives the view through ref, for example CreateFilter(ref
        /// animalView, animals) fills the animalView field. For a T other than Animal, Sample or
        /// Test the view is still returned but no filter is attached.
        /// </summary>
        protected void CreateFilter<T>(ref ICollectionView cview,ObservableCollection<T> c) where T : class
        {
            cview = CollectionViewSource.GetDefaultView(c);
            if (typeof(T) == typeof(Animal))
            {
                // The filter service gets the view before the predicate is attached, so the
                // service can refresh that same view when its criteria change.
                AnimalFilter.CollectionView = cview;
                // The method group is bound to the filter service instance current at this call;
                // replacing AnimalFilter later does not change this view's predicate.
                cview.Filter = AnimalFilter.Filter;
            }
            else if (typeof(T) == typeof(Sample))
            {
                SampleFilter.CollectionView = cview;
                cview.Filter = SampleFilter.Filter;
            }
            else if (typeof(T) == typeof(Test))
            {
                TestFilter.CollectionView = cview;
                cview.Filter = TestFilter.Filter;
            }
        }
        /// <summary>
        /// Unlike CreateFilter, each call builds a fresh CollectionViewSource, so the view is
        /// separate from the collection's default view and only bindings to AnimalsView,
        /// SamplesView or TestsView see the filter. A second call for the same T replaces both the
        /// stored source and view and points the filter service at the new view. A T other than the
        /// three entity types changes nothing.
        /// </summary>
        protected void CreateFilter2<T>(ObservableCollection<T> c) where T : class
        {
            if (typeof(T) == typeof(Animal))
            {
                animalCollectionViewSource = new CollectionViewSource { Source = c };
                animalView = animalCollectionViewSource.View;
                // Here the predicate is set before the service learns about the view, the reverse
                // of CreateFilter; the service's view reference is therefore available only after
                // the view is already filtering.
                animalView.Filter = AnimalFilter.Filter;
                AnimalFilter.CollectionView = animalView;
            }
            else if (typeof(T) == typeof(Sample))
            {
                sampleCollectionViewSource = new CollectionViewSource { Source = c };
                sampleView = sampleCollectionViewSource.View;
                sampleView.Filter = SampleFilter.Filter;
                SampleFilter.CollectionView = sampleView;
            }
            else if (typeof(T) == typeof(Test))
            {
                testCollectionViewSource = new CollectionViewSource { Source = c };
                testView = testCollectionViewSource.View;
                testView.Filter = TestFilter.Filter;
                TestFilter.CollectionView = testView;
            }
        }
        #endregion

        #region Raport
        /// <summary>
        /// Writes no file itself; it only reports the location. The message is built from
        /// pathService.ExportPath(typeName), logged at Info category with Medium priority, then
        /// published as a Confirmation titled "Export" on the ShowCustomMessageBox22 event, so any
        /// subscriber to that event decides how it is shown. For example RaportExport("Animal")
        /// yields "Report was generated to " followed by whatever ExportPath returns for "Animal".
        /// </summary>
        protected void RaportExport(string typeName)
        {
            string reportMsg = $"Report was generated to {pathService.ExportPath(typeName)}";
            logger.Log(reportMsg,Category.Info,Priority.Medium);
            eventAggregator.GetEvent<ShowCustomMessageBox22>().Publish(
                new Confirmation()
                {
                    Title = "Export",
                    Content = reportMsg
                });
        }
        #endregion

    }
}
