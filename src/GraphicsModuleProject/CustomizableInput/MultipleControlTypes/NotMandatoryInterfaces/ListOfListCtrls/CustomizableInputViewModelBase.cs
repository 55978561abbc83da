/*
 * Pairs an item with the ControlListInfo descriptors it supplies. DialogInfo is built on its first
 * read: an empty list, filled from the item's IDialogBuilder2.DialogInfo when the item implements
 * that interface.
 */
using System.Collections.Generic;
using VELRATOR.ModelModuleProject;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;

namespace VELRATOR.GraphicsModuleProject.CustomizableInput.MultipleControlTypes.NotMandatoryInterfaces.ListOfListCtrls
{
    public abstract class CustomizableInputViewModelBase<T>
    {
        
        public CustomizableInputViewModelBase()
        {
        }

        private List<ControlListInfo> dialogInfo;

        private T item;
        public T Item { get => item;
            set => item = value;
        }
        public List<ControlListInfo> DialogInfo
        {
            get
            {
                // The list is cached after the first read, so Item must be set before anything
                // reads DialogInfo. Setting Item later does not rebuild the list, and an item that
                // is null or not an IDialogBuilder2 yields an empty list.
                if (this.dialogInfo == null)
                {
                    this.dialogInfo = new List<ControlListInfo>();
                    if (this.Item is IDialogBuilder2)
                    {
                        IDialogBuilder2 dialogBuilder = this.Item as IDialogBuilder2;
                        dialogInfo.AddRange(dialogBuilder.DialogInfo);
                    }
                }
                
                return this.dialogInfo;

            }
        }
    }
}
