/*
 * A confirmation-dialog service for the Animal, Sample and Test types. The constructor only passes
 * its dependencies to ConfirmationAbstract. Initialization replaces Animal with a newly
 * constructed Animal, so each run of the dialog starts from a fresh object instead of reusing the
 * previous one.
 */
using Unity;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ServicesModuleProject.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
    {
    public class NewAnimalNotification : ConfirmationAbstract, IDialogConfirmationService<Animal, Sample, Test>
        {
        public NewAnimalNotification(IUnityContainer container, ISelectionGenericNonGenericBridge selection, IDictionariesService dictionariesService, ISharedScaffoldingService sharedScaffoldingService, IHeaderService headersService, ILabDialogValidationService labDialogValidationService)
            : base( container, selection, dictionariesService, sharedScaffoldingService, headersService, labDialogValidationService )
            {
            }

        public void Initialization()
            {
            Animal = new Animal();
            }
        }
    }
