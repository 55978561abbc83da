/*
 * Drives a paged, three-level master, slave and detail grid. Master rows come from the entity's
 * QueryForMaster task and are filtered and sorted through a collection view, and only the current
 * page of that view is copied into MasterPageItems. Selection services, resolved from the
 * container under the title, refill the slave list from the selected masters' Slave collections
 * and the detail list from the selected slaves' collections. Each level's filter object supplies
 * the view predicate and a Refresh callback that re-runs it. The constructor must build all three
 * collections and views before it sets PageSize, because that setter re-slices the page at once.
 */
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CsnpModel;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.ModelModuleProject.InventoryModel;
using VELRATOR.PrismModuleProject.Main;
using VELRATOR.ServicesModuleProject.Interfaces;
using Unity;
using Prism.Commands;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace VELRATOR.GraphicsModuleProject.Wpf.DataView.DataGridMasterSlaveDetail
{
    /// <summary>
    /// M must expose slaves of type S, and S must expose details of type D, through ISlave; that
    /// link is how selection in one grid fills the next. Only M needs IDbQueryForMaster, since only
    /// master rows are loaded by a query.
    /// </summary>
    public class DataGridMasterSlaveDetailViewModel<M,S,D> : 
        Prism.Mvvm.BindableBase, IRefreshUI, Interfaces.IWaiting, INotifyPropertyChanged
        where M : ITestEntity<M>, ISlave<S>, IFilter,
        IDictionaries, IRefreshModel<M>, IDbQueryForMaster<M>, new()
        where S : ITestEntity<S>, ISlave<D>, IFilter,
        IDictionaries, IRefreshModel<S>, new()
        where D : ITestEntity<D>, IFilter, 
        IDictionaries, IRefreshModel<D>, new()
    {
        #region Constuctor

        private IUnityContainer conatainer;
        /// <summary>
        /// Filter objects created by each level's entity. They supply the view predicates and are
        /// reused by the typed filter properties below.
        /// </summary>
        private IFilter masterFilter, slaveFilter, detailFilter;
        private IEventAggregator eventAggregator;
        private Dispatcher dispatcher;
        private string title;
        private CollectionViewSource collectionViewSourceMaster;
        private ICollectionView viewMaster;
        private ObservableCollection<M> masterFilterItems;
        /// <summary>
        /// Holds only the current page, copied out of viewMaster. masterFilterItems holds every
        /// loaded row and is the view's source.
        /// </summary>
        private ObservableCollection<M> masterPageItems;
        private CollectionViewSource collectionViewSourceSlave;
        private ICollectionView viewSlave;
        private ObservableCollection<S> slaveItems;
        private CollectionViewSource collectionViewSourceDetail;
        private ICollectionView viewDetail;
        private ObservableCollection<D> detailItems;

        private AnimalFilter animalFilter;
        private SampleFilter sampleFilter;
        private TestFilter testFilter;
        private SampleStatsFilter sampleStatsFilter;
        private ContainerFilter containerFilter;

        private M selectedMaster;
        private S selectedSlave;
        private D selectedDetail;

        public DataGridMasterSlaveDetailViewModel(
            IUnityContainer conatainer, string title,
            Dispatcher dispatcher = null)
        {
            // Every SetProperty notification raised on the base event is passed on to this class's
            // own PropertyChanged, so listeners of that event also see those changes.
            base.PropertyChanged += (s, e) =>
            {
                var handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, e);
                }
            };

            this.title = title;

            // Without a container, eventAggregator and the selection services stay null, so
            // waiting and selection-driven filling need one.
            if (conatainer != null)
            {
                this.conatainer = conatainer;
                eventAggregator = this.conatainer.Resolve<IEventAggregator>();
            }

            // This instance is created only to ask the entity type for its filter; the same
            // pattern repeats for S and D.
            M master = new M();

            MasterFilterItems = new ObservableCollection<M>();
            MasterPageItems = new ObservableCollection<M>();
            collectionViewSourceMaster =
                new CollectionViewSource { Source = MasterFilterItems };
            viewMaster = collectionViewSourceMaster.View;
            masterFilter = master.RegisterNewFilter();
            viewMaster.Filter = new Predicate<object>(masterFilter.Filter);
            MasterCollectionView.Refresh();
            // The page is a copy taken from the filtered view, so a master filter change must
            // re-slice it too. The slave and detail views are shown whole and only need their own
            // refresh.
            masterFilter.Refresh = new Action
                (() =>
                {
                    MasterCollectionView.Refresh();
                    RefreshOnPaging();
                });

            S slave = new S();
            SlaveItems = new ObservableCollection<S>();
            collectionViewSourceSlave =
                new CollectionViewSource { Source = SlaveItems };
            viewSlave = collectionViewSourceSlave.View;
            slaveFilter = slave.RegisterNewFilter();
            viewSlave.Filter = new Predicate<object>(slaveFilter.Filter);
            SlaveCollectionView.Refresh();
            slaveFilter.Refresh = new Action
                (() =>
                {
                    SlaveCollectionView.Refresh();
                });

            D detail = new D();
            DetailItems = new ObservableCollection<D>();
            collectionViewSourceDetail =
                new CollectionViewSource { Source = DetailItems };
            viewDetail = collectionViewSourceDetail.View;
            detailFilter = detail.RegisterNewFilter();
            viewDetail.Filter = new Predicate<object>(detailFilter.Filter);
            DetailCollectionView.Refresh();
            detailFilter.Refresh = new Action
                (() =>
                {
                    DetailCollectionView.Refresh();
                });

            if (conatainer != null)
            {
                // The title is used as the registration name, so each grid gets its own selection
                // services. Only the master and slave selections feed a lower level, so the detail
                // service gets no handler.
                MasterMultiSelectionService =
                    conatainer.Resolve<IMultiSelectionService<M>>(title);

                MasterMultiSelectionService.UpdateSlave +=
                    MasterMultiSelectionService_UpdateSlave;

                SlaveMultiSelectionService =
                    conatainer.Resolve<IMultiSelectionService<S>>(title);

                SlaveMultiSelectionService.UpdateSlave +=
                    SlaveMultiSelectionService_UpdateSlave;

                DetailMultiSelectionService =
                    conatainer.Resolve<IMultiSelectionService<D>>(title);
            }

            MasterMenuCommands = new List<DelegateCommand<M>>();
            SlaveMenuCommands = new List<DelegateCommand<S>>();
            DetailMenuCommands = new List<DelegateCommand<D>>();

            // Six fixed choices; the grid starts at 13 rows per page.
            PageSizes = new ObservableCollection<int>();
            PageSizes.Add(13);
            PageSizes.Add(30);
            PageSizes.Add(50);
            PageSizes.Add(100);
            PageSizes.Add(200);
            PageSizes.Add(3000);
            // Assigning through the property runs RefreshOnPaging once now. With no data yet, that
            // sets totalItems to 0 and creates the four paging commands.
            PageSize = PageSizes.FirstOrDefault(s => s == 13);

            LoadedCommand =
                new DelegateCommand(LoadedAction);

            if (dispatcher != null)
            {
                this.dispatcher = dispatcher;
            }
        }

        #endregion

        #region Test Data

        /// <summary>
        /// Set after the first load so that later Loaded commands do nothing.
        /// </summary>
        private bool loaded = false;
        private List<M> itemsList = new List<M>
            ();

        public bool TestDataSwitch { get; set; } = false;

        /// <summary>
        /// Rebuilds SlaveItems from scratch: all slaves of the first selected master, then of the
        /// next, and so on. With nothing selected, the list stays empty.
        /// </summary>
        private void MasterMultiSelectionService_UpdateSlave()
        {
            SlaveItems.Clear();
            foreach (var masterItem in MasterMultiSelectionService.Selected)
            {
                foreach (var slaveItem in masterItem.Slave)
                {
                    SlaveItems.Add(slaveItem);
                }
            }
        }

        /// <summary>
        /// Same rebuild one level down: DetailItems becomes the concatenated Slave collections of
        /// every selected slave.
        /// </summary>
        private void SlaveMultiSelectionService_UpdateSlave()
        {
            DetailItems.Clear();
            foreach (var slaveItem in SlaveMultiSelectionService.Selected)
            {
                foreach (var detailItem in slaveItem.Slave)
                {
                    DetailItems.Add(detailItem);
                }
            }
        }

        #endregion

        #region Entity and Data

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

        private string sortColumn = "Id";
        private bool ascending = true;



        private void TestData()
        {
            MasterFilterItems.Clear();
            SlaveItems.Clear();
            DetailItems.Clear();

            M master;
            // For a reference type default(M) is null, so a new instance is built; for a value
            // type the default value is used as it is.
            master = default(M) == null ? master = new M() : master = default(M);
            // Each prototype in Family is added ten times, so a family of 3 gives 30 master rows.
            for (int i = 0; i < 10; i++)
            {
                foreach (M prototype in master.Family)
                {
                    MasterFilterItems.Add(prototype);
                }
            }

            MasterCollectionView.Refresh();
            SlaveCollectionView.Refresh();
            DetailCollectionView.Refresh();
        }

        /// <summary>
        /// A null list leaves every collection as it was. Otherwise slave and detail rows are
        /// cleared because they belonged to the old masters. The views refresh before
        /// RefreshOnPaging because that method reads the filtered master view.
        /// </summary>
        private void RealData(List<M> data)
        {
            if (data != null)
            {
                MasterFilterItems.Clear();
                SlaveItems.Clear();
                DetailItems.Clear();

                foreach (M master in data)
                {
                    MasterFilterItems.Add(master);
                }

                MasterCollectionView.Refresh();
                SlaveCollectionView.Refresh();
                DetailCollectionView.Refresh();

                RefreshOnPaging();
            }
        }

        private async Task LoadDictionaries()
        {
            var dict1 = new M();
            await dict1.AddAllAsync();
            await dict1.GetAllAsync();

            var dict2 = new S();
            await dict2.AddAllAsync();
            await dict2.GetAllAsync();

            var dict3 = new D();
            await dict3.AddAllAsync();
            await dict3.GetAllAsync();
        }

        private int totalItems = 0;
        private int start = 0;

        public ObservableCollection<M> MasterFilterItems {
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

        /// <summary>
        /// The filtered and sorted view over all loaded rows, not over the page. RefreshOnPaging
        /// enumerates it to cut pages.
        /// </summary>
        public ICollectionView MasterCollectionView
        {
            get{
                return viewMaster;
            }
        }

        public ObservableCollection<S> SlaveItems {
            get
            {
                return slaveItems;
            }

            set
            {
                SetProperty(ref slaveItems, value);
            }
        }

        public ICollectionView SlaveCollectionView
        {
            get{
                return viewSlave;
            }
        }

        public ObservableCollection<D> DetailItems
        {
            get
            {
                return detailItems;
            }

            set
            {
                SetProperty(ref detailItems, value);
            }
        }

        public ICollectionView DetailCollectionView
        {
            get
            {
                return viewDetail;
            }
        }


        /// <summary>
        /// Takes whichever level's filter is an AnimalFilter, checking master, then slave, then
        /// detail, and caches it. If no level uses one, it returns null and searches again on the
        /// next read.
        /// </summary>
        public AnimalFilter AnimalFilter
        {
            get
            {
                if (animalFilter == null)
                {
                    if (masterFilter is AnimalFilter)
                        animalFilter = (AnimalFilter)masterFilter;
                    else
                    if (slaveFilter is AnimalFilter)
                        animalFilter = (AnimalFilter)slaveFilter;
                    else
                    if (detailFilter is AnimalFilter)
                        animalFilter = (AnimalFilter)detailFilter;
                }
                return animalFilter;
            }
        }

        /// <summary>
        /// Same lookup order and caching as AnimalFilter, for SampleFilter.
        /// </summary>
        public SampleFilter SampleFilter
        {
            get
            {
                if (sampleFilter == null)
                {
                    if (masterFilter is SampleFilter)
                        sampleFilter = (SampleFilter)masterFilter;
                    else
                    if (slaveFilter is SampleFilter)
                        sampleFilter = (SampleFilter)slaveFilter;
                    else
                    if (detailFilter is SampleFilter)
                        sampleFilter = (SampleFilter)detailFilter;
                }

                return sampleFilter;
            }
        }

        /// <summary>
        /// Same lookup order and caching as AnimalFilter, for TestFilter.
        /// </summary>
        public TestFilter TestFilter
        {
            get
            {
                if (testFilter == null)
                {
                    if (masterFilter is TestFilter)
                        testFilter = (TestFilter)masterFilter;
                    else
                    if (slaveFilter is TestFilter)
                        testFilter = (TestFilter)slaveFilter;
                    else
                    if (detailFilter is TestFilter)
                        testFilter = (TestFilter)detailFilter;
                }
                return testFilter;
            }
        }

        /// <summary>
        /// Unlike the three above, this is a new standalone instance that is not any view's
        /// predicate.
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
        /// Also a standalone instance, created on first read and not attached to any view.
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

        #endregion

        #region General Dictionaries

        /// <summary>
        /// These dictionary lists are static fields on the model types, so every view model
        /// instance shares the same lists.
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

        #region Select and Menu

        public IMultiSelectionService<M> MasterMultiSelectionService { get; set; }

        public IMultiSelectionService<S> SlaveMultiSelectionService { get; set; }

        public IMultiSelectionService<D> DetailMultiSelectionService { get; set; }

        /// <summary>
        /// Single-row selection, kept apart from the multi-selection services; setting it does not
        /// refill the lower grids.
        /// </summary>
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

        /// <summary>
        /// Created empty; nothing in this class adds to them. Each command receives a row of its
        /// own level.
        /// </summary>
        public List<DelegateCommand<M>> MasterMenuCommands { get; set; }

        public List<DelegateCommand<S>> SlaveMenuCommands { get; set; }

        public List<DelegateCommand<D>> DetailMenuCommands { get; set; }

        #endregion

        #region OnDataLoaded

        public event Action OnDataLoaded;

        /// <summary>
        /// Wraps the running query so its completion arrives as property changes. Each RefreshUI
        /// call replaces it with a new wrapper.
        /// </summary>
        public NotifyTaskCompletion<List<M>> ItemsList
        {
            get;
            private set;
        }

        /// <summary>
        /// Starts the wait indicator and the master query, then returns without awaiting; the data
        /// arrives later through HandleItemsList, which also stops the indicator.
        /// </summary>
        public async Task RefreshUI()
        {
            WaitStart();

            var master = new M();
            ItemsList = new NotifyTaskCompletion<List<M>>(master.QueryForMaster());
            ItemsList.PropertyChanged += HandleItemsList;
        }

        private void HandleItemsList(object sender, PropertyChangedEventArgs e)
        {
            // Only the Result notification carries data. A failed query is shown and also stops
            // the wait indicator; other property changes of the wrapper are ignored.
            if(e.PropertyName == "Result")
            {
                RealData(ItemsList.Result);
                WaitStop();
            }
            else if(e.PropertyName == "IsFaulted")
            {
                // Shows the full exception text, stack trace included, before the wait indicator
                // is cleared.
                System.Windows.MessageBox.Show(ItemsList.Exception.ToString());
                WaitStop();
            }
        }

        /// <summary>
        /// Fills synchronously from the Family prototypes, with no query and no wait indicator.
        /// </summary>
        public async Task RefreshUIWithTestModel()
        {
            TestData();
        }

        #endregion

        #region Loading Events

        public DelegateCommand LoadedCommand { get; private set; }

        /// <summary>
        /// Only the first run loads data; any later execution of LoadedCommand returns at once.
        /// </summary>
        private async void LoadedAction()
        {
            if (!loaded)
            {
                OnWindowLoadedAction();
            }
        }

        /// <summary>
        /// RefreshUI has no await, so its task is already complete when returned. That means loaded
        /// turns true as soon as the query is started, not when its rows arrive.
        /// </summary>
        private async void OnWindowLoadedAction()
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

        #endregion Loading Events

        #region Paging

        private int pageSize;
        /// <summary>
        /// The setter re-slices at once and keeps start. For example, with start 26 and a new size
        /// of 30, the page shows rows 26 through 55 of the view.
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
            get;
            set;
        }

        /// <summary>
        /// Shown 1-based, so start 0 reads as 1. With no items it still reads 1 while End reads 0.
        /// </summary>
        public int Start
        {
            get
            {
                return start + 1;
            }
        }

        /// <summary>
        /// The last shown row, capped at the total. For example, start 39, size 13 and 45 items
        /// gives min(52, 45) = 45.
        /// </summary>
        public int End
        {
            get
            {
                return (start + pageSize < totalItems) ?
                    start + pageSize : totalItems;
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
        /// The getters create the commands lazily, so these casts always find DelegateCommand
        /// instances; WPF re-queries CanExecute only when these events are raised.
        /// </summary>
        private void RaiseCanExecuteChanged()
        {
            ((DelegateCommand)FirstCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)PreviousCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)LastCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)NextCommand).RaiseCanExecuteChanged();
        }

        private ICommand firstCommand;
        /// <summary>
        /// Jumps to offset 0 and is enabled only when the grid is not already on the first page.
        /// </summary>
        public ICommand FirstCommand
        {
            get
            {
                if (firstCommand == null)
                    firstCommand = new DelegateCommand(() =>
                {
                    start = 0;
                    RefreshOnPaging();
                }, () =>
                {
                    return start > 0;
                });
                return firstCommand;
            }
        }
        private ICommand previousCommand;
        /// <summary>
        /// Steps back one page and clamps at 0. For example, start 26 with size 30 gives 0 rather
        /// than -4.
        /// </summary>
        public ICommand PreviousCommand
        {
            get
            {
                if (previousCommand == null)
                    previousCommand = new DelegateCommand
                    (() =>
                {
                    start = Math.Max(0, start - pageSize);
                    RefreshOnPaging();
                }, () =>
                {
                    return start > 0;
                });
                return previousCommand;
            }
        }
        private ICommand nextCommand;
        /// <summary>
        /// Steps forward one page and is enabled only while rows remain past the current page. For
        /// example, start 26, size 13 and 45 items gives 39 &lt; 45, so it is enabled.
        /// </summary>
        public ICommand NextCommand
        {
            get
            {
                if (nextCommand == null)
                    nextCommand = new DelegateCommand
                        (() =>
                    {
                        start += pageSize;
                        RefreshOnPaging();
                    }, () =>
                    {
                        return start + pageSize < totalItems ?
                        true : false;
                    });
                return nextCommand;
            }
        }
        private ICommand lastCommand;
        public ICommand LastCommand
        {
            get
            {
                if (lastCommand == null)
                    lastCommand = new DelegateCommand
                        (() =>
                    {
                        // Finds the offset of the last, possibly partial, page. For 45 items of
                        // size 13: (3 - 1) * 13 = 26, and 45 % 13 = 6, which is not 0, so start
                        // becomes 39. For 39 items it stays 26. For 5 items: (0 - 1) * 13 + 13 =
                        // 0.
                        start = (totalItems / pageSize - 1) * pageSize;
                        start += totalItems % pageSize == 0 ? 0 : pageSize;
                        RefreshOnPaging();
                    }, () =>
                    {
                        return start + pageSize < totalItems ?
                        true : false;
                    });
                return lastCommand;
            }
        }

        /// <summary>
        /// Cuts the current page out of the filtered view into MasterPageItems, then announces the
        /// new counters and command states. Any change to data, filter, page size or offset goes
        /// through here.
        /// </summary>
        private void RefreshOnPaging()
        {
            List<M> all =
                MasterCollectionView.Cast<M>().ToList();

            // totalItems counts filtered rows, not all loaded rows, so paging follows the filter.
            totalItems = all.Count;
            MasterPageItems.Clear();
            // Slave and detail rows belong to the old page's masters, so they are dropped whenever
            // the page changes.
            SlaveItems.Clear();
            DetailItems.Clear();

            // The i < totalItems bound makes a short last page, an empty view or an offset past
            // the end add only existing rows rather than fail.
            for (int i = start; i < start + pageSize && i < totalItems; i++)
            {
                MasterPageItems.Add(all[i]);
            }
            SlaveCollectionView.Refresh();
            DetailCollectionView.Refresh();

            // Start, End and TotalItems have no setters, so their changes are announced here by
            // hand.
            NotifyPropertyChanged("Start");
            NotifyPropertyChanged("End");
            NotifyPropertyChanged("TotalItems");

            RaiseCanExecuteChanged();
        }

        #region INotifyPropertyChanged

        /// <summary>
        /// This event hides BindableBase's event. Because INotifyPropertyChanged is listed again on
        /// this class, bindings that go through the interface attach here, which is why the
        /// constructor relays the base event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises only this class's event. It is used for the computed paging properties that have
        /// no backing setter.
        /// </summary>
        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion INotifyPropertyChanged

        #endregion Paging
        #region Wait
        /// <summary>
        /// Publishes true on WaitEvent. This depends on eventAggregator, which exists only when the
        /// constructor received a container.
        /// </summary>
        public void WaitStart()
        {
            eventAggregator.GetEvent<WaitEvent>().Publish(true);
        }

        /// <summary>
        /// Publishes false on WaitEvent. It is called after a result or a fault, so the indicator
        /// clears on either outcome.
        /// </summary>
        public void WaitStop()
        {
            eventAggregator.GetEvent<WaitEvent>().Publish(false);
        }
        #endregion Wait
    }

}
