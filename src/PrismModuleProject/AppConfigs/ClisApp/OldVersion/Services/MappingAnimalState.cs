/*
 * Animal step of the mapping state machine. Moving forward commits the animal mapping, prepares
 * sample mapping and switches the shared context to the sample state, while moving back returns to
 * the initial state.
 */
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class MappingAnimalState : MappingStateBase, IMappingState
    {
        public MappingAnimalState(IMappingStateService context) : base(context) { }

        public void RunNext()
        {
            context.MappingService.MapAnimal();
            // Sample mapping is prepared only after MapAnimal has run.
            context.MappingService.InitializeSampleMapping();
            context.MappingState = context.MappingSample;
        }

        public void RunPrevious()
        {
            // Nothing is undone or re-initialized here; only the current state changes.
            context.MappingState = context.MappingInitial;
        }
    }
}
