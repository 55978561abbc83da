/*
 * Selects which record kind an edit dialog handles: animal, sample or test.
 * IEditDialogsService.Initialize takes one of these values; EditAnimal is first, so it is the
 * default value.
 */
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.Config;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using Unity;
using Prism.Commands;
using Prism.Interactivity.InteractionRequest;
using Prism.Mvvm;
using VELRATOR.ModelModuleProject.ClisModel;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion
{
    public enum EditDialogEnum
    {
        EditAnimal,
        EditSample,
        EditTest
    }
}
