using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace VELRATOR.ModelModuleProject.CommonModel
{
    /// <summary>
    /// Command over an async method. While a run is in progress CanExecute is false, so a bound
    /// button cannot start a second run.
    /// </summary>
    public class AwaitableDelegateCommand<T> : IAsyncCommand<T>, ICommand
    {
        private readonly Func<T, Task> executeMethod;
        private readonly Func<T, bool> canExecuteMethod;
        private bool isExecuting;

        public event EventHandler CanExecuteChanged;

        public AwaitableDelegateCommand(Func<T, Task> executeMethod)
            : this(executeMethod, o => true)
        {
        }

        public AwaitableDelegateCommand(Func<T, Task> executeMethod, Func<T, bool> canExecuteMethod)
        {
            this.executeMethod = executeMethod;
            this.canExecuteMethod = canExecuteMethod;
        }

        public ICommand Command => this;

        public async Task ExecuteAsync(T obj)
        {
            try
            {
                isExecuting = true;
                RaiseCanExecuteChanged();
                await executeMethod(obj);
            }
            finally
            {
                isExecuting = false;
                RaiseCanExecuteChanged();
            }
        }

        public bool CanExecute(object parameter)
        {
            return !isExecuting && canExecuteMethod((T)parameter);
        }

        /// <summary>
        /// ICommand requires a void method; an exception surfaces on the calling context.
        /// </summary>
        public async void Execute(object parameter)
        {
            await ExecuteAsync((T)parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
