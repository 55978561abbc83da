/*
 * Base view model for a search bar over an item of type T, whose search command runs a command
 * that the item itself supplies. ExecuteSearch looks on the item for a command labelled
 * SearchByIdStr and runs it with the item's string ID. ValidationErr reports the item's own
 * validation error when it has one.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

using Prism.Commands;
using Prism.Mvvm;

using VELRATOR.ModelModuleProject;
using VELRATOR.ModelModuleProject.Interfaces;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;

namespace VELRATOR.GraphicsModuleProject.Wpf.SearchBar
{
    public abstract class ASearchBarViewModel<T> : BindableBase
    {
        public ASearchBarViewModel()
        {
            SearchCommand = new DelegateCommand(ExecuteSearch, CanSearch);
        }
        /// <summary>
        /// Always true, so the search command is never disabled.
        /// </summary>
        private bool CanSearch()
        {
            return true;
        }
        private void ExecuteSearch()
        {
            if (Item is ITypeCommands typeCommandsObj)
            {
                var cmdInput = typeCommandsObj.Commands.Where(c => c.Label == CommandsEnum.SearchByIdStr).FirstOrDefault();
                // Nothing runs unless the item has a matching command and also implements
                // IStringID<T>. If several commands share the label, FirstOrDefault takes the
                // first one.
                if (cmdInput != null && Item is IStringID<T> sid)
                {
                    cmdInput.Command.Execute(sid.StringId);
                }
            }
        }
        private string searchStr;
        public string SearchStr
        {
            get
            {
                return searchStr;
            }
            set
            {
                SetProperty(ref searchStr, value, nameof(SearchStr));
            }
        }
        public ICommand SearchCommand { get; private set; }

        public string ValidationErr
        {
            get
            {
                if (Item is IDataErrorInfo err)
                {
                    return err.Error;
                }
                return "";
            }
        }

        private T item;
        public T Item
        {
            get
            {
                return item;
            }
            set
            {
                SetProperty(ref item, value, nameof(Item));
            }
        }
    }
}
