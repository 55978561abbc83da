/*
 * Backs a three-level master, slave and detail grid screen whose master rows come from the server
 * one page at a time. The constructor wires an observable collection, a collection view and a
 * model-supplied filter for each level, then sets the page size, which already starts the first
 * page query through RefreshOnPaging. Selecting masters or slaves through the multi-selection
 * services rebuilds the next level from the selected items' Slave children. The start offset, page
 * size and total count fields are shared with the paging commands and the query handlers, which
 * fill MasterPageItems and update the pager.
 */
namespace VELRATOR.GraphicsModuleProject.Wpf.DataView.DataGridMasterSlaveDetailNotOpt
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Threading;

    using Unity;

    using VELRATOR.ModelModuleProject.CommonModel;
    using VELRATOR.ModelModuleProject.CsnpModel;
    using VELRATOR.ModelModuleProject.InventoryModel;
    using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
    using VELRATOR.PrismModuleProject.Main;
    using VELRATOR.ServicesModuleProject;
    using VELRATOR.ServicesModuleProject.Interfaces;

    using Prism.Commands;
    using Prism.Events;
    using Prism.Logging;
    using Prism.Mvvm;
    using Prism.Regions;

    using VELRATOR.ModelModuleProject.ClisModel;
    using System.Threading.Tasks;
    using VELRATOR.GraphicsModuleProject.Wpf.Interfaces;

    public partial class DataGridMasterSlaveDetailViewModelServerPaging<M, S, D> : BindableBase, IRefreshUI, IWaiting
        where M : ITestEntity<M>, ISlave<S>, IFilter, IDictionaries, IRefreshModel<M>, IDbQueryForMaster<M>, new()
        where S : ITestEntity<S>, ISlave<D>, IFilter, IDictionaries, IRefreshModel<S>, new()
        where D : ITestEntity<D>, IFilter, IDictionaries, IRefreshModel<D>, new()
    {
        private IUnityContainer conatainer = null;

        /// <summary>
        /// Filter object created by a new M; the master view asks its Filter method about each row,
        /// and its Refresh callback also reloads the server page.
        /// </summary>
        private IFilter masterFilter;

        private IFilter slaveFilter;

        private IFilter detailFilter;

        private IEventAggregator eventAggregator;

        private Dispatcher dispatcher;

        private IStopwatchService timer;

        private ILoggerFacade logger;

        private string title;

        private CollectionViewSource collectionViewSourceMaster;

        private ICollectionView viewMaster;

        private ObservableCollection<M> masterFilterItems;

        private ObservableCollection<M> masterPageItems;

        private CollectionViewSource collectionViewSourceSlave;

        private ICollectionView viewSlave;

        private ObservableCollection<S> slaveItems;

        private CollectionViewSource collectionViewSourceDetail;

        private ICollectionView viewDetail;

        private ObservableCollection<D> detailItems;

        /// <summary>
        /// Cached view of whichever level's filter is an AnimalFilter, filled lazily by the
        /// AnimalFilter property; the sampleFilter and testFilter fields below work the same way.
        /// </summary>
        private AnimalFilter animalFilter;

        private SampleFilter sampleFilter;

        private TestFilter testFilter;

        private SampleStatsFilter sampleStatsFilter;

        private ContainerFilter containerFilter;

        private M selectedMaster;

        private S selectedSlave;

        private D selectedDetail;

        private List<M> itemsList = new List<M>();

        /// <summary>
        /// Turns true after the first load started by LoadedCommand, so later Loaded events do not
        /// load again.
        /// </summary>
        private bool loaded = false;
        private string sortColumn = "Id";
        private bool ascending = true;

        /// <summary>
        /// Row count from the server count query; it stays 0 until the first count arrives, which
        /// keeps NextCommand and LastCommand disabled.
        /// </summary>
        private int totalItems = 0;
        /// <summary>
        /// Zero-based offset of the first master row on the current page; the paging commands move
        /// it and Start shows it one-based.
        /// </summary>
        private int start = 0;

        public DataGridMasterSlaveDetailViewModelServerPaging(
            IUnityContainer conatainer,
            string title,
            Dispatcher dispatcher = null)
        {
            // SetProperty raises BindableBase's PropertyChanged; this handler re-raises each such
            // change on the class's own PropertyChanged event, so subscribers of that event see
            // SetProperty changes as well as NotifyPropertyChanged calls.
            base.PropertyChanged += (s, e) =>
            {
                var handler = this.PropertyChanged;
                if (handler != null)
                {
                    handler(this, e);
                }
            };

            this.title = title;

            // Without a container, the event aggregator, logger, stopwatch and the multi-selection
            // services below all stay null.
            if (conatainer != null)
            {
                this.conatainer = conatainer;

                this.eventAggregator = conatainer.Resolve<IEventAggregator>();
                this.logger = conatainer.Resolve<ILoggerFacade>();
                this.timer = new StopwatchService();
            }

            // init for Master
            M itemModelMaster = new M();
            // Master rows live in two collections: MasterFilterItems feeds the filtered master
            // view, while MasterPageItems receives the rows of the current server page.
            this.MasterFilterItems = new ObservableCollection<M>();
            this.MasterPageItems = new ObservableCollection<M>();
            // MasterPageItems has no view or filter of its own here; only MasterFilterItems goes
            // through masterFilter.
            this.collectionViewSourceMaster = new CollectionViewSource { Source = this.MasterFilterItems };
            this.viewMaster = this.collectionViewSourceMaster.View;
            this.masterFilter = itemModelMaster.RegisterNewFilter();
            // The view calls the filter's Filter method for each row, and a row is shown only when
            // it returns true.
            this.viewMaster.Filter = new Predicate<object>(this.masterFilter.Filter);
            this.MasterCollectionView.Refresh();
            // Assigned after the first view refresh, so only later filter changes run it; it
            // re-filters the local master rows and asks the server again for the page at the
            // current start.
            this.masterFilter.Refresh = () =>
                {
                    this.MasterCollectionView.Refresh();
                    this.RefreshOnPaging();
                };

            // init for Slave
            S itemModelSlave = new S();
            this.SlaveItems = new ObservableCollection<S>();
            this.collectionViewSourceSlave = new CollectionViewSource { Source = this.SlaveItems };
            this.viewSlave = this.collectionViewSourceSlave.View;
            this.slaveFilter = itemModelSlave.RegisterNewFilter();
            this.viewSlave.Filter = new Predicate<object>(this.slaveFilter.Filter);
            this.SlaveCollectionView.Refresh();
            // Slave and detail filter changes only re-filter their local views and never query the
            // server.
            this.slaveFilter.Refresh = () =>
                {
                    this.SlaveCollectionView.Refresh();
                };

            // init for Detail
            D itemModelDetail = new D();
            this.DetailItems = new ObservableCollection<D>();
            this.collectionViewSourceDetail = new CollectionViewSource { Source = this.DetailItems };
            this.viewDetail = this.collectionViewSourceDetail.View;
            this.detailFilter = itemModelDetail.RegisterNewFilter();
            this.viewDetail.Filter = new Predicate<object>(this.detailFilter.Filter);
            this.DetailCollectionView.Refresh();
            this.detailFilter.Refresh = () =>
                {
                    this.DetailCollectionView.Refresh();
                };

            // Each service is resolved under the title as its registration name; the UpdateSlave
            // handlers rebuild the slave and detail lists when the master or slave selection
            // raises that event, and the detail service gets no handler.
            if (conatainer != null)
            {
                this.MasterMultiSelectionService =
                    conatainer.Resolve<IMultiSelectionService<M>>(title);
                this.MasterMultiSelectionService.UpdateSlave += this.MasterMultiSelectionService_UpdateSlave;

                this.SlaveMultiSelectionService =
                    conatainer.Resolve<IMultiSelectionService<S>>(title);
                this.SlaveMultiSelectionService.UpdateSlave += this.SlaveMultiSelectionService_UpdateSlave;

                this.DetailMultiSelectionService =
                    conatainer.Resolve<IMultiSelectionService<D>>(title);
            }

            // Context menu command lists start empty.
            this.MasterMenuCommands = new List<DelegateCommand<M>>();
            this.SlaveMenuCommands = new List<DelegateCommand<S>>();
            this.DetailMenuCommands = new List<DelegateCommand<D>>();

            // Page size choices; every entry is above zero, which LastCommand's division by
            // pageSize needs.
            this.PageSizes = new ObservableCollection<int>();
            this.PageSizes.Add(13);
            this.PageSizes.Add(30);
            this.PageSizes.Add(50);
            this.PageSizes.Add(100);
            this.PageSizes.Add(200);
            this.PageSizes.Add(3000);
            // FirstOrDefault yields 13 since that entry exists; assigning through the PageSize
            // setter already runs RefreshOnPaging here, so the query for zero-based rows 0 to 12
            // starts during construction.
            this.PageSize = this.PageSizes.FirstOrDefault(s => s == 13);

            this.LoadedCommand = new DelegateCommand(this.LoadedAction);

            // Kept only when given; otherwise the dispatcher field stays null.
            if (dispatcher != null)
            {
                this.dispatcher = dispatcher;
            }
        }

        #region Test Model

        public bool TestDataSwitch { get; set; }

        /// <summary>
        /// Rebuilds the slave list from the Slave children of every selected master, in selection
        /// order; a slave shared by two selected masters is added twice.
        /// </summary>
        private void MasterMultiSelectionService_UpdateSlave()
        {
            this.SlaveItems.Clear();
            foreach (var master in this.MasterMultiSelectionService.Selected)
            {
                foreach (var slave in master.Slave)
                {
                    this.SlaveItems.Add(slave);
                }
            }
        }

        /// <summary>
        /// Same rebuild one level down: the detail list becomes the Slave children of every
        /// selected slave.
        /// </summary>
        private void SlaveMultiSelectionService_UpdateSlave()
        {
            this.DetailItems.Clear();
            foreach (var slave in this.SlaveMultiSelectionService.Selected)
            {
                foreach (var detail in slave.Slave)
                {
                    this.DetailItems.Add(detail);
                }
            }
        }

        /// <summary>
        /// The setter stores the text without raising PropertyChanged, so a bound view does not see
        /// the new title until it rereads the property.
        /// </summary>
        public string Title
        {
            get
            {
                return this.title;
            }

            set
            {
                this.title = value;
            }
        }
        #endregion

        #region private method
        /// <summary>
        /// Fills the master view from a new M's Family, added ten times over, so each Family item
        /// appears ten times; MasterPageItems is not touched, and slave and detail lists are
        /// emptied.
        /// </summary>
        private void TestData()
        {
            this.MasterFilterItems.Clear();
            this.SlaveItems.Clear();
            this.DetailItems.Clear();

            M m = new M();
            for (int i = 0; i < 10; i++)
            {
                foreach (var a in m.Family)
                {
                    this.MasterFilterItems.Add(a);
                }
            }
            this.MasterCollectionView.Refresh();
            this.SlaveCollectionView.Refresh();
            this.DetailCollectionView.Refresh();
        }

        /// <summary>
        /// Replaces the local master rows with the given list and then requests the current server
        /// page; a null list leaves everything unchanged.
        /// </summary>
        private void RealData(List<M> data)
        {
            if (data != null)
            {
                this.MasterFilterItems.Clear();
                this.SlaveItems.Clear();
                this.DetailItems.Clear();

                foreach (var a in data)
                {
                    this.MasterFilterItems.Add(a);
                }
                this.MasterCollectionView.Refresh();
                this.SlaveCollectionView.Refresh();
                this.DetailCollectionView.Refresh();

                this.RefreshOnPaging();
            }
        }

        /// <summary>
        /// Runs AddAllAsync then GetAllAsync on a fresh M, S and D in turn, each awaited before the
        /// next starts, so a failure in one stops the later ones.
        /// </summary>
        private async Task LoadDictionaries()
        {
            // call AddAll 
            // Animal
            M mModelGeters = new M();
            await mModelGeters.AddAllAsync();
            await mModelGeters.GetAllAsync();

            // Sample
            S sModelGeters = new S();
            await sModelGeters.AddAllAsync();
            await sModelGeters.GetAllAsync();

            // Test
            D dModelGeters = new D();
            await dModelGeters.AddAllAsync();
            await dModelGeters.GetAllAsync();
        }
        #endregion
        #region Public Properties

        /// <summary>
        /// Gets collection of all master items.
        /// </summary>
        public ObservableCollection<M> MasterFilterItems
        {
            get
            {
                return this.masterFilterItems;
            }

            set
            {
                // The master view was created over the collection present at construction, so
                // assigning a new collection here does not change what MasterCollectionView shows.
                this.SetProperty(ref this.masterFilterItems, value, "MasterFilterItems");
            }
        }

        /// <summary>
        /// Gets collection of master items on the current page.
        /// </summary>
        public ObservableCollection<M> MasterPageItems
        {
            get
            {
                return this.masterPageItems;
            }

            set
            {
                this.SetProperty(ref this.masterPageItems, value, "MasterPageItems");
            }
        }

        /// <summary>
        /// Gets collection view of master items.
        /// </summary>
        public ICollectionView MasterCollectionView
        {
            get { return this.viewMaster; }
        }

        /// <summary>
        /// Gets collection of slave items.
        /// </summary>
        public ObservableCollection<S> SlaveItems
        {
            get
            {
                return this.slaveItems;
            }

            set
            {
                this.SetProperty(ref this.slaveItems, value, "SlaveItems");
            }
        }

        /// <summary>
        /// Gets collection view of slave items.
        /// </summary>
        public ICollectionView SlaveCollectionView
        {
            get { return this.viewSlave; }
        }

        /// <summary>
        /// Gets collection of detail items.
        /// </summary>
        public ObservableCollection<D> DetailItems
        {
            get
            {
                return this.detailItems;
            }

            set
            {
                this.SetProperty(ref this.detailItems, value, "DetailItems");
            }
        }

        /// <summary>
        /// Gets collection view of detail items.
        /// </summary>
        public ICollectionView DetailCollectionView
        {
            get { return this.viewDetail; }
        }

        /// <summary>
        /// Gets AnimalFilter.
        /// </summary>
        public AnimalFilter AnimalFilter
        {
            get
            {
                // Cached after the first match; checks the master, then slave, then detail filter
                // and keeps the first one that is an AnimalFilter. If none is, null is returned
                // and the search repeats on the next read.
                if (this.animalFilter == null)
                {
                    if (this.masterFilter is AnimalFilter)
                    {
                        this.animalFilter = (AnimalFilter)this.masterFilter;
                    }
                    else if (this.slaveFilter is AnimalFilter)
                    {
                        this.animalFilter = (AnimalFilter)this.slaveFilter;
                    }
                    else if (this.detailFilter is AnimalFilter)
                    {
                        this.animalFilter = (AnimalFilter)this.detailFilter;
                    }
                }

                return this.animalFilter;
            }
        }

        /// <summary>
        /// Gets SampleFilter.
        /// </summary>
        public SampleFilter SampleFilter
        {
            get
            {
                // Same lazy lookup as AnimalFilter, for the first level whose filter is a
                // SampleFilter.
                if (this.sampleFilter == null)
                {
                    if (this.masterFilter is SampleFilter)
                    {
                        this.sampleFilter = (SampleFilter)this.masterFilter;
                    }
                    else if (this.slaveFilter is SampleFilter)
                    {
                        this.sampleFilter = (SampleFilter)this.slaveFilter;
                    }
                    else if (this.detailFilter is SampleFilter)
                    {
                        this.sampleFilter = (SampleFilter)this.detailFilter;
                    }
                }

                return this.sampleFilter;
            }
        }

        /// <summary>
        /// Gets TestFilter.
        /// </summary>
        public TestFilter TestFilter
        {
            get
            {
                // Same lazy lookup, for a TestFilter.
                if (this.testFilter == null)
                {
                    if (this.masterFilter is TestFilter)
                    {
                        this.testFilter = (TestFilter)this.masterFilter;
                    }
                    else if (this.slaveFilter is TestFilter)
                    {
                        this.testFilter = (TestFilter)this.slaveFilter;
                    }
                    else if (this.detailFilter is TestFilter)
                    {
                        this.testFilter = (TestFilter)this.detailFilter;
                    }
                }

                return this.testFilter;
            }
        }

        /// <summary>
        /// Gets SampleStatsFilter.
        /// </summary>
        public SampleStatsFilter SampleStatsFilter
        {
            get
            {
                // Created on first read and not tied to any of the three views.
                if (this.sampleStatsFilter == null)
                {
                    this.sampleStatsFilter = new SampleStatsFilter();
                }

                return this.sampleStatsFilter;
            }
        }

        /// <summary>
        /// Gets ContainerFilter.
        /// </summary>
        public ContainerFilter ContainerFilter
        {
            get
            {
                if (this.containerFilter == null)
                {
                    this.containerFilter = new ContainerFilter();
                }

                return this.containerFilter;
            }
        }

        /// <summary>
        /// Return list of Sex.
        /// </summary>
        public List<Sex> Sexes
        {
            get
            {
                // Reads the static list on Animal at each get; the other lookup lists below do the
                // same on Sample and Test.
                return Animal.SexDb;
            }
        }

        /// <summary>
        /// Return list of Race.
        /// </summary>
        public List<Race> Races
        {
            get
            {
                return Animal.RaceDb;
            }
        }

        /// <summary>
        /// Return list of Breeder.
        /// </summary>
        public List<Breeder> Breeders
        {
            get
            {
                return Animal.BreederDb;
            }
        }

        /// <summary>
        /// Return list of SampleType.
        /// </summary>
        public List<SampleType> SampleTypes
        {
            get
            {
                return Sample.TypesDb;
            }
        }

        /// <summary>
        /// Return list of SampleStatus.
        /// </summary>
        public List<SampleStatus> SampleStatus
        {
            get
            {
                return Sample.StatusDb;
            }
        }

        /// <summary>
        /// Return list of Quantity.
        /// </summary>
        public List<Quantity> Quantities
        {
            get
            {
                return Sample.QuantityDb;
            }
        }

        /// <summary>
        /// Return list of ChipType.
        /// </summary>
        public List<ChipType> ChipTypes
        {
            get
            {
                return Test.ChipTypesDb;
            }
        }

        /// <summary>
        /// Multiple Selection for M
        /// </summary>
        public IMultiSelectionService<M> MasterMultiSelectionService { get; set; }

        /// <summary>
        /// Multiple Selection for S
        /// </summary>
        public IMultiSelectionService<S> SlaveMultiSelectionService { get; set; }

        /// <summary>
        /// Multiple Selection for D
        /// </summary>
        public IMultiSelectionService<D> DetailMultiSelectionService { get; set; }

        /// <summary>
        /// Gets or sets SelectedMaster.
        /// </summary>
        public M SelectedMaster
        {
            get
            {
                return this.selectedMaster;
            }

            set
            {
                this.SetProperty(ref this.selectedMaster, value, "SelectedMaster");
            }
        }

        /// <summary>
        /// Gets or sets SelectedSlave.
        /// </summary>
        public S SelectedSlave
        {
            get
            {
                return this.selectedSlave;
            }

            set
            {
                this.SetProperty(ref this.selectedSlave, value, "SelectedSlave");
            }
        }

        /// <summary>
        /// Gets or sets SelectedDetail.
        /// </summary>
        public D SelectedDetail
        {
            get
            {
                return this.selectedDetail;
            }

            set
            {
                this.SetProperty(ref this.selectedDetail, value, "SelectedDetail");
            }
        }

        /// <summary>
        /// Gets or sets MasterRightMenu items.
        /// </summary>
        public List<DelegateCommand<M>> MasterMenuCommands { get; set; }

        /// <summary>
        /// Gets or sets SlaveRightMenu items.
        /// </summary>
        public List<DelegateCommand<S>> SlaveMenuCommands { get; set; }

        /// <summary>
        /// Gets or sets DetailRightMenu items.
        /// </summary>
        public List<DelegateCommand<D>> DetailMenuCommands { get; set; }
        #endregion

        #region OnDataLoaded
        public event Action OnDataLoaded;
        #endregion

        #region ItemsList ItemsCount
        /// <summary>
        /// Replaced by every page query; the handlers compare the sender with the current instance
        /// so results of a replaced query are dropped.
        /// </summary>
        public NotifyTaskCompletion<List<M>> ItemsList { get; private set; }

        /// <summary>
        /// Row count query, started only after the page rows arrive; its result becomes totalItems.
        /// </summary>
        public NotifyTaskCompletion<int> ItemsCount { get; private set; }
        #endregion

        #region IRefreshUI
        /// <summary>
        /// Raises the wait indicator and starts the query for the page at start and pageSize; the
        /// method has no await, so it returns before data arrives, and HandleItemsList continues
        /// the load. Unlike RefreshOnPaging it does not start the stopwatch.
        /// </summary>
        public async Task RefreshUI()
        {
            this.WaitStart();

            M itemDummy = new M();
            // itemDummy only serves to call the query; FilterQueryForMaster receives the
            // zero-based start and the page length.
            this.ItemsList = new NotifyTaskCompletion<List<M>>(itemDummy.FilterQueryForMaster(this.start, this.pageSize));
            this.ItemsList.PropertyChanged += HandleItemsList;
        }

        /// <summary>
        /// Loads the local test data synchronously; the returned task is already complete.
        /// </summary>
        public async Task RefreshUIWithTestModel()
        {
            this.TestData();
        }
        #endregion

        #region LoadedCommand
        /// <summary>
        /// Gets or sets Load command.
        /// </summary>
        public DelegateCommand LoadedCommand { get; private set; }

        /// <summary>
        /// Starts the first load only while loaded is false. Because both refresh paths finish
        /// synchronously, loaded is already true when OnWindowLoadedAction returns.
        /// </summary>
        private async void LoadedAction()
        {
            if (!this.loaded)
            {
                // do once after xaml is loaded
                this.OnWindowLoadedAction();
            }
        }

        /// <summary>
        /// Chooses local test rows or the server query by TestDataSwitch, then marks the view as
        /// loaded.
        /// </summary>
        private async void OnWindowLoadedAction()
        {
            if (this.TestDataSwitch)
            {
                await this.RefreshUIWithTestModel();
            }
            else
            {
                await this.RefreshUI();
            }

            // Set after the refresh call returns, not after data arrives.
            this.loaded = true;
        }
        #endregion

        #region paging
        private int pageSize;
        /// <summary>
        /// Gets PageSize.
        /// </summary>
        public int PageSize
        {
            get
            {
                return this.pageSize;
            }

            set
            {
                // Changing the size keeps start, so the new page begins at the same row: with
                // start 26 and size 50 it shows rows 27 to 76, provided the total reaches that
                // far.
                this.SetProperty(ref this.pageSize, value, "PageSize");
                this.RefreshOnPaging();
            }
        }

        private ObservableCollection<int> pageSizes;
        /// <summary>
        /// Return list of pageSize.
        /// </summary>
        public ObservableCollection<int> PageSizes
        {
            get
            {
                return this.pageSizes;
            }

            set
            {
                this.pageSizes = value;
            }
        }

        /// <summary>
        /// Gets pager start.
        /// </summary>
        public int Start
        {
            // One-based first row for the pager; with start 26 it shows 27, and it shows 1 even
            // when totalItems is 0.
            get { return this.start + 1; }
        }

        /// <summary>
        /// Gets pager end.
        /// </summary>
        public int End
        {
            // Last row shown, capped at the total: start 39, size 13 and total 45 give 52, which
            // is not below 45, so End is 45.
            get { return this.start + this.pageSize < this.totalItems ? this.start + this.pageSize : this.totalItems; }
        }

        /// <summary>
        /// Gets TotalItems.
        /// </summary>
        public int TotalItems
        {
            // Changes only in RefreshControlOnPagingFin, which notifies it after each count.
            get { return this.totalItems; }
         }

        /// <summary>
        /// to change command's CanExecute state
        /// </summary>
        private void RaiseCanExecuteChanged()
        {
            // Reading the command properties creates any command not yet built; each
            // RaiseCanExecuteChanged makes bound buttons re-query CanExecute against the new start
            // and totalItems.
            DelegateCommand firstCmd = this.FirstCommand as DelegateCommand;
            DelegateCommand previousCmd = this.PreviousCommand as DelegateCommand;
            DelegateCommand lastCmd = this.LastCommand as DelegateCommand;
            DelegateCommand nextCmd = this.NextCommand as DelegateCommand;
            
            firstCmd.RaiseCanExecuteChanged();
            previousCmd.RaiseCanExecuteChanged();
            lastCmd.RaiseCanExecuteChanged();
            nextCmd.RaiseCanExecuteChanged();
        }
        #endregion
    }
}
