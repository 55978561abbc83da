/*
 * One step of a state machine that can move to the next or previous state.
 */
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface IMappingState
    {
        void RunNext();

        void RunPrevious();
    }
}
