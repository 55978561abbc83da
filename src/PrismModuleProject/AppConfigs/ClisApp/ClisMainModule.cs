/*
 * Builds the main screen of a Prism application once the module is initialized. It looks up the
 * header, body and modal regions and fills them in a fixed order: a toolbar, three linked
 * master/slave/detail grids for Animal, Sample and Test, a statistics grid, log tabs, a record-log
 * search grid and a config view. Each grid's view model is registered in the Unity container under
 * its own name as a single IRefreshUI instance. Each one is also appended to the RefreshObj lists
 * of the static Commands2 entries on Animal, Sample and Test. Loads reported by those view models
 * are counted in one shared field.
 */
using Unity;
using Unity.Lifetime;
using VELRATOR.GraphicsModuleProject.Wpf.DataView.DataGridFiltering;
using VELRATOR.GraphicsModuleProject.Wpf.DataView.DataGridMasterSlaveDetail;
using VELRATOR.GraphicsModuleProject.Wpf;
using VELRATOR.GraphicsModuleProject.Wpf.ToolBar;
using VELRATOR.IOModuleProject;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.ClisModel.ViewResources;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CsnpModel;
using VELRATOR.PrismModuleProject.Configs;
using System;
using System.Threading.Tasks;
using Prism.Events;
using Prism.Modularity;
using Prism.Regions;
using Prism.Unity;
using System.Windows;
using VELRATOR.ViewModuleProject;
using VELRATOR.GraphicsModuleProject.Wpf.MailView;
using VELRATOR.GraphicsModuleProject.Wpf.DataView.SearchDataGrid;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using VELRATOR.GraphicsModuleProject.Wpf.Tools;
using VELRATOR.GraphicsModuleProject;
using System.Windows.Interactivity;
using VELRATOR.ModelModuleProject.CommonModel.Config;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp
{
    /// <summary>
    /// The ModuleDependency makes Prism initialize ServicesModule before this module.
    /// </summary>
    [Module(ModuleName = "ClisMainModule")]
    [ModuleDependency("ServicesModule")]
    public class ClisMainModule : IModule
    {

        /// <summary>
        /// The container is shared by every setup method: it resolves services, is handed to each
        /// view's Init and holds the named refresh registrations.
        /// </summary>
        private readonly IUnityContainer container;
        private readonly IEventAggregator eventAggregator;
		/// <summary>
		/// Chooses between TestDataConfig, whose grids get a true flag and no refresh wiring, and
		/// RealDataConfig.
		/// </summary>
		private bool testData=false;
        /// <summary>
        /// Counts OnDataLoaded calls across all subscribed view models; OnDataLoaded sets it back
        /// to zero when it reaches five.
        /// </summary>
        private int viewsLoaded = 0;

        public ClisMainModule(IUnityContainer container)
        {
            this.container = container;
            eventAggregator = container.Resolve<IEventAggregator>();

        }

        /// <summary>
        /// Because this is async void, Prism's call returns at the first unfinished await and the
        /// rest of the setup continues later, so failures cannot reach the caller and are only
        /// shown by the catch block.
        /// </summary>
        public async void Initialize()
        {
			try
			{
				IRegionManager regionManager = container.Resolve<IRegionManager>();

				IRegion headerRegion = regionManager.Regions[RegionNames.HeaderRegion];
				IRegion bodyRegion = regionManager.Regions[RegionNames.BodyRegion];
				IRegion modalRegion = regionManager.Regions[RegionNames.ModalRegion];

				// Set before any view is added, so every body view goes through ViewComparer when
				// the region orders its views.
				bodyRegion.SortComparison = ViewComparer.CompareViewModels;

				IDbService iDbService = new DbService();

				if (testData)
				{
					await TestDataConfig(bodyRegion);
				}
				else
				{
					await RealDataConfig(regionManager, headerRegion, bodyRegion, modalRegion);
				}

			}
			catch (Exception ex)
			{
				// Any exception from the region lookups or from a view's Init ends setup at that
				// point and is shown as full text.
				MessageBox.Show(ex.ToString());
			}
			
        }

		/// <summary>
		/// Body views are awaited one at a time, so each Init finishes before the next view is
		/// built. This order also fixes the order of the entries in each RefreshObj list.
		/// </summary>
		private async Task RealDataConfig(IRegionManager regionManager, IRegion headerRegion, IRegion bodyRegion, IRegion modalRegion)
		{
			SetToolbarView(headerRegion, modalRegion);
			
			await SetAnimalView(bodyRegion);
			await SetSampleView(bodyRegion);
			await SetTestView(bodyRegion);
			await SetStatsView(bodyRegion);

			// These are registered by type, so Prism creates the log views itself when the named
			// regions are filled, unlike the instances added directly elsewhere.
			SetLogView(regionManager);
			await SetRecordLogView(bodyRegion);
			SetConfigView(bodyRegion);

			SetTestedViews(bodyRegion, regionManager);
		}

		private void SetToolbarView(IRegion headerRegion, IRegion modalRegion)
		{
			// The toolbar model gets the modal region so the toolbar can place content there.
			ToolbarModel modelo = new ToolbarModel(container, modalRegion);
			ToolbarView clisToolbar = new ToolbarView();

			clisToolbar.Init(modelo);
			
			headerRegion.Add(clisToolbar);
		}

		private static void SetConfigView(IRegion bodyRegion)
		{
			ConfigView vista = new ConfigView();
			ConfigViewModel modelo = new ConfigViewModel();
			
			vista.DataContext = modelo;
			// The view is added under the name "ConfigView". It has no refresh registration and no
			// load subscription.
			bodyRegion.Add(vista, "ConfigView");
		}

		private async Task SetRecordLogView(IRegion bodyRegion)
		{
			
			VELRATOR.GraphicsModuleProject.Wpf.DataView.SearchDataGrid.SearchDataGridView recordLogsView = new SearchDataGridView();
			
			recordLogsView.GraphicStyle = GraphicStyle.FirstIteration;
			await recordLogsView.Init<RecordLog>(container, new ClisCtx(), "RecordLogs");

			bodyRegion.Add(recordLogsView, "RecordLogsView");

			// The cast throws InvalidCastException if Init set a different DataContext type.
			SearchDataGridViewModelServerPaging<RecordLog> recordLogRefr = (SearchDataGridViewModelServerPaging<RecordLog>)recordLogsView.DataContext;
			recordLogRefr.OnDataLoaded += OnDataLoaded;
			IRefreshUI refrObj = recordLogRefr;
			// With ContainerControlledLifetimeManager, resolving IRefreshUI by the name
			// "RecordLogViewRefr" returns this same view model.
			container.RegisterInstance("RecordLogViewRefr", refrObj, new ContainerControlledLifetimeManager());
		}

		private static void SetLogView(IRegionManager regionManager)
		{
		
			regionManager.RegisterViewWithRegion(RegionNames.BodyRegion, typeof(LogTabView));
			regionManager.RegisterViewWithRegion(RegionNames.LogTabRegion, typeof(LogDebugView));
			regionManager.RegisterViewWithRegion(RegionNames.LogTabRegion, typeof(LogInfoView));
			regionManager.RegisterViewWithRegion(RegionNames.LogTabRegion, typeof(LogErrorView));
		}

		private async Task SetStatsView(IRegion bodyRegion)
		{
			// The statistics grid exists only outside the local version. There, five view models
			// subscribe to OnDataLoaded; in the local version only four do.
			if (AppInfo.Instance.AppType != ApplicationType.LocalVersion)
			{
				DataGridFilteringView linkedMasterView = new DataGridFilteringView();

				linkedMasterView.GraphicStyle = GraphicStyle.FirstIteration;
				await linkedMasterView.Init<SampleStats>(container, "DbStatistics");

				bodyRegion.Add(linkedMasterView, "DbStatistics");

				DataGridFilteringViewModelServerPaging<SampleStats> dbstatRefr = (DataGridFilteringViewModelServerPaging<SampleStats>)linkedMasterView.DataContext;
				dbstatRefr.OnDataLoaded += OnDataLoaded;
				IRefreshUI refrObj = dbstatRefr;
				container.RegisterInstance("StatsViewRefr", refrObj, new ContainerControlledLifetimeManager());
				// Only Animal.Commands2[3] gets the statistics refresh object. Because this runs
				// after the three grid setups, that list gains the Animal, Sample, Test and
				// statistics objects, in that order.
				Animal.Commands2[3].RefreshObj.Add(refrObj);
			}
		}

		private async Task SetTestView(IRegion bodyRegion)
		{
			DataGridMasterSlaveDetailView subOrdrView = new DataGridMasterSlaveDetailView();
			subOrdrView.GraphicStyle = ConfigModel.Instance.GraphicStyle;
			// SortIndex is 0 for Animal, 1 for Sample and 2 for Test.
			subOrdrView.SortIndex = 2;
			//test
			await subOrdrView.Init<Test, Sample, Animal>(container, "Test");
			bodyRegion.Add(subOrdrView, "Test");

			DataGridMasterSlaveDetailViewModelServerPaging<Test, Sample, Animal> testMasterRefr = (DataGridMasterSlaveDetailViewModelServerPaging<Test, Sample, Animal>)subOrdrView.DataContext;
			testMasterRefr.OnDataLoaded += OnDataLoaded;
			IRefreshUI refrObj = testMasterRefr;
			container.RegisterInstance("TestMasterViewRefr", refrObj, new ContainerControlledLifetimeManager());

			// The same pattern is used for all three grids: Animal entries 0 to 3, and Sample and
			// Test entries 0 to 2, each gain this grid's refresh object. The Commands2 lists must
			// already hold at least that many entries.
			Animal.Commands2[0].RefreshObj.Add(refrObj);
			Animal.Commands2[1].RefreshObj.Add(refrObj);
			Animal.Commands2[2].RefreshObj.Add(refrObj);
			Animal.Commands2[3].RefreshObj.Add(refrObj);
			Sample.Commands2[0].RefreshObj.Add(refrObj);
			Sample.Commands2[1].RefreshObj.Add(refrObj);
			Sample.Commands2[2].RefreshObj.Add(refrObj);
			Test.Commands2[0].RefreshObj.Add(refrObj);
			Test.Commands2[1].RefreshObj.Add(refrObj);
			Test.Commands2[2].RefreshObj.Add(refrObj);

		}

		private async Task SetSampleView(IRegion bodyRegion)
		{
			DataGridMasterSlaveDetailView subOrdrView = new DataGridMasterSlaveDetailView();
			subOrdrView.GraphicStyle = ConfigModel.Instance.GraphicStyle;
			subOrdrView.SortIndex = 1;

			//sample
			await subOrdrView.Init<Sample, Test, Animal>(container, "Sample");

			bodyRegion.Add(subOrdrView, "Sample");

			DataGridMasterSlaveDetailViewModelServerPaging<Sample, Test, Animal> sampleMasterRefr = (DataGridMasterSlaveDetailViewModelServerPaging<Sample, Test, Animal>)subOrdrView.DataContext;
			sampleMasterRefr.OnDataLoaded += OnDataLoaded;
			IRefreshUI refrObj = sampleMasterRefr;
			container.RegisterInstance("SampleMasterViewRefr", refrObj, new ContainerControlledLifetimeManager());

			Animal.Commands2[0].RefreshObj.Add(refrObj);
			Animal.Commands2[1].RefreshObj.Add(refrObj);
			Animal.Commands2[2].RefreshObj.Add(refrObj);
			Animal.Commands2[3].RefreshObj.Add(refrObj);
			Sample.Commands2[0].RefreshObj.Add(refrObj);
			Sample.Commands2[1].RefreshObj.Add(refrObj);
			Sample.Commands2[2].RefreshObj.Add(refrObj);
			Test.Commands2[0].RefreshObj.Add(refrObj);
			Test.Commands2[1].RefreshObj.Add(refrObj);
			Test.Commands2[2].RefreshObj.Add(refrObj);

		}

		private async Task SetAnimalView(IRegion bodyRegion)
		{
			DataGridMasterSlaveDetailView subOrdrView = new DataGridMasterSlaveDetailView();
			subOrdrView.GraphicStyle = ConfigModel.Instance.GraphicStyle;
			subOrdrView.SortIndex = 0;

			//Animal
			await subOrdrView.Init<Animal, Sample, Test>(container, "Cattle");

			bodyRegion.Add(subOrdrView, "Cattle");
			// Fetching by the same name and activating makes Cattle the active body view, since it
			// is the first grid added.
			object element = bodyRegion.GetView("Cattle");
			bodyRegion.Activate(element);

			DataGridMasterSlaveDetailViewModelServerPaging<Animal, Sample, Test> animalMasterRefr = (DataGridMasterSlaveDetailViewModelServerPaging<Animal, Sample, Test>)subOrdrView.DataContext;
			animalMasterRefr.OnDataLoaded += OnDataLoaded;
			IRefreshUI refrObj = animalMasterRefr;
			container.RegisterInstance("AnimalMasterViewRefr", refrObj, new ContainerControlledLifetimeManager());

			Animal.Commands2[0].RefreshObj.Add(refrObj);
			Animal.Commands2[1].RefreshObj.Add(refrObj);
			Animal.Commands2[2].RefreshObj.Add(refrObj);
			Animal.Commands2[3].RefreshObj.Add(refrObj);
			Sample.Commands2[0].RefreshObj.Add(refrObj);
			Sample.Commands2[1].RefreshObj.Add(refrObj);
			Sample.Commands2[2].RefreshObj.Add(refrObj);
			Test.Commands2[0].RefreshObj.Add(refrObj);
			Test.Commands2[1].RefreshObj.Add(refrObj);
			Test.Commands2[2].RefreshObj.Add(refrObj);
		}

		

		/// <summary>
		/// Adds a report view only in the local version and activates it, which would take the
		/// active spot from Cattle.
		/// </summary>
		private void SetReportView(IRegion bodyRegion)
		{
			if (AppInfo.Instance.AppType == ApplicationType.LocalVersion)
			{
				VELRATOR.GraphicsModuleProject.Wpf.ReportViewer.Clis.ReportView reportView = new GraphicsModuleProject.Wpf.ReportViewer.Clis.ReportView(1);

				bodyRegion.Add(reportView, "Report");
				object element = bodyRegion.GetView("Report");
				bodyRegion.Activate(element);

			}

		}

		private void SetTestedViews(IRegion bodyRegion, IRegionManager rmgr)
		{
			if (AppInfo.Instance.AppType == ApplicationType.LocalVersion)
			{
				// A factory is registered, so the container builds MailView when Prism fills the
				// body region.
				rmgr.RegisterViewWithRegion(RegionNames.BodyRegion, () => container.Resolve<MailView>());
			}
		}


		/// <summary>
		/// Mirrors the three grids with the same names and SortIndex values. It leaves GraphicStyle
		/// unset, subscribes no handler, and registers nothing in the container or in Commands2.
		/// </summary>
		private async Task TestDataConfig(IRegion bodyRegion)
		{

			DataGridMasterSlaveDetailView subOrdrView = new DataGridMasterSlaveDetailView();
			subOrdrView.SortIndex = 0;
			await subOrdrView.Init<Animal, Sample, Test>(container, "Cattle", true);
			bodyRegion.Add(subOrdrView, "Cattle");
			object element = bodyRegion.GetView("Cattle");
			bodyRegion.Activate(element);

			subOrdrView = new DataGridMasterSlaveDetailView();
			subOrdrView.SortIndex = 1;
			await subOrdrView.Init<Sample, Test, Animal>(container, "Sample", true);
			bodyRegion.Add(subOrdrView, "Sample");

			subOrdrView = new DataGridMasterSlaveDetailView();
			subOrdrView.SortIndex = 2;
			await subOrdrView.Init<Test, Sample, Animal>(container, "Test", true);
			bodyRegion.Add(subOrdrView, "Test");

		}

		/// <summary>
		/// Example: the fifth call moves the counter from 4 to 5, and it is reset to 0, so the next
		/// round counts from 1 again.
		/// </summary>
		private void OnDataLoaded()
		{
			viewsLoaded += 1;
			if (viewsLoaded == 5)
			{
				viewsLoaded = 0;
			}

		}
	}
}
