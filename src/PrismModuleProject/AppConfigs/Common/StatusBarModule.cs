/*
 * Adds the status bar view to the status bar region when Prism initializes this module;
 * RegisterViewWithRegion adds the view once the region is created, so the region need not exist
 * yet.
 */
using Unity;
using Prism.Modularity;
using Prism.Regions;
using VELRATOR.PrismModuleProject.Configs;
using VELRATOR.GraphicsModuleProject.Wpf.SatusBar;

namespace VELRATOR.PrismModuleProject.AppConfigs.Common
{
    public class StatusBarModule : IModule
    {
        private IUnityContainer container;
        public StatusBarModule(IUnityContainer container)
        {
            this.container = container;
        }

        public void Initialize()
        {
            IRegionManager manager = container.Resolve<IRegionManager>();
            manager.RegisterViewWithRegion(RegionNames.StatusBarRegion, typeof(StatusBarView));
        }
    }

}
