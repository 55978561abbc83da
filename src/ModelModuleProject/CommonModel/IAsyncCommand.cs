/*
 * Async command contract, contravariant in T; CanExecute still takes object, and Command exposes
 * an ICommand for binding.
 */
using System.Threading.Tasks;
using System.Windows.Input;

namespace VELRATOR.ModelModuleProject.CommonModel
{
    public interface IAsyncCommand<in T> : IRaiseCanExecuteChanged
    {
        Task ExecuteAsync(T obj);
        bool CanExecute(object obj);
        ICommand Command { get; }
    }
}
