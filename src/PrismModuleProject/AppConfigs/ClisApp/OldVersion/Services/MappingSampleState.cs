/*
 * Sample step of the mapping state machine. RunNext commits the sample mapping, prepares test
 * mapping and moves the context to the test state.
 */
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class MappingSampleState : MappingStateBase, IMappingState
    {
        public MappingSampleState(IMappingStateService context) : base(context) { }

        public void RunNext()
        {
            // MapSample runs before InitializeTestMapping, the same commit-then-prepare order as
            // in the animal step.
            context.MappingService.MapSample();
            context.MappingService.InitializeTestMapping();
            context.MappingState = context.MappingTest;
        }

        /// <summary>
        /// Going back shows the animal mapping again, as MapAnimal kept it.
        /// </summary>
        public void RunPrevious()
        {
            // Animal mapping is re-initialized before the state switch, unlike the animal state's
            // RunPrevious, which only changes the state.
            context.MappingService.InitializeAnimalMapping();
            context.MappingState = context.MappingAnimal;
        }
    }
}
