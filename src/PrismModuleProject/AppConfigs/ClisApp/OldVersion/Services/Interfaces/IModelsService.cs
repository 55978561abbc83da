/*
 * Single access point to the dictionaries and the animal, sample and test model services, each
 * read-only, so consumers cannot swap them through this interface.
 */
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ModelModuleProject.ClisModel;
using Unity;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface IModelsService
    {
        IDictionariesService DictionariesService { get; }

        IAnimalModelService AnimalModelService { get; }

        ISampleModelService SampleModelService { get; }

        ITestModelService TestModelService { get; }
    }
}
