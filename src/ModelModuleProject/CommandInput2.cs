using Prism.Mvvm;
using System.Windows.Input;

namespace VELRATOR.ModelModuleProject
{
    public class CommandInput2 : BindableBase
    {
        /// <summary>
        /// Label is a plain auto-property and raises no change notification. Only Command notifies.
        /// </summary>
        public string Label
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
    }
}
