/*
 * State machine for column mapping: itself an IMappingState, it holds initial, animal, sample and
 * test states and a settable current MappingState, so RunNext and RunPrevious can act on whichever
 * state is current.
 */
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using Unity;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior.Db;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface IMappingStateService : IMappingState
    {
        ICsvMappingService MappingService { get; set; }

        IMappingState MappingInitial { get; }

        IMappingState MappingAnimal { get; }

        IMappingState MappingSample { get; }

        IMappingState MappingTest { get; }

        IMappingState MappingState { get; set; }
    }
}
