/*
 * Selection service for Test records together with their Sample and Animal, with all behaviour
 * inherited from the generic data-feed base.
 */
using Prism.Events;

using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using Unity;
using Prism.Mvvm;
using Prism.Regions;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ServicesModuleProject.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class TestGenericSelectionService : GenericSelectionServiceDataFeedAbstract<Test, Sample, Animal>, ITestGenericSelectionService 
    {


        #region Constructors
        /// <summary>
        /// Passes the test model and the shared scaffolding service to the base without any
        /// changes.
        /// </summary>
        public TestGenericSelectionService(ITestModelService model, ISharedScaffoldingService sharedScaffoldingService)
            : base(model, sharedScaffoldingService)
        {
            
        }
        #endregion
     
    }
}
