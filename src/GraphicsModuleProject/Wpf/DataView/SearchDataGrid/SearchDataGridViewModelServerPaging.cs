/*
 * Drives a WPF grid that pages through T entities on the database side, keeping a zero-based
 * offset and a page size and asking T for one page plus a total count. A load calls WaitStart,
 * fills the lookup lists through AddAllAsync and GetAllAsync, then wraps QueryForMaster(start,
 * pageSize) in a NotifyTaskCompletion. When its Result arrives, HandleItemsList copies the rows
 * into PageItems and starts QueryForMasterCount. The count's Result handler stores the total,
 * raises Start, End and TotalItems, re-evaluates the paging commands and calls WaitStop. The
 * First, Previous, Next, Last and Search commands move the offset and call RefreshOnPaging, while
 * a separate FilterItems collection is filled from caller data or random test entities and
 * refreshed through the collection view.
 */
using Unity;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using VELRATOR.GraphicsModuleProject.Wpf.Interfaces;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CsnpModel;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.ModelModuleProject.InventoryModel;
using VELRATOR.PrismModuleProject.Main;
using VELRATOR.ServicesModuleProject.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace VELRATOR.GraphicsModuleProject.Wpf.DataView.SearchDataGrid
{
    public partial class SearchDataGridViewModelServerPaging<T> : BindableBase, IRefreshUI, IWaiting
        where T : ITestEntity<T>, IFilter,IDictionaries, IRefreshModel<T>,IDbQueryForMaster<T>,IDbSearch<T>, new()
    {
        private IUnityContainer conatainer;
        private IEventAggregator eventAggregator;
        private Dispatcher dispatcher;
        private DbContext ctx;


        private CollectionViewSource collectionViewSource;
        private ICollectionView view;
        /// <summary>
        /// filterItems is the list that CollectionView is refreshed over after TestData and
        /// RealData add to it; pageItems holds only the rows of the page last returned by
        /// QueryForMaster.
        /// </summary>
        private ObservableCollection<T> filterItems;
        private ObservableCollection<T> pageItems;
        private string title;

        private T selectedMaster;
        private DelegateCommand loadedCmd;
        private int pageSize;
        private ICommand firstCommand;
        private ICommand previousCommand;
        private ICommand nextCommand;
        private ICommand lastCommand;
        private ICommand searchCommand;
        private string searchId;
        private bool testDataSwitch;
        private IMultiSelectionService<T> multiSelectionService;
        /// <summary>
        /// Wrappers for the running page and count queries; each load replaces them with new
        /// instances.
        /// </summary>
        private NotifyTaskCompletion<List<T>> itemsListTask;
        private NotifyTaskCompletion<int> itemsCountTask;
        private ObservableCollection<int> pageSizes;
        private static Func<int, bool> defaultPageSizeFilter;
        private static Func<bool> canSearch;


        /// <summary>
        /// Any exception from Initialize is shown in a message box and swallowed, so the
        /// constructor still returns an instance whose fields may be only partly set.
        /// </summary>
        public SearchDataGridViewModelServerPaging(IUnityContainer container, DbContext ctx, Dispatcher dispatcher = null)
        {
            try
            {
                Initialize(container, dispatcher, ctx);
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.ToString());
            }
        }
        public bool TestDataSwitch { get => testDataSwitch; set => testDataSwitch = value; }

        public ICollectionView CollectionView
        {
            get
            {
                return view;
            }
        }

        public ObservableCollection<T> FilterItems
        {
            get
            {
                return filterItems;
            }
            set
            {
                SetProperty(ref filterItems, value);
            }
        }

        public ObservableCollection<T> PageItems
        {
            get
            {
                return pageItems;
            }
            set
            {
                SetProperty(ref pageItems, value);
            }
        }


        /// <summary>
        /// Each filter property returns a member on the model type itself, so every view model
        /// instance over that type shares one filter object.
        /// </summary>
        public AnimalFilter AnimalFilter
        {
            get { return VELRATOR.ModelModuleProject.ClisModel.Animal.filter; }
        }

        public SampleFilter SampleFilter
        {
            get { return Sample.filter; }
        }

        public TestFilter TestFilter
        {
            get { return Test.filter; }
        }

        public SampleStatsFilter SampleStatsFilter
        {
            get { return SampleStats.filter; }
        }

        public ContainerFilter ContainerFilter { get { return VELRATOR.ModelModuleProject.InventoryModel.Container.filter; } }

        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                SetProperty(ref title, value);
            }
        }


        public void TestData()
        {
            T iitem;

            // default(T) is null for a reference type, so a new T is created; for a value type
            // default(T) is used. The instance only serves to call T's instance members, a pattern
            // repeated in the methods below.
            iitem = default(T) != null ? default(T) : new T();

            // Adds 50 entities, each read from RandomEntity on the same instance, then refreshes
            // the view so it picks up the additions.
            for (int i = 0; i < 50; i++)
                FilterItems.Add(iitem.RandomEntity);

            CollectionView.Refresh();
        }

        public void RealData(List<T> data)
        {
            // Null data is ignored. With a dispatcher the fill runs synchronously on that
            // dispatcher's thread through Invoke, so the collection changes and view refresh
            // happen there; without one they run on the calling thread.
            if (data != null)
            {
                if (dispatcher != null)
                    dispatcher.Invoke(() =>
                    {
                        FillFilterItems(data);
                        RefreshOnPaging();
                    });
                else
                {
                    FillFilterItems(data);
                    RefreshOnPaging();
                }

            }

        }

        private void FillFilterItems(List<T> data)
        {

            // Appends rather than replaces, so earlier FilterItems stay and a duplicate in data is
            // added twice.
            foreach (T item in data)
            {
                FilterItems.Add(item);
            }

            CollectionView.Refresh();
        }


        public async Task LoadDictionaries()
        {
            T itm;
            itm = default(T) != null ? default(T) : new T();
            // AddAllAsync is awaited before GetAllAsync, so the second never starts until the
            // first finishes; a fault in either propagates to the caller.
            await itm.AddAllAsync();
            await itm.GetAllAsync();
        }

        /// <summary>
        /// These lookup lists return the model types' shared lists directly and raise no change
        /// notification, so a binding sees whatever they hold when it reads them.
        /// </summary>
        public List<Sex> Sexes
        {
            get
            { return Animal.SexDb; }
        }

        public List<Race> Races
        {
            get
            { return Animal.RaceDb; }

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

        public IMultiSelectionService<T> MultiSelectionService { get => multiSelectionService; set => multiSelectionService = value; }

        public T SelectedMaster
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


        /// <summary>
        /// Raised from WaitStop, so it fires at the end of every load path that stops the wait
        /// indicator.
        /// </summary>
        public event Action OnDataLoaded;

        List<T> itemsList = new List<T>();
        public NotifyTaskCompletion<List<T>> ItemsList { get => itemsListTask; private set => itemsListTask = value; }
        public NotifyTaskCompletion<int> ItemsCount { get => itemsCountTask; private set => itemsCountTask = value; }

        /// <summary>
        /// Returns once the page query has been started, not when it finishes; the wait indicator
        /// is cleared later by the result handlers. If dictionary loading fails the error is shown,
        /// WaitStop runs and no page query is made.
        /// </summary>
        public async Task RefreshUI()
        {
            WaitStart();
            T itm;
            itm = default(T) != null ? default(T) : new T();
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
            ItemsList = new NotifyTaskCompletion<List<T>>(itm.QueryForMaster(start, pageSize));
            // The handler reacts to the Result and IsFaulted property names raised by the wrapper.
            ItemsList.PropertyChanged += HandleItemsList;
        }

        /// <summary>
        /// Fills FilterItems with generated entities instead of querying a page; it has no catch,
        /// so an exception from LoadDictionaries or TestData reaches the caller before WaitStop
        /// runs.
        /// </summary>
        public async Task RefreshUIWithTestModel()
        {

            WaitStart();
            await LoadDictionaries();
            TestData();
            WaitStop();
        }

        /// <summary>
        /// Set only after the chosen refresh has been awaited, which for RefreshUI means once the
        /// query has been started, so LoadedAction loads at most once after that point.
        /// </summary>
        bool loaded = false;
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
        /// Being async void, the caller cannot await it, and an exception escaping the awaited
        /// refresh is raised on the synchronization context rather than returned.
        /// </summary>
        private async void LoadedAction()
        {
            if (!loaded)
            {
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
        }

        public int PageSize
        {
            get
            {
                return pageSize;
            }
            set
            {
                // RefreshOnPaging runs on every set, even when SetProperty found the value
                // unchanged; start is not reset, so the offset keeps its old value under the new
                // size.
                SetProperty(ref pageSize, value);
                RefreshOnPaging();
            }
        }

        public ObservableCollection<int> PageSizes { get => pageSizes; set => pageSizes = value; }

        public int Start
        {
            // One-based for display: an offset of 20 shows as 21. With no rows Start still reads 1
            // while End reads 0.
            get { return start + 1; }
        }

        public int End
        {
            // Clamps the last row to the total: start 20, pageSize 10, totalItems 25 gives 30 < 25
            // false, so End is 25.
            get { return start + pageSize < totalItems ? start + pageSize : totalItems; }
        }

        public int TotalItems
        {
            get { return totalItems; }
        }

        /// <summary>
        /// Prism's DelegateCommand does not re-query CanExecute on its own, so this is needed after
        /// start or totalItems change; each cast holds because the getters only ever create
        /// DelegateCommand.
        /// </summary>
        private void RaiseCanExecuteChanged()
        {
            ((DelegateCommand)FirstCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)PreviousCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)LastCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)NextCommand).RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Zero-based offset of the first row of the current page; the commands change it and then
        /// call RefreshOnPaging.
        /// </summary>
        int start = 0;
        /// <summary>
        /// Row count from the last completed count query; zero until the first one completes, which
        /// keeps Next and Last disabled.
        /// </summary>
        int totalItems = 0;

        public ICommand FirstCommand
        {
            get
            {
                // Enabled only when the offset is past the first row.
                if (firstCommand == null)
                    firstCommand = new DelegateCommand(() =>
                    {
                        start = 0;
                        RefreshOnPaging();
                    }, () => { return start > 0; });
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
                        // Steps back one page from a positive offset, stopping at zero when start
                        // is less than one page.
                        if (start > 0)
                        {
                            start = Math.Max(0, start - pageSize);
                            RefreshOnPaging();
                        }
                    }, () => { return start > 0; });
                return previousCommand;
            }
        }

        public ICommand NextCommand
        {
            get
            {
                // Enabled only if another page starts before the total: start 10, pageSize 10,
                // totalItems 20 gives 20 < 20 false, so Next is disabled.
                if (nextCommand == null)
                    nextCommand = new DelegateCommand(() =>
                    {
                        start += pageSize;
                        RefreshOnPaging();
                    }, () => { return start + pageSize < totalItems; });
                return nextCommand;
            }
        }

        public ICommand LastCommand
        {
            get
            {
                // Shares Next's CanExecute, so it is disabled while already on the final page.
                if (lastCommand == null)
                    lastCommand = new DelegateCommand(() =>
                    {
                        // Computes the offset of the final page. For totalItems 25 and pageSize
                        // 10: 25/10-1 = 1, times 10 is 10, plus 10 for the remainder 5 gives 20,
                        // showing rows 21 to 25. For totalItems 30 the remainder is 0, so the
                        // result stays at 20.
                        start = totalItems / pageSize - 1;
                        start = start * pageSize;
                        start += totalItems % pageSize == 0 ? 0 : pageSize;
                        RefreshOnPaging();
                    }, () => { return start + pageSize < totalItems; });
                return lastCommand;
            }
        }

        /// <summary>
        /// Each page refills PageItems in place with Clear then Add, so bindings to that collection
        /// stay attached; the count query is then started again after every page load.
        /// </summary>
        private void HandleItemsList(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "Result")
                {
                    PageItems.Clear();

                    foreach (T itm in ItemsList.Result)
                    {
                        PageItems.Add(itm);
                    }

                    T item;
                    item = default(T) != null ? default(T) : new T();

                    ItemsCount = new NotifyTaskCompletion<int>(item.QueryForMasterCount());

                    ItemsCount.PropertyChanged += HandleItemsCount;
                }
                else if (e.PropertyName == "IsFaulted")
                {
                    // A faulted page query ends the wait here and never starts the count query.
                    MessageBox.Show(ItemsList.Exception.ToString());
                    WaitStop();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                WaitStop();
            }
        }


        /// <summary>
        /// Ends the chain started by RefreshUI: only this Result branch or an error path calls
        /// WaitStop, which in turn raises OnDataLoaded.
        /// </summary>
        private void HandleItemsCount(object sender, PropertyChangedEventArgs arg)
        {
            try
            {
                if (arg.PropertyName == "Result")
                {
                    // The new total drives End, Next and Last, so the notifications and CanExecute
                    // refresh follow it.
                    totalItems = ItemsCount.Result;
                    NotifyPropertyChanged("Start");
                    NotifyPropertyChanged("End");
                    NotifyPropertyChanged("TotalItems");
                    RaiseCanExecuteChanged();
                    WaitStop();
                }
                else if (arg.PropertyName == "IsFaulted")
                {
                    MessageBox.Show(ItemsCount.Exception.ToString());
                    WaitStop();
                }
            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                WaitStop();
            }

        }

        public void WaitStart()
        {
            // Does nothing without an event aggregator.
            if (eventAggregator != null)
                eventAggregator.GetEvent<WaitEvent>().Publish(true);

        }
        public void WaitStop()
        {
            if (eventAggregator != null)
                eventAggregator.GetEvent<WaitEvent>().Publish(false);

            // OnDataLoaded is raised on every call, so subscribers are also called after the error
            // paths that call WaitStop.
            if (OnDataLoaded != null)
                OnDataLoaded();
        }
        /// <summary>
        /// This event hides the one inherited from BindableBase. Start, End and TotalItems are
        /// raised through this event and through the base one, which the view's bindings listen to.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// In this class it is called only for Start, End and TotalItems, which are computed and
        /// have no setter to go through SetProperty.
        /// </summary>
        private void NotifyPropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public ICommand SearchCommand
        {
            get
            {
                // Always executable; it only reruns RefreshOnPaging with the current offset and
                // size.
                if (searchCommand == null)
                    searchCommand = new DelegateCommand(() =>
                    {
                        RefreshOnPaging();
                    }, () => { return true; });
                return searchCommand;


            }
        } public string SearchId
        {
            get
            {
                return searchId;
            }
            set
            {
                SetProperty(ref searchId, value);
            }
        }

        private void RefreshView()
        {
            // Refreshes the collection view first, then calls RefreshOnPaging.
            CollectionView.Refresh();
            RefreshOnPaging();
        }

        /// <summary>
        /// True only for a size of exactly 10.
        /// </summary>
        private static bool IsDefaultPageSize(int s) => s == 10;

    }
}
