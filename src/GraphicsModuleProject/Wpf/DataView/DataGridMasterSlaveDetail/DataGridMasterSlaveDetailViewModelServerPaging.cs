/*
 * Backs a three-level master, slave and detail grid whose master rows are fetched one page at a
 * time by a query that M supplies. A page load runs from RefreshPaging through the page query,
 * HandleItemsList, a count query and HandleItemsCount. HandleItemsCount updates the pager figures
 * and releases a guard, so only one load runs at a time. Slave rows are the children of the
 * selected masters, or of every master on the page when none is selected, and detail rows follow
 * the same rule one level down. Each level has its own collection view, filtered by a filter its
 * element type creates, and busy state is broadcast through a WaitEvent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using VELRATOR.GraphicsModuleProject.Wpf.Interfaces;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.CommonModel;
using CommonFunctions = VELRATOR.ModelModuleProject.ClisModel.CommonFunctions;
using VELRATOR.ModelModuleProject.CsnpModel;
using VELRATOR.ModelModuleProject.InventoryModel;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.PrismModuleProject.Main;
using VELRATOR.ServicesModuleProject.Interfaces;
using VELRATOR.ServicesModuleProject;
using Unity;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Mvvm;

namespace VELRATOR.GraphicsModuleProject.Wpf.DataView.DataGridMasterSlaveDetail
{
    /// <summary>
    /// M, S and D are the three levels: each M's Slave yields S items and each S's Slave yields D
    /// items, and the rebuild methods below walk exactly those links.
    /// </summary>
    public class DataGridMasterSlaveDetailViewModelServerPaging<M, S, D> : BindableBase, IRefreshUI, IWaiting
        where M : ITestEntity<M>, ISlave<S>, IFilter, IDictionaries, IRefreshModel<M>, IDbQueryForMaster<M>, new()
        where S : ITestEntity<S>, ISlave<D>, IFilter, IDictionaries, IRefreshModel<S>, new()
        where D : ITestEntity<D>, IFilter, IDictionaries, IRefreshModel<D>, new()
    {

        private List<M> itemsList = new List<M>();
        private IUnityContainer conatainer;

        /// <summary>
        /// Each is created by its level's element type in the constructor, supplies the predicate
        /// of that level's collection view and receives a Refresh action to call when its criteria
        /// change.
        /// </summary>
        private IFilter masterFilter, slaveFilter, detailFilter;
        IEventAggregator eventAggregator;
        Dispatcher dispatcher;
        private IStopwatchService timer;
        private ILoggerFacade logger;

        private string title;

        /// <summary>
        /// The master view is built over MasterFilterItems, while the server page lands in
        /// MasterPageItems; the default slave list is built from MasterPageItems.
        /// </summary>
        CollectionViewSource collectionViewSourceMaster;
        ICollectionView viewMaster;
        ObservableCollection<M> masterFilterItems;
        ObservableCollection<M> masterPageItems;

        CollectionViewSource collectionViewSourceSlave;
        ICollectionView viewSlave;
        ObservableCollection<S> slaveItems;

        CollectionViewSource collectionViewSourceDetail;
        ICollectionView viewDetail;
        ObservableCollection<D> detailItems;

        /// <summary>
        /// Typed views of the same filters or separate instances, resolved lazily by the matching
        /// properties.
        /// </summary>
        AnimalFilter animalFilter;
        SampleFilter sampleFilter;
        TestFilter testFilter;
        SampleStatsFilter sampleStatsFilter;
        ContainerFilter containerFilter;

        M selectedMaster;
        S selectedSlave;
        D selectedDetail;

        /// <summary>
        /// Read once, in OnWindowLoadedAction, to choose between local sample data and the server
        /// page query.
        /// </summary>
        public bool TestDataSwitch { get; set; }
        /// <summary>
        /// Handler for the master selection service's UpdateSlave event. With at least one master
        /// selected, it replaces the slave list with the children of every selected master, in
        /// selection order, then rebuilds details from all of those slaves. A null or empty
        /// selection leaves both lists unchanged.
        /// </summary>
        private void UpdateSlaves()
        {
            try
            {
                if (
                    MasterMultiSelectionService.Selected != null &&
                    MasterMultiSelectionService.Selected.Count > 0
                )
                {
                    SlaveItems.Clear();
                    foreach (M m in MasterMultiSelectionService.Selected)
                    {
                        foreach (S s in m.Slave)
                        {
                            SlaveItems.Add(s);
                        }
                    }
                    SlaveCollectionView.Refresh();
                    // Details are rebuilt from every slave now listed, ignoring any slave
                    // selection.
                    UpdateDetailDefault();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }
        /// <summary>
        /// Unconditionally replaces the details with the children of every slave in SlaveItems,
        /// with no try block of its own.
        /// </summary>
        private void UpdateDetailDefault()
        {
            DetailItems.Clear();
            foreach (S s in SlaveItems)
            {
                foreach (D d in s.Slave)
                {
                    DetailItems.Add(d);
                }
            }
            DetailCollectionView.Refresh();
        }
        /// <summary>
        /// Fallback run after a new page arrives: only with no master selected do the slaves become
        /// the children of every master on the current page; with masters selected the slave list
        /// is kept as it is.
        /// </summary>
        private void SlavesDefaultAction()
        {
            try
            {
                if (
                    MasterMultiSelectionService.Selected == null ||
                    MasterMultiSelectionService.Selected.Count == 0
                )
                {
                    SlaveItems.Clear();
                    foreach (M m in MasterPageItems)
                    {
                        foreach (S s in m.Slave)
                        {
                            SlaveItems.Add(s);
                        }
                    }
                    SlaveCollectionView.Refresh();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }
        /// <summary>
        /// Mirrors UpdateSlaves one level down for the slave selection service's UpdateSlave event:
        /// details become the children of the selected slaves, and nothing changes when no slave is
        /// selected.
        /// </summary>
        private void UpdateDetails()
        {
            try
            {
                if (
                    SlaveMultiSelectionService.Selected != null &&
                    SlaveMultiSelectionService.Selected.Count > 0
                )
                {
                    DetailItems.Clear();
                    foreach (S s in SlaveMultiSelectionService.Selected)
                    {
                        foreach (D d in s.Slave)
                        {
                            DetailItems.Add(d);
                        }
                    }
                    DetailCollectionView.Refresh();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }
        /// <summary>
        /// Counterpart of SlavesDefaultAction for details, run right after it so that it sees the
        /// slave list that call produced; it acts only with no slave selected.
        /// </summary>
        private void DetailDefaultAction()
        {
            try
            {
                if (
                    SlaveMultiSelectionService.Selected == null ||
                    SlaveMultiSelectionService.Selected.Count == 0
                )
                {
                    DetailItems.Clear();
                    foreach (S s in SlaveItems)
                    {
                        foreach (D d in s.Slave)
                        {
                            DetailItems.Add(d);
                        }
                    }
                    DetailCollectionView.Refresh();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        public string Title { get { return title; } set { title = value; } }

        /// <summary>
        /// Order matters here: the collections and views must exist before PageSize is set, because
        /// that setter starts a page load that writes into MasterPageItems. When conatainer is
        /// null, the event aggregator, logger, timer and selection services stay unset.
        /// </summary>
        public DataGridMasterSlaveDetailViewModelServerPaging(IUnityContainer conatainer, string title, Dispatcher dispatcher = null)
        {
            try
            {
                this.title = title;
                if (conatainer != null)
                {
                    this.conatainer = conatainer;
                    eventAggregator = this.conatainer.Resolve<IEventAggregator>();
                    logger = this.conatainer.Resolve<ILoggerFacade>();
                    timer = new StopwatchService();
                }

                // Blank instances are used only to create each level's filter.
                M l = new M();
                MasterFilterItems = new ObservableCollection<M>();
                MasterPageItems = new ObservableCollection<M>();
                collectionViewSourceMaster = new CollectionViewSource { Source = MasterFilterItems };
                viewMaster = collectionViewSourceMaster.View;
                masterFilter = l.RegisterNewFilter();
                // The view calls masterFilter.Filter on each item to decide whether it is shown.
                viewMaster.Filter = new Predicate<object>(masterFilter.Filter);
                MasterCollectionView.Refresh();
                // A change to the master criteria refreshes the local view and then asks for the
                // first page, so paging restarts at row one under the new criteria.
                masterFilter.Refresh = new Action(() =>
                {
                    MasterCollectionView.Refresh();
                    FirstCommand.Execute(null);
                });

                S s = new S();
                SlaveItems = new ObservableCollection<S>();
                collectionViewSourceSlave = new CollectionViewSource { Source = SlaveItems };
                viewSlave = collectionViewSourceSlave.View;
                slaveFilter = s.RegisterNewFilter();
                viewSlave.Filter = new Predicate<object>(slaveFilter.Filter);
                SlaveCollectionView.Refresh();
                // Slave and detail filter changes only refresh their local views; no server query
                // follows.
                slaveFilter.Refresh = new Action(() =>
                {
                    SlaveCollectionView.Refresh();
                });

                D d = new D();
                DetailItems = new ObservableCollection<D>();
                collectionViewSourceDetail = new CollectionViewSource { Source = DetailItems };
                viewDetail = collectionViewSourceDetail.View;
                detailFilter = d.RegisterNewFilter();
                viewDetail.Filter = new Predicate<object>(detailFilter.Filter);
                DetailCollectionView.Refresh();
                detailFilter.Refresh = new Action(() =>
                {
                    DetailCollectionView.Refresh();
                });

                if (conatainer != null)
                {
                    // Selection services are named registrations keyed by the title plus the
                    // level, so a title of "X" resolves "XMaster", "XSlave" and "XDetail".
                    MasterMultiSelectionService = conatainer.Resolve<IMultiSelectionService<M>>(title + "Master");
                    // Selecting masters rebuilds the slaves and selecting slaves rebuilds the
                    // details; the detail service gets no handler because no level lies below it.
                    MasterMultiSelectionService.UpdateSlave += new Action(UpdateSlaves);

                    SlaveMultiSelectionService = conatainer.Resolve<IMultiSelectionService<S>>(title + "Slave");
                    SlaveMultiSelectionService.UpdateSlave += new Action(UpdateDetails);

                    DetailMultiSelectionService = conatainer.Resolve<IMultiSelectionService<D>>(title + "Detail");
                }

                MasterMenuCommands = new List<DelegateCommand<M>> { };
                MasterGroupMenuCommands = new List<DelegateCommand<List<M>>> { };

                SlaveMenuCommands = new List<DelegateCommand<S>> { };
                SlaveGroupMenuCommands = new List<DelegateCommand<List<S>>> { };

                DetailMenuCommands = new List<DelegateCommand<D>> { };
                DetailGroupMenuCommands = new List<DelegateCommand<List<D>>> { };

                // Sizes offered to the pager; 18 is chosen as the initial size.
                PageSizes = new ObservableCollection<int> { };
                PageSizes.Add(18);
                PageSizes.Add(30);
                PageSizes.Add(50);
                PageSizes.Add(100);
                PageSizes.Add(200);
                PageSizes.Add(3000);
                // Assigning PageSize runs RefreshPaging, so the first page query already starts
                // during construction. Because of the guard, a RefreshPaging issued by RefreshUI
                // while this query is still running is run once it finishes.
                PageSize = PageSizes.FirstOrDefault(size => size == 18);

                // LoadedAction performs the first load and ignores later invocations once that
                // load has completed.
                LoadedCommand = new DelegateCommand(LoadedAction);

                if (dispatcher != null)
                {
                    this.dispatcher = dispatcher;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Fills the master list locally without touching the server: each member of a blank M's
        /// Family is added ten times, so a Family of 3 yields 30 rows. Slaves and details are
        /// emptied, and neither MasterPageItems nor the pager figures change.
        /// </summary>
        private void TestData()
        {
            MasterFilterItems.Clear();
            SlaveItems.Clear();
            DetailItems.Clear();

            M m = new M();
            for (int i = 0; i < 10; i++)
            {
                foreach (M n in m.Family)
                    MasterFilterItems.Add(n);
            }

            MasterCollectionView.Refresh();
            SlaveCollectionView.Refresh();
            DetailCollectionView.Refresh();
        }

        /// <summary>
        /// Replaces all three lists with the given masters and then starts a page load; a null list
        /// leaves everything untouched.
        /// </summary>
        private void RealData(List<M> data)
        {
            if (data != null)
            {
                MasterFilterItems.Clear();
                SlaveItems.Clear();
                DetailItems.Clear();

                foreach (M m in data)
                    MasterFilterItems.Add(m);

                MasterCollectionView.Refresh();
                SlaveCollectionView.Refresh();
                DetailCollectionView.Refresh();

                RefreshPaging();
            }
        }

        /// <summary>
        /// Runs AddAllAsync and then GetAllAsync on a blank instance of each level, strictly in M,
        /// S, D order; an exception in any step skips every later step and reaches the caller.
        /// </summary>
        private async Task LoadDictionaries()
        {
            M m = new M();
            await m.AddAllAsync();
            await m.GetAllAsync();

            S s = new S();
            await s.AddAllAsync();
            await s.GetAllAsync();

            D d = new D();
            await d.AddAllAsync();
            await d.GetAllAsync();
        }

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
        public ObservableCollection<S> SlaveItems
        {
            get { return slaveItems; }
            set { SetProperty(ref slaveItems, value); }
        }
        public ICollectionView SlaveCollectionView
        {
            get { return viewSlave; }
        }
        public ObservableCollection<D> DetailItems
        {
            get { return detailItems; }
            set { SetProperty(ref detailItems, value); }
        }
        public ICollectionView DetailCollectionView
        {
            get { return viewDetail; }
        }
        /// <summary>
        /// Returns whichever of the three filters is an AnimalFilter, checking master, slave and
        /// detail in that order, and caches it. When none matches it returns null and repeats the
        /// check on the next read.
        /// </summary>
        public AnimalFilter AnimalFilter
        {
            get
            {
                if (animalFilter == null)
                {
                    if (masterFilter is AnimalFilter)
                        animalFilter = (AnimalFilter)masterFilter;
                    else if (slaveFilter is AnimalFilter)
                        animalFilter = (AnimalFilter)slaveFilter;
                    else if (detailFilter is AnimalFilter)
                        animalFilter = (AnimalFilter)detailFilter;
                }
                return animalFilter;
            }
        }
        /// <summary>
        /// Same lookup and caching as AnimalFilter, for SampleFilter.
        /// </summary>
        public SampleFilter SampleFilter
        {
            get
            {
                if (sampleFilter == null)
                {
                    if (masterFilter is SampleFilter)
                        sampleFilter = (SampleFilter)masterFilter;
                    else if (slaveFilter is SampleFilter)
                        sampleFilter = (SampleFilter)slaveFilter;
                    else if (detailFilter is SampleFilter)
                        sampleFilter = (SampleFilter)detailFilter;
                }
                return sampleFilter;
            }
        }
        /// <summary>
        /// Same lookup and caching as AnimalFilter, for TestFilter.
        /// </summary>
        public TestFilter TestFilter
        {
            get
            {
                if (testFilter == null)
                {
                    if (masterFilter is TestFilter)
                        testFilter = (TestFilter)masterFilter;
                    else if (slaveFilter is TestFilter)
                        testFilter = (TestFilter)slaveFilter;
                    else if (detailFilter is TestFilter)
                        testFilter = (TestFilter)detailFilter;
                }
                return testFilter;
            }
        }
        /// <summary>
        /// Unlike the three properties above, this filter is created on first read and is not
        /// attached to any of the three views.
        /// </summary>
        public SampleStatsFilter SampleStatsFilter
        {
            get
            {
                if (sampleStatsFilter == null)
                {
                    sampleStatsFilter = new SampleStatsFilter { };
                }
                return sampleStatsFilter;
            }
        }
        /// <summary>
        /// Created on first read like SampleStatsFilter, and likewise attached to no view.
        /// </summary>
        public ContainerFilter ContainerFilter
        {
            get
            {
                if (containerFilter == null)
                {
                    containerFilter = new ContainerFilter { };
                }
                return containerFilter;
            }
        }
        /// <summary>
        /// Lookup lists for the grid columns, read directly from static lists on the model types on
        /// every access.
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
        /// <summary>
        /// Set only when a container is given; the master and slave services raise the events that
        /// drive UpdateSlaves and UpdateDetails.
        /// </summary>
        public IMultiSelectionService<M> MasterMultiSelectionService { get; set; }
        public IMultiSelectionService<S> SlaveMultiSelectionService { get; set; }
        public IMultiSelectionService<D> DetailMultiSelectionService { get; set; }
        /// <summary>
        /// The single current row of each grid, kept apart from the multi-selection services that
        /// decide the slave and detail lists.
        /// </summary>
        public M SelectedMaster
        {
            get
            {
                return this.selectedMaster;
            }
            set
            {
                this.SetProperty(ref this.selectedMaster, value);
            }
        }
        public S SelectedSlave
        {
            get
            {
                return this.selectedSlave;
            }
            set
            {
                this.SetProperty(ref this.selectedSlave, value);
            }
        }
        public D SelectedDetail
        {
            get
            {
                return this.selectedDetail;
            }
            set
            {
                this.SetProperty(ref this.selectedDetail, value);
            }
        }
        /// <summary>
        /// These start empty and are public, so other code can add per-row actions and actions over
        /// a selection of rows.
        /// </summary>
        public List<DelegateCommand<M>> MasterMenuCommands { get; set; }
        public List<DelegateCommand<List<M>>> MasterGroupMenuCommands { get; set; }

        public List<DelegateCommand<S>> SlaveMenuCommands { get; set; }
        public List<DelegateCommand<List<S>>> SlaveGroupMenuCommands { get; set; }

        public List<DelegateCommand<D>> DetailMenuCommands { get; set; }
        public List<DelegateCommand<List<D>>> DetailGroupMenuCommands { get; set; }

        /// <summary>
        /// Raised by WaitStop, so it fires at the end of every successful page load, after a failed
        /// page load and after a failed lookup load.
        /// </summary>
        public event Action OnDataLoaded;


        /// <summary>
        /// Replaced on every page load; HandleItemsList reads Result from the instance current at
        /// that moment.
        /// </summary>
        public NotifyTaskCompletion<List<M>> ItemsList { get; private set; }
        /// <summary>
        /// Replaced once per page load, only after the page result has arrived.
        /// </summary>
        public NotifyTaskCompletion<int> ItemsCount { get; private set; }
        /// <summary>
        /// The busy state starts before the lookup load and is stopped by HandleItemsCount when
        /// the page load completes, or here when the lookup load fails.
        /// </summary>
        public async Task RefreshUI()
        {
            WaitStart();
            try
            {
                // A failed lookup load stops the busy state and skips paging, so the pager keeps
                // its previous figures.
                await LoadDictionaries();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                WaitStop();
                return;
            }
            RefreshPaging();
        }
        /// <summary>
        /// Loads the lookups and fills local sample data, with no page query and no busy state.
        /// </summary>
        public async Task RefreshUIWithTestModel()
        {
            await this.LoadDictionaries();
            TestData();
        }
        public DelegateCommand LoadedCommand { get; private set; }
        private bool loaded = false;
        /// <summary>
        /// loaded turns true only after OnWindowLoadedAction returns, so a Loaded that arrives
        /// during the first load starts another one, and a load that throws leaves it false.
        /// </summary>
        private async void LoadedAction()
        {
            if (!loaded)
                await OnWindowLoadedAction();
        }
        private async Task OnWindowLoadedAction()
        {
            if (TestDataSwitch)
                await RefreshUIWithTestModel();
            else
                await RefreshUI();

            loaded = true;
        }

        /// <summary>
        /// start is the zero-based offset of the first row of the current page; totalItems changes
        /// only when a count query returns.
        /// </summary>
        private int pageSize;
        private int totalItems = 0;
        private int start = 0;
        private ICommand firstCommand;
        private ICommand previousCommand;
        private ICommand nextCommand;
        private ICommand lastCommand;

        /// <summary>
        /// blockTask marks a page load in progress, and refreshPending records that another load
        /// was asked for meanwhile; several such requests collapse into a single reload.
        /// </summary>
        private bool blockTask = false;
        private bool refreshPending = false;
        /// <summary>
        /// A new size keeps the current offset and reloads from it: at offset 36, switching from 18
        /// to 50 shows rows 37 to 86.
        /// </summary>
        public int PageSize
        {
            get { return pageSize; }
            set
            {
                SetProperty(ref pageSize, value);
                RefreshPaging();
            }
        }
        public ObservableCollection<int> PageSizes { get; set; }
        /// <summary>
        /// One-based for display, so an offset of 0 shows as 1.
        /// </summary>
        public int Start
        {
            get { return start + 1; }
        }
        /// <summary>
        /// The last row number shown, capped at the total: offset 36, size 18 and total 40 give 40
        /// rather than 54.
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
            get { return totalItems; }
        }
        /// <summary>
        /// Re-evaluates all four pager buttons; called once the new total is known, because Next
        /// and Last depend on it.
        /// </summary>
        private void RaiseCanExecuteChanged()
        {
            (FirstCommand as DelegateCommand).RaiseCanExecuteChanged();
            (PreviousCommand as DelegateCommand).RaiseCanExecuteChanged();
            (LastCommand as DelegateCommand).RaiseCanExecuteChanged();
            (NextCommand as DelegateCommand).RaiseCanExecuteChanged();

        }

        /// <summary>
        /// Each pager command is built on first read and then reused; First and Previous are
        /// enabled only while the offset is above zero.
        /// </summary>
        public ICommand FirstCommand
        {

            get
            {
                if (firstCommand == null)
                    firstCommand = new DelegateCommand(() =>
                    {
                        start = 0;
                        RefreshPaging();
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
                        // Clamped at zero, so offset 10 with size 18 goes to 0 rather than -8.
                        start = Math.Max(0, start - pageSize);
                        RefreshPaging();
                    }, () => { return start > 0; });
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
                        // Next and Last are enabled only while at least one row lies past the
                        // current page.
                        start += pageSize;
                        RefreshPaging();
                    }, () => { return (start + pageSize < totalItems ? true : false); });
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
                        // Jumps to the offset of the last page. With total 40 and size 18: (2 - 1)
                        // * 18 = 18, plus 18 for the remainder of 4, giving 36 and rows 37 to 40.
                        // With total 36 there is no remainder, giving 18 and rows 19 to 36.
                        start = (totalItems / pageSize - 1) * pageSize;
                        start += totalItems % pageSize == 0 ? 0 : pageSize;
                        RefreshPaging();
                    }, () => { return (start + pageSize < totalItems ? true : false); });
                return lastCommand;
            }
        }
        /// <summary>
        /// Only one page load runs at a time. blockTask is set here and cleared after both the
        /// page query and the count query have returned, or when the load fails, and a call made
        /// meanwhile is queued to run once the current load ends.
        /// </summary>
        private void RefreshPaging()
        {
            try
            {
                if (!blockTask)
                {
                    blockTask = true;
                    WaitStart();
                    // Times the whole load, page plus count, until HandleItemsCount stops it.
                    timer.Start();
                    M m = new M();
                    // The page is requested with the offset and size current at this moment.
                    var pageTask = m.FilterQueryForMaster(start, pageSize);
                    ItemsList = new NotifyTaskCompletion<List<M>>(pageTask);
                    WatchForFault(pageTask);
                    ItemsList.PropertyChanged += HandleItemsList;
                }
                else
                {
                    // A queued request later runs with the offset and size current at that time,
                    // not those from this call.
                    refreshPending = true;
                }
            }

            catch (Exception e)
            {
                // A synchronous failure releases the guard at once, which also runs any queued
                // request.
                MessageBox.Show(e.ToString());
                ReleaseGuard();
            }
        }
        /// <summary>
        /// Second stage of a page load: it copies the page into MasterPageItems, rebuilds the
        /// default slave and detail lists, and only then starts the count query, so the two queries
        /// never overlap.
        /// </summary>
        void HandleItemsList(object sender, PropertyChangedEventArgs arg)
        {
            try
            {
                // NotifyTaskCompletion raises several property changes. Only the arrival of Result
                // triggers the work; a failed query is handled by WatchForFault.
                if (arg.PropertyName == "Result")
                {
                    MasterPageItems.Clear();
                    foreach (M m in ItemsList.Result)
                        MasterPageItems.Add(m);
                    SlavesDefaultAction();
                    DetailDefaultAction();

                    M model = new M();
                    var countTask = model.QueryForMasterCount();
                    ItemsCount = new NotifyTaskCompletion<int>(countTask);
                    ItemsCount.PropertyChanged += HandleItemsCount;
                    WatchForFault(countTask);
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
                // The count, not the page, ends the load: only here are the pager figures,
                // buttons, busy state and timer brought up to date.
                if (arg.PropertyName == "Result")
                {
                    totalItems = ItemsCount.Result;
                    // Start, End and TotalItems are computed properties, so their change
                    // notifications are raised by hand.
                    OnPropertyChanged(() => Start);
                    OnPropertyChanged(() => End);
                    OnPropertyChanged(() => TotalItems);
                    RaiseCanExecuteChanged();
                    WaitStop();
                    timer.Stop();
                    // Logs the elapsed time of the full page-plus-count load at debug level.
                    string modelType = CommonFunctions.NameOfTypeRev1<M>();
                    logger.Log($"In total refresh paging in {modelType} view took {timer.Milliseconds}", Category.Debug, Priority.High);
                    timer.Reset();
                    // This releases the guard set in RefreshPaging and runs any queued reload.
                    ReleaseGuard();
                }
            }
            catch (Exception e)
            {
                HandlePagingFault(e);
            }

        }
        /// <summary>
        /// Shared failure path: it shows the error, ends the busy state, discards the timing and
        /// releases the guard, so a queued request still runs.
        /// </summary>
        private void HandlePagingFault(Exception e)
        {
            MessageBox.Show(e.ToString());
            WaitStop();
            timer.Reset();
            ReleaseGuard();
        }
        /// <summary>
        /// The guard is cleared before the queued reload, so that reload is accepted instead of
        /// being queued again.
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
        /// <summary>
        /// Also catches a query that has failed before NotifyTaskCompletion could watch it.
        /// </summary>
        private void WatchForFault(Task task)
        {
            // Captured on the calling thread, so the fault handler is sent back to that thread's
            // dispatcher instead of running on the thread pool.
            Dispatcher ui = Dispatcher.CurrentDispatcher;
            // The continuation runs only when the task faults, and it passes the task's
            // AggregateException to HandlePagingFault.
            task.ContinueWith(t => ui.BeginInvoke(new Action(() => HandlePagingFault(t.Exception))),
                CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted, TaskScheduler.Default);
        }
        /// <summary>
        /// Publishes true on WaitEvent; page loads and RefreshUI call it, and WaitStop ends it.
        /// </summary>
        public void WaitStart()
        {
            eventAggregator.GetEvent<WaitEvent>().Publish(true);
        }
        /// <summary>
        /// Publishes false and then raises OnDataLoaded, so subscribers hear of every stop,
        /// including those after failures.
        /// </summary>
        public void WaitStop()
        {
            eventAggregator.GetEvent<WaitEvent>().Publish(false);
            if (OnDataLoaded != null)
            {
                OnDataLoaded();
            }
        }
    }
}
