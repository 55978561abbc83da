/*
 * Fixes the generic selection service to Animal as parent, Sample as child and Test as grandchild.
 */
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ServicesModuleProject.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class AnimalGenericSelectionService : GenericSelectionServiceDataFeedAbstract<Animal, Sample, Test>, IAnimalGenericSelectionService
    {
        #region Constructor

        /// <summary>
        /// The Animal model service becomes the parent collection source for the base classes.
        /// </summary>
        public AnimalGenericSelectionService(IAnimalModelService model, ISharedScaffoldingService sharedScaffoldingService) : base(model, sharedScaffoldingService) { }

        #endregion
    }
}
