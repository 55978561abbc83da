/*
 * Turns a delegate into an ICommand that WPF can bind to, with an optional predicate deciding
 * whether it may run.
 */
namespace VELRATOR.ModelModuleProject.CommonModel
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// Command that hands its parameter to execute; with no canExecute it can always run.
    /// </summary>
    public class MyDelegateCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Func<object, bool> canExecute;

        public event EventHandler CanExecuteChanged
        {
            // Handlers go to WPF's static RequerySuggested event, so bound controls re-ask
            // CanExecute whenever WPF suggests a requery; this class has no method of its own to
            // raise the event.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public MyDelegateCommand(Action<object> execute, Func<object, bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            execute(parameter);
        }
    }
}
