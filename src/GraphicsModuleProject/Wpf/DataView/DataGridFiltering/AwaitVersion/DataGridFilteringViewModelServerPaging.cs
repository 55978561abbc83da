using Unity;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CsnpModel;
using VELRATOR.ModelModuleProject.InventoryModel;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.PrismModuleProject.Main;
using VELRATOR.ServicesModuleProject.Interfaces;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using VELRATOR.GraphicsModuleProject.Wpf.Interfaces;

namespace VELRATOR.GraphicsModuleProject.Wpf.DataView.DataGridFiltering.AwaitVersion {
	/// <summary>
	/// modified version for testing the IView approach
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public partial class DataGridFilteringViewModelServerPaging<T> : BindableBase, IRefreshUI, INotifyPropertyChanged, IWaiting
		where T : ITestEntity<T>, IFilter, IDictionaries, IRefreshModel<T>, IDbQueryForMaster<T>, new() {
		#region Fields
		private IUnityContainer conatainer;
		private IEventAggregator eventAggregator;
		private List<T> itemsList = new List<T>();
		private Dispatcher dispatcher;
		private CollectionViewSource collectionViewSource;
		private ICollectionView view;
		private ObservableCollection<T> filterItems;
		private ObservableCollection<T> pageItems;
		private string title; 
		private T selectedMaster;
		private DelegateCommand loadedCmd;
		private bool blockTask = false;
		private int pageSize;
		private int start = 0;
		private int totalItems = 0;
		private ICommand firstCommand;
		private ICommand previousCommand;
		private ICommand nextCommand;
		private ICommand lastCommand;
		private bool loaded = false;
		#endregion

		#region Constructor

		public DataGridFilteringViewModelServerPaging(IUnityContainer container, Dispatcher dispatcher = null) {
			base.PropertyChanged += (s, e) => PropertyChanged?.Invoke(s, e);
			try {
				Initialize(container, dispatcher);
			} catch(Exception ex) { MessageBox.Show(ex.ToString()); }
		}
		#endregion

		#region Properties
		public bool TestDataSwitch { get; set; } = false;

		public ICollectionView CollectionView {
			get {
				return view;
			}
		}

		public ObservableCollection<T> FilterItems{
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
			get { return pageItems; }
			set
			{
				SetProperty(ref pageItems, value);
			}
		}

		public AnimalFilter AnimalFilter { get { return Animal.filter; } }
		public SampleFilter SampleFilter { get { return Sample.filter; } }
		public TestFilter TestFilter { get { return Test.filter; } }
		public SampleStatsFilter SampleStatsFilter { get { return SampleStats.filter; } }
		public ContainerFilter ContainerFilter { get { return ModelModuleProject.InventoryModel.Container.filter; } }
		
		public string Title
		{
			get { return title; }
			set { title = value; }
		}

		/// <summary>
		/// Lokalno testiranje buildera i pripadnog view modela u slucaju odsustva dao servisa 
		/// </summary>
		public void TestData() {
			T source = new T();
			for (int i = 0; i < 50; i++) {
				// Adds 50 random entities. Refresh then re-applies the view's filter and sort to
				// them.
				FilterItems.Add(source.RandomEntity);
			}

			CollectionView.Refresh();
		}

		/// <summary>
		/// Testira rezultate poziva dao servisa
		/// </summary>
		public void RealData(List<T> data) {
			Action act = () => {
				FillFilterItems(data);
				// The returned task is not awaited, so the dispatcher call can return before the
				// page query finishes.
				RefreshOnPaging();
			};
			// The null check runs after the lambda is built and before any dispatching, so null
			// data changes nothing.
			if (data is null)
				return;
			// Without a dispatcher the collection is filled on the calling thread. With one,
			// Invoke blocks until the UI thread has filled it.
			if (dispatcher is null) {
				FillFilterItems(data);
				RefreshOnPaging();
			} else {
				dispatcher.Invoke(act);
			}
		}

		/// <summary>
		/// filling observable collection 
		/// </summary>
		/// <param name="data"></param>
		void FillFilterItems(List<T> data) {
			foreach (T item in data) {
				FilterItems.Add(item);
			}
			CollectionView.Refresh();
		}


		#region Dictionaries
		/// <summary>
		/// logika vezana za izbor prve entitet varijante otvaranja forme za obradu Test entiteta
		/// </summary>
		/// <returns></returns>
		public async Task LoadDictionaries() {
			T instance = new T();
			// The two calls are awaited in this order, AddAllAsync before GetAllAsync, so the
			// lookup lists bound below are read only after both finish.
			await instance.AddAllAsync();
			await instance.GetAllAsync();
		}

		/// <summary>
		/// Gender - pol
		/// </summary>
		public List<Sex> Sexes { get { return Animal.SexDb; } }

		/// <summary>
		/// Race - rasa
		/// </summary>
		public List<Race> Races { get { return Animal.RaceDb; } }

		/// <summary>
		/// Breeder - projekat
		/// </summary>
		public List<Breeder> Breeders { get { return Animal.BreederDb; } }
		/// <summary>
		/// Sample types
		/// </summary>
		public List<SampleType> SampleTypes { get { return Sample.TypesDb; } }
		/// <summary>
		/// Sample status
		/// </summary>
		public List<SampleStatus> SampleStatus { get { return Sample.StatusDb; } }
		/// <summary>
		/// Quantities
		/// </summary>
		public List<Quantity> Quantities { get { return Sample.QuantityDb; } }
		/// <summary>
		/// Chip types
		/// </summary>
		public List<ChipType> ChipTypes { get { return Test.ChipTypesDb; } }
		#endregion

		#region Selection
		public IMultiSelectionService<T> MultiSelectionService { get; set; }

		/// <summary>
		/// Selektovani master tj. red na koji se kliknulo u datagridu
		/// </summary>
		public T SelectedMaster {
			get {
				return selectedMaster;
			}
			set {
				SetProperty(ref selectedMaster, value);
			}
		}
		#endregion

		/// <summary>
		/// event onemogucen u zavisnosti od upotrebljenog scenarija
		/// </summary>
		public event Action OnDataLoaded;

		#region Items per page
		/// <summary>
		/// used for async continuation 
		/// view can use this property as binding source to async task
		/// </summary>
		public NotifyTaskCompletion<List<T>> ItemsList { get; private set; }

		/// <summary>
		/// used for enabling paging buttons 
		/// </summary>
		public NotifyTaskCompletion<int> ItemsCount { get; private set; }
		#endregion
		#endregion

		#region RefreshUI
		public async Task RefreshUI() {
			// WaitStop is called here only when the lookup load fails. Otherwise RefreshOnPaging
			// calls it when it completes.
			this.WaitStart();
			T source = new T();
			try {
				await LoadDictionaries();
			} catch(Exception ex) {
				MessageBox.Show(ex.ToString());
				this.WaitStop();
				return;
			}
			await RefreshOnPaging();
		}

		public async Task RefreshUIWithTestModel() {
			this.WaitStart();
			await LoadDictionaries();
			TestData();
			this.WaitStop();
		}
		#endregion

		#region Navigation
		/// <summary>
		/// Command to which handler is bounded in code behind (view)
		/// </summary>
		public DelegateCommand LoadedCommand {
			get {
				return loadedCmd;
			}
			private set {
				loadedCmd = value;
			}
		}

		/// <summary>
		/// Handler implementation
		/// </summary>
		private async void LoadedAction() {
			// The loaded flag makes later Loaded events do nothing. It is set only after the
			// awaited refresh finishes, so a second Loaded during the first load runs the refresh
			// again.
			if(loaded)
				return;
			if(TestDataSwitch == true)
				await RefreshUIWithTestModel();
			else
				await RefreshUI();
			// Set only when the refresh completes without throwing out of this async void handler.
			loaded = true;
		}

		/// <summary>
		/// PageSize
		/// Donji limit je 5, gornji je 50, z tim da se po default-u stavlja 10
		/// </summary>
		public int PageSize {
			get {
				return pageSize;
			}
			set {
				SetProperty(ref pageSize, value);
				// The page is reloaded on every assignment, and the returned task is not awaited,
				// so the setter returns before the new rows arrive.
				RefreshOnPaging();
			}
		}

		private ObservableCollection<int> pageSizes;

		public ObservableCollection<int> PageSizes {
			get { return pageSizes; }
			set { pageSizes = value; }
		}

		public int Start {
			get {
				// start je zero based
				return start + 1;
			}
		}
		public int End {
			get {
				// ako je mali broj entiteta
				return start + pageSize < totalItems ? (start + pageSize) : totalItems;
			}
		}
		public int TotalItems {
			get {
				return totalItems;
			}
		}

		private void RaiseCanExecuteChanged() {
			// The as casts assume all four commands are DelegateCommand, as the getters create
			// them. Any other ICommand would make the calls below throw.
			var first = FirstCommand as DelegateCommand;
			var previous = PreviousCommand as DelegateCommand;
			var last = LastCommand as DelegateCommand;
			var next = NextCommand as DelegateCommand;

			first.RaiseCanExecuteChanged();
			previous.RaiseCanExecuteChanged();
			last.RaiseCanExecuteChanged();
			next.RaiseCanExecuteChanged();
		}

		public ICommand FirstCommand {
			get {
				if(firstCommand == null) {
					firstCommand = new DelegateCommand(() => {
						start = 0;
						RefreshOnPaging();
					}, () => {
						// First is enabled whenever start is past zero, even when it is less than
						// one page size; it stays off on the first page.
						var can = start > 0;
						return can;
					});
				}
				return firstCommand;
			}
		}
		public ICommand PreviousCommand {
			get {
				if(previousCommand == null) {
					previousCommand = new DelegateCommand(() => {
						// Guards start from going below zero when the command runs without its
						// can-execute check.
						if(start > 0) {
							start = Math.Max(0, start - pageSize);
							RefreshOnPaging();
						}
					}, () => {
						var can = start > 0;
						return can;
					});
				}
				return previousCommand;
			}
		}
		public ICommand NextCommand {
			get {
				if(nextCommand == null) {
					nextCommand = new DelegateCommand(() => {
						start += pageSize;
						RefreshOnPaging();
					}, () => {
						// Next is allowed only while another row exists past the current page.
						// Example: start 20, page size 10, 25 items gives 30 < 25, false.
						var can = (start + pageSize < totalItems) ? true : false;
						return can;
					});
				}
				return nextCommand;
			}
		}
		public ICommand LastCommand {
			get {
				if(lastCommand == null) {
					lastCommand = new DelegateCommand(() => {
						// Puts start on the first row of the final page. Example: 23 items, page
						// size 10 gives (2-1)*10 = 10, then +10 for the remainder, so 20. With 30
						// items it gives 20 and the remainder adds nothing.
						start = (totalItems / pageSize - 1) * pageSize;
						start += totalItems % pageSize == 0 ? 0 : pageSize;
						RefreshOnPaging();
					}, () => {
						var can = (start + pageSize < totalItems) ? true : false;
						return can;

					});
				}
				return lastCommand;
			}
		}
		/// <summary>
		/// Zajednicka metoda za sve navigacione komande
		/// </summary>
		/// <returns></returns>
		public async Task RefreshOnPaging() {
			try {
				this.WaitStart();
				T source = new T();
				List<T> list = await source.QueryForMaster(start, pageSize);
				// The page collection is cleared before the null check, so a null result shows an
				// empty grid.
				PageItems.Clear();
				if(list != null) {
					foreach (var item in list) {
						PageItems.Add(item);
					}

					// The total count is fetched after the page rows, and only when the page query
					// returned a list, so a null page leaves the previous total, bounds and button
					// states as they were.
					int count = await source.QueryForMasterCount();
					// Start, End and paging can-execute all read totalItems, so the notifications
					// and RaiseCanExecuteChanged below have to follow this assignment.
					totalItems = count;
					NotifyPropertyChanged("Start");
					NotifyPropertyChanged("End");
					NotifyPropertyChanged("TotalItems");
					this.RaiseCanExecuteChanged();
				}
				// WaitStop also raises OnDataLoaded. It runs in the finally block, so it is also
				// reached when an exception is thrown above.
			}catch(Exception ex) { MessageBox.Show(ex.ToString()); }
			finally { this.WaitStop(); }
		}
		#endregion

		#region Interface INotifyPropertyChanged
		public void WaitStart() {
			// With no event aggregator, no busy signal is published.
			if(eventAggregator != null) eventAggregator.GetEvent<WaitEvent>().Publish(true);
		}
		public void WaitStop() {
			if(eventAggregator != null) eventAggregator.GetEvent<WaitEvent>().Publish(false);
			// Each WaitStop raises OnDataLoaded, so subscribers run after every page load, not
			// only the first.
			if(OnDataLoaded != null) OnDataLoaded();
		}

		/// <summary>
		/// Ovaj event treba da bude implementiran redosledom koji je potreban view-u
		/// Zato se logika koja se odnosi na implementaciju ovoga interfejsa nalazi u propertijima
		/// na izmenu kojih view reaguje
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		private void NotifyPropertyChanged(string propertyName) {
			if(PropertyChanged != null) {
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion
	}
}
