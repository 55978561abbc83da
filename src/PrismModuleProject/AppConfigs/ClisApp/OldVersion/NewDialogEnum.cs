/*
 * Selects which record kind a new-record dialog creates: animal, sample or test.
 * INewDialogsService.Initialize takes one of these values; NewAnimal is first, so it is the
 * default value.
 */
using Prism.Commands;
using Prism.Interactivity.InteractionRequest;
using Prism.Mvvm;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services;
using VELRATOR.ModelModuleProject.CommonModel.Config;
using VELRATOR.ModelModuleProject.CommonModel;
using Unity;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion
{
    public enum NewDialogEnum
    {
        NewAnimal,
        NewSample,
        NewTest
    }
}
