/*
 * Backs a WPF master/detail view whose master rows are fetched from the database one page at a
 * time. A paging command, a page-size change or a master filter refresh sets the start offset and
 * calls RefreshPaging. RefreshPaging queries that page through a fresh M. When the page arrives,
 * HandleItemsList fills MasterPageItems and the slave list, then queries the total count.
 * HandleItemsCount uses the count to update Start, End, TotalItems and the paging commands. The
 * slave grid shows the slaves of the selected masters, or the slaves of every master on the page
 * when nothing is selected, and a WaitEvent on the event aggregator brackets each refresh.
 */
using Unity;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Mvvm;
using VELRATOR.GraphicsModuleProject.Wpf.Interfaces;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.CommonModel;
using CommonFunctions = VELRATOR.ModelModuleProject.ClisModel.CommonFunctions;
using VELRATOR.ModelModuleProject.CsnpModel;
using VELRATOR.ModelModuleProject.InventoryModel;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.PrismModuleProject.Main;
using VELRATOR.ServicesModuleProject;
using VELRATOR.ServicesModuleProject.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace VELRATOR.GraphicsModuleProject.Wpf.DataView.DataGridMasterSlave
{
    /// <summary>
    /// M must supply its own slaves, a filter, dictionary loading and the paged and count queries
    /// for masters, while S needs only a filter and dictionaries; both need a parameterless
    /// constructor because instances are created just to reach these members.
    /// </summary>
    public class DataGridMasterSlaveViewModelServerPaging<M, S> : BindableBase, IRefreshUI, IWaiting
                                                                       where M : ISlave<S>, IFilter, IDictionaries, IDbQueryForMaster<M>, new()
                                                                       where S : IFilter, IDictionaries, new()                                                           
        
    {

        List<M> itemsList = new List<M>();
        bool loaded = false;
        /// <summary>
        /// With a null container no event aggregator, logger, timer or selection services are
        /// resolved, so anything that later waits, logs, times or reads the selection depends on a
        /// non-null container.
        /// </summary>
        public DataGridMasterSlaveViewModelServerPaging(IUnityContainer conatainer,
                                                        string title,
                                                        Dispatcher dispatcher = null,
                                                        bool pl = false)
        {
            try
            {
                this.title = title;
                // The container is resolved before the filters and views are built because every
                // later refresh publishes through the event aggregator and uses the timer.
                if (conatainer != null)
                {
                    this.conatainer = conatainer;
                    eventAggregator = this.conatainer.Resolve<IEventAggregator>();
                    logger = this.conatainer.Resolve<ILoggerFacade>();
                    timer = new StopwatchService();
                }
                var master = new M();
                MasterFilterItems = new ObservableCollection<M>();
                MasterPageItems = new ObservableCollection<M>();
                // The view and its filter predicate sit over MasterFilterItems, whereas paging
                // fills MasterPageItems; the two collections are separate.
                collectionViewSourceMaster = new CollectionViewSource { Source = MasterFilterItems };
                viewMaster = collectionViewSourceMaster.View;
                // The filter object is created by a throwaway M and shared with the view; later
                // queries from other new M instances are expected to read filter state from it,
                // not from their own instance.
                masterFilter = master.RegisterNewFilter();
                viewMaster.Filter = masterFilter.Filter;
                MasterCollectionView.Refresh();
                // A master filter change refreshes the view and then runs FirstCommand, which
                // resets start to 0 and re-queries, so the server-side filter is applied from the
                // first page.
                masterFilter.Refresh = () =>
                {
                    MasterCollectionView.Refresh();
                    FirstCommand.Execute(null);
                };
                var slave = new S();
                SlaveItems = new ObservableCollection<S>();
                collectionViewSourceSlave = new CollectionViewSource { Source = SlaveItems };
                viewSlave = collectionViewSourceSlave.View;
                slaveFilter = slave.RegisterNewFilter();
                viewSlave.Filter = slaveFilter.Filter;
                SlaveCollectionView.Refresh();
                // A slave filter change only refreshes the local view; no database query follows.
                slaveFilter.Refresh = () =>
                {
                    SlaveCollectionView.Refresh();
                };
                if (conatainer != null)
                {
                    // The title picks the named registrations, so two views with different titles
                    // get separate selection services, while views sharing a title share them.
                    // Every change reported through UpdateSlave reloads the slave list.
                    MasterMultiSelectionService = conatainer.Resolve<IMultiSelectionService<M>>(title + "Master");
                    MasterMultiSelectionService.UpdateSlave += UpdateSlaves;
                    SlaveMultiSelectionService = conatainer.Resolve<IMultiSelectionService<S>>(title + "Slave");
                }
                MasterMenuCommands = new List<DelegateCommand<M>>();
                MasterGroupMenuCommands = new List<DelegateCommand<List<M>>>();
                SlaveMenuCommands = new List<DelegateCommand<S>>();
                SlaveGroupMenuCommands = new List<DelegateCommand<List<S>>>();
                // 3000 is the largest page; Next and Last compare start plus this size against the
                // total count.
                PageSizes = new ObservableCollection<int> { 18, 30, 50, 100, 200, 3000 };
                // Setting PageSize goes through its setter, so RefreshPaging runs here and the
                // first page query starts during construction, before the Loaded command.
                PageSize = PageSizes.FirstOrDefault(s => s == 18);
                LoadedCommand = new DelegateCommand(LoadedAction);
                if (dispatcher != null)
                {
                    this.dispatcher = dispatcher;
                }
                // pl only switches the copy menu header between the Polish and English word.
                if (pl)
                {
                    CopyHeader = "Kopiuj";
                }
                else
                {
                    CopyHeader = "Copy";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        bool testDataSwitch = false;
        public bool TestDataSwitch { get => testDataSwitch; set => testDataSwitch = value; }
        IUnityContainer conatainer;
        IFilter masterFilter;
        IFilter slaveFilter;
        IEventAggregator eventAggregator;
        Dispatcher dispatcher;
        IStopwatchService timer;
        ILoggerFacade logger;
        string copyHeader;
        public string CopyHeader
        {
            get { return copyHeader; }
            set { SetProperty(ref copyHeader, value); }
        }

        

        /// <summary>
        /// Rebuilds the slave list from every selected master, in selection order, and keeps
        /// duplicates if two selected masters share a slave object; with no selection it leaves the
        /// list as it was.
        /// </summary>
        void UpdateSlaves()
        {
            try
            {
                // An empty selection is handled by SlavesDefaultAction after each page load, not
                // here.
                if (MasterMultiSelectionService.Selected != null && MasterMultiSelectionService.Selected.Count > 0)
                {
                    SlaveItems.Clear();
                    foreach (var master in MasterMultiSelectionService.Selected)
                    {
                        foreach(var slave in master.Slave)
                        {
                            SlaveItems.Add(slave);
                        }
                    }
                    SlaveCollectionView.Refresh();
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Called after every page load. With nothing selected, the slave list becomes the slaves
        /// of every master on the current page; with a selection it keeps the slaves chosen by
        /// UpdateSlaves.
        /// </summary>
        void SlavesDefaultAction()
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
                MessageBox.Show(ex.ToString());
            }
        }

        string title;
        public string Title { get { return title; } set { title = value; } }

        void TestData()
        {
        }

        /// <summary>
        /// Replaces the locally filtered master list and empties the slaves, then starts a new page
        /// query; a null list changes nothing.
        /// </summary>
        void RealData(List<M> data)
        {
            if (data != null)
            {
                MasterFilterItems.Clear();
                SlaveItems.Clear();
                foreach (var item in data)
                {
                    MasterFilterItems.Add(item);
                }
                MasterCollectionView.Refresh();
                SlaveCollectionView.Refresh();
                RefreshPaging();
            }
        }
         
        /// <summary>
        /// Runs AddAllAsync then GetAllAsync for M, then the same pair for S, one after another;
        /// any exception propagates to the caller, where RefreshUI shows it and turns the wait
        /// indicator off.
        /// </summary>
        async private Task LoadDictionaries()
        {
            var master = new M();
            await master.AddAllAsync();
            await master.GetAllAsync();
            var slave = new S();
            await slave.AddAllAsync();
            await slave.GetAllAsync();
        }

        ObservableCollection<M> masterFilterItems;
        public ObservableCollection<M> MasterFilterItems
        {
            get { return masterFilterItems; }
            set { SetProperty(ref masterFilterItems, value); }
        }
        ObservableCollection<M> masterPageItems;
        public ObservableCollection<M> MasterPageItems
        {
            get { return masterPageItems; }
            set { SetProperty(ref masterPageItems, value); }
        }

        CollectionViewSource collectionViewSourceMaster;
        ICollectionView viewMaster;
        public ICollectionView MasterCollectionView { get { return viewMaster; } }

        ObservableCollection<S> slaveItems;
        public ObservableCollection<S> SlaveItems
        {
            get { return slaveItems; }
            set { SetProperty(ref slaveItems, value); }
        }

        CollectionViewSource collectionViewSourceSlave;
        ICollectionView viewSlave;
        public ICollectionView SlaveCollectionView { get { return viewSlave; } }

        AnimalFilter animalFilter;
        public AnimalFilter AnimalFilter
        {
            get
            {
                // Casts the master filter first, then the slave filter, and caches the first
                // match; while neither matches it returns null and checks again on the next read.
                // SampleFilter and TestFilter below follow the same rule.
                if (animalFilter == null)
                {
                    if (masterFilter is AnimalFilter) animalFilter = masterFilter as AnimalFilter;
                    else if (slaveFilter is AnimalFilter) animalFilter = slaveFilter as AnimalFilter;
                }
                return animalFilter;
            }
        }

        SampleFilter sampleFilter;
        public SampleFilter SampleFilter
        {
            get
            {
                if (sampleFilter == null)
                {
                    if (masterFilter is SampleFilter) sampleFilter = masterFilter as SampleFilter;
                    else if (slaveFilter is SampleFilter) sampleFilter = slaveFilter as SampleFilter;
                }
                return sampleFilter;
            }
        }

        TestFilter testFilter;
        public TestFilter TestFilter
        {
            get
            {
                if (testFilter == null)
                {
                    if (masterFilter is TestFilter) testFilter = masterFilter as TestFilter;
                    else if (slaveFilter is TestFilter) testFilter = slaveFilter as TestFilter;
                }
                return testFilter;
            }
        }

        SampleStatsFilter sampleStatsFilter;
        /// <summary>
        /// Unlike the filters above, this and ContainerFilter are new objects created on first read
        /// and are not connected to either view's filter predicate.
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

        ContainerFilter containerFilter;

        public ContainerFilter ContainerFilter
        {
            get
            {
                if(containerFilter == null)
                {
                    containerFilter = new ContainerFilter();
                }
                return containerFilter;
            }
        }

        /// <summary>
        /// Only the master filter is checked here, and only the slave filter for ExpertiseFilterSI
        /// below.
        /// </summary>
        ModelModuleProject.SIModel.SampleFilter sampleFilterSI;
        public ModelModuleProject.SIModel.SampleFilter SampleFilterSI
        {
            get
            {
                if (sampleFilterSI == null)
                {
                    if (masterFilter is ModelModuleProject.SIModel.SampleFilter) sampleFilterSI = masterFilter as ModelModuleProject.SIModel.SampleFilter;
                }
                return sampleFilterSI;
            }
        }

        ModelModuleProject.SIModel.ExpertiseFilter expertiseFilterSI;
        public ModelModuleProject.SIModel.ExpertiseFilter ExpertiseFilterSI
        {
            get
            {
                if (expertiseFilterSI == null)
                {
                    if (slaveFilter is ModelModuleProject.SIModel.ExpertiseFilter) expertiseFilterSI = slaveFilter as ModelModuleProject.SIModel.ExpertiseFilter;
                }
                return expertiseFilterSI;
            }
        }

        public List<Sex> Sexes { get { return Animal.SexDb; } }
        public List<Race> Races { get { return Animal.RaceDb; } }
        public List<Breeder> Breeders { get { return Animal.BreederDb; } }
        public List<SampleType> SampleTypes { get { return Sample.TypesDb; } }
        public List<ModelModuleProject.ClisModel.SampleStatus> SampleStatus { get { return ModelModuleProject.ClisModel.Sample.StatusDb; } }
        public List<Quantity> Quantities { get { return Sample.QuantityDb; } }
        public List<ChipType> ChipTypes { get { return Test.ChipTypesDb; } }

        IMultiSelectionService<M> masterMultiSelectionService;
        public IMultiSelectionService<M> MasterMultiSelectionService { get => masterMultiSelectionService; set => masterMultiSelectionService = value; }
        IMultiSelectionService<S> slaveMultiSelectionService;
        public IMultiSelectionService<S> SlaveMultiSelectionService { get => slaveMultiSelectionService; set => slaveMultiSelectionService = value; }

        M selectedMaster;
        public M SelectedMaster
        {
            get { return selectedMaster; }
            set { SetProperty(ref selectedMaster, value); }
        }
        S selectedSlave;
        public S SelectedSlave
        {
            get { return selectedSlave; }
            set { SetProperty(ref selectedSlave, value); }
        }

        List<DelegateCommand<M>> masterMenuCommands;
        public List<DelegateCommand<M>> MasterMenuCommands { get => masterMenuCommands; set => masterMenuCommands = value; }
        List<DelegateCommand<List<M>>> masterGroupMenuCommands;
        public List<DelegateCommand<List<M>>> MasterGroupMenuCommands { get => masterGroupMenuCommands; set => masterGroupMenuCommands = value; }
        List<DelegateCommand<S>> slaveMenuCommands;
        public List<DelegateCommand<S>> SlaveMenuCommands { get => slaveMenuCommands; set => slaveMenuCommands = value; }
        List<DelegateCommand<List<S>>> slaveGroupMenuCommands;
        public List<DelegateCommand<List<S>>> SlaveGroupMenuCommands { get => slaveGroupMenuCommands; set => slaveGroupMenuCommands = value; }


        /// <summary>
        /// Raised from WaitStop, so subscribers hear it after a successful count and after any
        /// paging or dictionary failure alike.
        /// </summary>
        public event Action OnDataLoaded;

        /// <summary>
        /// Replaced by every RefreshPaging call; the handlers compare the sender with the current
        /// value so results of an older query are ignored.
        /// </summary>
        NotifyTaskCompletion<List<M>> itemsList2;
        public NotifyTaskCompletion<List<M>> ItemsList
        {
            get { return itemsList2; }
            private set { itemsList2 = value; }
        }

        /// <summary>
        /// Created only after a page result arrives, so the count query always follows its page
        /// query.
        /// </summary>
        NotifyTaskCompletion<int> itemsCount;
        public NotifyTaskCompletion<int> ItemsCount
        {
            get { return itemsCount; }
            private set { itemsCount = value; }
        }

        async public Task RefreshUI()
        {
            // The wait indicator is turned on before the dictionaries load. It is turned off when
            // the count query in HandleItemsCount completes, or here when the dictionaries fail.
            WaitStart();
            try
            {
                await LoadDictionaries();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                WaitStop();
                return;
            }
            // RefreshPaging is not awaited: it only starts the page query, so RefreshUI returns
            // before the page or the count is shown.
            RefreshPaging();
        }

        /// <summary>
        /// Unlike RefreshUI, this path publishes no wait event and lets dictionary exceptions
        /// propagate to the caller.
        /// </summary>
        async public Task RefreshUIWithTestModel()
        {
            await LoadDictionaries();
            TestData();
        }

        DelegateCommand loadedCmd;
        public DelegateCommand LoadedCommand
        {
            get { return loadedCmd; }
            private set { loadedCmd = value; }
        }

        /// <summary>
        /// async void, because a DelegateCommand action cannot return a Task.
        /// </summary>
        async private void LoadedAction()
        {
            // The flag is set only after the awaited refresh returns, so a Loaded event that
            // arrives while the first one is still loading runs the refresh again.
            if (loaded == false)
            {
                await OnWindowLoadedAction();
            }
        } 
              
        async private Task OnWindowLoadedAction()
        {
            if(TestDataSwitch)
            {
                await RefreshUIWithTestModel();
            }
            else
            {
                await RefreshUI();
            }
            loaded = true;
        }

        #region PagingPart

        int pageSize;
        /// <summary>
        /// Changing the size keeps the current start offset and queries again at once; start is not
        /// rounded to a page boundary.
        /// </summary>
        public int PageSize { get { return pageSize; } set { SetProperty(ref pageSize, value); RefreshPaging(); } }
        ObservableCollection<int> pageSizes;
        public ObservableCollection<int> PageSizes { get => pageSizes; set => pageSizes = value; }

        /// <summary>
        /// start is a zero-based row offset, and totalItems stays 0 until the first count query
        /// succeeds.
        /// </summary>
        int totalItems = 0;
        int start = 0;

        /// <summary>
        /// Shown one-based: start 0 is displayed as 1.
        /// </summary>
        public int Start { get { return start + 1; } }
        /// <summary>
        /// Clamped to the total: with start 36, pageSize 18 and 45 rows, 54 is not below 45, so End
        /// is 45.
        /// </summary>
        public int End { get { return (start + pageSize) < totalItems ? (start + pageSize) : totalItems; } }
        public int TotalItems { get { return totalItems; } }

        /// <summary>
        /// The command getters create their commands on first use as DelegateCommand, so these
        /// casts find commands even if no binding has read them yet.
        /// </summary>
        void RaiseCanExecuteChanged()
        {
            var first = FirstCommand as DelegateCommand;
            var previous = PreviousCommand as DelegateCommand;
            var last = LastCommand as DelegateCommand;
            var next = NextCommand as DelegateCommand;

            first.RaiseCanExecuteChanged();
            previous.RaiseCanExecuteChanged();
            last.RaiseCanExecuteChanged();
            next.RaiseCanExecuteChanged();
        }

        ICommand firstCommand;
        public ICommand FirstCommand
        {
            get
            {
                if (firstCommand == null)
                {
                    firstCommand = new DelegateCommand(() =>
                    {
                        start = 0;
                        RefreshPaging();
                    },
                    () =>
                    {
                        // First is enabled whenever start is past zero, even when it is less
                        // than one page. Both stay disabled on the first page.
                        return start > 0;
                    });
                }
                return firstCommand;
            }
        }
        ICommand previousCommand;
        public ICommand PreviousCommand
        {
            get
            {
                if (previousCommand == null)
                {
                    previousCommand = new DelegateCommand(() =>
                    {
                        // Clamped at 0, so stepping back from an offset that is not a multiple of
                        // the page size, such as 10 with size 18, lands on 0.
                        start = Math.Max(0, start - pageSize);
                        RefreshPaging();
                    },
                    () =>
                    {
                        return start > 0;
                    });
                }
                return previousCommand;
            }
        }
        ICommand nextCommand;
        public ICommand NextCommand
        {
            get
            {
                if (nextCommand == null)
                {
                    nextCommand = new DelegateCommand(() =>
                    {
                        // No upper clamp here; the button is kept disabled by its CanExecute once
                        // start plus pageSize reaches the total.
                        start += pageSize;
                        RefreshPaging();
                    },
                    () =>
                    {
                        // With 45 rows and size 18, Next is enabled at start 0 and 18 and disabled
                        // at 36.
                        return (start + pageSize < totalItems) ? true : false;
                    });
                }
                return nextCommand;
            }
        }
        ICommand lastCommand;
        public ICommand LastCommand
        {
            get
            {
                if (lastCommand == null)
                {
                    lastCommand = new DelegateCommand(() =>
                    {
                        // Places start on the last page boundary. With 45 rows and size 18: 45/18
                        // is 2, giving 18, and 45%18 is 9, so 18 is added for start 36, showing
                        // rows 37 to 45. With 36 rows the remainder is 0, so start stays 18.
                        start = ((totalItems / pageSize) - 1) * pageSize;
                        start += (totalItems % pageSize) == 0 ? 0 : pageSize;
                        RefreshPaging();
                    },
                    () =>
                    {
                        return (start + pageSize < totalItems) ? true : false;
                    });
                }
                return lastCommand;
            }
        }

        /// <summary>
        /// Starts the timer and the wait indicator, then fires the page query without awaiting it;
        /// the rest of the refresh runs in HandleItemsList and HandleItemsCount.
        /// </summary>
        void RefreshPaging()
        {
            try
            {
                WaitStart();
                timer.Start();
                M master;
                master = new M();
                // Only the current page, start to start + pageSize, is asked of the database. The
                // filter state lives in the shared filter object, not in this new M, which is used
                // only to reach the query. The handler is attached to each new
                // NotifyTaskCompletion, and ItemsList is replaced each time, so HandleItemsList
                // handles only the one that is still current.
                ItemsList = new NotifyTaskCompletion<List<M>>( master.FilterQueryForMaster(start, pageSize));
                ItemsList.PropertyChanged += HandleItemsList;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Acts only on events from the current ItemsList; a later RefreshPaging has already
        /// replaced it, so older results are dropped.
        /// </summary>
        void HandleItemsList(object sender, PropertyChangedEventArgs arg)
        {
            try
            {
                // The page shown is replaced in full; MasterFilterItems and its filter view are
                // not touched.
                if (arg.PropertyName == "Result" && ReferenceEquals(sender, ItemsList))
                {
                    MasterPageItems.Clear();
                    foreach (var item in ItemsList.Result)
                    {
                        MasterPageItems.Add(item);
                    }
                    // The slave list is rebuilt before the count query, so slaves show even if the
                    // count later fails.
                    SlavesDefaultAction();
                    var master = new M();
                    // The count is asked through the same kind of throwaway M, relying on the
                    // shared filter state, and is needed after every page change.
                    ItemsCount = new NotifyTaskCompletion<int>(master.QueryForMasterCount());
                    ItemsCount.PropertyChanged += HandleItemsCount;
                }
                else if (arg.PropertyName == "IsFaulted" && ReferenceEquals(sender, ItemsList))
                {
                    HandlePagingFault(ItemsList.Exception);
                }
            }
            catch (Exception ex)
            {
                HandlePagingFault(ex);
            }
        }
        /// <summary>
        /// Ends a refresh: only here, after both queries succeed, are the range values, command
        /// states, wait indicator and timer updated.
        /// </summary>
        void HandleItemsCount(object sender, PropertyChangedEventArgs arg)
        {
            try
            {
                if (arg.PropertyName == "Result" && ReferenceEquals(sender, ItemsCount))
                {
                    // Start and End are computed from start and totalItems, so they are raised
                    // only once the new total is known.
                    totalItems = ItemsCount.Result;
                    OnPropertyChanged(() => Start);
                    OnPropertyChanged(() => End);
                    OnPropertyChanged(() => TotalItems);
                    RaiseCanExecuteChanged();
                    // The logged time covers both the page query and the count query, since the
                    // timer started in RefreshPaging.
                    WaitStop();
                    timer.Stop();
                    string type = CommonFunctions.NameOfTypeRev1<M>();
                    logger.Log($"In total refresh paging in {type} view took {timer.Milliseconds}", category: Category.Info, priority: Priority.Medium);
                    timer.Reset();
                }
                else if (arg.PropertyName == "IsFaulted" && ReferenceEquals(sender, ItemsCount))
                {
                    HandlePagingFault(ItemsCount.Exception);
                }
            }
            catch (Exception ex)
            {
                HandlePagingFault(ex);
            }
        }

        /// <summary>
        /// On failure WaitStop is still called, so the busy indicator is not left on, and the
        /// timer is reset so the next refresh measures only its own time.
        /// </summary>
        void HandlePagingFault(Exception ex)
        {
            MessageBox.Show(ex.ToString());
            WaitStop();
            timer.Reset();
        }

        #endregion

        #region Wait
        /// <summary>
        /// Every refresh publishes true; nothing counts overlapping refreshes, so the first
        /// WaitStop turns the indicator off.
        /// </summary>
        public void WaitStart()
        {
            eventAggregator.GetEvent<WaitEvent>().Publish(true);
        }

        /// <summary>
        /// Publishes false and then raises OnDataLoaded, so any caller that stops waiting also
        /// notifies data-loaded subscribers.
        /// </summary>
        public void WaitStop()
        {
            eventAggregator.GetEvent<WaitEvent>().Publish(false);
            OnDataLoaded?.Invoke();
        }

        #endregion
    }
}
