using Unity;
using Unity.Lifetime;
using VELRATOR.Interfaces.Service;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Wizard;
using VELRATOR.PrismModuleProject.AppConfigs.Common;
using VELRATOR.PrismModuleProject.Interfaces;
using VELRATOR.PrismModuleProject.Main;
using VELRATOR.ServicesModuleProject;
using VELRATOR.ServicesModuleProject.Authentication;
using Prism.Events;
using Splash.Events;
using Splash.Interfaces;
using System;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion
{
    /// <summary>
    /// Boot class for the CLIS application.
    /// </summary>
    public class ClisBootOldVersion : Boot, IBootModule
    {
        /// <summary>
        /// Initializes the main Prism module.
        /// </summary>
        public async void InitModule()
        {
            // The grids' exports go to C:\Clis\Exports and the import reports to C:\Clis\Report.
            InitFolders(@"C:\Clis", new[] { "Exports", "Log", "Report" });
            
            //Module that registers internal services.
            var ea = Container.Resolve<IEventAggregator>();
            // Each splash message is published before its module starts, so a hang or failure
            // leaves the name of that module on screen.
            ea.GetEvent<MessageUpdateEvent>().Publish(new MessageUpdateEvent { Message = $"SharedServicesModule" });
            var services = Container.Resolve<SharedServicesModule>();
            services.Initialize();

            ea.GetEvent<MessageUpdateEvent>().Publish(new MessageUpdateEvent { Message = $"ModelServicesModule" });
            var modelServices = Container.Resolve<ModelServicesModule>();
            modelServices.Initialize();
            
            ///<summary>
            ///Loads all dictionaries.
            ///</summary>
            var dictionaries = Container.Resolve<IDictionariesService>();
            // The await yields to the caller, so InitModule returns before dictionaries finish
            // loading; the modules below run after loading completes, and because the method is
            // async void, an exception here cannot be caught by the caller.
            await dictionaries.LoadDictionaries();
            
            ///<summary>
            ///Module that registers all services related to csv read\write services.
            ///</summary>
            ea.GetEvent<MessageUpdateEvent>().Publish(new MessageUpdateEvent { Message = $"CsvServicesModule" });
            var services3 = Container.Resolve<CsvServicesModule>();
            services3.Initialize();

            ///<summary>
            ///Module that registers all services related to database commands.
            ///</summary>
            ea.GetEvent<MessageUpdateEvent>().Publish(new MessageUpdateEvent { Message = $"DatabaseServicesModule" });
            var services2 = Container.Resolve<DatabaseServicesModule>();
            services2.Initialize();

            ///<summary>
            ///Module that registers all services related to the wizard of device settings
            ///</summary>
            ea.GetEvent<MessageUpdateEvent>().Publish(new MessageUpdateEvent { Message = $"WizardModule" });
            var services4 = Container.Resolve<WizardModule>();
            services4.Initialize();

            ea.GetEvent<MessageUpdateEvent>().Publish(new MessageUpdateEvent { Message = $"ClisMainModule" });
            var mainModule = Container.Resolve<ClisMainModule>();
            mainModule.Initialize();
        }

        /// <summary>
        ///AppName String
        /// </summary>
        public string AppName
        {
            get { return "Cattle Laboratory Information System"; }
        }
        /// <summary>
        ///Registers the Main Window
        /// </summary>
        public void RegisterMainWindow()
        {
            // A container-controlled lifetime makes the shell a single shared window for the whole
            // application.
            Container.RegisterType<IShell, ShellWindow>(new ContainerControlledLifetimeManager());
        }
        
        /// <summary>
        ///Regsiters ad Instance of the Authentication Service
        /// </summary>
        public void RegisterAuth()
        {
            // These global settings are written before the sign-in and before any module is
            // resolved, so both see production mode and password database access.
            AppInfo.Instance.AppType = ApplicationType.Production;
            AppInfo.Instance.DbConnectionType = DbConnectionType.Password;

            // The concrete service is built once by the container and then registered as the
            // singleton for its interface, so every later resolve gets this same object.
            var auth = Container.Resolve<AuthenticationService2>();
            Container.RegisterInstance<IAuthenticationService2>(auth, new ContainerControlledLifetimeManager());
        }

        /// <summary>
        ///Checks if authentication succeeded
        /// </summary>
        /// <returns>Bool if Auth was successful</returns>
        public bool RunAuth()
        {
            var auth = Container.Resolve<IAuthenticationService2>();

            //Retrieving the current Active Directory account.
            ADProfile adp = auth.AuthenticationData();

            //If the Authentication is successful
            if (adp.IsWinAuth == true)
            {
                //Determine if you are in an Authorized AD Group.
                Permissions.Instance.User = auth.CheckGroup(adp.Group, Permissions.Instance.UserGroupName);

                //Determing if the user is a contributor of quality data regardless of their other authentication.
                Permissions.Instance.Contributor = auth.CheckGroup(adp.Group, Permissions.Instance.ContibutorGroupName);
                Permissions.Instance.UserName = adp.UserName;

                //If the user belongs to a defined group continue to login.
                if (Permissions.Instance.UserGroup != Permissions.Instance.UndefinedGroupName)
                    return true;
                else
                    return false;
            }
            else
            {
                // Returning false here leaves Permissions untouched, so AuthSplashMsg would still
                // show whatever user and group were set before.
                return false;
            }
        }

        /// <summary>
        /// Updates the splash screen with authentication information.
        /// </summary>
        public void AuthSplashMsg()
        {
            // Shows the user as "name:group", for example "jdoe:Users"; it should run after
            // RunAuth so both values are filled in.
            EventAggregator.GetEvent<AlarmUpdateEvent>().Publish(new AlarmUpdateEvent { Alarm = $"{Permissions.Instance.UserName}:{Permissions.Instance.UserGroup}" });
        }
    }
}
