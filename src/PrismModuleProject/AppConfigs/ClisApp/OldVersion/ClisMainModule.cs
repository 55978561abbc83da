/*
 * Prism module that fills the shell's named regions with header, body, log and status bar views,
 * and sets up how the three body view models are built. The constructor resolves the event
 * aggregator, region manager and scaffolding service once, and Initialize and the event handlers
 * share them. Initialize registers views, wires the status bar and confirmation popup events, and
 * logs progress through a logger obtained while registering the animal view. The status bar show
 * and hide handlers both work on StatusBarRegion through the same view name key, so a shown status
 * bar can later be found and removed.
 */
using Unity;
using Unity.Injection;
using VELRATOR.GraphicsModuleProject.Wpf;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Views;
using VELRATOR.PrismModuleProject.Configs;
using VELRATOR.ServicesModuleProject.Interfaces;
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using Prism.Logging;
using Prism.Modularity;
using Prism.Regions;
using System;
using System.Linq;
using System.Windows;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion
{
    /// <summary>
    /// The dependency attribute makes Prism initialize SharedServicesModule before this module.
    /// </summary>
    [Module(ModuleName = "ClisMainModule")]
    [ModuleDependency("SharedServicesModule")]
    public class ClisMainModule : IModule
    {
        private readonly IUnityContainer container;
        private readonly IEventAggregator eventAggregator;
        private readonly IRegionManager regionManager;
        private readonly ISharedScaffoldingService sharedScaffoldingService;

        /// <summary>
        /// These resolutions run outside Initialize's try block, so a missing registration fails
        /// module construction instead of showing a message box.
        /// </summary>
        public ClisMainModule(IUnityContainer container)
        {
            this.container = container;
            this.eventAggregator = container.Resolve<IEventAggregator>();
            this.regionManager = container.Resolve<IRegionManager>();
            this.sharedScaffoldingService = container.Resolve<ISharedScaffoldingService>();
        }

        public void Initialize()
        {
            try
            {
                // Indexing Regions throws if a region has not been created yet, and the catch
                // below reports that.
                var headerRegion = regionManager.Regions[RegionNames.HeaderRegion];
                var bodyRegion = regionManager.Regions[RegionNames.BodyRegion];
                var modalRegion = regionManager.Regions[RegionNames.ModalRegion];

                //Header Module
                var headerController = container.Resolve<AppHeaderModuleController>();
                // RegisterViewWithRegion only records the view type, and Prism creates and adds
                // the view when the region is populated.
                regionManager.RegisterViewWithRegion(RegionNames.HeaderRegion, typeof(AppHeaderView));

                //StatusBar events, subscribed before the body views publish them
                eventAggregator.GetEvent<ShowStatusBar>().Subscribe(OnShowStatusBar, true);
                // Passing true keeps a strong reference to this module's handlers, and without a
                // thread option they run on the publisher's thread.
                eventAggregator.GetEvent<HideStatusBar>().Subscribe(OnHideStatusBar, true);

                //Body Modules
                var logger = RegisterAnimalView(regionManager);
                // The sample view model is wired with the same parameter list as the animal one,
                // differing only in the selection services and the named refresh and dialog
                // registrations.
                RegisterSampleView(regionManager, logger);
                RegisterTestView(regionManager, logger);

                //ConfirmationPopup
                //Handle Event
                eventAggregator.GetEvent<ShowConfirmationPopup>().Subscribe(HandleShowConfirmationPopup, ThreadOption.UIThread, true);

                //Logger
                regionManager.RegisterViewWithRegion(RegionNames.BodyRegion, typeof(LogTabView));
                // These three registrations do not need LogTabRegion to exist yet, since Prism
                // adds the views once that region appears inside the log tab view.
                regionManager.RegisterViewWithRegion(RegionNames.LogTabRegion, typeof(LogDebugView)); //Debug Logs tab
                regionManager.RegisterViewWithRegion(RegionNames.LogTabRegion, typeof(LogInfoView)); //Info Logs tab
                regionManager.RegisterViewWithRegion(RegionNames.LogTabRegion, typeof(LogErrorView)); //Error Logs tab

                //StatusBar
                regionManager.RegisterViewWithRegion(RegionNames.StatusBarRegion, typeof(StatusBarView));
                // Reached only if every step above succeeded, because any exception jumps to the
                // catch.
                logger.Log("StatusBar view Initialized", Category.Debug, Priority.None);
            }
            catch (Exception e)
            {
                // The exception is shown and swallowed, so any registration after the failing step
                // is skipped while the module still counts as initialized.
                MessageBox.Show(e.ToString());
            }
        }
        /// <summary>
        /// The InjectionConstructor makes Unity pick the constructor whose 21 parameter types match
        /// this list in order, and the named ResolvedParameters pick named registrations such as
        /// "RefreshTest". With no lifetime manager given, each resolve of TestViewModel builds a
        /// new instance.
        /// </summary>
        private void RegisterTestView(IRegionManager regionManager, ILoggerFacade logger)
        {
            //Register Dependencies 
            container.RegisterType<TestViewModel>(
              new InjectionConstructor(
                  new ResolvedParameter<IUnityContainer>(),
                  new ResolvedParameter<IEventAggregator>(),
                  new ResolvedParameter<ILoggerFacade>(),
                  new ResolvedParameter<IDictionariesService>(),
                  new ResolvedParameter<ITestGenericSelectionService>(),
                  new ResolvedParameter<ITestMultiSelectionService>(),
                  new ResolvedParameter<IAnimalModelService>(),
                  new ResolvedParameter<ISampleModelService>(),
                  new ResolvedParameter<ITestModelService>(),
                  new ResolvedParameter<IAnimalFilterService>(),
                  new ResolvedParameter<ISampleFilterService>(),
                  new ResolvedParameter<ITestFilterService>(),
                  new ResolvedParameter<IErrorHandlerService>(),
                  new ResolvedParameter<ISharedScaffoldingService>(),
                  new ResolvedParameter<ISharedReportingService>(),
                  new ResolvedParameter<IPathService>(),
                  new ResolvedParameter<IHeaderService>("HeadersService"),
                  new ResolvedParameter<IRefreshService>("RefreshTest"),
                  new ResolvedParameter<INewDialogsService>("TestViewNewDialogs"),
                  new ResolvedParameter<IEditDialogsService>("TestViewEditDialogs"),
                  new ResolvedParameter<ILabDeleteDialogsService>("TestViewLabDeleteDialogsService")

                  ));
            // TestItemsView is registered after the sample view, so it is added to BodyRegion
            // after it.
            regionManager.RegisterViewWithRegion(RegionNames.BodyRegion, typeof(TestItemsView));
            logger.Log("Tests View Initialized", Category.Debug, Priority.None);
        }
        /// <summary>
        /// Only the sample selection services and the Sample-prefixed named registrations differ
        /// from the test and animal wiring.
        /// </summary>
        private void RegisterSampleView(IRegionManager regionManager, ILoggerFacade logger)
        {
            //Register Dependencies 
            container.RegisterType<SampleViewModel>(
              new InjectionConstructor(
                  new ResolvedParameter<IUnityContainer>(),
                  new ResolvedParameter<IEventAggregator>(),
                  new ResolvedParameter<ILoggerFacade>(),
                  new ResolvedParameter<IDictionariesService>(),
                  new ResolvedParameter<ISampleGenericSelectionService>(),
                  new ResolvedParameter<ISampleMultiSelectionService>(),
                  new ResolvedParameter<IAnimalModelService>(),
                  new ResolvedParameter<ISampleModelService>(),
                  new ResolvedParameter<ITestModelService>(),
                  new ResolvedParameter<IAnimalFilterService>(),
                  new ResolvedParameter<ISampleFilterService>(),
                  new ResolvedParameter<ITestFilterService>(),
                  new ResolvedParameter<IErrorHandlerService>(),
                  new ResolvedParameter<ISharedScaffoldingService>(),
                  new ResolvedParameter<ISharedReportingService>(),
                  new ResolvedParameter<IPathService>(),
                  new ResolvedParameter<IHeaderService>("HeadersService"),
                  new ResolvedParameter<IRefreshService>("RefreshSample"),
                  new ResolvedParameter<INewDialogsService>("SampleViewNewDialogs"),
                  new ResolvedParameter<IEditDialogsService>("SampleViewEditDialogs"),
                  new ResolvedParameter<ILabDeleteDialogsService>("SampleViewLabDeleteDialogsService")
                  ));
            regionManager.RegisterViewWithRegion(RegionNames.BodyRegion, typeof(SamplesItemView));
            logger.Log("Samples View Initialized", Category.Debug, Priority.None);
        }
        /// <summary>
        /// Works like the other two register methods, and also returns a logger resolved from the
        /// container for the caller to reuse.
        /// </summary>
        private ILoggerFacade RegisterAnimalView(IRegionManager regionManager)
        {
            //Register Dependencies 
            container.RegisterType<AnimalViewModel>(
              new InjectionConstructor(
                  new ResolvedParameter<IUnityContainer>(),
                  new ResolvedParameter<IEventAggregator>(),
                  new ResolvedParameter<ILoggerFacade>(),
                  new ResolvedParameter<IDictionariesService>(),
                  new ResolvedParameter<IAnimalGenericSelectionService>(),
                  new ResolvedParameter<IAnimalMultiSelectionService>(),
                  new ResolvedParameter<IAnimalModelService>(),
                  new ResolvedParameter<ISampleModelService>(),
                  new ResolvedParameter<ITestModelService>(),
                  new ResolvedParameter<IAnimalFilterService>(),
                  new ResolvedParameter<ISampleFilterService>(),
                  new ResolvedParameter<ITestFilterService>(),
                  new ResolvedParameter<IErrorHandlerService>(),
                  new ResolvedParameter<ISharedScaffoldingService>(),
                  new ResolvedParameter<ISharedReportingService>(),
                  new ResolvedParameter<IPathService>(),
                  new ResolvedParameter<IHeaderService>("HeadersService"),
                  new ResolvedParameter<IRefreshService>("RefreshAnimal"),
                  new ResolvedParameter<INewDialogsService>("AnimalViewNewDialogs"),
                  new ResolvedParameter<IEditDialogsService>("AnimalViewEditDialogs"),
                  new ResolvedParameter<ILabDeleteDialogsService>("AnimalViewLabDeleteDialogsService")
                  ));
            //Register View to Region 
            regionManager.RegisterViewWithRegion(RegionNames.BodyRegion, typeof(AnimalItemsView));
            // Resolved after the view model registration, and this is the logger instance that
            // Initialize uses for its later messages.
            var logger = container.Resolve<ILoggerFacade>();
            logger.Log("Animals View Initialized", Category.Debug, Priority.None);
            return logger;
        }
        /// <summary>
        /// Requires the header view to already be the first view in HeaderRegion. The payload is
        /// read dynamically, so it must expose PopupCallback, FinishCallback and Confirmation, or a
        /// runtime binder exception is thrown.
        /// </summary>
        private void HandleShowConfirmationPopup(object c)
        {
            //Get header object
            var header = (AppHeaderView)regionManager.Regions[RegionNames.HeaderRegion].Views.FirstOrDefault();
            //Retrieve data object out of our header.confirmationPopup object
            var confirmationPopupVM = (ConfirmationPopupViewModel)header.confirmationPopup.DataContext;
            dynamic popupArgs = c;
            // Only one callback is kept: if FinishCallback is non-null it overwrites
            // PopupCallback. For example, a payload with both set leaves the view model holding
            // FinishCallback.
            confirmationPopupVM.PopupCallback = popupArgs.PopupCallback;
            if (popupArgs.FinishCallback != null)
            {
                confirmationPopupVM.PopupCallback = popupArgs.FinishCallback;
            }
            //Configure the message
            confirmationPopupVM.Confirmation = popupArgs.Confirmation;
            //set to resolved container so that we can run the command inside the viewmodel. 
            confirmationPopupVM.Container = container;
            // The command runs last, after the callback, message and container are set on the view
            // model, so it sees the new values.
            confirmationPopupVM.RaiseConfirmationPopupViewCommand.Execute(null);
        }
        /// <summary>
        /// viewCase picks the status bar view model: 1 gives AVStatusBarViewModel, 2 gives
        /// SVStatusBarViewModel and 3 gives TVStatusBarViewModel. Any other value leaves the view's
        /// DataContext null.
        /// </summary>
        private void OnShowStatusBar(int viewCase)
        {
            sharedScaffoldingService.TryCatch_Timer(() =>
            {
                //SwitchViewModels
                IStatusBarViewModel viewModel = null;
                if (viewCase == 1)
                {
                    viewModel = container.Resolve<AVStatusBarViewModel>();
                }
                if (viewCase == 2)
                {
                    viewModel = container.Resolve<SVStatusBarViewModel>();
                }
                if (viewCase == 3)
                {
                    viewModel = container.Resolve<TVStatusBarViewModel>();
                }
                //Create and set ViewModel
                var view = container.Resolve<StatusBarView>();
                view.DataContext = viewModel;
                //Add View to Region, remove old one if any
                var region = regionManager.Regions[RegionNames.StatusBarRegion];
                // Any existing views are cleared first because Prism's Region.Add throws if a view
                // with the same name is already in the region.
                if ((region.Views.Count() > 0))
                {
                    OnHideStatusBar(null);
                }
                // Adding under the type name is what lets OnHideStatusBar find this view again
                // with GetView.
                region.Add(view, typeof(StatusBarView).Name);
                // Activating makes the new view the active one in the region.
                region.Activate(view);
            }, "ShowStatusBar");
        }
        private void OnHideStatusBar(object obj)
        {
            sharedScaffoldingService.TryCatch_Timer(() =>
            {
                var region = regionManager.Regions[RegionNames.StatusBarRegion];
                var v = region.GetView(typeof(StatusBarView).Name);
                // Loops until GetView returns null, so every view stored under the StatusBarView
                // name is removed, not only the first. The obj parameter is ignored, which is why
                // OnShowStatusBar can pass null.
                while (v != null)
                {
                    region.Remove(v);
                    v = region.GetView(typeof(StatusBarView).Name);
                }
            }, "ShowStatusBar");
        }
    }
}
