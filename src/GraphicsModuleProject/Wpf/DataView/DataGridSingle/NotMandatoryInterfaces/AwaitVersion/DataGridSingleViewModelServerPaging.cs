/*
 * Shows a grid whose rows are fetched one page at a time by a query rather than kept in memory.
 * The Loaded command runs RefreshUI once, which loads M's dictionaries and then calls
 * RefreshPaging. RefreshPaging asks a fresh M, through IDbQueryForMaster2, for the rows from the
 * shared start offset with pageSize rows under masterFilter, and for the total count. It then
 * replaces MasterPageItems and re-raises the Start, End and TotalItems notifications and the
 * paging commands' states. The paging commands, the PageSize setter and the filter's Refresh
 * callback all move start and call RefreshPaging again, while WaitEvent publishes true and false
 * around each load.
 */
using Unity;
using VELRATOR.GraphicsModuleProject.Wpf.Interfaces;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.CommonModel;
using CommonFunctions = VELRATOR.ModelModuleProject.CommonModel.CommonFunctions;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.PrismModuleProject.AppConfigs.SIApp;
using VELRATOR.PrismModuleProject.Main;
using VELRATOR.ServicesModuleProject.Interfaces;
using VELRATOR.ServicesModuleProject;
using Prism;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace VELRATOR.GraphicsModuleProject.Wpf.DataView.DataGridSingle.NotMandatoryInterfaces.AwaitVersion
{
    /// <summary>
    /// M needs a parameterless constructor because a throwaway instance is created each time to
    /// reach its dictionary and query interfaces; F is created by the constructor and drives both
    /// the local view filter and the paged query.
    /// </summary>
    public class DataGridSingleViewModelServerPaging<M, F> : BindableBase, IRefreshUI, IWaiting, IActiveAware
        where M : new()
        where F : IFilter, new()
    {
        // Fields

        private IUnityContainer conatainer;
        private IEventAggregator eventAggregator;
        private Dispatcher dispatcher;
        private List<M> itemsList;
        private IStopwatchService timer;
        private ILoggerFacade logger;

        private F masterFilter;
        private string termFilterTitle;
        private string termFilterTitle1;
        private string termFilterTitle2;
        private string termFilterTitle3;
        private M masterInstance;
        private string copyHeader;
        private string title;

        private CollectionViewSource collectionViewSourceMaster;
        private ICollectionView viewMaster;
        private ObservableCollection<M> masterFilterItems;
        private ObservableCollection<M> masterPageItems;
        private M selectedMaster;
        private DelegateCommand loadedCmd;

        /// <summary>
        /// Set only after the first load finishes, so later Loaded events on the same view model
        /// don't query again.
        /// </summary>
        private bool loaded = false;
        /// <summary>
        /// The 18 here is overwritten in the constructor by the matching entry of PageSizes.
        /// </summary>
        private int pageSize = 18;
        private int totalItems;
        /// <summary>
        /// Zero-based offset of the first row on the current page; Start shows it one-based.
        /// </summary>
        private int start = 0;
        private ICommand firstCommand;
        private ICommand previousCommand;
        private ICommand nextCommand;
        private ICommand lastCommand;
        private bool _IsActive;
        private bool testDataSwitch;
        private IMultiSelectionService<M> masterMultiSelectionService;
        private List<DelegateCommand<M>> masterMenuCommands;
        private List<DelegateCommand<List<M>>> masterGroupMenuCommands;
        private NotifyTaskCompletion<List<M>> itemsListTask;
        private NotifyTaskCompletion<int> itemsCountTask;
        private ObservableCollection<int> pageSizes;

        /// <summary>
        /// As the other grids' view models: the services from the container (the selection service
        /// registered as title + "Master"), a filter of type F over the view of MasterFilterItems,
        /// the page sizes (18 by default), the Loaded command and the copy header's language.
        /// </summary>
        public DataGridSingleViewModelServerPaging(IUnityContainer conatainer, string title, Dispatcher dispatcher = null, bool pl = false)
        {
            try
            {
                // With a null container, eventAggregator, logger, timer and the selection service
                // stay null, and WaitStart, WaitStop, RefreshPaging and OnActivate all dereference
                // some of them.
                if (conatainer != null)
                {
                    this.conatainer = conatainer;
                    eventAggregator = conatainer.Resolve<IEventAggregator>();
                    logger = conatainer.Resolve<ILoggerFacade>();
                    timer = new StopwatchService();
                    MasterMultiSelectionService = conatainer.Resolve<IMultiSelectionService<M>>(title + "Master");
                }
                this.title = title;
                this.dispatcher = dispatcher;
                MasterInstance = new M();
                masterFilter = new F();
                MasterFilterItems = new ObservableCollection<M>();
                MasterPageItems = new ObservableCollection<M>();
                // The view is built over MasterFilterItems, not MasterPageItems, so the F
                // predicate filters that local collection while the pages come from the query.
                collectionViewSourceMaster = new CollectionViewSource { Source = MasterFilterItems };
                viewMaster = collectionViewSourceMaster.View;
                viewMaster.Filter = masterFilter.Filter;
                // A change of the filter goes back to the first page of the filtered query.
                masterFilter.Refresh = RefreshMasterView;
                MasterMenuCommands = new List<DelegateCommand<M>>();
                MasterGroupMenuCommands = new List<DelegateCommand<List<M>>>();
                PageSizes = new ObservableCollection<int> { 18, 30, 50, 100, 200, 3000 };
                // First picks the entry equal to 18, so the grid starts with 18 rows per page;
                // First would throw if the list held no 18.
                pageSize = PageSizes.First(IsDefaultPageSize);
                LoadedCommand = new DelegateCommand(LoadedAction);
                CopyHeader = pl ? "Kopiuj" : "Copy";
            }
            catch (Exception e)
            {
                // A failure here leaves the object partly built; the error text is shown and the
                // constructor returns normally.
                MessageBox.Show(e.ToString());
            }
        }

        // Properties

        public F MasterFilter
        {
            get
            {
                return masterFilter;
            }
            set
            {
                SetProperty(ref masterFilter, value);
            }
        }
        public string TermFilterTitle
        {
            get
            {
                return termFilterTitle;
            }
            set
            {
                SetProperty(ref termFilterTitle, value);
            }
        }
        public string TermFilterTitle1
        {
            get
            {
                return termFilterTitle1;
            }
            set
            {
                SetProperty(ref termFilterTitle1, value);
            }
        }
        public string TermFilterTitle2
        {
            get
            {
                return termFilterTitle2;
            }
            set
            {
                SetProperty(ref termFilterTitle2, value);
            }
        }
        public string TermFilterTitle3
        {
            get
            {
                return termFilterTitle3;
            }
            set
            {
                SetProperty(ref termFilterTitle3, value);
            }
        }
        public M MasterInstance
        {
            get
            {
                return masterInstance;
            }
            set
            {
                SetProperty(ref masterInstance, value);
            }
        }
        public string CopyHeader
        {
            get
            {
                return copyHeader;
            }
            set
            {
                SetProperty(ref copyHeader, value);
            }
        }
        public bool TestDataSwitch { get => testDataSwitch; set => testDataSwitch = value; }
        public string Title { get => title; set => title = value; }

        private void TestData()
        {
        }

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
        public F Filter
        {
            get { return masterFilter; }
        }

        /// <summary>
        /// Creates a new M only to test for IDictionaries. AddAllAsync is awaited before
        /// GetAllAsync, and when M doesn't implement the interface nothing is loaded.
        /// </summary>
        private async Task LoadDictionaries()
        {
            M tm = new M();

            if (tm is IDictionaries)
            {
                IDictionaries dicts = tm as IDictionaries;

                await dicts.AddAllAsync();

                await dicts.GetAllAsync();

            }
        }

        /// <summary>
        /// Each of these reads straight through to the static lists on Animal, Sample and Test
        /// every time it is read.
        /// </summary>
        public List<Sex> Sexes { get { return Animal.SexDb; } }
        public List<Race> Races { get { return Animal.RaceDb; } }
        public List<Breeder> Breeders { get { return Animal.BreederDb; } }
        public List<SampleType> SampleTypes { get { return Sample.TypesDb; } }
        public List<SampleStatus> SampleStatus { get { return Sample.StatusDb; } }
        public List<Quantity> Quantities { get { return Sample.QuantityDb; } }
        public List<ChipType> ChipTypes { get { return Test.ChipTypesDb; } }
        public IMultiSelectionService<M> MasterMultiSelectionService { get => masterMultiSelectionService; set => masterMultiSelectionService = value; }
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

        public List<DelegateCommand<M>> MasterMenuCommands { get => masterMenuCommands; set => masterMenuCommands = value; }
        public List<DelegateCommand<List<M>>> MasterGroupMenuCommands { get => masterGroupMenuCommands; set => masterGroupMenuCommands = value; }

        public event Action OnDataLoaded;

        public NotifyTaskCompletion<List<M>> ItemsList { get => itemsListTask; private set => itemsListTask = value; }

        public NotifyTaskCompletion<int> ItemsCount { get => itemsCountTask; private set => itemsCountTask = value; }

        /// <summary>
        /// When loading dictionaries fails, the error is shown, the busy indicator is cleared and
        /// no page is queried. RefreshPaging is not awaited, so this method can finish while the
        /// page query is still running.
        /// </summary>
        public async Task RefreshUI()
        {
            WaitStart();
            try
            {
                await LoadDictionaries();
            }
            catch (Exception exe)
            {
                MessageBox.Show(exe.ToString());
                WaitStop();
                return;
            }

            // WaitStart() counter is being decreased in RefreshPaging()

            RefreshPaging();
        }

        /// <summary>
        /// No busy indicator is published here and exceptions from LoadDictionaries are not caught
        /// in this method.
        /// </summary>
        public async Task RefreshUIWithTestModel()
        {
            await LoadDictionaries();

            TestData();
        }

        public DelegateCommand LoadedCommand { get => loadedCmd; private set => loadedCmd = value; }

        /// <summary>
        /// async void because DelegateCommand takes a plain Action; the guard skips repeat Loaded
        /// events only once a load has finished.
        /// </summary>
        private async void LoadedAction()
        {
            if (loaded == true)
                return;

            await OnWindowLoadedAction();
        }

        private async Task OnWindowLoadedAction()
        {
            if (TestDataSwitch)
            {
                await RefreshUIWithTestModel();
            }
            else
            {
                await RefreshUI();
            }

            // Set after the awaited refresh returns, not when it starts.
            loaded = true;
        }

        public int PageSize
        {
            get
            {
                return pageSize;
            }
            set
            {
                // RefreshPaging runs even when the size is unchanged, and start is kept, so the
                // new page begins at the same row: with start 36 and a size change from 18 to 50
                // the grid shows rows 37 to 86.
                SetProperty(ref pageSize, value);
                RefreshPaging();
            }
        }
        public ObservableCollection<int> PageSizes { get => pageSizes; set => pageSizes = value; }
        /// <summary>
        /// One-based for display: start 0 shows 1. With no rows Start is still 1 while End is 0.
        /// </summary>
        public int Start
        {
            get
            {
                return start + 1;
            }
        }
        /// <summary>
        /// The smaller of start + pageSize and totalItems: with 40 rows, start 36 and size 18, End
        /// is 40 rather than 54.
        /// </summary>
        public int End
        {
            get
            {
                return ((start + pageSize < totalItems) ? start + pageSize : totalItems);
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
        /// The casts rely on the getters below creating DelegateCommand instances; reading each
        /// property creates its command if not yet built.
        /// </summary>
        private void RaiseCanExecuteChanged()
        {
            (FirstCommand as DelegateCommand).RaiseCanExecuteChanged();
            (PreviousCommand as DelegateCommand).RaiseCanExecuteChanged();
            (LastCommand as DelegateCommand).RaiseCanExecuteChanged();
            (NextCommand as DelegateCommand).RaiseCanExecuteChanged();
        }
        /// <summary>
        /// Created lazily on first read; enabled only when the page is not already at offset 0.
        /// </summary>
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
                    }
                    , () => (start > 0));
                }
                return firstCommand;
            }
        }
        public ICommand PreviousCommand
        {
            get
            {
                if (previousCommand == null)
                {
                    previousCommand = new DelegateCommand(() =>
                    {
                        // Clamped at 0 so a start that is not a multiple of pageSize (after a size
                        // change) can't go negative.
                        start = Math.Max(0, start - pageSize);
                        RefreshPaging();
                    }
                    , () => (start > 0));
                }
                return previousCommand;
            }
        }
        public ICommand NextCommand
        {
            get
            {
                if (nextCommand == null)
                {
                    // Enabled while rows remain past the current page, judged from totalItems of
                    // the last count query.
                    nextCommand = new DelegateCommand(() =>
                    {
                        start += pageSize;
                        RefreshPaging();
                    }
                    , () => (start + pageSize < totalItems ? true : false));
                }
                return nextCommand;
            }
        }
        public ICommand LastCommand
        {
            get
            {
                if (lastCommand == null)
                {
                    lastCommand = new DelegateCommand(() =>
                    {
                        // Puts start at the last page's offset: with 40 rows and size 18, (2 - 1)
                        // * 18 = 18, remainder 4 adds 18, so start is 36 and rows 37 to 40 show;
                        // with 36 rows the remainder is 0 and start stays 18, showing rows 19 to
                        // 36.
                        start = ((totalItems / pageSize) - 1) * pageSize;
                        start += ((totalItems % pageSize) == 0 ? 0 : pageSize);
                        RefreshPaging();
                    }
                    , () => (start + pageSize < totalItems ? true : false));
                }
                return lastCommand;
            }
        }
        /// <summary>
        /// Callers in this class start it without awaiting. The page query and the count query run
        /// one after the other, and the timer measures both plus the UI update.
        /// </summary>
        private async Task RefreshPaging()
        {
            try
            {
                WaitStart();

                timer.Start();

                M tm = new M();

                // When M doesn't implement the query interface, the page and counts are left as
                // they were.
                if (tm is IDbQueryForMaster2<M, F>)
                {
                    IDbQueryForMaster2<M, F> dictes = tm as IDbQueryForMaster2<M, F>;

                    List<M> retrieved = await dictes.FilterQueryForMaster(masterFilter, start, pageSize);

                    int count = await dictes.QueryForMasterCount(masterFilter);

                    // Cleared and refilled rather than replaced, so anything bound to
                    // MasterPageItems keeps the same collection instance.
                    MasterPageItems.Clear();
                    foreach (M item in retrieved)
                    {
                        MasterPageItems.Add(item);
                    }
                    // Must be set before the notifications and RaiseCanExecuteChanged, because End
                    // and the Next and Last predicates read totalItems.
                    totalItems = count;
                    OnPropertyChanged(() => Start);
                    OnPropertyChanged(() => End);
                    OnPropertyChanged(() => TotalItems);
                    RaiseCanExecuteChanged();

                    WaitStop();

                    timer.Stop();

                    // The model name and elapsed milliseconds go to the debug log before the timer
                    // is reset for the next refresh.
                    string modelName = CommonFunctions.NameOfTypeRev1<M>();

                    logger.Log(String.Format("In total refresh paging in {0} view took {1}", modelName, timer.Milliseconds), category: Category.Debug, priority: Priority.High);

                    timer.Reset();
                }
            }
            catch (Exception exe)
            {
                // Any failure, including one in the queries, is shown to the user. The busy
                // indicator is cleared and the timer is stopped and reset on this path too.
                WaitStop();
                timer.Stop();
                timer.Reset();
                MessageBox.Show(exe.ToString());
            }
        }

        public void WaitStart()
        {
            // Publishes true on WaitEvent; every call publishes on its own, with no count kept
            // here.
            eventAggregator.GetEvent<WaitEvent>().Publish(true);
        }

        public void WaitStop()
        {
            // OnDataLoaded is raised on every stop, including the error paths, so subscribers
            // can't tell success from failure by it.
            eventAggregator.GetEvent<WaitEvent>().Publish(false);
            OnDataLoaded?.Invoke();
        }
        public bool IsActive
        {
            get { return _IsActive; }
            // Setting true publishes the filter; setting false runs OnDeactivate, which does
            // nothing.
            set { _IsActive = value; if (value) OnActivate(); else OnDeactivate(); }
        }
        private void OnDeactivate()
        {
        }

        private void OnActivate()
        {
            // Publishes this view's master filter on ViewActiveEvent each time the view becomes
            // active.
            eventAggregator.GetEvent<ViewActiveEvent>().Publish(this.masterFilter);
        }

        public event EventHandler IsActiveChanged;

        /// <summary>
        /// Refreshes the local filtered view first, then runs FirstCommand's action, which sets
        /// start to 0 and queries again; Prism's Execute runs the action without checking
        /// CanExecute, so the reset happens even when start is already 0.
        /// </summary>
        private void RefreshMasterView()
        {
            MasterCollectionView.Refresh();

            FirstCommand.Execute(null);
        }

        /// <summary>
        /// Marks 18 as the default page size picked from PageSizes in the constructor.
        /// </summary>
        private static bool IsDefaultPageSize(int s) => s == 18;
    }
}
