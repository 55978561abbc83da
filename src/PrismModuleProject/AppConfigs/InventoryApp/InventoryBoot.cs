using Unity;
using Unity.Lifetime;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.InventoryModel;
using VELRATOR.PrismModuleProject.AppConfigs.Common;
using VELRATOR.PrismModuleProject.Interfaces;
using VELRATOR.PrismModuleProject.Main.TwoMainRegions;
using Prism.Events;
using Splash.Events;
using Splash.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.InventoryApp
{
    public class InventoryBoot : Boot, IBootModule
    {
        #region Implementation of IBootModule

        /// <summary>
        /// Order matters: the static container is set before any module is resolved (the app type
        /// and connection type already are, in RegisterAuth), and services are initialized before
        /// the main module that may use them.
        /// </summary>
        public void InitModule()
        {
            GlobalStaticVars();

            // Each splash message is published before the module it names is resolved, so the
            // splash shows which module is loading if that step hangs or throws.
            var ea = Container.Resolve<IEventAggregator>();

            //uruchom servicesmodule
            ea.GetEvent<MessageUpdateEvent>().Publish(new MessageUpdateEvent
            {
                Message = nameof(InventoryServicesModule)
            });
            var sm1 = Container.Resolve<InventoryServicesModule>();
            sm1.Initialize();

            //uruchom mainmodule
            ea.GetEvent<MessageUpdateEvent>().Publish(new MessageUpdateEvent
            {
                Message = nameof(InventoryMainModule)
            });
            var m1 = Container.Resolve<InventoryMainModule>();
            m1.Initialize();

        }

        private void GlobalStaticVars()
        {
            InventoryGlobal.Container = Container;
        }

        public string AppName => "Inventory Information System";

        public void RegisterMainWindow()
        {
            // Container-controlled lifetime makes every IShell resolve return the same window.
            Container.RegisterType<IShell, ShellWindow>(new ContainerControlledLifetimeManager());
        }

        public void RegisterAuth()
        {
            // ustal na samym początku.
            AppInfo.Instance.AppType = ApplicationType.LocalVersion;
            AppInfo.Instance.DbConnectionType = DbConnectionType.WinAuth;
        }

        /// <summary>
        /// This app has no login step; always reports success so startup continues.
        /// </summary>
        public bool RunAuth()
        {
            return true;
        }

        public void AuthSplashMsg()
        {

        }

        #endregion
    }
}
