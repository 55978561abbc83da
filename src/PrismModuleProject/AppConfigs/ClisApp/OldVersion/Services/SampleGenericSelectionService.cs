/*
 * Binds the generic data-feed selection logic to samples, with Test and Animal as the other two
 * type arguments, and adds nothing of its own. The sample model service and the shared scaffolding
 * service go straight to the base constructor.
 */
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ServicesModuleProject.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class SampleGenericSelectionService : GenericSelectionServiceDataFeedAbstract<Sample, Test, Animal>,
        ISampleGenericSelectionService,
        IGenericSelectionService<Sample, Test, Animal>,
        ISelectionGenericNonGenericBridge {

        public SampleGenericSelectionService(ISampleModelService model, ISharedScaffoldingService sharedScaffoldingService)
            : base(model, sharedScaffoldingService) {
        }
    }
}
