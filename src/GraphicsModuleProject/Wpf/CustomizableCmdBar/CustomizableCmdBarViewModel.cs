using Prism.Mvvm;
using System.Collections.ObjectModel;
using VELRATOR.ModelModuleProject;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;

namespace VELRATOR.GraphicsModuleProject.Wpf.CustomizableCmdBar
{
    /// <summary>
    /// The commands of Item, one button each in CustomizableCmdBarView.
    /// </summary>
    public class CustomizableCmdBarViewModel<T> : BindableBase where T : ITypeCommands
    {
        private ObservableCollection<CommandInput> commandInputs;

        public T Item { get; set; }

        public ObservableCollection<CommandInput> CommandInputs
        {
            get { return commandInputs; }
            set { SetProperty(ref commandInputs, value); }
        }

        /// <summary>
        /// Item must be set first. The entries are Item's own CommandInput objects.
        /// </summary>
        public void FillData()
        {
            CommandInputs = new ObservableCollection<CommandInput>(Item.Commands);
        }
    }
}
