/*
 * Shows a list of entities of type T in a data grid, one page at a time, with filter objects and
 * lookup lists taken from static members of the model classes. Loading starts in LoadedAction,
 * which runs once and either fills the grid with generated test entities or wraps T.RefreshModel
 * in a NotifyTaskCompletion. When that wrapper reports its Result, HandleItemsList passes the rows
 * to RealData, which adds them to FilterItems on the dispatcher if one is set. RefreshOnPaging
 * then cuts the CollectionView into PageItems, using the zero-based offset and page size that the
 * four paging commands move. Waiting is signalled by publishing WaitEvent at the start and raising
 * OnDataLoaded at the end.
 */
using Unity;
using Prism;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using VELRATOR.GraphicsModuleProject.Wpf.Interfaces;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CsnpModel;
using VELRATOR.ModelModuleProject.InventoryModel;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.PrismModuleProject.Main;
using VELRATOR.ServicesModuleProject.Interfaces;

namespace VELRATOR.GraphicsModuleProject.Wpf.DataView.DataGridFiltering
{
    /// <summary>
    /// The new() constraint lets the model create throwaway T instances just to call their loading,
    /// random-entity and dictionary methods. Paging state (start, pageSize, totalItems) is shared
    /// by the commands, the Start, End and TotalItems properties, and RefreshOnPaging.
    /// </summary>
    public class DataGridFilteringViewModel<T> : BindableBase, IRefreshUI, INotifyPropertyChanged, IWaiting where T: ITestEntity<T>, IFilter, IDictionaries, IRefreshModel<T>, new()
    {
        #region fields

        private IUnityContainer conatainer;
        private IEventAggregator eventAggregator;
        private Dispatcher dispatcher;
        private List<T> itemsList;
        private string title;
        private CollectionViewSource collectionViewSource;
        private ICollectionView view;

        /// <summary>
        /// Receives every loaded row from RealDataF and TestData; nothing in this class removes
        /// rows from it.
        /// </summary>
        private ObservableCollection<T> filterItems;
        /// <summary>
        /// Holds only the rows of the current page; RefreshOnPaging clears and refills this same
        /// collection rather than replacing it.
        /// </summary>
        private ObservableCollection<T> pageItems;
        private T selectedMaster;
        /// <summary>
        /// Backs OnDataLoaded; WaitStop invokes it once a load succeeds or fails.
        /// </summary>
        private Action dataLoaded;
        private DelegateCommand loadedCmd;

        /*Properties for paging*/
        private bool loaded;

        private int pageSize;
        private string sortColumn;
        private bool ascending;
        /// <summary>
        /// Count of rows that passed the view at the last RefreshOnPaging, not the count of
        /// FilterItems.
        /// </summary>
        private int totalItems;
        /// <summary>
        /// Zero-based index of the first row on the current page; the Start property shows it
        /// one-based.
        /// </summary>
        private int start;

        /*Command for paging*/
        private ICommand firstCommand;
        private ICommand previousCommand;
        private ICommand nextCommand;
        private ICommand lastCommand;

        /*Property changed event handler*/
        private PropertyChangedEventHandler propertyChanged;

        /// <summary>
        /// When true, LoadedAction fills the grid with generated entities instead of calling
        /// RefreshModel.
        /// </summary>
        private bool testDataSwitch;
        private IMultiSelectionService<T> multiSelectionService;
        private NotifyTaskCompletion<List<T>> itemsListTask;
        private ObservableCollection<int> pageSizes;
        #endregion


        #region properties
       
