using Prism.Events;

using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.ViewModels;
using Microsoft.Practices.Unity;
using Prism.Mvvm;
using VELRATOR.Infrastructure.Interfaces.Tab;
using VELRATOR.Infrastructure.Events;
using Prism.Regions;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ServicesModuleProject.Interfaces;
using VELRATOR.Infrastructure.Interfaces.Common;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    /// <summary>
    /// Feeds test selection with Test records plus their Sample and Animal data; behaviour comes
    /// from the generic base.
    /// </summary>
    public class TestGenericSelectionService : GenericSelectionServiceDataFeedAbstract<Test, Sample, Animal>, ITestGenericSelectionService 
    {


        #region Constructors
        /// <summary>
        /// Model supplies the tests; the shared scaffolding service is passed to the base
        /// unchanged.
        /// </summary>
        public TestGenericSelectionService(ITestModelService model, ISharedScaffoldingService sharedScaffoldingService)
            : base(model, sharedScaffoldingService)
        {
            
        }
        #endregion
     
    }
}
