/*
 * Prepares the sample edit dialog inside sharedScaffoldingService.TryCatch_Timer. Initialization
 * takes the selected sample as the original, gives the dialog a clone, and fills the shown sample
 * and animal ids from that clone.
 */
using Unity;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ServicesModuleProject.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class EditSampleConfirmation : ConfirmationAbstract, IDialogConfirmationService<Animal,Sample,Test>
    {
        public EditSampleConfirmation(
            IUnityContainer container,
            ISelectionGenericNonGenericBridge selection,
            IDictionariesService dictionariesService,
            ISharedScaffoldingService sharedScaffoldingService,
            IHeaderService headersService,
            ILabDialogValidationService labDialogValidationService) : base(container, selection, dictionariesService, sharedScaffoldingService, headersService, labDialogValidationService)
        {
        }

        public void Initialization()
        {
          sharedScaffoldingService.TryCatch_Timer(() =>
           {
               SampleOriginal = selection.SelectedSample;
               // The dialog edits a clone, as the animal and test dialogs do.
               Sample = (Sample)SampleOriginal.Clone();
               SampleId = Sample.LabNr;
               // Animal is taken from the clone as it is, so it is whatever reference Sample.Clone
               // leaves there.
               Animal = Sample.Animal;

               // A sample with no animal throws here, inside the wrapped action.
               AnimalId = Animal.IdStr;
           }, "SampleNotification ctr");
        }
    }
}
