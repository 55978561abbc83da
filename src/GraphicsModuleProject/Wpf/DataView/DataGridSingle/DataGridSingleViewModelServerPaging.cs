/*
 * Shows one page at a time of server-queried items of type M in a WPF grid. RefreshPaging asks a
 * fresh M for the rows from start, pageSize long. HandleItemsList puts them in MasterPageItems and
 * then queries the total count, and HandleItemsCount updates the Start, End and TotalItems
 * display, the navigation commands and the wait indicator. The shared blockTask and refreshPending
 * flags keep one load in flight and fold requests made meanwhile into one rerun. The Loaded
 * command first fetches the model dictionaries; paging commands, page size changes and the
 * filter's Refresh callback each start a new load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Prism.Commands;
using System.Windows.Controls;
using System.ComponentModel;
using Prism;
using Prism.Events;
using Prism.Mvvm;
using Prism.Logging;
using Prism.Regions;
using System.Collections.ObjectModel;
using Prism.Modularity;
using System.Windows.Data;
using Unity;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using System.Windows.Input;
using System.Windows.Threading;
using VELRATOR.GraphicsModuleProject.Wpf.Interfaces;
using System.Threading.Tasks;
using System.Threading;
using VELRATOR.ServicesModuleProject.Interfaces;
using VELRATOR.ServicesModuleProject;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.CommonModel;
using CommonFunctions = VELRATOR.ModelModuleProject.CommonModel.CommonFunctions;
using VELRATOR.ModelModuleProject.CsnpModel;
using VELRATOR.PrismModuleProject.Main;
using VELRATOR.ModelModuleProject.InventoryModel;
using VELRATOR.ModelModuleProject.SIModel;
using VELRATOR.ModelModuleProject.CMModel;

namespace VELRATOR.GraphicsModuleProject.Wpf.DataView.DataGridSingle
{
    /// <summary>
    /// M needs new() because the queries, the filter registration and the dictionary loads here run
    /// on a fresh instance rather than on a selected item.
    /// </summary>
    public class DataGridSingleViewModelServerPaging<M> : BindableBase, IRefreshUI, IWaiting
        where M : IFilter, IDictionaries, IDbQueryForMaster<M>, new()
    {
        #region fields
        IUnityContainer conatainer;
        IFilter masterFilter;
        IEventAggregator eventAggregator;
        Dispatcher dispatcher;
        List<M> itemsList = new List<M>();
        IStopwatchService timer;

        ILoggerFacade logger;

        string title;
        CollectionViewSource collectionViewSourceMaster;
        ICollectionView viewMaster;
        /// <summary>
        /// Items filtered client-side through viewMaster; filled by RealData and kept apart from
        /// the server page in MasterPageItems.
        /// </summary>
        ObservableCollection<M> masterFilterItems;
        /// <summary>
        /// Rows of the current server page, cleared and refilled each time a page query completes.
        /// </summary>
        ObservableCollection<M> masterPageItems;
        AnimalFilter animalFilter;
        VELRATOR.ModelModuleProject.ClisModel.SampleFilter sampleFilter;
        TestFilter testFilter;
        SampleStatsFilter sampleStatsFilter;

        ContainerFilter containerFilter;
        VELRATOR.ModelModuleProject.SIModel.SampleFilter sampleFilterSI;
        ExpertiseFilter expertiseFilterSI;
        AddressFilter addressFilterCM;

        M selectedMaster;
        /// <summary>
        /// True while a page load is in flight; set in RefreshPaging and cleared only in
        /// ReleaseGuard.
        /// </summary>
        bool blockTask = false;
        /// <summary>
        /// Set when RefreshPaging is called during a load; because it is a flag, several such calls
        /// fold into one rerun.
        /// </summary>
        bool refreshPending = false;
        DelegateCommand loadedCmd;
        /// <summary>
        /// Set once the first window load has finished, after which Loaded events do nothing.
        /// </summary>
        bool loaded = false;

        #region Paging

        /// <summary>
        /// start is the zero-based offset of the first row on the current page; totalItems is the
        /// result of the last count query and bounds navigation.
        /// </summary>
        int pageSize, totalItems = 0, start = 0;
        ICommand firstCommand, previousCommand, nextCommand, lastCommand;

        #endregion

        bool testDataSwitch;
        IMultiSelectionService<M> masterMultiSelectionService;

        List<DelegateCommand<M>> masterMenuCommands;
        List<DelegateCommand<List<M>>> masterGroupMenuCommands;
        NotifyTaskCompletion<List<M>> itemsListTask;
        NotifyTaskCompletion<int> itemsCountTask;
        ObservableCollection<int> pageSizes;
        #endregion

        #region constructors
        public DataGridSingleViewModelServerPaging(IUnityContainer conatainer,
            string title,
            Dispatcher dispatcher = null)
        {
            // Any failure during construction is shown in a message box and leaves the object
            // partly set up instead of throwing.
            try
            {
                this.title = title;
                //Dependency injection
                if (conatainer != null)
                {
                    // Services are resolved only when a container is given; the timer measures
                    // each page load for the debug log in HandleItemsCount.
                    this.conatainer = conatainer;
                    this.eventAggregator = conatainer.Resolve<IEventAggregator>();
                    this.logger = conatainer.Resolve<ILoggerFacade>();
                    this.timer = new StopwatchService();
                }

                // For a reference type default(M) is null, so a new instance is made; for a value
                // type default(M) is used. The instance here only supplies the filter.
                M m = (default(M) != null) ? default(M) : new M();
                this.MasterFilterItems = new ObservableCollection<M>();
                this.MasterPageItems = new ObservableCollection<M>();
                // The view over MasterFilterItems applies masterFilter's predicate to each item
                // when refreshed.
                this.collectionViewSourceMaster = new CollectionViewSource { Source = this.MasterFilterItems };
                this.viewMaster = collectionViewSourceMaster.View;

                masterFilter = m.RegisterNewFilter();
                this.viewMaster.Filter = new Predicate<object>(masterFilter.Filter);

                this.MasterCollectionView.Refresh();

                // When the filter changes, the client view is refreshed and the first-page action
                // runs, setting start to 0 and reloading the server page.
                masterFilter.Refresh = () =>
                {
                    this.MasterCollectionView.Refresh();
                    this.FirstCommand.Execute(null);

                };
                if (conatainer != null)
                {
                    // The selection service is looked up under the name formed from title plus
                    // "Master", so it is keyed by this grid's title.
                    this.MasterMultiSelectionService = conatainer.Resolve<IMultiSelectionService<M>>(title + "Master");
                }

                this.MasterMenuCommands = new List<DelegateCommand<M>>();
                this.MasterGroupMenuCommands = new List<DelegateCommand<List<M>>>();

                PageSizes = new ObservableCollection<int>();
                PageSizes.Add(18);
                PageSizes.Add(30);
                PageSizes.Add(50);
                PageSizes.Add(100);
                PageSizes.Add(200);
                PageSizes.Add(3000);

                // FirstOrDefault yields 18 here; the PageSize setter calls RefreshPaging, so
                // construction itself starts the first page load.
                PageSize = PageSizes.FirstOrDefault(s => s == 18);
                LoadedCommand = new DelegateCommand(LoadedAction);

                if (dispatcher != null)
                {
                    this.dispatcher = dispatcher;
                }
            }
            catch (Exception e) { MessageBox.Show(e.ToString()); }
        }
        #endregion

        #region testData
        public bool TestDataSwitch
        {
            get { return testDataSwitch; }
            set { testDataSwitch = value; }
        }

        #endregion

        public string Title
        {
            get { return title; }
            set { this.title = value; }
        }
        #region TestFunction
        private void TestData()
        {


        }
        /// <summary>
        /// Replaces the client-side items with data, reapplies the filter and reloads the server
        /// page; a null list leaves everything as it was.
        /// </summary>
        private void RealData(List<M> data)
        {
            if (data != null)
            {
                MasterFilterItems.Clear();
                foreach (M m in data)
                {
                    MasterFilterItems.Add(m);
                }
                this.MasterCollectionView.Refresh();
                this.RefreshPaging();
            }
        }

        #endregion

        #region properties


        /// <summary>
        /// Runs AddAllAsync and then GetAllAsync on a fresh instance; the second starts only after
        /// the first has completed.
        /// </summary>
        async Task LoadDictionaries()
        {
            M m = (default(M) != null) ? default(M) : new M();
            await m.AddAllAsync();
            await m.GetAllAsync();
        }

        public ObservableCollection<M> MasterFilterItems
        {
            get { return masterFilterItems; }
            set { this.SetProperty(ref masterFilterItems, value); }
        }

        public ObservableCollection<M> MasterPageItems
        {
            get { return masterPageItems; }
            set { this.SetProperty(ref masterPageItems, value); }
        }

        public ICollectionView MasterCollectionView { get { return viewMaster; } }
        /// <summary>
        /// Casts the shared masterFilter on first use and caches it; it stays null when
        /// masterFilter is of another type.
        /// </summary>
        public AnimalFilter AnimalFilter
        {
            get
            {
                if (animalFilter == null)
                {
                    if (masterFilter is AnimalFilter) animalFilter = (AnimalFilter)masterFilter;
                }
                return animalFilter;
            }
        }

        public VELRATOR.ModelModuleProject.ClisModel.SampleFilter SampleFilter
        {

            get
            {
                if (sampleFilter == null)
                {
                    if (masterFilter is VELRATOR.ModelModuleProject.ClisModel.SampleFilter) sampleFilter = (VELRATOR.ModelModuleProject.ClisModel.SampleFilter)masterFilter;
                }
                return sampleFilter;
            }
        }

        public TestFilter TestFilter
        {

            get
            {
                if (testFilter == null)
                {
                    if (masterFilter is TestFilter) testFilter = (TestFilter)masterFilter;
                }
                return testFilter;
            }
        }

        /// <summary>
        /// Unlike the cast properties, this makes a new SampleStatsFilter on first use, not tied to
        /// masterFilter or the view's predicate.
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

        /// <summary>
        /// Also a new instance on first use, independent of masterFilter.
        /// </summary>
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

        public VELRATOR.ModelModuleProject.SIModel.SampleFilter SampleFilterSI
        {
            get
            {
                if (sampleFilterSI == null)
                {
                    if (masterFilter is VELRATOR.ModelModuleProject.SIModel.SampleFilter) sampleFilterSI = (VELRATOR.ModelModuleProject.SIModel.SampleFilter)masterFilter;
                }
                return sampleFilterSI;
            }
        }

        public ExpertiseFilter ExpertiseFilterSI
        {
            get
            {
                if (expertiseFilterSI == null)
                {
                    if (masterFilter is ExpertiseFilter) expertiseFilterSI = (ExpertiseFilter)masterFilter;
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
                    if (masterFilter is AddressFilter) addressFilterCM = (AddressFilter)masterFilter;
                }
                return addressFilterCM;
            }
        }


        public List<Sex> Sexes
        {
            get { return Animal.SexDb; }
        }
        public List<Race> Races
        {
            get { return Animal.RaceDb; }
        }
        public List<Breeder> Breeders
        {
            get { return Animal.BreederDb; }
        }

        public List<SampleType> SampleTypes
        {
            get { return Sample.TypesDb; }
        }
        public List<SampleStatus> SampleStatus
        {
            get { return Sample.StatusDb; }
        }
        public List<Quantity> Quantities
        {
            get { return Sample.QuantityDb; }
        }

        public List<ChipType> ChipTypes
        {
            get { return Test.ChipTypesDb; }
        }


        public IMultiSelectionService<M> MasterMultiSelectionService
        {
            get { return masterMultiSelectionService; }
            set { masterMultiSelectionService = value; }
        }

        public M SelectedMaster
        {
            get { return selectedMaster; }
            set { this.SetProperty(ref selectedMaster, value); }
        }

        #region menu comands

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
        /// <summary>
        /// Raised from WaitStop, so it fires when a load ends in failure as well as in success.
        /// </summary>
        public event Action OnDataLoaded;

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



        #region non public methods
        /// <summary>
        /// Dictionaries load before any page query. On failure the error is shown, the wait
        /// indicator is cleared and no page is loaded; on success the indicator stays on until
        /// HandleItemsCount or HandlePagingFault clears it.
        /// </summary>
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
        /// Loads dictionaries and then calls TestData, which has an empty body, so this path makes
        /// no page query.
        /// </summary>
        public async Task RefreshUIWithTestModel()
        {
            await LoadDictionaries();
            this.TestData();

        }

        #region Loaded Window command
        public DelegateCommand LoadedCommand
        {
            get { return loadedCmd; }
            private set { loadedCmd = value; }
        }

        /// <summary>
        /// async void because it is a command handler; loaded is set only after
        /// OnWindowLoadedAction finishes, inside that method.
        /// </summary>
        private async void LoadedAction()
        {

            if (!loaded)
            {
                await OnWindowLoadedAction();
            }

        }

        private async Task OnWindowLoadedAction()
        {
            // TestDataSwitch selects the test path, which skips paging.
            if (TestDataSwitch)
            {
                await RefreshUIWithTestModel();
            }
            else
            {
                await RefreshUI();
            }
            loaded = true;
        }

        #endregion

        #region Paging

        /// <summary>
        /// A new size reloads from the current start offset: start 18 with a new size of 50 loads
        /// rows 19 to 68.
        /// </summary>
        public int PageSize
        {
            get { return pageSize; }
            set
            {
                this.SetProperty(ref pageSize, value);
                RefreshPaging();

            }
        }
        public ObservableCollection<int> PageSizes
        {
            get { return pageSizes; }
            set { pageSizes = value; }
        }

        /// <summary>
        /// One-based for display: start 36 shows 37. With no items Start still shows 1 while End
        /// shows 0.
        /// </summary>
        public int Start
        {
            get { return start + 1; }
        }

        /// <summary>
        /// Last row shown, capped at totalItems: start 36, size 18, total 40 gives 54 &lt; 40
        /// false, so 40.
        /// </summary>
        public int End
        {
            get { return (start + pageSize) < totalItems ? start + pageSize : totalItems; }
        }

        public int TotalItems
        {
            get { return totalItems; }
        }
        /// <summary>
        /// The casts hold because each command getter creates a DelegateCommand. Called after the
        /// count arrives, since each CanExecute reads start and totalItems.
        /// </summary>
        private void RaiseCanExecuteChanged()
        {
            ((DelegateCommand)FirstCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)PreviousCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)LastCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)NextCommand).RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Created on first access and then reused; enabled only when not on the first page.
        /// </summary>
        public ICommand FirstCommand
        {
            get
            {
                return firstCommand ?? (firstCommand = new DelegateCommand(
                    () =>
                    {
                        start = 0;
                        RefreshPaging();
                    },
                    () => start > 0
                ));
            }
        }

        /// <summary>
        /// Steps back one page, clamped at 0: start 10 with size 18 gives 0, not -8.
        /// </summary>
        public ICommand PreviousCommand
        {
            get
            {
                return previousCommand ?? (previousCommand = new DelegateCommand(
                    () =>
                    {
                        start = Math.Max(0, start - pageSize);
                        RefreshPaging();
                    },
                    () => start > 0
                ));
            }
        }

        /// <summary>
        /// Enabled while rows remain past this page: start 18, size 18, total 40 gives 36 &lt; 40,
        /// enabled; at start 36, 54 &lt; 40 is false.
        /// </summary>
        public ICommand NextCommand
        {
            get
            {
                return nextCommand ?? (nextCommand = new DelegateCommand(
                    () =>
                    {
                        start += pageSize;
                        RefreshPaging();
                    },
                    () => (start + pageSize) < totalItems
                ));
            }
        }

        public ICommand LastCommand
        {
            get
            {
                return lastCommand ?? (lastCommand = new DelegateCommand(
                    () =>
                    {
                        // Worked values: total 40, size 18 gives (2 - 1) * 18 = 18, then 40 % 18 =
                        // 4 adds 18 for 36, rows 37 to 40; total 36 gives 18 plus 0, rows 19 to
                        // 36.
                        start = (totalItems / pageSize - 1) * pageSize; // calculates the start position where the last page begins
                        start += (totalItems % pageSize == 0) ? 0 : pageSize;
                        RefreshPaging();
                    },
                    () => (start + pageSize) < totalItems
                ));
            }
        }



        private void RefreshPaging()
        {
            try
            {
                // Only one page load runs at a time. While blockTask is set, a further call to
                // RefreshPaging is queued and runs once the current load ends. That includes calls
                // from a page size change or from page navigation. The flag is cleared in
                // HandleItemsCount once the count result arrives, or when the load fails.
                if (!blockTask)
                {
                    blockTask = true;

                    // The wait indicator and timer started here are stopped in HandleItemsCount or
                    // HandlePagingFault.
                    WaitStart();
                    timer.Start();
                    M m = (default(M) != null) ? default(M) : new M();
                    // The query uses start and pageSize as they are now; a later change to either
                    // is picked up by the queued rerun.
                    var pageTask = m.FilterQueryForMaster(start, pageSize);
                    ItemsList = new NotifyTaskCompletion<List<M>>(pageTask);
                    // A faulted page query never reaches HandleItemsCount, so ReleaseOnFault is
                    // what clears the indicator, timer and guard in that case.
                    ReleaseOnFault(pageTask);
                    ItemsList.PropertyChanged += HandleItemsList;

                }
                else
                {
                    refreshPending = true;
                }
            }
            catch (Exception e) { MessageBox.Show(e.ToString()); ReleaseGuard(); }
        }

        private void HandleItemsList(object sender, PropertyChangedEventArgs arg)
        {
            try
            {
                // Only the Result notification is handled. Other property changes on the task
                // wrapper are ignored; a failed query is handled by ReleaseOnFault.
                if (arg.PropertyName == "Result")
                {
                    MasterPageItems.Clear();
                    foreach (M mm in ItemsList.Result)
                    {
                        MasterPageItems.Add(mm);
                    }
                    M m = (default(M) != null) ? default(M) : new M();
                    // The count is queried only after the page rows are in place, so the two
                    // queries run one after the other, not side by side.
                    var countTask = m.QueryForMasterCount();
                    ItemsCount = new NotifyTaskCompletion<int>(countTask);
                    ReleaseOnFault(countTask);
                    ItemsCount.PropertyChanged += HandleItemsCount;
                }
            }
            catch (Exception e) { HandlePagingFault(e); }
        }

        /// <summary>
        /// Shared cleanup for failures once a load has begun: shows the error, clears the wait
        /// indicator, drops the elapsed time and releases the guard, which may run one queued
        /// refresh.
        /// </summary>
        private void HandlePagingFault(Exception e)
        {
            MessageBox.Show(e.ToString());
            WaitStop();
            timer.Stop();
            timer.Reset();
            ReleaseGuard();
        }

        /// <summary>
        /// Schedules the fault handler on the current synchronization context when there is one, so
        /// the message box and state changes run there; otherwise it uses the current scheduler.
        /// The continuation runs only if the task faults.
        /// </summary>
        private void ReleaseOnFault(Task task)
        {
            TaskScheduler scheduler = SynchronizationContext.Current != null ? TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Current;
            task.ContinueWith(t => HandlePagingFault(t.Exception), CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted, scheduler);
        }

        /// <summary>
        /// Clears the in-flight flag before any queued rerun so that the rerun's own guard check
        /// passes; refreshPending is cleared first so the rerun can queue a further request.
        /// </summary>
        private void ReleaseGuard()
        {
            blockTask = false;
            if (refreshPending)
            {
                refreshPending = false;
                RefreshPaging();
            }
        }

        private void HandleItemsCount(object sender, PropertyChangedEventArgs arg)
        {
            try
            {
                if (arg.PropertyName == "Result")
                {
                    // Notices are raised only after totalItems is set, so bound Start, End and
                    // TotalItems and each command's CanExecute read the new count.
                    totalItems = ItemsCount.Result;
                    this.OnPropertyChanged(() => Start);
                    this.OnPropertyChanged(() => End);
                    this.OnPropertyChanged(() => TotalItems);
                    RaiseCanExecuteChanged();
                    WaitStop();
                    timer.Stop();
                    string s = CommonFunctions.NameOfTypeRev1<M>();
                    // Logs the elapsed milliseconds of the whole load, from RefreshPaging through
                    // to this count result.
                    logger.Log(string.Format("In total refresh paging in {0} view took {1}", s, timer.Milliseconds), Category.Debug, Priority.High);
                    timer.Reset();
                    // Released last, after the display is updated, so a queued rerun starts from
                    // the finished state.
                    ReleaseGuard();
                }
            }
            catch (Exception e) { HandlePagingFault(e); }
        }

        #endregion

        #region wait methods

        public void WaitStart()
        {
            // Publishes true on the shared WaitEvent; eventAggregator is set only when a container
            // was passed to the constructor.
            eventAggregator.GetEvent<WaitEvent>().Publish(true);
        }

        public void WaitStop()
        {
            eventAggregator.GetEvent<WaitEvent>().Publish(false);
            // Besides clearing the indicator, notifies any OnDataLoaded subscribers.
            if (OnDataLoaded != null) OnDataLoaded();
        }

        #endregion
        #endregion
    }
}
