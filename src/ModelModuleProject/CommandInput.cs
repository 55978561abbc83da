using Prism.Mvvm;
using System.Collections.Generic;
using System.Windows.Input;
using VELRATOR.GraphicsModuleProject;

namespace VELRATOR.ModelModuleProject
{
    public class CommandInput : BindableBase
    {
        /// <summary>
        /// Label is a plain auto-property and raises no change notification. Only Command notifies.
        /// </summary>
        public CommandsEnum Label
        {
            get;
            set;
        }

        private ICommand command;

        public ICommand Command
        {
            get { return command; }
            set { SetProperty(ref command, value); }
        }

        /// <summary>
        /// Views refreshed after the command has run; each caller fills it.
        /// </summary>
        public List<IRefreshUI> RefreshObj { get; set; }
    }
}
