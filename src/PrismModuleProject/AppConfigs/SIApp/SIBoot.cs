/*
 * Boots the species identification application. It registers the shell window and the
 * authentication service, sets the user's permissions, then prepares folders, globals, lookup
 * data, modules and the status bar. RunAuth branches on the login type that ConfigureApp sets
 * inside RegisterAuth. Dictionary loading is a chain in which each NotifyTaskCompletion raising
 * Result starts the next task: Sample add, Sample get, Expertise add, Expertise get, Person get,
 * Address get, and finally test data generation. InitModule only starts the first task; the
 * remaining steps are started from the handlers.
 */
using System.Configuration;
using System.ComponentModel;
using System.Data.Entity.Infrastructure;
using System.Security;
using System.Windows;
using VELRATOR.GraphicsModuleProject.Interfaces;
using VELRATOR.GraphicsModuleProject.Wpf;
using VELRATOR.GraphicsModuleProject.Wpf.SatusBar;
using Unity;
using Unity.Lifetime;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using VELRATOR.ModelModuleProject.SpeciesIdentification;
using VELRATOR.Interfaces.Service;
using Prism.Events;
using Prism.Logging;
using Prism.Modularity;
using VELRATOR.ServicesModuleProject;
using VELRATOR.ServicesModuleProject.Authentication;
using VELRATOR.PrismModuleProject.AppConfigs.Common;
using VELRATOR.PrismModuleProject.Interfaces;
using VELRATOR.PrismModuleProject.Main;
using Sample = VELRATOR.ModelModuleProject.SpeciesIdentification.Sample;
using Expertise = VELRATOR.ModelModuleProject.SpeciesIdentification.Expertise;
using Permissions = VELRATOR.ModelModuleProject.SpeciesIdentification.Permissions;
using Splash.Events;
using Splash.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.SIApp
{
	public class SIBoot : Boot, IBootModule
	{
		/// <summary>
		/// Each wrapper is assigned when its chain step starts and stays null until then. Holding
		/// it in a property keeps it referenced while its task runs.
		/// </summary>
		public NotifyTaskCompletion<string> SampleDictionariesAdd { get; private set; }
		public NotifyTaskCompletion<string> SampleDictionariesGet { get; private set; }
		public NotifyTaskCompletion<string> ExpertiseDictionariesAdd { get; private set; }
		public NotifyTaskCompletion<string> ExpertiseDictionariesGet { get; private set; }
		public NotifyTaskCompletion<string> PersonDictionariesGet { get; private set; }
		public NotifyTaskCompletion<string> AddressDictionariesGet { get; private set; }


		/// <summary>
		/// Order matters: app settings (set in RegisterAuth) and folders come first, static globals
		/// must be set before the dictionaries load, and modules are initialized before the status
		/// bar event is published.
		/// </summary>
		public void InitModule()
		{
			// Passes the C:\SI root and the Log and Report subfolder names to the base class.
			InitFolders("C:\\SI", new[] { "Log", "Report"});
			GlobalStaticVars();
			DictionariesLoading();
			ConfigureModules();
			ConfigureStatusBar();
		}

	    private void ConfigureApp()
	    {
			// AppLoginType is fixed to WithLDAP here, so RunAuth takes the LDAP branch and
			// LoginAsUser is not reached with this configuration.
			AppInfo.Instance.AppType = ApplicationType.Development;
			AppInfo.Instance.DbConnectionType = DbConnectionType.WinAuth;
			AppInfo.Instance.AppLoginType = AppLoginType.WithLDAP;
			AppInfo.Instance.ExceptionFormat = ExceptionInfoFormat.UserFriendly;
		}

	    private void ConfigureModules()
	    {
			// Before each module is resolved and initialized, a MessageUpdateEvent carrying its
			// class name is published, so listeners can show progress. The order is services, main
			// module, status bar.
			var eventAggregator = Container.Resolve<IEventAggregator>();

			eventAggregator.GetEvent<MessageUpdateEvent>().Publish(new MessageUpdateEvent { Message = nameof(ServicesModule) });
			var svcs = Container.Resolve<ServicesModule>();
			svcs.Initialize();

			eventAggregator.GetEvent<MessageUpdateEvent>().Publish(new MessageUpdateEvent { Message = nameof(SIMainModule) });
			var si = Container.Resolve<SIMainModule>();
			si.Initialize();

			eventAggregator.GetEvent<MessageUpdateEvent>().Publish(new MessageUpdateEvent { Message = $"{nameof(StatusBarModule)}" });
			var statusBar = Container.Resolve<StatusBarModule>();
			statusBar.Initialize();
		}
	    
        private void DictionariesLoading()
	    {
		    // Only the first step starts here; the rest are started in the NotifyCompleted region
		    // as each Result is raised.
		    SampleDictionariesAdd = new NotifyTaskCompletion<string>(Sample.AddAllAsync());
			SampleDictionariesAdd.PropertyChanged += SampleDictAddDone;
		}
        
        private void GlobalStaticVars()
	    {
			SIGlobal.Container = Container;
			SIGlobal.Logger = Container.Resolve<ILoggerFacade>();
		}

	    private void ConfigureStatusBar()
	    {
		    // The configured name carries a name= prefix, and removing it gives the key for
		    // ConfigurationManager.ConnectionStrings. An unknown key returns null, so reading
		    // ConnectionString would then throw.
		    var constr = ConfigCtx.cnStrNm.RemoveFromString("name=");
		    var t = ConfigurationManager.ConnectionStrings[constr].ConnectionString;

			// The status bar shows the text "server, database" parsed from that connection string.
			EventAggregator.GetEvent<StatusBarUpdateEvent>().Publish(new StatusBarUpdateEvent()
			{
				Message2 = Tool.ParseDbConnectionStr(t, DbConn.Server) 
				+ ", " + Tool.ParseDbConnectionStr(t, DbConn.Db)
			});
		}

	    #region NotifyCompleted

	    /// <summary>
	    /// Third link: after Expertise.AddAllAsync raises Result, it starts Expertise.GetAllAsync.
	    /// </summary>
	    private void ExpertiseDictAddDone(object sender, PropertyChangedEventArgs e)
	    {
		    // Every handler returns early unless the changed property is Result, so other property
		    // notifications never start the next task.
		    if (e.PropertyName != nameof(NotifyTaskCompletion<string>.Result)) return;
			ExpertiseDictionariesGet = new NotifyTaskCompletion<string>(Expertise.GetAllAsync());
			ExpertiseDictionariesGet.PropertyChanged += ExpertiseDictGetDone;
	    }

	    /// <summary>
	    /// Fourth link: after the expertise data is read, it starts loading persons.
	    /// </summary>
	    private void ExpertiseDictGetDone(object sender, PropertyChangedEventArgs e)
	    {
		    if (e.PropertyName != nameof(NotifyTaskCompletion<string>.Result)) return;
			PersonDictionariesGet = new NotifyTaskCompletion<string>(Person.GetAllAsync());
			PersonDictionariesGet.PropertyChanged += PersonDictGetDone;
		}

	    /// <summary>
	    /// Fifth link: after persons are loaded, it starts loading addresses.
	    /// </summary>
	    private void PersonDictGetDone(object sender, PropertyChangedEventArgs e)
	    {
		    if (e.PropertyName != nameof(NotifyTaskCompletion<string>.Result)) return;
			AddressDictionariesGet = new NotifyTaskCompletion<string>(Address.GetAllAsync());
			AddressDictionariesGet.PropertyChanged += AddressDictGetDone;
	    }

	    /// <summary>
	    /// Last link: test data is generated only after all six loading tasks have raised Result.
	    /// </summary>
	    private void AddressDictGetDone(object sender, PropertyChangedEventArgs e)
	    {
		    if (e.PropertyName != nameof(NotifyTaskCompletion<string>.Result)) return;
		    TestData.GenerateTestData();
	    }
        
        /// <summary>
        /// Second link: after Sample.GetAllAsync raises Result, it starts Expertise.AddAllAsync.
        /// </summary>
        private void SampleDictGetDone(object sender, PropertyChangedEventArgs e)
        {
	        if (e.PropertyName != nameof(NotifyTaskCompletion<string>.Result)) return;
            var test = new Expertise();
            ExpertiseDictionariesAdd = new NotifyTaskCompletion<string>(Expertise.AddAllAsync());
	        ExpertiseDictionariesAdd.PropertyChanged += ExpertiseDictAddDone;

	    }

	    /// <summary>
	    /// First link, subscribed in DictionariesLoading. The methods in this region are not in run
	    /// order. The run order is SampleDictAddDone, SampleDictGetDone, ExpertiseDictAddDone,
	    /// ExpertiseDictGetDone, PersonDictGetDone, AddressDictGetDone.
	    /// </summary>
	    private void SampleDictAddDone(object sender, PropertyChangedEventArgs e)
        {
			if (e.PropertyName != nameof(NotifyTaskCompletion<string>.Result)) return;
			SampleDictionariesGet = new NotifyTaskCompletion<string>(Sample.GetAllAsync());
	        SampleDictionariesGet.PropertyChanged += SampleDictGetDone;
		}

		#endregion //NotifyCompleted

		public string AppName => "Species Identification Information System";
        
        public void RegisterMainWindow()
        {
			// With a container-controlled lifetime, IShell resolves to a single ShellWindow2
			// instance for this container.
			Container.RegisterType<IShell, ShellWindow2>(new ContainerControlledLifetimeManager());
		}

	    public void RegisterAuth()
	    {
			// The app type and login type are read before InitModule: by the Bootstrapper and RunAuth.
			ConfigureApp();
			// SIAuth is resolved and registered as the single IAuthenticationService2 that
			// LoginWithLDAP later resolves.
			var authenticationServices = Container.Resolve<SIAuth>();
			Container.RegisterInstance<IAuthenticationService2>(authenticationServices,
			    new ContainerControlledLifetimeManager());
		}

	    public bool RunAuth()
	    {
		    if (AppInfo.Instance.AppLoginType == AppLoginType.WithLDAP)
		    {
			    LoginWithLDAP();
		    }
		    else if (AppInfo.Instance.AppLoginType == AppLoginType.NoLDAP)
		    {
			    LoginAsUser();
		    }

		    // Access is granted when UserGroup differs from UndefinedGroupName. A login type other
		    // than the two handled sets no flags, so the result then rests on UserGroup's existing
		    // value.
		    if (Permissions.Instance.UserGroup != Permissions.Instance.UndefinedGroupName)
		    {
			    return true;
		    }

		    return false;
	    }

	    private static void LoginAsUser()
	    {
		    // Fixed rights for login without LDAP: a plain user, neither author nor controller.
		    Permissions.Instance.User        = true;
		    Permissions.Instance.Author      = false;
		    Permissions.Instance.Controler   = false;
	    }

	    private void LoginWithLDAP()
	    {
		    var authenticationServices = Container.Resolve<IAuthenticationService2>();
		    var profile                = authenticationServices.AuthenticationData();

		    // Each flag is set from whether profile.Group matches the named group. When the
		    // profile is not Windows-authenticated, no flags or user name are set.
		    if (profile.IsWinAuth)
		    {
			    Permissions.Instance.User = authenticationServices
				    .CheckGroup(profile.Group, Permissions.Instance.UserGroupName);

			    Permissions.Instance.Author = authenticationServices
				    .CheckGroup(profile.Group, Permissions.Instance.AuthorGroupName);

			    Permissions.Instance.Controler = authenticationServices
				    .CheckGroup(profile.Group, Permissions.Instance.ControlerGroupName);

			    Permissions.Instance.UserName = profile.UserName;
		    }
	    }

	    public void AuthSplashMsg()
	    {
		    // Publishes "user:group" as an alarm message; for example, user name X and group Y
		    // give "X:Y".
		    EventAggregator.GetEvent<AlarmUpdateEvent>().Publish(new AlarmUpdateEvent
		    {
			    Alarm = $"{Permissions.Instance.UserName}:{Permissions.Instance.UserGroup}"
		    });
		}
	}
}
