/*
 * Prepares the animal edit dialog inside sharedScaffoldingService.TryCatch_Timer. Initialization
 * takes the selected animal as the original, gives the dialog a clone to edit, and fills the shown
 * id and sex from that clone.
 */
using Unity;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ServicesModuleProject.Interfaces;
using Prism.Mvvm;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class EditAnimalConfirmation : ConfirmationAbstract, IDialogConfirmationService<Animal, Sample, Test>
    {
        public EditAnimalConfirmation(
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
               AnimalOriginal = selection.SelectedAnimal;
               // Editing a clone leaves AnimalOriginal untouched until EditDialogsService passes
               // both to the update; with no selected animal this line throws inside the wrapped
               // action.
               Animal = (Animal)AnimalOriginal.Clone();


               AnimalId = Animal.IdStr;
               SetSex();
           }, "AnimalNotification ctr");
        }
    }
}
