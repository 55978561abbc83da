using Unity;
using Unity.Lifetime;
using Prism.Modularity;
using Prism.Regions;
using VELRATOR.PrismModuleProject.Configs;

namespace VELRATOR.PrismModuleProject.AppConfigs.SIApp
{
    /// <summary>
    /// Creates the one SIViewsService (registered for the interaction builders and toolbar model
    /// that resolve it), hands it the Header, Body and Modal regions and shows its toolbar.
    /// </summary>
    [Module(ModuleName = "SIMainModule")]
    [ModuleDependency("ServicesModule")]
    public class SIMainModule : IModule
    {
        private readonly IUnityContainer container;

        public SIMainModule(IUnityContainer container)
        {
            this.container = container;
        }

        public void Initialize()
        {
            IRegionManager regionManager = container.Resolve<IRegionManager>();

            var viewsService = new SIViewsService(container);
            container.RegisterInstance(viewsService, new ContainerControlledLifetimeManager());

            viewsService.Header = regionManager.Regions[RegionNames.HeaderRegion];
            viewsService.Body = regionManager.Regions[RegionNames.BodyRegion];
            viewsService.Modal = regionManager.Regions[RegionNames.ModalRegion];
            // The views SIViewsService opens carry a SortIndex, which orders their tabs.
            viewsService.Body.SortComparison = ViewComparer.CompareViewModels;

            viewsService.ToolbarView();
        }
    }
}
