/*
 * Prepares the test edit dialog inside sharedScaffoldingService.TryCatch_Timer. Initialization
 * takes the selected test as the original and gives the dialog a clone. It then fills the shown
 * animal, sample and test ids from the clone and its sample.
 */
using Unity;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ServicesModuleProject.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class EditTestConfirmation : ConfirmationAbstract, IDialogConfirmationService<Animal,Sample,Test>
    {
        public EditTestConfirmation( 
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
               TestOriginal = selection.SelectedTest;
               // The dialog edits this clone, while TestOriginal is kept for the update.
               Test = (Test)TestOriginal.Clone();
               Animal = Test.Sample.Animal;
               AnimalId = Animal.IdStr;
               // Only LabNr is copied into the existing Sample; the test's sample is not assigned,
               // so Sample must already be non-null or this throws inside the wrapper.
               Sample.LabNr = Test.Sample.LabNr;
               SampleId = Sample.LabNr;
               TestId = Test.TestId;
           }, "TestNotification ctr");
        }
    }
}
