/*
 * Builds a three-level master, slave and detail grid view model where the master rows are read one
 * page at a time from a server query, and the slave and detail rows are taken from the entities'
 * own Slave collections. The constructor sets up filtered collection views and named
 * multi-selection services for each level. A view Loaded command first loads the lookup
 * dictionaries and then runs RefreshPaging, which replaces the page of masters and refills the two
 * lower grids. The First, Previous, Next and Last commands and the PageSize setter move the shared
 * start offset and query again. Busy state goes out as a WaitEvent on the event aggregator, and
 * the end of each busy period also raises OnDataLoaded.
 */
namespace VELRATOR.GraphicsModuleProject.Wpf.DataView.DataGridMasterSlaveDetail.AwaitVersion
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Collections.ObjectModel;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Threading;

    using Unity;
    using Prism.Events;
    using Prism.Mvvm;
    using Prism.Commands;

    using ModelModuleProject.ClisModel;
    using ModelModuleProject.CsnpModel;
    using ModelModuleProject.CommonModel;
    using CommonFunctions = VELRATOR.ModelModuleProject.ClisModel.CommonFunctions;
    using ModelModuleProject.InventoryModel;
    using ModelModuleProject.Interfaces.TypeBehavior;
    using ServicesModuleProject.Interfaces;
    using ServicesModuleProject;
    using PrismModuleProject.Main;
    using GraphicsModuleProject.Wpf.Interfaces;
    using Prism.Logging;

    /// <summary>
    /// The three type parameters form a chain: M's Slave items are of type S, and S's Slave items
    /// are of type D. Only M must support the paged master queries, and all three must provide a
    /// filter and a parameterless constructor, because throwaway instances are created to register
    /// filters and to run queries.
    /// </summary>
    public class DataGridMasterSlaveDetailViewModelServerPaging<M, S, D> : BindableBase, IRefreshUI, IWaiting

        where M : ITestEntity<M>, ISlave<S>, IFilter, IDictionaries, IRefreshModel<M>, IDbQueryForMaster<M>, new()

        where S : ITestEntity<S>, ISlave<D>, IFilter, IDictionaries, IRefreshModel<S>, new()

        where D : ITestEntity<D>, IFilter, IDictionaries, IRefreshModel<D>, new()
    {
        /// <summary>
        /// Container used to resolve the event aggregator, the logger and the selection services;
        /// it is null when the constructor is given no container.
        /// </summary>
        private IUnityContainer conatainer;

        /// <summary>
        /// Filters registered by a throwaway instance of each level and set as the Filter predicate
        /// of that level's collection view; the typed filter properties below look for their type
        /// among these three.
        /// </summary>
        private IFilter                                 masterFilter;
        private IFilter                                 slaveFilter;
        private IFilter                                 detailFilter;

        private IEventAggregator                        eventAggregator;

        private Dispatcher                              dispatcher;

        /// <summary>
        /// Measures each RefreshPaging run for the debug log entry; it is created only when a
        /// container is supplied.
        /// </summary>
        private IStopwatchService                       timer;
        private ILoggerFacade                           logger;

        private string                                  title;

        private CollectionViewSource                    collectionViewSourceMaster;
        private ICollectionView                         viewMaster;
        /// <summary>
        /// Source of the master collection view; the server page itself is held in masterPageItems,
        /// which is filled by RefreshPaging.
        /// </summary>
        private ObservableCollection<M>                 masterFilterItems;
        private ObservableCollection<M>                 masterPageItems;

        private CollectionViewSource                    collectionViewSourceSlave;
        private ICollectionView                         viewSlave;
        private ObservableCollection<S>                 slaveItems;

        private CollectionViewSource                    collectionViewSourceDetail;
        private ICollectionView                         viewDetail;
        private ObservableCollection<D>                 detailItems;

        private AnimalFilter                            animalFilter;
        private SampleFilter                            sampleFilter;
        private TestFilter                              testFilter;
        private SampleStatsFilter                       sampleStatsFilter;
        private ContainerFilter                         containerFilter;


        #region Selected Item cache

            /// <summary>
            /// Single-selection targets for the three grids; they are stored and raise change
            /// notification, and nothing else in this class reads them.
            /// </summary>
            private M selectedMaster;
            private S selectedSlave;
            private D selectedDetail;

        #endregion


        #region IRefreshUI

        private bool testDataSwitch = false;

            /// <summary>
            /// Read once by OnWindowLoadedAction to choose between test data and the server load,
            /// so it has to be set before the Loaded command runs; it raises no change
            /// notification.
            /// </summary>
            public bool TestDataSwitch
            {
                get { return testDataSwitch; }

                set { testDataSwitch = value; }
            }

        #endregion


        #region Constructors

            /// <summary>
            /// The title does two jobs: it is the display title, and it is the prefix of the
            /// registration names used to resolve the selection services. If any step throws, the
            /// exception is shown in a message box and the remaining setup steps are skipped.
            /// </summary>
            public DataGridMasterSlaveDetailViewModelServerPaging(IUnityContainer conatainer, string title, Dispatcher dispatcher = null)
            {
                try
                {
                    this.title = title;

                    if (conatainer != null)
                    {
                        this.conatainer     = conatainer;
                        this.eventAggregator    = conatainer.Resolve<IEventAggregator>();
                        this.logger             = conatainer.Resolve<ILoggerFacade>();

                        this.timer = new StopwatchService();
                    }

                    #region Master

                        // A throwaway instance is needed because RegisterNewFilter is an instance
                        // member of the entity type.
                        var master = new M();

                        MasterFilterItems = new ObservableCollection<M>();

                        MasterPageItems = new ObservableCollection<M>();

                        // The view is built over MasterFilterItems, so filtering acts on that
                        // collection and not on the server page in MasterPageItems.
                        collectionViewSourceMaster = new CollectionViewSource() { Source = MasterFilterItems };

                        viewMaster = collectionViewSourceMaster.View;

                        masterFilter = master.RegisterNewFilter();

                        viewMaster.Filter = masterFilter.Filter;

                        MasterCollectionView.Refresh();

                        // When the master filter changes, the master view is refiltered and
                        // FirstCommand is executed, which sets start to zero and queries the
                        // server again so paging begins from the first page.
                        masterFilter.Refresh = () =>
                        {
                            MasterCollectionView.Refresh();
                            FirstCommand.Execute(null);
                        };

                    #endregion

                    #region Slave

                        var slave  = new S();

                        SlaveItems = new ObservableCollection<S>();

                        collectionViewSourceSlave = new CollectionViewSource() { Source = SlaveItems };

                        viewSlave = collectionViewSourceSlave.View;

                        slaveFilter = slave.RegisterNewFilter();

                        viewSlave.Filter = slaveFilter.Filter;

                        SlaveCollectionView.Refresh();

                        // The slave and detail filters only refilter their local views and never
                        // query the server.
                        slaveFilter.Refresh = () =>
                        {
                            SlaveCollectionView.Refresh();
                        };

                    #endregion

                    #region Detail

                        var detail = new D();

                        DetailItems = new ObservableCollection<D>();

                        collectionViewSourceDetail = new CollectionViewSource() { Source = DetailItems };

                        viewDetail = collectionViewSourceDetail.View;

                        detailFilter = detail.RegisterNewFilter();

                        viewDetail.Filter = detailFilter.Filter;

                        DetailCollectionView.Refresh();

                        detailFilter.Refresh = () =>
                        {
                            DetailCollectionView.Refresh();
                        };

                    #endregion

                    #region SelectionService

                        // Each selection service is resolved by name, for example a title of
                        // "Animals" resolves "AnimalsMaster", so two views with different titles
                        // get separate selection state.
                        if (conatainer != null)
                        {
                            MasterMultiSelectionService = conatainer.Resolve<IMultiSelectionService<M>>(title + "Master");

                            // When the master selection changes, the slave grid is rebuilt from
                            // the selected masters, and the slave selection in turn rebuilds the
                            // detail grid; the detail service gets no handler.
                            MasterMultiSelectionService.UpdateSlave += () =>
                            {
                                UpdateSlaves();
                            };

                            SlaveMultiSelectionService = conatainer.Resolve<IMultiSelectionService<S>>(title + "Slave");

                            SlaveMultiSelectionService.UpdateSlave += () =>
                            {
                                UpdateDetails();
                            };

                            DetailMultiSelectionService = conatainer.Resolve<IMultiSelectionService<D>>(title + "Detail");
                        }

                    #endregion

                    MasterMenuCommands = new List<DelegateCommand<M>>();
                    MasterGroupMenuCommands = new List<DelegateCommand<List<M>>>();

                    SlaveMenuCommands = new List<DelegateCommand<S>>();
                    SlaveGroupMenuCommands = new List<DelegateCommand<List<S>>>();

                    DetailMenuCommands = new List<DelegateCommand<D>>();
                    DetailGroupMenuCommands = new List<DelegateCommand<List<D>>>();

                    #region PageSizes

                    // The list of page sizes offered to the view; any value set on PageSize is
                    // used as given.
                    PageSizes = new ObservableCollection<int>();
                    PageSizes.Add(18);
                    PageSizes.Add(30);
                    PageSizes.Add(50);
                    PageSizes.Add(100);
                    PageSizes.Add(200);
                    PageSizes.Add(3000);

                    // Evaluates to 18. Because it goes through the PageSize setter, it also starts
                    // a RefreshPaging query while the object is still being built.
                    PageSize = PageSizes.FirstOrDefault(s => s == 18);

                    #endregion

                    // The load runs from the view's Loaded command, so the constructor itself
                    // never waits for server data.
                    LoadedCommand = new DelegateCommand(LoadedAction);

                    // The dispatcher is stored only when one is passed in; otherwise the field
                    // stays null.
                    if(dispatcher != null)
                    {
                        this.dispatcher = dispatcher;
                    }
                }
                catch(Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.ToString());
                    return;
                }
            }
        #endregion

        #region Master/Slave/Ditail

            /// <summary>
            /// Runs only when at least one master is selected. It concatenates the Slave
            /// collections of all selected masters in selection order, so two masters with 3 and 2
            /// slaves give 5 slave rows. It then rebuilds the details from all of those slaves. An
            /// empty selection leaves both grids unchanged here; the no-selection default is
            /// applied in RefreshPaging.
            /// </summary>
            private void UpdateSlaves()
            {
                try
                {
                    if (MasterMultiSelectionService.Selected != null && MasterMultiSelectionService.Selected.Count > 0)
                    {
                        SlaveItems.Clear();

                        foreach (var master in MasterMultiSelectionService.Selected)
                        {
                            foreach (var slave in master.Slave)
                            {
                                SlaveItems.Add(slave);
                            }
                        }

                        SlaveCollectionView.Refresh();

                        UpdateDetailDefault();
                    }
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.ToString());
                    return;
                }
            }

            /// <summary>
            /// Fills the detail grid from every current slave row without looking at the slave
            /// selection, because a new master selection makes any earlier slave selection stale.
            /// </summary>
            private void UpdateDetailDefault()
            {
                DetailItems.Clear();

                foreach (var slave in SlaveItems)
                {
                    foreach (var detail in slave.Slave)
                    {
                        DetailItems.Add(detail);
                    }
                }

                DetailCollectionView.Refresh();
            }


            /// <summary>
            /// The no-selection default: with no master selected, the slave grid shows the slaves
            /// of every master on the current server page. With a selection in place it does
            /// nothing, so a page change keeps the slaves of the selected masters.
            /// </summary>
            private void SlavesDefaultAction()
            {
                try
                {
                    if (MasterMultiSelectionService.Selected == null || MasterMultiSelectionService.Selected.Count == 0)
                    {
                        SlaveItems.Clear();

                        foreach (var master in MasterPageItems)
                        {
                            foreach (var slave in master.Slave)
                            {
                                SlaveItems.Add(slave);
                            }
                        }

                        SlaveCollectionView.Refresh();
                    }
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.ToString());
                    return;
                }
            }


            /// <summary>
            /// Runs only when at least one slave is selected, and replaces the detail rows with the
            /// Slave collections of the selected slaves, in selection order.
            /// </summary>
            private void UpdateDetails()
            {
                try
                {
                    if (SlaveMultiSelectionService.Selected != null && SlaveMultiSelectionService.Selected.Count > 0)
                    {
                        DetailItems.Clear();

                        foreach (var slave in SlaveMultiSelectionService.Selected)
                        {
                            foreach (var detail in slave.Slave)
                            {
                                DetailItems.Add(detail);
                            }
                        }

                        DetailCollectionView.Refresh();

                    }
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.ToString());
                    return;
                }
            }


            /// <summary>
            /// The no-selection default for details: with no slave selected, the details of every
            /// current slave row are shown; otherwise the existing detail rows are left in place.
            /// </summary>
            private void DetailDefaultAction()
            {
                try
                {
                    if (SlaveMultiSelectionService.Selected == null || SlaveMultiSelectionService.Selected.Count == 0)
                    {
                        DetailItems.Clear();

                        foreach (var slave in SlaveItems)
                        {
                            foreach (var detail in slave.Slave)
                            {
                                DetailItems.Add(detail);
                            }
                        }

                        DetailCollectionView.Refresh();
                    }
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.ToString());
                    return;
                }
            }

        #endregion

            #region Title

                /// <summary>
                /// Changing the title after construction does not re-resolve the selection
                /// services, whose names were built from the constructor argument, and it raises no
                /// change notification.
                /// </summary>
                public string Title
                {
                    get { return title; }

                    set { title = value; }
                }

            #endregion

            #region UpdateUI, TestData, RealData

                /// <summary>
                /// Each entity in the test model's Family is added ten times, so a family of 3
                /// gives 30 master rows. Only MasterFilterItems is filled; the server page and the
                /// slave and detail grids stay empty.
                /// </summary>
                private void TestData()
                {
                    MasterFilterItems.Clear();
                    SlaveItems.Clear();
                    DetailItems.Clear();

                    var testModel = new M();

                    for (int i = 0; i < 10; i++)
                    {
                        foreach (var master in testModel.Family)
                        {
                            MasterFilterItems.Add(master);
                        }
                    }

                    MasterCollectionView.Refresh();
                    SlaveCollectionView.Refresh();
                    DetailCollectionView.Refresh();
                }


                /// <summary>
                /// A null list leaves all three grids unchanged. Otherwise the grids are cleared,
                /// the masters are loaded into the filter collection, and the server page is then
                /// queried again.
                /// </summary>
                private void RealData(List<M> data)
                {
                    if (data != null)
                    {
                        MasterFilterItems.Clear();
                        SlaveItems.Clear();
                        DetailItems.Clear();

                        foreach (var master in data)
                        {
                            MasterFilterItems.Add(master);
                        }

                        MasterCollectionView.Refresh();
                        SlaveCollectionView.Refresh();
                        DetailCollectionView.Refresh();

                        RefreshPaging();
                    }
                }

                /// <summary>
                /// Loads each level's dictionaries in order, master, slave and then detail, with
                /// AddAllAsync before GetAllAsync at each level. The first failure stops the
                /// sequence, and RefreshUI catches it.
                /// </summary>
                private async Task LoadDictionaries()
                {
                        var master = new M();

                        await master.AddAllAsync();
                        await master.GetAllAsync();

                        var slave = new S();

                        await slave.AddAllAsync();
                        await slave.GetAllAsync();

                        var detail = new D();

                        await detail.AddAllAsync();
                        await detail.GetAllAsync();
                }

            #endregion

        #region Property

            #region ViewSource - MFilterItems, MPageItems, viewMaster

            /// <summary>
            /// The setters on these collections raise change notification, but the collection views
            /// keep the collection that was their source in the constructor, so a replacement
            /// collection would not be filtered by them.
            /// </summary>
            public ObservableCollection<M> MasterFilterItems
            {
                get { return masterFilterItems; }

                set { SetProperty(ref masterFilterItems, value); }
            }


            public ObservableCollection<M> MasterPageItems
            {
                get { return masterPageItems; }

                set { SetProperty(ref masterPageItems, value); }
            }


            public ICollectionView MasterCollectionView
            {
                get { return viewMaster; }
            }

            #endregion

            #region ViewSource - SlaveItems, viewSlave

            public ObservableCollection<S> SlaveItems
            {
                get { return slaveItems; }

                set { SetProperty(ref slaveItems, value); }
            }


            public ICollectionView SlaveCollectionView
            {
                get { return viewSlave; }
            }

            #endregion

            #region ViewSource - DetailItems, viewDetail

            public ObservableCollection<D> DetailItems
            {
                get { return detailItems; }

                set { SetProperty(ref detailItems, value); }
            }


            public ICollectionView DetailCollectionView
            {
                get { return viewDetail; }
            }

            #endregion

            #region AnimalFilter

                /// <summary>
                /// Returns the first of the master, slave and detail filters, in that order, that
                /// is an AnimalFilter, and caches it. If none matches, it returns null and searches
                /// again on each read. SampleFilter and TestFilter use the same lookup.
                /// </summary>
                public AnimalFilter AnimalFilter
                {
                    get
                    {
                        if (animalFilter == null)
                        {
                            if (masterFilter is AnimalFilter)
                            {
                                animalFilter = (AnimalFilter)masterFilter;
                            }
                            else if (slaveFilter is AnimalFilter)
                            {
                                animalFilter = (AnimalFilter)slaveFilter;
                            }
                            else if (detailFilter is AnimalFilter)
                            {
                                animalFilter = (AnimalFilter)detailFilter;
                            }
                        }

                        return animalFilter;
                    }
                }
            #endregion

            #region SampleFilter

                public SampleFilter SampleFilter
                {
                    get
                    {
                        if (sampleFilter == null)
                        {
                            if (masterFilter is SampleFilter)
                            {
                                sampleFilter = (SampleFilter)masterFilter;
                            }
                            else if (slaveFilter is SampleFilter)
                            {
                                sampleFilter = (SampleFilter)slaveFilter;
                            }
                            else if (detailFilter is SampleFilter)
                            {
                                sampleFilter = (SampleFilter)detailFilter;
                            }
                        }

                        return sampleFilter;
                    }
                }

            #endregion

            #region TestFilter

                public TestFilter TestFilter
                {
                    get
                    {
                        if (testFilter == null)
                        {
                            if (masterFilter is TestFilter)
                            {
                                testFilter = (TestFilter)masterFilter;
                            }
                            else if (slaveFilter is TestFilter)
                            {
                                testFilter = (TestFilter)slaveFilter;
                            }
                            else if (detailFilter is TestFilter)
                            {
                                testFilter = (TestFilter)detailFilter;
                            }
                        }

                        return testFilter;
                    }
                }

            #endregion

            #region SampleStatsFilter

                /// <summary>
                /// Unlike the three filter lookups above, this one and ContainerFilter create a new
                /// standalone filter on first read. It is not attached to any collection view here.
                /// </summary>
                public SampleStatsFilter SampleStatsFilter
                {
                    get
                    {
                        if (sampleStatsFilter == null)
                        {
                            sampleStatsFilter = new SampleStatsFilter();
                        }

                        return sampleStatsFilter;
                    }
                }

            #endregion

            #region ContainerFilter

                public ContainerFilter ContainerFilter
                {
                    get
                    {
                        if (containerFilter == null)
                        {
                            containerFilter = new ContainerFilter();
                        }

                        return containerFilter;
                    }
                }

            #endregion

            #region Dictionaries

                /// <summary>
                /// The dictionary lists are static lists on Animal, Sample and Test, read each time
                /// the binding evaluates. No change notification is raised when they are loaded, so
                /// values show only if the lists are filled before binding or the binding is
                /// evaluated again.
                /// </summary>
                public List<Sex> Sexes
                {
                    get
                    {
                        return Animal.SexDb;
                    }
                }

                public List<Race> Races
                {
                    get
                    {
                        return Animal.RaceDb;
                    }
                }

                public List<Breeder> Breeders
                {
                    get
                    {
                        return Animal.BreederDb;
                    }
                }

                public List<SampleType> SampleTypes
                {
                    get
                    {
                        return Sample.TypesDb;
                    }
                }

                public List<SampleStatus> SampleStatus
                {
                    get
                    {
                        return Sample.StatusDb;
                    }
                }

                public List<Quantity> Quantities
                {
                    get
                    {
                        return Sample.QuantityDb;
                    }
                }

                public List<ChipType> ChipTypes
                {
                    get
                    {
                        return Test.ChipTypesDb;
                    }
                }

            #endregion

            #region MultiSelectionService

                private IMultiSelectionService<M> masterMultiSelectionService;

                /// <summary>
                /// Settable so a caller can swap the service. The UpdateSlave handlers, however,
                /// were attached in the constructor only to the resolved instance.
                /// </summary>
                public IMultiSelectionService<M> MasterMultiSelectionService
                {
                    get { return masterMultiSelectionService; }

                    set { masterMultiSelectionService = value; }
                }


                private IMultiSelectionService<S> slaveMultiSelectionService;

                public IMultiSelectionService<S> SlaveMultiSelectionService
                {
                    get { return slaveMultiSelectionService; }

                    set { slaveMultiSelectionService = value; }
                }


                private IMultiSelectionService<D> detailMultiSelectionService;

                public IMultiSelectionService<D> DetailMultiSelectionService
                {
                    get { return detailMultiSelectionService; }

                    set { detailMultiSelectionService = value; }
                }
            #endregion

            #region SingleSelectionService

                public M SelectedMaster
                {
                    get
                    {
                        return selectedMaster;
                    }

                    set
                    {
                        SetProperty(ref selectedMaster, value);
                    }
                }


                public S SelectedSlave
                {
                    get
                    {
                        return selectedSlave;
                    }

                    set
                    {
                        SetProperty(ref selectedSlave, value);
                    }
                }


                public D SelectedDetail
                {
                    get
                    {
                        return selectedDetail;
                    }

                    set
                    {
                        SetProperty(ref selectedDetail, value);
                    }
                }

            #endregion

            #region DatagridCommands

                /// <summary>
                /// Context-menu commands for single rows, with the matching group lists taking the
                /// selected rows as a list; the constructor creates them empty, and callers add
                /// commands to them.
                /// </summary>
                private List<DelegateCommand<M>> masterMenuCommands;

                public List<DelegateCommand<M>> MasterMenuCommands
                {
                    get { return masterMenuCommands; }

                    set { masterMenuCommands = value; }
                }


                private List<DelegateCommand<List<M>>> masterGroupMenuCommands;

                public List<DelegateCommand<List<M>>> MasterGroupMenuCommands
                {
                    get { return masterGroupMenuCommands; }

                    set { masterGroupMenuCommands = value; }
                }


                private List<DelegateCommand<S>> slaveMenuCommands;

                public List<DelegateCommand<S>> SlaveMenuCommands
                {
                    get { return slaveMenuCommands; }

                    set { slaveMenuCommands = value; }
                }


                private List<DelegateCommand<List<S>>> slaveGroupMenuCommands;

                public List<DelegateCommand<List<S>>> SlaveGroupMenuCommands
                {
                    get { return slaveGroupMenuCommands; }

                    set { slaveGroupMenuCommands = value; }
                }


                private List<DelegateCommand<D>> detailMenuCommands;

                public List<DelegateCommand<D>> DetailMenuCommands
                {
                    get { return detailMenuCommands; }

                    set { detailMenuCommands = value; }
                }


                private List<DelegateCommand<List<D>>> detailGroupMenuCommands;

                public List<DelegateCommand<List<D>>> DetailGroupMenuCommands
                {
                    get { return detailGroupMenuCommands; }

                    set { detailGroupMenuCommands = value; }
                }

            #endregion

            /// <summary>
            /// Backing delegate for OnDataLoaded, invoked from WaitStop.
            /// </summary>
            Action als;

            /// <summary>
            /// Add and remove use a compare-and-swap loop: the current delegate is read, a combined
            /// delegate is built, and the loop retries if another thread changed als in between, so
            /// concurrent subscriptions are not lost without taking a lock.
            /// </summary>
            public event Action OnDataLoaded
            {
                add
                {
                    Action handler;

                    do
                    {
                        handler = als;
                    }
                    while (System.Threading.Interlocked.CompareExchange(ref als, handler + value, handler) != handler);
                }


                remove
                {
                    Action handler;

                    do
                    {
                        handler = als;
                    }
                    while (System.Threading.Interlocked.CompareExchange(ref als, handler - value, handler) != handler);
                }
            }

            private List<M> itemsList = new List<M>();

            #region IRefresh
            public NotifyTaskCompletion<List<M>> ItemsList { get; private set; }

            #region Add for IRefreshUI

            public NotifyTaskCompletion<int> ItemsCount { get; private set; }

            /// <summary>
            /// Publishes the busy state, loads the dictionaries and then awaits the page query. If
            /// the dictionaries fail, the error is shown, the busy state is cleared and no page is
            /// queried. On success the busy state is cleared by RefreshPaging's own WaitStop.
            /// </summary>
            public async Task RefreshUI()
            {
                this.WaitStart();

                try
                {
                    await LoadDictionaries();
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.ToString());
                    this.WaitStop();
                    return;
                }

                await RefreshPaging();

                return;
            }

            private bool blockTask = false;

            /// <summary>
            /// Unlike RefreshUI, this path publishes no busy state and catches nothing. It shows
            /// the looped test data and does not query the server.
            /// </summary>
            public async Task RefreshUIWithTestModel()
            {

                await LoadDictionaries();
                TestData();
                return;

            }
            #endregion

            #endregion

            #region DelegatedCommands binding to view's event triggers
                /// <summary>
                /// The view binds this command to its Loaded event trigger.
                /// </summary>
                public DelegateCommand LoadedCommand { get; private set; }

                /// <summary>
                /// Runs the window loaded logic once; bound to a command, so it is async void
                /// </summary>
                private async void LoadedAction()
                {
                    // The flag is set only after the whole load has finished, so later Loaded
                    // events, such as when the view is shown again, do not reload the data.
                    if (loaded == false)
                    {
                        await OnWindowLoadedAction();
                    }

                    return;
                }

                private bool loaded = false;

                /// <summary>
                /// When Load Event in the window, put logic here
                /// </summary>
                /// <returns></returns>
                private async Task OnWindowLoadedAction()
                {
                    // TestDataSwitch chooses between in-memory test rows and the dictionaries plus
                    // the first server page.
                    if (TestDataSwitch == true)
                    {
                        await RefreshUIWithTestModel();
                    }
                    else
                    {
                        await RefreshUI();
                    }

                    loaded = true;

                    return;
                }



            #region For Split View
            /// <summary>
            /// A collection of available paging size
            /// </summary>
                private ObservableCollection<int> pageSizes;

                /// <summary>
                /// Change notification is raised only for the property itself; items added to the
                /// collection notify on their own.
                /// </summary>
                public ObservableCollection<int> PageSizes
                {
                    get { return pageSizes; }
                    set { pageSizes = value; }
                }


            private int pageSize;

            /// <summary>
            /// A user selected item in PageSizes, when this is set, PageSize prop is OnPropertyChanged
            /// and the current page is reloaded
            /// </summary>
                public int PageSize
                {
                    get { return pageSize; }

                    set
                    {
                        SetProperty(ref pageSize, value);
                        this.RefreshPaging();
                    }
                }
            #endregion



            /// <summary>
            /// Zero-based offset of the first row on the current page. It is also the skip value
            /// passed to FilterQueryForMaster.
            /// </summary>
            private int start = 0;

            /// <summary>
            /// Index for current page's first element in the total collection
            /// </summary>
                public int Start
                {
                    // Shown one-based: with start 36 this returns 37. When there are no rows it
                    // still returns 1, while End returns 0.
                    get { return start + 1; }
                }


            /// <summary>
            /// Index for the current page's last element
            /// </summary>
                public int End
                {
                    // The last row shown, capped at the total. With pageSize 18 and 45 rows, start
                    // 18 gives 36, and start 36 gives 45 instead of 54.
                    get { return start + pageSize < totalItems ? start + pageSize : totalItems; }
                }

            /// <summary>
            /// Updated only after both queries of a refresh succeed, and read by End and by the
            /// Next and Last can-execute checks.
            /// </summary>
            private int totalItems = 0;

            /// <summary>
            /// Count of total number of the items of the collection
            /// </summary>
                public int TotalItems
                {
                    get { return totalItems; }
                }
            #endregion

            #region Logics

            /// <summary>
            /// The commands are created on first read, and the casts work because each getter
            /// stores a DelegateCommand. Without this call the navigation buttons would keep the
            /// enabled state computed for the old start and total.
            /// </summary>
            void RaiseCanExecuteChanged()
            {
                (FirstCommand as DelegateCommand).RaiseCanExecuteChanged();
                (PreviousCommand as DelegateCommand).RaiseCanExecuteChanged();
                (LastCommand as DelegateCommand).RaiseCanExecuteChanged();
                (NextCommand as DelegateCommand).RaiseCanExecuteChanged();
            }

            #endregion



            #region Navigate Commands

            private ICommand firstCommand;

            public ICommand FirstCommand
            {
                get
                {
                    if (firstCommand == null)
                    {
                        // The can-execute check starts out false because start is 0. Once the
                        // other commands move the offset, RaiseCanExecuteChanged after each
                        // refresh lets the view re-query it.
                        this.firstCommand = new DelegateCommand(
                            () =>
                            {
                                this.start = 0;
                                RefreshPaging();
                            },
                            () => { return start > 0; }
                        );
                    }

                    return firstCommand;
                }
            }


            private ICommand previousCommand;

            public ICommand PreviousCommand
            {
                get
                {
                    if (previousCommand == null)
                    {
                        this.previousCommand = new DelegateCommand(
                            () =>
                            {
                                // Steps back one page, stopping at zero when start is less than
                                // one page.
                                this.start = Math.Max(0, start - pageSize);
                                RefreshPaging();
                            },
                            () => { return start > 0; }
                        );
                    }

                    return previousCommand;
                }
            }


            private ICommand nextCommand;

            public ICommand NextCommand
            {
                get
                {
                    if (nextCommand == null)
                    {
                        this.nextCommand = new DelegateCommand(
                            () =>
                            {
                                // Moves one page forward. The can-execute check allows this only
                                // while start plus pageSize is below the total, for example from
                                // start 18 to 36 when there are 45 rows and the page size is 18.
                                this.start += pageSize;
                                RefreshPaging();
                            },
                            () => { return start + pageSize < totalItems ? true : false; }
                        );
                    }

                    return nextCommand;
                }
            }


            private ICommand lastCommand;

            public ICommand LastCommand
            {
                get
                {
                    if (lastCommand == null)
                    {
                        this.lastCommand = new DelegateCommand(
                            () =>
                            {
                                // Computes the offset of the last page. With 45 rows and page size
                                // 18: 45 / 18 = 2 gives (2 - 1) * 18 = 18, and since 45 % 18 = 9
                                // is not zero another 18 is added, so the result is 36 (rows 37 to
                                // 45). With 36 rows the remainder is 0, so the result stays at 18
                                // (rows 19 to 36).
                                this.start = (totalItems / pageSize - 1) * pageSize;
                                this.start += totalItems % pageSize == 0 ? 0 : pageSize;

                                RefreshPaging();
                            },
                            () => { return start + pageSize < totalItems ? true : false; }
                        );
                    }

                    return lastCommand;
                }
            }
            #endregion

            #region RefreshPaging

            /// <summary>
            /// The result is always left to the asynchronous continuation: the navigation commands
            /// and the PageSize setter call this without awaiting it, and errors are shown in a
            /// message box instead of being rethrown. A fresh M instance is used only to run the
            /// two server queries.
            /// </summary>
            private async Task RefreshPaging()
            {
                try
                {
                    this.WaitStart();

                    this.timer.Start();

                    var testModel = new M();

                    // Requests pageSize master rows starting at offset start. The total count is
                    // queried separately and afterwards, so the count is the one in effect when
                    // the second query runs.
                    var refreshResult = await testModel.FilterQueryForMaster(start, pageSize);

                    var tempTotal = await testModel.QueryForMasterCount();

                    // The page collection is refilled in place, not replaced, because the slave
                    // default action reads MasterPageItems.
                    MasterPageItems.Clear();

                    foreach(var item in refreshResult)
                    {
                        MasterPageItems.Add(item);
                    }

                    // Reapplies the no-selection defaults for the new page; when masters or slaves
                    // are selected, their grids keep showing the selection.
                    this.SlavesDefaultAction();
                    this.DetailDefaultAction();
                    
                    this.totalItems = tempTotal;
                    
                    // Start, End and TotalItems have no setters, so their change notifications are
                    // raised here by hand after the fields change.
                    this.OnPropertyChanged(() => this.Start);
                    this.OnPropertyChanged(() => this.End);
                    this.OnPropertyChanged(() => this.TotalItems);

                    this.RaiseCanExecuteChanged();

                    this.WaitStop();

                    this.timer.Stop();

                    var itemsType = CommonFunctions.NameOfTypeRev1<M>();
                    logger.Log(String.Format("In total refresh paging in {0} view took {1}", itemsType, timer.Milliseconds), Category.Debug, Priority.High);
                    // The stopwatch is reset after each run, so each log entry covers one refresh.
                    // If an exception is thrown, the catch block stops and resets the stopwatch
                    // and clears the busy state.
                    this.timer.Reset();
                }
                catch(Exception ex)
                {
                    this.WaitStop();
                    this.timer.Stop();
                    this.timer.Reset();
                    System.Windows.MessageBox.Show(ex.ToString());
                    return;
                }
            }
            #endregion
        #endregion


        /// <summary>
        /// The busy state is published as a WaitEvent carrying true. Nested calls, such as
        /// RefreshUI followed by RefreshPaging, publish true twice and false once.
        /// </summary>
        public void WaitStart()
        {
            eventAggregator.GetEvent<WaitEvent>().Publish(true);
        }

        public void WaitStop()
        {
            // Every end of a busy period, including one after a caught error, publishes false and
            // then raises OnDataLoaded for its subscribers.
            eventAggregator.GetEvent<WaitEvent>().Publish(false);

            als?.Invoke();
        }
    }
}
