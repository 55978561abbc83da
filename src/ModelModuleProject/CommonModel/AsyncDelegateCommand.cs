/*
 * Adapts an async delegate to WPF's ICommand. CanExecute consults an optional predicate, and
 * Execute awaits the delegate through the overridable ExecuteAsync. CanExecuteChanged is forwarded
 * to CommandManager.RequerySuggested, so WPF re-queries the command when input changes.
 */
namespace VELRATOR.ModelModuleProject.CommonModel
{
    using System;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;

    public class AsyncDelegateCommand : ICommand
    {
        protected readonly Predicate<object> canExecute;
        protected Func<object, Task> asyncExecute;

        /// <summary>
        /// Handlers are attached to the static CommandManager event rather than stored here, and
        /// this class has no method that raises them itself.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public AsyncDelegateCommand(Func<object, Task> execute) : this(execute, null)
        {
        }

        public AsyncDelegateCommand(Func<object, Task> asyncExecuteC, Predicate<object> canExecuteC)
        {
            asyncExecute = asyncExecuteC;
            canExecute = canExecuteC;
        }

        public bool CanExecute(object parameter)
        {
            // With no predicate, the command is always enabled.
            if (canExecute == null)
            {
                return true;
            }

            return canExecute(parameter);
        }

        /// <summary>
        /// The method is async void because ICommand.Execute returns void; an exception from the
        /// delegate goes to the synchronization context, not back to the caller.
        /// </summary>
        public async void Execute(object parameter)
        {
            await ExecuteAsync(parameter);
        }

        /// <summary>
        /// Subclasses override this to wrap the call; the base version only awaits the stored
        /// delegate.
        /// </summary>
        protected virtual async Task ExecuteAsync(object parameter)
        {
            await asyncExecute(parameter);
        }
    }
}
