/*
 * Drives a WPF data grid that pages through records of type M on the server. A throwaway M
 * instance is tested at runtime for capability interfaces. IFilter supplies the view's filter
 * predicate, IDictionaries loads lookup lists, and IDbQueryForMaster<M> runs the page query and
 * the total count. A page load runs from RefreshPaging to HandleItemsList, which fills
 * MasterPageItems and starts the count, and then to HandleItemsCount, which updates Start, End,
 * TotalItems and the paging buttons. The blockTask and refreshPending flags let only one load run
 * at a time and replay one queued request after it; WaitStart and WaitStop publish the busy state.
 */
using CsvHelper;
using CsvHelper.Configuration;
using Unity;
using VELRATOR.GraphicsModuleProject.Wpf.Interfaces;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.CMModel;
using VELRATOR.ModelModuleProject.CommonModel;
using CommonFunctions = VELRATOR.ModelModuleProject.CommonModel.CommonFunctions;
using VELRATOR.ModelModuleProject.CsnpModel;
using VELRATOR.ModelModuleProject.InventoryModel;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.ModelModuleProject.SIModel;
using VELRATOR.PrismModuleProject.Main;
using VELRATOR.ServicesModuleProject;
using VELRATOR.ServicesModuleProject.Interfaces;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace VELRATOR.GraphicsModuleProject.Wpf.DataView.DataGridSingle.NotMandatoryInterfaces
{
    /// <summary>
    /// M needs a parameterless constructor because several methods build a throwaway M only to ask
    /// which interfaces its runtime type implements.
    /// </summary>
    public class DataGridSingleViewModelServerPaging<M> : 
        BindableBase, 
        GraphicsModuleProject.IRefreshUI, 
        IWaiting
        where M : new()
    {
        /// <summary>
        /// May be null when the constructor gets no container; in that case the event aggregator,
        /// logger, timer and multi-selection service are never set.
        /// </summary>
        IUnityContainer conatainer;
        IFilter masterFilter;
        IEventAggregator eventAggregator;
        Dispatcher dispatcher;
        IStopwatchService timer;
        ILoggerFacade logger;
        string copyHeader;
        string title;
        #region View
        /// <summary>
        /// Wraps MasterFilterItems; viewMaster is its view, with the master filter's predicate
        /// attached in the constructor.
        /// </summary>
        CollectionViewSource collectionViewSourceMaster;
        ICollectionView viewMaster;
        #endregion
        #region Fields
        List<M> itemsList = new List<M>();
        /// <summary>
        /// Source of the filtered view, kept separate from MasterPageItems, which holds the rows of
        /// the current server page.
        /// </summary>
        ObservableCollection<M> masterFilterItems;
        ObservableCollection<M> masterPageItems; 
        AnimalFilter animalFilter;
        ModelModuleProject.ClisModel.SampleFilter sampleFilter;
        TestFilter testFilter; 
        SampleStatsFilter sampleStatsFilter; 
        SISampleFilter siSampleFilter;
        ContainerFilter containerFilter;
        ModelModuleProject.SIModel.SampleFilter sampleFilterSI;
        ExpertiseFilter expertiseFilterSI;
        AddressFilter addressFilterCM;
        M selectedMaster;
        /// <summary>
        /// Invoked from WaitStop, so subscribers hear about every end of a busy period, including
        /// failed ones.
        /// </summary>
        Action onDataLoaded;
        DelegateCommand loadedCmd;
        int pageSize;
        ICommand firstCommand; ICommand previousCommand; ICommand nextCommand; ICommand lastCommand;
        bool blockTask = false;
        /// <summary>
        /// Set when RefreshPaging is called during a load; several such calls collapse into a
        /// single rerun.
        /// </summary>
        bool refreshPending = false;
        bool loaded = false;
        /// <summary>
        /// Last count returned by the count query; End and the Next and Last commands read it.
        /// </summary>
        int totalItems = 0;
        /// <summary>
        /// Zero-based offset of the first row on the current page, sent to the page query as is.
        /// </summary>
        int start = 0;
        bool testDataSwitch; 
        IMultiSelectionService<M> masterMultiSelectionService;
        List<DelegateCommand<M>> masterMenuCommands;
        List<DelegateCommand<List<M>>> masterGroupMenuCommands;
        NotifyTaskCompletion<List<M>> itemsListTask;
        NotifyTaskCompletion<int> itemsCountTask;
        ObservableCollection<int> pageSizes;
        #endregion
        #region ctor
        /// <summary>
        /// Any exception during construction is shown in a message box rather than thrown, so the
        /// object may come back partly set up. When pl is true the copy header is the localized
        /// text; otherwise it is "Copy".
        /// </summary>
        public DataGridSingleViewModelServerPaging(
            IUnityContainer conatainer, 
            string title,
            Dispatcher dispatcher = null, 
            bool pl = false
            )
        {
            try
            {
                this.title = title;
                if(conatainer != null)
                {
                    this.conatainer = conatainer;
                    this.eventAggregator = conatainer.Resolve<IEventAggregator>();
                    this.logger = conatainer.Resolve<ILoggerFacade>();
                    this.timer = new StopwatchService();
                }
                // For a value type, default(M) is non-null and is kept; for a reference type it is
                // null, so a new M is built. Either way filterElem ends up as an instance whose
                // runtime type can be tested.
                M filterElem = default(M);
                if (filterElem != null)
                {
                    filterElem = default(M);
                }
                else
                {
                    filterElem = new M();
                }
                // Typed as dynamic so the interface test runs against the runtime type of the
                // instance.
                dynamic filter = filterElem;
                if (filter is IFilter)
                {
                    IFilter ifilter = filter as IFilter;
                    this.MasterFilterItems = new ObservableCollection<M>();
                    this.MasterPageItems = new ObservableCollection<M>();
                    this.collectionViewSourceMaster = new CollectionViewSource() { Source = this.MasterFilterItems };
                    this.viewMaster = collectionViewSourceMaster.View;
                    // The object returned by RegisterNewFilter becomes the master filter, and its
                    // Filter method becomes the view's predicate.
                    this.masterFilter = ifilter.RegisterNewFilter();
                    this.viewMaster.Filter = new Predicate<object>(this.masterFilter.Filter);
                    this.MasterCollectionView.Refresh();
                    // When the filter signals a change, the view is re-filtered and FirstCommand
                    // sets start to 0 and reloads, so a changed filter always starts again on the
                    // first page.
                    this.masterFilter.Refresh = () => 
                    { 
                        this.MasterCollectionView.Refresh();
                        this.FirstCommand.Execute(null);
                    };
                }


                if (this.conatainer != null)
                {
                    // Resolved by the name title + "Master", so each titled grid gets the
                    // registration made under that name.
                    this.MasterMultiSelectionService = conatainer.Resolve<IMultiSelectionService<M>>(title + "Master");
                }

                MasterMenuCommands = new List<DelegateCommand<M>>();
                MasterGroupMenuCommands = new List<DelegateCommand<List<M>>>();



                
                PageSizes = new ObservableCollection<int>();
                PageSizes.Add(18);
                PageSizes.Add(30);
                PageSizes.Add(50);
                PageSizes.Add(100);
                PageSizes.Add(200);
                PageSizes.Add(3000);
                // Assigning through the setter also calls RefreshPaging, so the first page load
                // starts during construction. FirstOrDefault returns 18 here; it would return 0 if
                // 18 were missing from the list.
                PageSize = PageSizes.FirstOrDefault(s => s == 18);
                LoadedCommand = new DelegateCommand(LoadedAction);
                if(dispatcher != null)
                {
                    this.dispatcher = dispatcher;
                }

                if (pl)
                    CopyHeader = "Kopiuj";
                else
                    CopyHeader = "Copy";
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }
        public string CopyHeader
        {
            get { return copyHeader; }
            set
            {
                SetProperty(ref copyHeader, value);
            }
        }
        public bool TestDataSwitch
        {
            get { return testDataSwitch; }
            set { testDataSwitch = value; }
        }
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

        #region Test Data
        void TestData()
        {
        }
        #endregion

        #region Collection/Models

        public ObservableCollection<M> MasterFilterItems
        {
            get
            {
                return masterFilterItems;
            }

            set
            {
                SetProperty(ref masterFilterItems, value);
            }
        }
        public ObservableCollection<M> MasterPageItems
        {
            get
            {
                return masterPageItems;
            }

            set
            {
                SetProperty(ref masterPageItems, value);
            }
        }
        public ICollectionView MasterCollectionView
        {
            get
            {
                return viewMaster;
            }
        }
        // Animal
        public AnimalFilter AnimalFilter
        {
            // Casts masterFilter lazily and caches the result. When the master filter is of
            // another type this returns null, and the cast is tried again on each get while the
            // field is null.
            get
            {
                if (animalFilter == null)
                {
                    if (masterFilter is AnimalFilter)
                        animalFilter = (AnimalFilter)masterFilter;
                }
                return animalFilter;
            }
        }
        // Sample
        public ModelModuleProject.ClisModel.SampleFilter SampleFilter
        {
            get
            {
                // Same lazy cast as AnimalFilter, for the ClisModel sample filter.
                if (sampleFilter == null)
                {
                    if (masterFilter is ModelModuleProject.ClisModel.SampleFilter)
                        sampleFilter = (ModelModuleProject.ClisModel.SampleFilter)masterFilter;
                }
                return sampleFilter;
            }
        }
        //Test
        public TestFilter TestFilter
        {
            get
            {
                if (testFilter == null)
                {
                    if (masterFilter is TestFilter)
                        testFilter = (TestFilter)masterFilter;
                }
                return testFilter;
            }
        }
        //SampleStats
        public SampleStatsFilter SampleStatsFilter
        {
            get
            {
                // Builds its own instance rather than casting masterFilter, so changes to it are
                // not wired to the view's predicate or to its Refresh callback.
                if (sampleStatsFilter == null)
                {
                    sampleStatsFilter = new SampleStatsFilter();
                }
                return sampleStatsFilter;
            }
        }
        //SISample
        public SISampleFilter SISampleFilter
        {
            get
            {
                if (siSampleFilter == null)
                {
                    if (masterFilter is SISampleFilter)
                        siSampleFilter = (SISampleFilter)masterFilter;
                }
                return siSampleFilter;
            }
        }
        //Container
        public ContainerFilter ContainerFilter
        {
            get
            {
                if (containerFilter == null)
                {
                    // Like SampleStatsFilter, this is a separate new instance and not the
                    // registered master filter.
                    containerFilter = new ContainerFilter();
                }
                return containerFilter;
            }
        }
        public ModelModuleProject.SIModel.SampleFilter SampleFilterSI
        {
            get
            {
                // Same lazy cast as AnimalFilter, for the SIModel sample filter.
                if (sampleFilterSI == null)
                {
                    if (masterFilter is ModelModuleProject.SIModel.SampleFilter)
                        sampleFilterSI = (ModelModuleProject.SIModel.SampleFilter)masterFilter;
                }
                return sampleFilterSI;
            }
        }

        //Expertise
        public ExpertiseFilter ExpertiseFilterSI
        {

            get
            {
                if (expertiseFilterSI == null)
                {
                    if (masterFilter is ExpertiseFilter)
                        expertiseFilterSI = (ExpertiseFilter)masterFilter;
                }
                return expertiseFilterSI;
            }
        }

        public AddressFilter AddressFilterCM
        {
            get
            {
                if (sampleFilterSI == null)
                {
                    if (masterFilter is AddressFilter)
                        addressFilterCM = (AddressFilter)masterFilter;
                }
                return addressFilterCM;
            }
        }
        #endregion
        #region Dictionaries
        /// <summary>
        /// Uses the same instance probe as the constructor. For an M that implements IDictionaries,
        /// AddAllAsync is awaited before GetAllAsync starts; for any other M this does nothing.
        /// </summary>
        async Task LoadDictionaries()
        {
            M filterElem = default(M);
            if (filterElem != null)
            {
                filterElem = default(M);
            }
            else
            {
                filterElem = new M();
            }
            var filter = filterElem;
            if (filter is IDictionaries)
            {
                IDictionaries ifilter = filter as IDictionaries;
                await ifilter.AddAllAsync();
                await ifilter.GetAllAsync();
            }
        }
        /// <summary>
        /// These lookup properties read the model types' static members on each get; nothing is
        /// cached in this class.
        /// </summary>
        public List<Sex> Sexes { get { return Animal.SexDb; } }
        public List<Race> Races { get { return Animal.RaceDb; } }
        public List<Breeder> Breeders { get { return Animal.BreederDb; } }
        public List<SampleType> SampleTypes { get { return Sample.TypesDb; } }
        public List<SampleStatus> SampleStatus { get { return Sample.StatusDb; } }
        public List<Quantity> Quantities { get { return Sample.QuantityDb; } }
        public List<ChipType> ChipTypes { get { return Test.ChipTypesDb; } }
        #endregion
        #region Treeview CRUD CMDs
        public IMultiSelectionService<M> MasterMultiSelectionService
        {
            get { return masterMultiSelectionService; }
            set { masterMultiSelectionService = value; }
        }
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
        public List<DelegateCommand<M>> MasterMenuCommands
        {
            get { return masterMenuCommands; }
            set { masterMenuCommands = value; }
        }
        public List<DelegateCommand<List<M>>> MasterGroupMenuCommands
        {
            get { return masterGroupMenuCommands; }
            set { masterGroupMenuCommands = value; }
        }

        #endregion

        #region NotifyTaskCompletion
        /// <summary>
        /// The accessors add or remove handlers without a lock. They read the field, build the
        /// combined delegate, and let CompareExchange store it only if the field still holds the
        /// value that was read; otherwise they loop and try again with the newer value.
        /// </summary>
        public event Action OnDataLoaded
        {
            add
            {
                Action action = onDataLoaded;
                Action action2;
                do
                {
                    action2 = action;
                    Action value2 = (Action)global::System.Delegate.Combine(action2, value);
                    action = global::System.Threading.Interlocked.CompareExchange<Action>(ref onDataLoaded, value2, action2);
                }
                while (action != action2);
            }
            remove
            {
                Action action = onDataLoaded;
                Action action2;
                do
                {
                    action2 = action;
                    Action value2 = (Action)global::System.Delegate.Remove(action2, value);
                    action = global::System.Threading.Interlocked.CompareExchange<Action>(ref onDataLoaded, value2, action2);
                }
                while (action != action2);
            }
        }
        /// <summary>
        /// Replaced with a new wrapper on each page load, and HandleItemsList is attached to that
        /// new instance.
        /// </summary>
        public NotifyTaskCompletion<List<M>> ItemsList
        {
            get { return itemsListTask; }
            private set { itemsListTask = value; }
        }
        
        public NotifyTaskCompletion<int> ItemsCount
        {
            get { return itemsCountTask; }
            private set { itemsCountTask = value; }
        }
        #endregion

        #region RefreshUI
        // Updating top filters
        public async Task RefreshUI()
        {
            WaitStart();
            try
            {
                await LoadDictionaries();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                WaitStop();
                return;
            }
            this.RefreshPaging();
        }
        /// <summary>
        /// Publishes no busy state and starts no page load; it only loads dictionaries and calls
        /// TestData.
        /// </summary>
        public async Task RefreshUIWithTestModel()
        {
            await LoadDictionaries();
            TestData();
        }
        #endregion

        #region LoadedCommand
        public DelegateCommand LoadedCommand
        {
            get
            {
                return loadedCmd;
            }
            private set
            {
                loadedCmd = value;
            }
        }
        /// <summary>
        /// loaded becomes true only after the awaited refresh returns, so it stops repeat Loaded
        /// events only once the first load has finished.
        /// </summary>
        private async void LoadedAction()
        {
            if (!loaded)
                await OnWindowLoadedAction();
        }
        #endregion
        #region Paging
        private async Task OnWindowLoadedAction()
        {
            if (TestDataSwitch)
                await RefreshUIWithTestModel();
            else
                await RefreshUI();

            loaded = true;
        }
        /// <summary>
        /// The setter calls RefreshPaging even when SetProperty finds the value unchanged, so
        /// choosing the same size again still reloads. start is not changed here.
        /// </summary>
        public int PageSize
        {
            get
            {
                return pageSize;
            }
            set
            {
                SetProperty(ref pageSize, value);
                RefreshPaging();
            }
        }
        public ObservableCollection<int> PageSizes
        {
            get { return pageSizes; }
            set { pageSizes = value; }
        }
        /// <summary>
        /// One-based for display: start 90 shows as 91.
        /// </summary>
        public int Start
        {
            get
            {
                return start + 1;
            }
        }
        /// <summary>
        /// Clamped to the total count. For example, start 90, page size 30 and total 95 give 120
        /// &lt; 95 as false, so End is 95.
        /// </summary>
        public int End
        {
            get
            {
                return start + pageSize < totalItems ? start + pageSize : totalItems;
            }
        }
        public int TotalItems
        {
            get
            {
                return totalItems;
            }
        }
        /// <summary>
        /// The casts expect the command getters to have built DelegateCommand instances; the
        /// getters create them lazily, so reading them here also creates them.
        /// </summary>
        void RaiseCanExecuteChanged()
        {
            DelegateCommand f = this.FirstCommand as DelegateCommand;
            DelegateCommand p = this.PreviousCommand as DelegateCommand;
            DelegateCommand l = this.LastCommand as DelegateCommand;
            DelegateCommand n = this.NextCommand as DelegateCommand;
            f.RaiseCanExecuteChanged();
            p.RaiseCanExecuteChanged();
            l.RaiseCanExecuteChanged();
            n.RaiseCanExecuteChanged();
        }
        public ICommand FirstCommand
        {
            get
            {
                if (firstCommand == null)
                    firstCommand = new DelegateCommand(() =>
                    {
                        start = 0;
                        RefreshPaging();
                    },
                    () =>
                    {
                        // Enabled whenever start is above zero, so not on the first
                        // page.
                        return start > 0;
                    });
                return firstCommand;
            }
        }
        public ICommand PreviousCommand
        {
            get
            {
                if (previousCommand == null)
                    previousCommand = new DelegateCommand(() =>
                    {
                        // Enabled whenever start is above zero; stops at zero when start is
                        // less than one page.
                        start = Math.Max(0, start - pageSize);
                        RefreshPaging();
                    },
                    () =>
                    {
                        return start > 0;
                    });
                return previousCommand;
            }
        }
        public ICommand NextCommand
        {
            get
            {
                if (nextCommand == null)
                    nextCommand = new DelegateCommand(() =>
                    {
                        // There is no upper clamp here; CanExecute prevents stepping past the end.
                        // For example, start 60, page size 30 and total 90 give 90 < 90 as false,
                        // so Next is disabled.
                        start += pageSize;
                        RefreshPaging();
                    },
                    () =>
                    {
                        if (start + pageSize < totalItems) return true;
                        else return false;
                    });
                return nextCommand;
            }
        }
        public ICommand LastCommand
        {
            get
            {
                if (lastCommand == null)
                    lastCommand = new DelegateCommand(() =>
                    {
                        // Finds the offset of the last page. With total 95 and size 30: 95/30 = 3,
                        // so (3-1)*30 = 60, and 95%30 = 5 adds 30 to give 90 (rows 91–95). With
                        // total 90: 60 plus 0 gives 60 (rows 61–90).
                        start = (totalItems / pageSize - 1) * pageSize;
                        start += totalItems % pageSize == 0 ? 0 : pageSize;
                        RefreshPaging();
                    },
                    () =>
                    {
                        // Same test as Next, so Last is disabled once the current page already
                        // reaches totalItems.
                        if (start + pageSize < totalItems) return true;
                        else return false;
                    });
                return lastCommand;
            }
        }

        /// <summary>
        /// Starts the page query and the stopwatch; the elapsed time is logged only when the count
        /// arrives, and it is reset unlogged on failure.
        /// </summary>
        void RefreshPaging()
        {
            try
            {
                // Only one load runs at a time. A call made while a page or its count is still
                // loading is queued and runs once that load ends. The flag is cleared in
                // HandleItemsCount after both queries are done, or when either query fails.
                if(!blockTask)
                {
                    blockTask = true;
                    WaitStart();
                    timer.Start();
                    M filterElem = default(M);
                    if (filterElem != null)
                    {
                        filterElem = default(M);
                    }
                    else
                    {
                        filterElem = new M();
                    }
                    dynamic filter = filterElem;
                    if (filter is IDbQueryForMaster<M>)
                    {
                        IDbQueryForMaster<M> ifilter = filter as IDbQueryForMaster<M>;
                        // The query gets the zero-based offset and the current page size.
                        ItemsList = new NotifyTaskCompletion<List<M>>(ifilter.FilterQueryForMaster(start, pageSize));
                        ItemsList.PropertyChanged += HandleItemsList;
                    }
                }
                else
                {
                    refreshPending = true;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                ReleaseGuard();
            }
        }
        private void HandleItemsList(object sender, PropertyChangedEventArgs arg)
        {
            try
            {
                // NotifyTaskCompletion raises "Result" once the task has finished, or "IsFaulted"
                // when it failed. Other property changes are ignored.
                if (arg.PropertyName == "Result")
                {
                    // The existing collection is cleared and refilled rather than replaced, so
                    // bindings keep the same instance.
                    MasterPageItems.Clear();
                    foreach (var item in ItemsList.Result)
                    {
                        MasterPageItems.Add(item);
                    }
                    M filterElem = default(M);
                    if (filterElem != null)
                    {
                        filterElem = default(M);
                    }
                    else
                    {
                        filterElem = new M();
                    }
                    dynamic filter = filterElem;
                    var ifilter = filter as IDbQueryForMaster<M>;
                    // The count query starts only after the page has arrived, so the two queries
                    // run one after the other and not in parallel.
                    ItemsCount = new NotifyTaskCompletion<int>(ifilter.QueryForMasterCount());
                    ItemsCount.PropertyChanged += HandleItemsCount;
                }
                else if (arg.PropertyName == "IsFaulted")
                {
                    HandlePagingFault(ItemsList.Exception);
                }
            }
            catch (Exception e)
            {
                HandlePagingFault(e);
            }
        }
        void HandleItemsCount(object sender, PropertyChangedEventArgs arg)
        {
            try
            {
                if (arg.PropertyName == "Result")
                {
                    // totalItems is updated before the notifications and CanExecute refresh, so
                    // End and the Next and Last tests read the new count.
                    totalItems = ItemsCount.Result;
                    OnPropertyChanged(() => Start);
                    OnPropertyChanged(() => End);
                    OnPropertyChanged(() => TotalItems);
                    RaiseCanExecuteChanged();
                    WaitStop();
                    timer.Stop();
                    string typeName = CommonFunctions.NameOfTypeRev1<M>();
                    // Logs the elapsed milliseconds at Debug category with High priority, then
                    // resets the stopwatch for the next load.
                    logger.Log(string.Format("In total refresh paging in {0} view took {1}", typeName, timer.Milliseconds), Category.Debug, Priority.High);
                    timer.Reset();
                    // Called last, so a queued reload starts only after the counters, buttons and
                    // busy state are updated.
                    ReleaseGuard();
                }
                else if (arg.PropertyName == "IsFaulted")
                {
                    HandlePagingFault(ItemsCount.Exception);
                }
            }
            catch (Exception e)
            {
                HandlePagingFault(e);
            }
        }
        /// <summary>
        /// Shared failure path for both query handlers and their exceptions. It shows the error,
        /// ends the busy state, resets the stopwatch without logging, and releases the guard so a
        /// queued reload can still run.
        /// </summary>
        void HandlePagingFault(Exception e)
        {
            MessageBox.Show(e.ToString());
            WaitStop();
            timer.Reset();
            ReleaseGuard();
        }
        /// <summary>
        /// The guard flag is cleared before the rerun so that the rerun passes the check in
        /// RefreshPaging. refreshPending is cleared first, so each release replays at most one
        /// queued request.
        /// </summary>
        void ReleaseGuard()
        {
            blockTask = false;
            if (refreshPending)
            {
                refreshPending = false;
                RefreshPaging();
            }
        }

        #region WAIT
        /// <summary>
        /// Publishes true on WaitEvent; this needs the event aggregator resolved from the
        /// container.
        /// </summary>
        public void WaitStart()
        {
            eventAggregator.GetEvent<WaitEvent>().Publish(true);
        }
        public void WaitStop()
        {
            eventAggregator.GetEvent<WaitEvent>().Publish(false);
            // Runs after every stop, whether it follows a successful load or a failure.
            onDataLoaded?.Invoke();
        }
        #endregion

        #endregion
    }
}
