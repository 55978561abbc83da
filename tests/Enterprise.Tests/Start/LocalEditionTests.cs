using Unity;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp;
using Xunit;

namespace Enterprise.Tests.Start
{
    public class LocalEditionTests
    {
        /// <summary>
        /// The Bootstrapper reads the app type after ConfigureContainer (which calls RegisterAuth)
        /// and before InitModule: the local edition must be known by then to skip the sign-in.
        /// </summary>
        [Fact]
        public void ClisBoot_IsTheLocalEditionBeforeTheSignIn()
        {
            WpfOnMono.Install();
            var before = AppInfo.Instance.AppType;
            AppInfo.Instance.AppType = ApplicationType.Production;
            try
            {
                new ClisBoot { Container = new UnityContainer() }.RegisterAuth();

                Assert.Equal(ApplicationType.LocalVersion, AppInfo.Instance.AppType);
            }
            finally
            {
                AppInfo.Instance.AppType = before;
            }
        }
    }
}
