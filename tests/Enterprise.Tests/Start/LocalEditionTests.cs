using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.PrismModuleProject.AppConfigs.InventoryApp;
using Xunit;

namespace Enterprise.Tests.Start
{
    public class LocalEditionTests
    {
        /// <summary>
        /// The Bootstrapper reads the app type after ConfigureContainer (which calls RegisterAuth)
        /// and before InitModule: the local edition must be known by then to skip the sign-in.
        /// (The Clis boot's RegisterAuth resolves the directory service, which Mono cannot load.)
        /// </summary>
        [Fact]
        public void LocalEdition_IsKnownBeforeTheSignIn()
        {
            var before = AppInfo.Instance.AppType;
            AppInfo.Instance.AppType = ApplicationType.Production;
            try
            {
                new InventoryBoot().RegisterAuth();

                Assert.Equal(ApplicationType.LocalVersion, AppInfo.Instance.AppType);
            }
            finally
            {
                AppInfo.Instance.AppType = before;
            }
        }
    }
}
