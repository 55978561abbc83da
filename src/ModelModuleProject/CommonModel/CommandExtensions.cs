/*
 * Lets any ICommand be asked to raise CanExecuteChanged; commands that do not implement
 * IRaiseCanExecuteChanged are ignored.
 */
namespace VELRATOR.ModelModuleProject.CommonModel
{
    using System.Windows.Input;

    public static class CommandExtensions
    {
        public static void RaiseCanExecuteChanged(this ICommand command)
        {
            var c = command as IRaiseCanExecuteChanged;

            if (c != null)
                c.RaiseCanExecuteChanged();
        }
    }
}
