/*
 * Starting state of the mapping state machine, whose RunNext prepares animal mapping and hands the
 * context over to the animal state.
 */
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class MappingInitialState : MappingStateBase, IMappingState
    {
        public MappingInitialState(IMappingStateService context) : base(context) { }

        public void RunNext()
        {
            context.MappingService.InitializeAnimalMapping();
            context.MappingState = context.MappingAnimal;
        }

        /// <summary>
        /// This is the first state, so going back does nothing.
        /// </summary>
        public void RunPrevious() { }
    }
}
