/*
 * Drives application start through Prism's Unity bootstrapper. During Run, the logger is created,
 * the container is configured through the Boot configuration, the shell is built and then modules
 * are started. Module start first shows the splash. The local version is granted access directly;
 * other versions are granted access only if Boot.RunAuth succeeds, and otherwise a message is
 * shown and the application shuts down. Granting access subscribes the custom message box handler
 * and lets Boot load its modules.
 */
using Unity;
using Prism.Events;
using Prism.Logging;
using Prism.Modularity;
using Prism.Unity;
using System;
using System.Linq;
using Prism.Regions;
using VELRATOR.PrismModuleProject.Configs;
using System.Threading.Tasks;
using System.Windows;
using Splash.Interfaces;
using VELRATOR.PrismModuleProject.Interfaces;
using VELRATOR.ServicesModuleProject;
using VELRATOR.ServicesModuleProject.Interfaces;
using VELRATOR.ModelModuleProject.CommonModel;
using Prism.Interactivity.InteractionRequest;
using VELRATOR.GraphicsModuleProject.Wpf;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion;

namespace VELRATOR.PrismModuleProject.Main
{
    public class Bootstrapper : UnityBootstrapper
    {
        private IShell shell;
        private IEventAggregator eventAggregator;

        private IBootModule boot;

        public IBootModule Boot
        {
            get { return boot; }
            set { boot = value; }
        }


        protected override ILoggerFacade CreateLogger()
        {
			return new VELRATOR.ServicesModuleProject.Log4NetService();
		}

        
        protected override DependencyObject CreateShell()
        {

            try
            {
                shell = Container.Resolve<IShell>();
                (shell as Window).Title = Boot.AppName;
                return shell as DependencyObject;
            }
            catch (System.Exception ex)
            {
                // Startup does not continue without a shell.
                Logger.Log(ex.ToString(), Category.Exception, Priority.High);
                throw;
            }
        }

        private IEventAggregator EventAggregator
        {
            get
            {
                // Resolved on first use and cached, so the container must already be configured;
                // that holds from InitializeModules onward.
                if (eventAggregator == null)
                {
                    eventAggregator = Container.Resolve<IEventAggregator>();
                }

                return eventAggregator;
            }
        }


		protected override async void InitializeModules()
		{
            IModule module;
			module = Container.Resolve<global::Splash.Module>();
			module.Initialize();

            EventAggregator.GetEvent<global::Splash.Events.AlarmUpdateEvent>().Publish(new global::Splash.Events.AlarmUpdateEvent
			{
				Alarm = String.Format("Authentication pending...{0}", Environment.NewLine)
			});

            // The local version skips authentication; every other application type depends on
            // Boot.RunAuth to choose between granting access and shutting down.
            if (AppInfo.Instance.AppType == ApplicationType.LocalVersion)
            {
                await GrantAccess();
			}
			else
			{
				if (Boot.RunAuth())
				{
                    await GrantAccess();
				}
				else
				{
					ShutDown();
				}
			}
		}

		protected override void ConfigureContainer()
        {
            base.ConfigureContainer();

            Boot.Container = this.Container;

            Boot.RegisterMainWindow();
            Boot.RegisterAuth();
        }

        private async Task GrantAccess()
        {

            Boot.AuthSplashMsg();

            // Passing true keeps the handler strongly referenced. UIThread delivery lets the
            // handler touch the popup control.
            EventAggregator.GetEvent<ShowCustomMessageBox22>().Subscribe(HandleShowCustomMessageBox2, ThreadOption.UIThread, true);


            // Boot already holds this container from ConfigureContainer; it is assigned again just
            // before InitModule uses it.
            Boot.Container = this.Container;

            Boot.InitModule();


        }

        private void ShutDown()
        {
            EventAggregator.GetEvent<global::Splash.Events.AlarmUpdateEvent>().Publish(new global::Splash.Events.AlarmUpdateEvent
            {
                Alarm = String.Format("Account not present in ActiveDirectory.{0}Please contact administator.", Environment.NewLine)
            });

            // Waits five seconds before shutting the application down.
            System.Threading.Thread.Sleep(5000);
            Application.Current.Shutdown();
        }

        private void HandleShowCustomMessageBox2(Confirmation n)
        {
            // The Clis shell (ShellWindow) holds the popup itself; the SI and Inventory shells
            // have it in their MessageRegion.
            CustomPopup popup = shell is ShellWindow sw ? sw.CustomMessageBox : Container.Resolve<IRegionManager>().Regions[RegionNames.MessageRegion].Views.OfType<CustomPopup>().First();
            // The popup's DataContext must be a CustomPopupViewModel. The confirmation is set
            // before the command runs, so the popup shows this request.
            CustomPopupViewModel vvm = (CustomPopupViewModel)popup.DataContext;
            vvm.Confirmation = n;
            vvm.RaiseCustomPopupViewCommand2.Execute(null);
        }
    }

    public class WaitEvent : PubSubEvent<Boolean>
    {
    }



}
