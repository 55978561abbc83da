/*
 * Contract with one method for raising a command's can-execute change notification.
 */
namespace VELRATOR.ModelModuleProject.CommonModel
{
    public interface IRaiseCanExecuteChanged
    {
        void RaiseCanExecuteChanged();
    }
}
