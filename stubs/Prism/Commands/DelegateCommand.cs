// Stand-in for Prism 6 (not served here): only the members this project calls.
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Prism.Commands
{
    /// <summary>
    /// A command without a parameter that calls the delegates it was given.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action executeMethod;
        private readonly Func<bool> canExecuteMethod;
        private readonly SynchronizationContext context = SynchronizationContext.Current;

        public DelegateCommand(Action executeMethod)
            : this(executeMethod, () => true)
        {
        }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
        {
            this.executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            this.canExecuteMethod = canExecuteMethod ?? throw new ArgumentNullException(nameof(canExecuteMethod));
        }

        /// <summary>
        /// Makes a command from an asynchronous handler. The task is awaited inside the command,
        /// so an exception it throws surfaces on the caller's synchronization context, as from
        /// an async event handler, instead of being lost.
        /// </summary>
        public static DelegateCommand FromAsyncHandler(Func<Task> executeMethod, Func<bool> canExecuteMethod)
        {
            if (executeMethod == null)
            {
                throw new ArgumentNullException(nameof(executeMethod));
            }

            return new DelegateCommand(async () => await executeMethod(), canExecuteMethod);
        }

        public event EventHandler CanExecuteChanged;

        public void Execute()
        {
            executeMethod();
        }

        public bool CanExecute()
        {
            return canExecuteMethod();
        }

        /// <summary>
        /// Tells bound controls to ask CanExecute again. Handlers run on the synchronization
        /// context the command was created on, when there was one.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            CommandEvents.Raise(CanExecuteChanged, this, context);
        }

        void ICommand.Execute(object parameter)
        {
            Execute();
        }

        bool ICommand.CanExecute(object parameter)
        {
            return CanExecute();
        }
    }

    /// <summary>
    /// A command whose execute and can-execute delegates take a parameter of type T.
    /// </summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> executeMethod;
        private readonly Func<T, bool> canExecuteMethod;
        private readonly SynchronizationContext context = SynchronizationContext.Current;

        public DelegateCommand(Action<T> executeMethod)
            : this(executeMethod, parameter => true)
        {
        }

        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
        {
            this.executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            this.canExecuteMethod = canExecuteMethod ?? throw new ArgumentNullException(nameof(canExecuteMethod));
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(T parameter)
        {
            executeMethod(parameter);
        }

        public bool CanExecute(T parameter)
        {
            return canExecuteMethod(parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            CommandEvents.Raise(CanExecuteChanged, this, context);
        }

        void ICommand.Execute(object parameter)
        {
            Execute(Convert(parameter));
        }

        bool ICommand.CanExecute(object parameter)
        {
            return CanExecute(Convert(parameter));
        }

        // A null parameter becomes default(T); any other value must be a T.
        private static T Convert(object parameter)
        {
            return parameter == null ? default(T) : (T)parameter;
        }
    }

    internal static class CommandEvents
    {
        /// <summary>
        /// Calls the handlers on the given context, or at once when there is none or the caller
        /// is already on it.
        /// </summary>
        public static void Raise(EventHandler handlers, object sender, SynchronizationContext context)
        {
            if (handlers == null)
            {
                return;
            }

            if (context != null && context != SynchronizationContext.Current)
            {
                context.Post(state => handlers(sender, EventArgs.Empty), null);
            }
            else
            {
                handlers(sender, EventArgs.Empty);
            }
        }
    }
}
