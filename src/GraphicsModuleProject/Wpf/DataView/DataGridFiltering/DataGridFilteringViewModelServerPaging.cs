/*
 * Backs a WPF data grid with server-side paging: T supplies the page query QueryForMaster(start,
 * pageSize), the total count QueryForMasterCount, random test entities and lookup lists. Paging
 * commands and the PageSize setter move the zero-based offset start and call RefreshOnPaging. That
 * starts a page query; its handler fills PageItems and starts the count query, whose handler
 * publishes Start, End and TotalItems, updates command enablement, ends the wait and releases the
 * guard. blockTask and refreshPending run these loads one at a time, folding any requests made
 * meanwhile into one follow-up load. WaitStart and WaitStop publish a WaitEvent, and WaitStop also
 * raises OnDataLoaded.
 */
using Unity;
using Prism.Commands;
using Prism.Events;
using VELRATOR.GraphicsModuleProject.Wpf.Interfaces;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CsnpModel;
using VELRATOR.ModelModuleProject.InventoryModel;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.PrismModuleProject.Main;
using VELRATOR.ServicesModuleProject.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Prism.Mvvm;

namespace VELRATOR.GraphicsModuleProject.Wpf.DataView.DataGridFiltering
{
    public partial class DataGridFilteringViewModelServerPaging<T> :
        BindableBase,
        IRefreshUI,
        INotifyPropertyChanged,
        IWaiting
        where T :
        ITestEntity<T>,
        IFilter,
        IDictionaries,
        IRefreshModel<T>,
        IDbQueryForMaster<T>,
        new ()
    {
        private List<T> itemsList = new List<T>();
        private IUnityContainer conatainer;
        private IEventAggregator eventAggregator;
        private Dispatcher dispatcher;
        private CollectionViewSource collectionViewSource;
        private ICollectionView view;
        private ObservableCollection<T> filterItems;
        private ObservableCollection<T> pageItems;
        private string title;
        private T selectedMaster;
        private Action onDataLoaded;
        //command
        private DelegateCommand loadedCmd;
        //fields
        private bool blockTask = false;
        /// <summary>
        /// Set when RefreshOnPaging is called while a load is running; several such calls fold into
        /// this one flag, so only one follow-up load runs.
        /// </summary>
        private bool refreshPending = false;
        /// <summary>
        /// Set after the first run of LoadedAction, so later calls of it skip both loads.
        /// </summary>
        private bool loaded = false;
        //paging
        private int pageSize;
        /// <summary>
        /// Zero-based offset of the first row on the current page, sent to QueryForMaster; the
        /// Start property shows it one-based.
        /// </summary>
        private int start = 0;
        /// <summary>
        /// Row count from the last QueryForMasterCount result; End and the Next and Last commands
        /// compare against it.
        /// </summary>
        private int totalItems = 0;
        private ICommand firstCommand;
        private ICommand previousCommand;
        private ICommand nextCommand;
        private ICommand lastCommand;

        /// <summary>
        /// A second handler list beside BindableBase's. NotifyPropertyChanged raises only this
        /// list, while SetProperty raises the base one.
        /// </summary>
        private PropertyChangedEventHandler propertyChanged;
        private bool testDataSwitch = false;

        #region Public Methods

        /// <summary>
        /// The setup is in Initialize. Any exception from it is shown in a message box instead of
        /// being thrown, so the object is still constructed with whatever state Initialize had
        /// reached.
        /// </summary>
        public DataGridFilteringViewModelServerPaging(IUnityContainer container, Dispatcher dispatcher = null)
        {
            try
            {
                this.Initialize(container, dispatcher);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Chooses the load path in LoadedAction: true fills FilterItems with generated entities,
        /// false queries the first page from the server.
        /// </summary>
        public bool TestDataSwitch
        {
            get => testDataSwitch;
            set => testDataSwitch = value;
        }

        public ICollectionView CollectionView => view;

        public ObservableCollection<T> FilterItems
        {
            get { return filterItems; }
            set { SetProperty(ref filterItems, value); }
        }

        public ObservableCollection<T> PageItems
        {
            get { return pageItems; }
            set { SetProperty(ref pageItems, value); }
        }

        /// <summary>
        /// These filter properties and the lookup lists further down all return static members of
        /// the model classes, so every instance of this view model shares them.
        /// </summary>
        public AnimalFilter AnimalFilter => ModelModuleProject.ClisModel.Animal.filter;

        public SampleFilter SampleFilter => ModelModuleProject.ClisModel.Sample.filter;

        public TestFilter TestFilter => ModelModuleProject.ClisModel.Test.filter;

        public SampleStatsFilter SampleStatsFilter => ModelModuleProject.CsnpModel.SampleStats.filter;

        public ContainerFilter ContainerFilter => ModelModuleProject.InventoryModel.Container.filter;

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        /// <summary>
        /// Appends 50 values of RandomEntity from a single new T, then refreshes the view so
        /// sorting and filtering are applied again. Existing items stay.
        /// </summary>
        public void TestData()
        {            
            var t = new T();
            for (int i = 0; i < 50; i++)
            {
                FilterItems.Add(t.RandomEntity);
            }
            CollectionView.Refresh();
        }


        /// <summary>
        /// A null list does nothing. With a dispatcher, the fill and the page reload run
        /// synchronously on the dispatcher's thread; without one they run on the caller's thread.
        /// </summary>
        public void RealData(List<T> data)
        {
            if (data != null)
            {
                if (dispatcher != null)
                    dispatcher?.Invoke( () =>
                    {
                      this.FillFilterItems(data);
                      // Reloads PageItems from the server. The list just added to FilterItems is
                      // not passed to this call.
                      this.RefreshOnPaging();
                    } );
                else
                {
                  this.FillFilterItems(data);
                  this.RefreshOnPaging();
                }
            }
        }

        /// <summary>
        /// Appends without clearing, so calling RealData twice with the same list keeps both
        /// copies.
        /// </summary>
        private void FillFilterItems(List<T> data)
        {
            foreach (T item in data)
            {
                FilterItems.Add(item);
            }
            CollectionView.Refresh();
        }

        #endregion

        #region Get Dictionaries
        /// <summary>
        /// Awaits AddAllAsync and then GetAllAsync on a throwaway instance. Both results are
        /// discarded, so their only purpose here is what those calls change in T's shared data.
        /// </summary>
        public async Task LoadDictionaries()
        {
            {
                var t = new T();
                var d = await t.AddAllAsync();
                var i = await t.GetAllAsync();
            }
        }

        #region ClisModel

        /// <summary>
        /// These read the static lists on Animal, Sample and Test that LoadDictionaries can change,
        /// so they should be bound only after it has finished.
        /// </summary>
        public List<Sex> Sexes => Animal.SexDb;

        public List<Race> Races => Animal.RaceDb;

        public List<Breeder> Breeders => Animal.BreederDb;

        public List<SampleType> SampleTypes => Sample.TypesDb;

        public List<SampleStatus> SampleStatus => Sample.StatusDb;

        public List<Quantity> Quantities => Sample.QuantityDb;

        public List<ChipType> ChipTypes => Test.ChipTypesDb;

        #endregion
        #endregion

        //SelectedMaster from view with BindableBase
        public T SelectedMaster
        {
            get { return selectedMaster; }
            set { SetProperty(ref selectedMaster, value); }
        }

        public IMultiSelectionService<T> MultiSelectionService { get; set; }

        #region Data loaded event
        /// <summary>
        /// Lock-free add and remove. The loop reads the current delegate, builds the combined or
        /// reduced one, and writes it back with CompareExchange only if no other thread changed the
        /// field meanwhile; otherwise it tries again with the newer value.
        /// </summary>
        public event Action OnDataLoaded
        {
            add
            {
                Action handler = this.onDataLoaded;
                Action action;
                do
                {
                    action = handler;
                    Action value2 = (Action) Delegate.Combine(action, value);
                    handler =
                        System.Threading.Interlocked.CompareExchange(ref this.onDataLoaded, value2, action);
                } while ((object) handler != (object) action);
            }
            remove
            {
                Action handler = this.onDataLoaded;
                Action action;
                do
                {
                    action = handler;
                    Action value2 = (Action) Delegate.Remove(action, value);
                    handler =
                        System.Threading.Interlocked.CompareExchange(ref this.onDataLoaded, value2,
                                                                     action);
                } while ((object) handler != (object) action);
            }
        }
        #endregion
        #region Tasks
        /// <summary>
        /// Replaced on each load, and a new handler is attached each time. The handlers read this
        /// property, not their sender.
        /// </summary>
        public NotifyTaskCompletion<List<T>> ItemsList { get; private set; }

        public NotifyTaskCompletion<int> ItemsCount { get; private set; }

        /// <summary>
        /// Starts the wait and loads the dictionaries first. If that throws, the error is shown,
        /// the wait ends and no page is queried.
        /// </summary>
        public async Task RefreshUI()
        {
            WaitStart();

            var t = new T();
            try
            {
                await this.LoadDictionaries();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                WaitStop();
                return;
            }

            // Starts the first page query directly, without setting blockTask. On success the wait
            // is ended by HandleItemsCount after the count arrives, not by this method.
            this.ItemsList = new NotifyTaskCompletion<List<T>>(t.QueryForMaster(start, pageSize));
            this.ItemsList.PropertyChanged += HandleItemsList;
        }

        public async Task RefreshUIWithTestModel()
        {
            WaitStart();
            await this.LoadDictionaries();
            this.TestData();
            WaitStop();
        }
        #endregion 
        public DelegateCommand LoadedCommand
        {
            get { return loadedCmd; }
            private set
            {
                loadedCmd = value;
            }
        }

        /// <summary>
        /// The else belongs to the inner if, so both loads are skipped once loaded is true. loaded
        /// is set after the awaited load returns; that may be before the page data arrives.
        /// </summary>
        private async void LoadedAction()
        {                
            if (loaded == false)
            if (TestDataSwitch == true)
            {
                await RefreshUIWithTestModel();
            }
            else
            {
               await RefreshUI();
            }
            //Only for asynctask refresh
            loaded = true;
        }
        

        #region Paging

        public int PageSize
        {
            get { return pageSize; }
            // The new size takes effect at once through RefreshOnPaging, but start is not rounded.
            // For example, start 20 with a new size of 15 loads rows 21 to 35.
            set
            {
                SetProperty(ref pageSize, value);
                RefreshOnPaging();
            }
        }


        private ObservableCollection<int> pageSizes;
        
        public ObservableCollection<int> PageSizes
        {
            get => pageSizes;
            set => pageSizes = value;
        }

        public int Start
        {
            get
            {
                return start + 1;
            }
        }

        /// <summary>
        /// Last row number shown, capped at the total. Start 20, page size 10, total 25 gives 20 +
        /// 10 = 30, which is not below 25, so End is 25.
        /// </summary>
        public int End
        {
            get
            {
                return (start + pageSize < totalItems) ? start + pageSize : totalItems;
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
        /// The casts rely on the four command getters, which build DelegateCommand instances. This
        /// makes bound buttons read the new start and totalItems after each count arrives.
        /// </summary>
        void RaiseCanExecuteChanged()
        {
            DelegateCommand firstCmd = this.FirstCommand as DelegateCommand;
            DelegateCommand previousCmd = this.PreviousCommand as DelegateCommand;
            DelegateCommand lastCmd = this.LastCommand as DelegateCommand;
            DelegateCommand nextCmd = this.NextCommand as DelegateCommand;

            firstCmd.RaiseCanExecuteChanged();
            previousCmd.RaiseCanExecuteChanged();
            lastCmd.RaiseCanExecuteChanged();
            nextCmd.RaiseCanExecuteChanged();
        }

        public ICommand FirstCommand
        {
            get
            {
                if (firstCommand == null)
                    this.firstCommand = new DelegateCommand(() =>
                    {
                        start = 0;
                        RefreshOnPaging();
                    }, () =>
                        {
                            // Enabled whenever start is past zero, even when it is less than one
                            // page size, meaning the grid is not on the first page.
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
                    this.previousCommand = new DelegateCommand(() =>
                        {
                            if (start > 0)
                            {
                                // Clamped at zero. Start 5 with page size 10 goes to 0, not -5.
                                start = Math.Max(0, start - PageSize);
                                RefreshOnPaging();
                            }
                        }, () =>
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
                    this.nextCommand = new DelegateCommand(() =>
                        {
                            // The Next command is enabled only while rows remain past this page.
                            // For example, start 10, size 10 and total 25 gives 20 < 25, so Next
                            // is enabled and moves start to 20.
                            start += PageSize;
                            RefreshOnPaging();
                        }, () =>
                        {
                            return start + PageSize < totalItems ? true : false;
                        });
                return nextCommand;
            }
        }

        public ICommand LastCommand
        {
            get
            {

                if (lastCommand == null)
                    this.lastCommand = new DelegateCommand(() =>
                        {
                            // Offset of the last page. Total 25, size 10: (2 - 1) * 10 = 10, plus
                            // 10 for the remainder 5 gives 20, which shows rows 21 to 25. Total
                            // 30: (3 - 1) * 10 = 20, with no remainder, so still 20, which shows
                            // rows 21 to 30.
                            start = (totalItems / PageSize - 1) * PageSize;
                            start += (totalItems % PageSize == 0) ? 0 : PageSize;
                            RefreshOnPaging();
                        }, () =>
                        {
                            return start + PageSize < totalItems ? true : false;
                        });
                return lastCommand;

            }
        }

        //Aktualizuje pageItems
        public void RefreshOnPaging()
        {
            try
            {
                // A load asked for while another is pending is queued and runs once that one
                // ends. blockTask is cleared after both the page and the count have arrived, or
                // when the load fails.
                if (blockTask == false)
                {
                    blockTask = true;
                    WaitStart();

                    var model = new T();
                    // Uses the fields start and pageSize as they are at this moment; a change made
                    // while this query runs is picked up by the queued follow-up load.
                    ItemsList = new NotifyTaskCompletion<List<T>>(model.QueryForMaster(start, pageSize));
                    ItemsList.PropertyChanged += HandleItemsList;
                }
                else
                {
                    refreshPending = true;
                }
            }
            catch (Exception e)
            {
                // Only a failure in starting the query gets here. A fault in the query itself
                // arrives through HandleItemsList.
                System.Windows.MessageBox.Show(e.ToString());
                ReleaseGuard();
            }

        }

        /// <summary>
        /// Handles the page query in two steps. On "Result" it replaces the contents of PageItems
        /// in place, keeping the same collection instance for the binding, and then starts the
        /// count query. The guard stays set until that count arrives.
        /// </summary>
        private void HandleItemsList(object sender, PropertyChangedEventArgs arg)
        {
            try
            {
                // When the task finishes, OBTAIN THE LIST and update on your UI
                if (arg.PropertyName == "Result")
                {
                    this.PageItems.Clear();
                    foreach (T t in this.ItemsList.Result)
                    {
                        this.PageItems.Add(t);
                    }
                    var model = new T();
                    this.ItemsCount = new NotifyTaskCompletion<int>(model.QueryForMasterCount());
                    this.ItemsCount.PropertyChanged += HandleItemsCount;
                }
                else if (arg.PropertyName == "IsFaulted")
                {
                    // A failed page query releases the guard here, because the count query, whose
                    // handler would otherwise release it, never starts.
                    HandlePagingFault(this.ItemsList.Exception);
                }
            }
            catch (Exception e)
            {
                HandlePagingFault(e);
            }
        }

        /// <summary>
        /// Finishes a load. Start, End and TotalItems are computed, so they are announced by name
        /// through NotifyPropertyChanged once the new total is stored.
        /// </summary>
        private void HandleItemsCount(object sender, PropertyChangedEventArgs arg)
        {
            try
            {
                // When the task finishes, OBTAIN THE COUNT and update on your UI
                if (arg.PropertyName == "Result")
                {
                    this.totalItems = this.ItemsCount.Result;
                    NotifyPropertyChanged("Start");
                    NotifyPropertyChanged("End");
                    NotifyPropertyChanged("TotalItems");
                    RaiseCanExecuteChanged();
                    WaitStop();
                    // Released last, so a paging command issued during the notifications above is
                    // queued and runs now.
                    ReleaseGuard();
                }
                else if (arg.PropertyName == "IsFaulted")
                {
                    HandlePagingFault(this.ItemsCount.Exception);
                }
            }
            catch (Exception e)
            {
                HandlePagingFault(e);
            }
        }

        /// <summary>
        /// The one cleanup path for any failed or throwing load step: it shows the error, ends the
        /// wait and releases the guard, so a queued request still runs.
        /// </summary>
        private void HandlePagingFault(Exception e)
        {
            MessageBox.Show(e.ToString());
            WaitStop();
            ReleaseGuard();
        }

        /// <summary>
        /// Clears refreshPending before calling RefreshOnPaging, so that call starts a new load
        /// instead of queueing itself again.
        /// </summary>
        private void ReleaseGuard()
        {
            blockTask = false;
            if (refreshPending)
            {
                refreshPending = false;
                RefreshOnPaging();
            }
        }


        #endregion

        #region Events

        public void WaitStart()
        {
            if(eventAggregator!=null) eventAggregator.GetEvent<WaitEvent>().Publish(true);
        }
        /// <summary>
        /// OnDataLoaded subscribers run on every WaitStop, including after a failed load, not only
        /// when data arrived.
        /// </summary>
        public void WaitStop()
        { 
            if(eventAggregator != null) eventAggregator.GetEvent<WaitEvent>().Publish(false);
            if (this.onDataLoaded != null)
            {
                this.onDataLoaded();
            }
        }

        #endregion

        #region Events 2

        /// <summary>
        /// Each handler goes both to BindableBase's event and to the private list, so it gets
        /// SetProperty changes as well as the Start, End and TotalItems changes from
        /// NotifyPropertyChanged. Adding and removing use the same compare-and-retry loop as
        /// OnDataLoaded.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                base.PropertyChanged += value;
                PropertyChangedEventHandler handler = this.propertyChanged;
                PropertyChangedEventHandler propertyChangedEventHandler;
                do
                {
                    propertyChangedEventHandler = handler;
                    PropertyChangedEventHandler value2 = (PropertyChangedEventHandler) Delegate.Combine(propertyChangedEventHandler, value);
                    handler =
                        System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, value2,
                                                                     propertyChangedEventHandler);
                } while ((object) handler != (object) propertyChangedEventHandler);
            }
            remove
            {
                base.PropertyChanged -= value;
                PropertyChangedEventHandler handler = this.propertyChanged;
                PropertyChangedEventHandler propertyChangedEventHandler;
                do
                {
                    propertyChangedEventHandler = handler;
                    PropertyChangedEventHandler value2 = (PropertyChangedEventHandler) Delegate.Remove(propertyChangedEventHandler, value);
                    handler =
                        System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, value2,
                                                                     propertyChangedEventHandler);
                } while ((object) handler != (object) propertyChangedEventHandler);
            }
        }

        /// <summary>
        /// Raises only the private list; handlers reach it only through the accessors above.
        /// </summary>
        void NotifyPropertyChanged(String propertyName)
        {
            if (this.propertyChanged != null)
            {
                this.propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }            
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Applies the view's filter and sort again, then reloads the current page from the server
        /// through the same guarded path.
        /// </summary>
        void GoBackCommand_CanExecuteChanged()
        {
            CollectionView.Refresh();
            RefreshOnPaging();            
        }       

        #endregion
    }
}