        public bool TestDataSwitch
        {
            get => testDataSwitch;
            set => testDataSwitch = value;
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

        public void TestData()
        {
            var item = new T();
            // Fifty rows are added, each taken from RandomEntity on the same instance.
            for (int i = 0; i < 50; i++)
            {
                FilterItems.Add(item.RandomEntity);
            }
           
            // Refresh lets the view re-evaluate its filter and sort for the new rows; paging is
            // not redone here, so PageItems keeps its old contents until RefreshOnPaging runs.
            CollectionView.Refresh();
        }

        public void RealData(List<T> data)
        {
            // A null list is ignored, leaving the grid and the counters unchanged.
            if (data != null)
            {
                if (dispatcher != null)
                {
                    // Invoke blocks until the lambda finishes on the dispatcher thread, so
                    // HandleItemsList calls WaitStop only after the page has been filled.
                    dispatcher.Invoke(() =>
                    {
                        RealDataF(data);
                        RefreshOnPaging();
                    });
                }
                else
                {
                    RealDataF(data);
                    RefreshOnPaging();
                }
            }
        }

        /// <summary>
        /// Rows are appended rather than replacing earlier ones, so two calls to RealData keep the
        /// rows of both.
        /// </summary>
        private void RealDataF(List<T> data)
        {
            foreach (var row in data)
            {
                FilterItems.Add(row);
            }

            CollectionView.Refresh();
        }

        /// <summary>
        /// AddAllAsync is awaited before GetAllAsync starts, so the two calls never overlap.
        /// </summary>
        public async Task LoadDictionaries()
        {
            var item = new T();
            await item.AddAllAsync();
            await item.GetAllAsync();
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

        public ICollectionView CollectionView
        {
            get
            {
                return view;
            }

        }
        #endregion

        #region Filters

        /// <summary>
        /// Each filter getter returns a static member of a model class, so every instance of this
        /// view model, whatever its T, binds to the same filter object.
        /// </summary>
        public AnimalFilter AnimalFilter
        {
            get
            {
                return Animal.filter;
            }
        }

        public SampleFilter SampleFilter
        {
            get
            {
                return Sample.filter;
            }
        }

        public TestFilter TestFilter
        {
            get
            {
                return Test.filter;
            }
        }

        public SampleStatsFilter SampleStatsFilter
        {
            get
            {
                return SampleStats.filter;
            }
        }

        public ContainerFilter ContainerFilter
        {
            get
            {
                return ModelModuleProject.InventoryModel.Container.filter;
            }
        }

        #endregion

        #region Dictionaries

        //animals
        public List<Sex> Sexes
        {
            // The lookup lists also come from static members of the model classes and are shared
            // by every instance.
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


        //samples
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

        //tests
        public List<ChipType> ChipTypes
        {
            get
            {
                return Test.ChipTypesDb;
            }
        }
        #endregion

        #region masterdetail

        public IMultiSelectionService<T> MultiSelectionService
        {
            get => multiSelectionService;
            set => multiSelectionService = value;
        }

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

        #endregion

        #region undone

        /// <summary>
        /// Custom accessors add and remove handlers on the private dataLoaded delegate, which
        /// WaitStop invokes.
        /// </summary>
        public event Action OnDataLoaded
        {
            add
            {
                this.dataLoaded += value;
            }
            remove
            {
                this.dataLoaded -= value;
            }
        }

        /// <summary>
        /// Each RefreshUI call replaces this with a wrapper around the newest RefreshModel task.
        /// </summary>
        public NotifyTaskCompletion<List<T>> ItemsList
        {
            get => itemsListTask;
            private set => itemsListTask = value;
        }
      
        /// <summary>
        /// Nothing inside is awaited, so this returns as soon as the load has started; the rows
        /// arrive later through HandleItemsList.
        /// </summary>
        public async Task RefreshUI()
        {
            WaitStart();
            var item = new T();
            ItemsList = new NotifyTaskCompletion<List<T>>(item.RefreshModel());
            // Results reach the grid only through this handler, when the wrapper reports a Result
            // or IsFaulted change.
            ItemsList.PropertyChanged += HandleItemsList;
        }

        void HandleItemsList(object sender, 
                                  PropertyChangedEventArgs e)
        {
            // Only the Result and IsFaulted changes matter; other notices from the task wrapper
            // are ignored.
            if (e.PropertyName == "Result")
            {
                RealData(ItemsList.Result);
                WaitStop();
            }
            else if (e.PropertyName == "IsFaulted")
            {
                // On failure the full exception text is shown and WaitStop still runs, so
                // OnDataLoaded subscribers learn that the load ended either way.
                System.Windows.MessageBox.Show(ItemsList.Exception.ToString());
                WaitStop();
            }
        }

        public async Task RefreshUIWithTestModel()
        {
            TestData();
        }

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

        async private void LoadedAction()
        {
            // The loaded flag lets the load run only on the first call; it is set once the awaited
            // call returns, which for RefreshUI is before the rows arrive.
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

        #endregion

        #region dataGrid

        /// <summary>
        /// Changing the size repages at once but keeps start, so the page begins at the same row;
        /// for example, start 20 with a new size of 15 shows rows 21 to 35 if that many exist.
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
                RefreshOnPaging();
            }
        }

        public ObservableCollection<int> PageSizes
        {
            get => pageSizes;
            set => pageSizes = value;
        }

        /// <summary>
        /// One-based for display; with no rows start is 0, so Start shows 1 while End and
        /// TotalItems show 0.
        /// </summary>
        public int Start
        {
            get
            {
                return start + 1;
            }
        }

        /// <summary>
        /// Caps the page end at the row count: start 20, size 10 and 25 rows give End 25, while 40
        /// rows give End 30.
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
        /// The casts expect all four commands to be DelegateCommand instances, which their getters
        /// create; reading the properties here also builds any command not created yet.
        /// </summary>
        void RaiseCanExecuteChanged()
        {
            (FirstCommand as DelegateCommand).RaiseCanExecuteChanged();
            (PreviousCommand as DelegateCommand).RaiseCanExecuteChanged();
            (LastCommand as DelegateCommand).RaiseCanExecuteChanged();
            (NextCommand as DelegateCommand).RaiseCanExecuteChanged();
        }

        //commands that executable in the paging control
        public ICommand FirstCommand
        {
            // Created on first read; the command is enabled only when the grid is not on the first
            // page.
            get
            {
                if (firstCommand == null)
                    firstCommand = new DelegateCommand(
                        () =>
                        {
                            start = 0;
                            RefreshOnPaging();
                        },
                        () => start > 0);
                return firstCommand;
            }
        }

        public ICommand PreviousCommand
        {
            get
            {
                if (previousCommand == null)
                    previousCommand = new DelegateCommand(
                        () =>
                        {
                            // Lets start step back one page at a time, stopping at zero when start
                            // is less than one page size.
                            if (start > 0)
                            {
                                // For start 5 and size 10 the result is 0 rather than -5.
                                start = Math.Max(0, start - pageSize);
                                RefreshOnPaging();
                            }
                        },
                        () => start > 0);
                return previousCommand;
            }
        }

        public ICommand NextCommand
        {
            get
            {
                if (nextCommand == null)
                    nextCommand = new DelegateCommand(
                        () =>
                        {
                            // Moves forward a full page; the CanExecute below disables it once
                            // start + pageSize reaches totalItems, for example start 20, size 10
                            // and 30 rows.
                            start += pageSize;
                            RefreshOnPaging();
                        },
                        () => start + pageSize < totalItems ? true : false);
                return nextCommand;
            }
        }

        public ICommand LastCommand
        {
            get
            {
                if (lastCommand == null)
                    lastCommand = new DelegateCommand(
                        () =>
                        {
                            // Aims at the first row of the final page. With 25 rows and size 10,
                            // (2 - 1) * 10 = 10, and the remainder of 5 adds 10, giving 20. With
                            // 30 rows the result is (3 - 1) * 10 = 20 with nothing added. pageSize
                            // must be non-zero for the division.
                            start = (totalItems / pageSize - 1) * pageSize;
                            start += ((totalItems % pageSize) == 0) ? 0 : pageSize;
                            RefreshOnPaging();
                        },
                        () => start + pageSize < totalItems ? true : false);
                return lastCommand;
            }
        }

        public void RefreshOnPaging()
        {
            // The view is enumerated, so only rows that pass its current filter, in its current
            // order, are counted and paged.
            List<T> lstFiltered = CollectionView.Cast<T>().ToList();
            totalItems = lstFiltered.Count();
            // If start lies past the new count, for example after filtering, the loop below adds
            // nothing and the page stays empty until start is moved.
            PageItems.Clear();

            for (int i = start; i < start + pageSize && i < totalItems; ++i)
            {
                PageItems.Add(lstFiltered[i]);
            }

            // These notices go through the private delegate because Start, End and TotalItems have
            // no setters that would raise them through SetProperty.
            NotifyPropertyChanged("Start");
            NotifyPropertyChanged("End");
            NotifyPropertyChanged("TotalItems");

            // The page position and the row count have changed, so the four commands query
            // CanExecute again.
            RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Each handler is added to both the private delegate and the BindableBase event, so it
        /// hears NotifyPropertyChanged notices as well as those raised through SetProperty.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                this.propertyChanged += value;
                base.PropertyChanged += value;
            }
            remove
            {
                this.propertyChanged -= value;
                base.PropertyChanged -= value;
            }
        }

        private void NotifyPropertyChanged(string propertyName)
        {
            // Fire Property Changed EventHandler.
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region IWaiting
        public void WaitStart()
        {
            // Without an event aggregator, no waiting notice is published.
            if (eventAggregator != null)
                eventAggregator.GetEvent<WaitEvent>().Publish(true);
        }

        public void WaitStop()
        {
            // Signals the end of a load by raising OnDataLoaded, if any handler is subscribed.
            if (dataLoaded != null)
                dataLoaded();
        }

        #endregion

        /// <summary>
        /// Runs the view's filter again and then repages from the current start.
        /// </summary>
        private void RefreshFilter()
        {
            CollectionView.Refresh();
            RefreshOnPaging();
        }

        /// <summary>
        /// Only a size of exactly 10 counts as the default.
        /// </summary>
        private static bool IsDefaultPageSize(int s) => s == 10;
    }

}
