/*
 * Contract with WaitStart and WaitStop for entering and leaving a waiting state.
 */
namespace VELRATOR.GraphicsModuleProject.Wpf.Interfaces
{
    public interface IWaiting
    {
        void WaitStart();
        void WaitStop();
    }
}
