/*
 * Boots the cattle laboratory application. RegisterAuth fixes the application and connection types
 * and registers one shared authentication service. RunAuth uses that service to grant access only
 * to a Windows-authenticated user whose group resolves to a defined one, and AuthSplashMsg
 * publishes who signed in. InitModule prepares folders and then ConfigureModules starts the
 * Animal, Sample and Test dictionary tasks, initializes the services, main and status bar modules
 * in that order, and finally shows the configured database server and name on the status bar.
 */
using Unity;
using Unity.Lifetime;
using VELRATOR.GraphicsModuleProject.Wpf.SatusBar;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.Common;
using VELRATOR.PrismModuleProject.Interfaces;
using VELRATOR.PrismModuleProject.Main;
using VELRATOR.ServicesModuleProject;
using VELRATOR.ServicesModuleProject.Authentication;
using Prism.Events;
using Prism.Logging;
using Splash.Events;
using Splash.Interfaces;
using System.ComponentModel;
using System.Configuration;
using ADProfile = VELRATOR.ServicesModuleProject.Authentication.ADProfile;
using IAuthenticationService2 = VELRATOR.Interfaces.Service.IAuthenticationService2;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp
{
    public class ClisBoot : Boot, IBootModule
    {
        #region Implementation of IBootModule

        /// <summary>
        /// Each of these six properties is assigned once, in ConfigureModules, and wraps the task
        /// returned by an AddAllAsync or GetAllAsync call; nothing awaits them there, so
        /// configuration continues without waiting for their results.
        /// </summary>
        public NotifyTaskCompletion<string> AnimalDictionariesAdd { get; private set; }
        public NotifyTaskCompletion<string> AnimalDictionariesGet { get; private set; }
        public NotifyTaskCompletion<string> SampleDictionariesAdd { get; private set; }
        public NotifyTaskCompletion<string> SampleDictionariesGet { get; private set; }
        public NotifyTaskCompletion<string> TestDictionariesAdd { get; private set; }
        public NotifyTaskCompletion<string> TestDictionariesGet { get; private set; }

        /// <summary>
        /// The app type and connection type are set already (RegisterAuth), before folders and
        /// modules, which may read them.
        /// </summary>
        public void InitModule()
        {
            InitFolders(@"C:\Clis", new[] { "Exports", "Log", "Report" });

            ConfigureModules();
        }

        private void ConfigureModules()
        {
            // Animal's static container and logger are assigned before the Animal instance is
            // created and its methods are called, so that code finds them set.
            Animal.Container = Container;
            Animal.Logger = Container.Resolve<ILoggerFacade>();
            var animal = new Animal();
            AnimalDictionariesAdd = new NotifyTaskCompletion<string>(animal.AddAllAsync());
            AnimalDictionariesAdd.PropertyChanged += AnimalDictAddDone;
            AnimalDictionariesGet = new NotifyTaskCompletion<string>(animal.GetAllAsync());
            AnimalDictionariesGet.PropertyChanged += AnimalDictGetDone;

            var sample = new Sample();
            SampleDictionariesAdd = new NotifyTaskCompletion<string>(sample.AddAllAsync());
            SampleDictionariesAdd.PropertyChanged += SampleDictAddDone;
            SampleDictionariesGet = new NotifyTaskCompletion<string>(sample.GetAllAsync());
            SampleDictionariesGet.PropertyChanged += SampleDictGetDone;

            var test = new Test();
            TestDictionariesAdd = new NotifyTaskCompletion<string>(test.AddAllAsync());
            TestDictionariesAdd.PropertyChanged += TestDictAddDone;
            TestDictionariesGet = new NotifyTaskCompletion<string>(test.GetAllAsync());
            TestDictionariesGet.PropertyChanged += TestDictGetDone;

            // Before each module is resolved and initialized, its name is published as a
            // MessageUpdateEvent, so a listener can show which step is running.
            var ea = Container.Resolve<IEventAggregator>();

            ea.GetEvent<MessageUpdateEvent>().Publish(new MessageUpdateEvent
            {
                Message = nameof(ServicesModule)
            });
            // ServicesModule is initialized before ClisMainModule and StatusBarModule, so it is
            // ready by the time the modules after it start.
            var sm1 = Container.Resolve<ServicesModule>();
            sm1.Initialize();

            ea.GetEvent<MessageUpdateEvent>().Publish(new MessageUpdateEvent
            {
                Message = "ClisMainModule"
            });
            var m1 = Container.Resolve<ClisMainModule>();
            m1.Initialize();

            ea.GetEvent<MessageUpdateEvent>().Publish(new MessageUpdateEvent
            {
                Message = "StatusBarModule"
            });
            var m2 = Container.Resolve<StatusBarModule>();
            m2.Initialize();

            // The configured name has its "name=" text removed, so "name=X" becomes "X", which is
            // then looked up in the application's connection strings; a name missing from that
            // section gives a null entry and reading ConnectionString then throws.
            var cstrName = Tool.RemoveFromString(ConfigCtx.cnStrNm, "name=");
            var connectionstring = ConfigurationManager.ConnectionStrings[cstrName].ConnectionString;
            var srvr = Tool.ParseDbConnectionStr(connectionstring, DbConn.Server);
            var db = Tool.ParseDbConnectionStr(connectionstring, DbConn.Db);
            // The status bar's second message shows server and database joined by a comma, for
            // example "S, D".
            ea.GetEvent<StatusBarUpdateEvent>().Publish(new StatusBarUpdateEvent
            {
                Message2 =  srvr+", "+ db
            });
        }

        /// <summary>
        /// Each of these handlers acts only when the changed property is named "Result"; other
        /// property names are ignored.
        /// </summary>
        private void AnimalDictAddDone(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Result")
            {

            };
        }

        private void AnimalDictGetDone(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Result")
            {

            };
        }

        private void SampleDictAddDone(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Result")
            {

            };
        }

        private void SampleDictGetDone(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Result")
            {

            };
        }

        private void TestDictAddDone(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Result")
            {

            };
        }

        private void TestDictGetDone(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Result")
            {

            };
        }

        public string AppName => "Cattle Laboratory Information System";

        public void RegisterMainWindow()
        {
            // With ContainerControlledLifetimeManager every resolve of IShell returns the same
            // ShellWindow.
            Container.RegisterType<IShell, ShellWindow>(new ContainerControlledLifetimeManager());
        }

        public void RegisterAuth()
        {
            // Set here, before the Bootstrapper reads the app type to skip sign-in.
            AppInfo.Instance.AppType = ApplicationType.LocalVersion;
            AppInfo.Instance.DbConnectionType = DbConnectionType.WinAuth;

            // The concrete service is resolved and that single object is registered under
            // IAuthenticationService2, so the later resolve in RunAuth gets this same instance;
            // RegisterAuth must therefore run before RunAuth.
            var IAS = Container.Resolve<AuthenticationService2>();
            Container.RegisterInstance<IAuthenticationService2>(IAS, new ContainerControlledLifetimeManager());
        }

        public bool RunAuth()
        {
            var authSrv = Container.Resolve<IAuthenticationService2>();

            var data = authSrv.AuthenticationData();

            // Only the Windows-authentication path can succeed; any other data returns false
            // without touching Permissions.
            if (data.IsWinAuth)
            {
                // The User and Contributor flags and the user name are stored before UserGroup is
                // compared, so the comparison sees the outcome of both group checks.
                Permissions.Instance.User = authSrv.CheckGroup(data.Group, Permissions.Instance.UserGroupName);
                Permissions.Instance.Contributor = authSrv.CheckGroup(data.Group, Permissions.Instance.ContibutorGroupName);
                Permissions.Instance.UserName = data.UserName;

                // Access is granted when the user's group is anything other than the undefined
                // group name.
                if (Permissions.Instance.UserGroup != Permissions.Instance.UndefinedGroupName)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return false;
        }

        public void AuthSplashMsg()
        {
            // Publishes the signed-in user as "name:group", for example user A in group G gives
            // "A:G".
            var ea = EventAggregator;
            var p = Permissions.Instance;
            ea.GetEvent<AlarmUpdateEvent>().Publish(new AlarmUpdateEvent
            {
                Alarm = string.Format("{0}:{1}", p.UserName, p.UserGroup)
            });
        }

        #endregion
    }
}
