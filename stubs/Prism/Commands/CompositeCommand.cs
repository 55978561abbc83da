// Stand-in for Prism 6 (not served here): only the members this project calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Input;

namespace Prism.Commands
{
    /// <summary>
    /// A command that forwards to every command registered with it. It can execute only when it
    /// has at least one registered command and all of them can execute.
    /// </summary>
    public class CompositeCommand : ICommand
    {
        private readonly List<ICommand> commands = new List<ICommand>();
        private readonly SynchronizationContext context = SynchronizationContext.Current;

        public event EventHandler CanExecuteChanged;

        public void RegisterCommand(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (command == this)
            {
                throw new ArgumentException("A composite command cannot be registered with itself.", nameof(command));
            }

            lock (commands)
            {
                if (commands.Contains(command))
                {
                    throw new InvalidOperationException("This command is already registered.");
                }

                commands.Add(command);
            }

            command.CanExecuteChanged += OnRegisteredCommandCanExecuteChanged;
            CommandEvents.Raise(CanExecuteChanged, this, context);
        }

        public bool CanExecute(object parameter)
        {
            ICommand[] registered = Snapshot();
            return registered.Length > 0 && registered.All(c => c.CanExecute(parameter));
        }

        public void Execute(object parameter)
        {
            foreach (ICommand command in Snapshot())
            {
                command.Execute(parameter);
            }
        }

        private ICommand[] Snapshot()
        {
            lock (commands)
            {
                return commands.ToArray();
            }
        }

        private void OnRegisteredCommandCanExecuteChanged(object sender, EventArgs e)
        {
            CommandEvents.Raise(CanExecuteChanged, this, context);
        }
    }
}
