/*
 * Holds an item and a ControlListInfo list as plain settable properties; unlike the other bases it
 * never reads descriptors from the item, so DialogInfo stays null until assigned.
 */
using System.Collections.Generic;
using Prism.Commands;
using VELRATOR.ModelModuleProject;

namespace VELRATOR.GraphicsModuleProject.CustomizableInput.MultipleControlTypes.NotMandatoryInterfaces.ListOfListCtrls
{
    public abstract class CustomizableInputViewModelBase3<T, I1, I2, T3>
    {
        public CustomizableInputViewModelBase3()
        {
        }

        private T item;
        public T Item
        {
            get => item;
            set => item = value;
        }
        private List<ControlListInfo> dialogInfo;
        public List<ControlListInfo> DialogInfo
        {
            get => dialogInfo;
            set => dialogInfo = value;
        }
    }
}
