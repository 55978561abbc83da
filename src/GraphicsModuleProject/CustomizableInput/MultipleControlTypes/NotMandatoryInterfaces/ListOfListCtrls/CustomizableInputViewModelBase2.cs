/*
 * Holds an item and builds, on first read, a ControlListInfo list copied from the item when it
 * implements IDialogBuilder2. The extra type parameters carry no members here and serve the
 * derived four-parameter view model.
 */
using System.Collections.Generic;
using VELRATOR.ModelModuleProject;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;

namespace VELRATOR.GraphicsModuleProject.CustomizableInput.MultipleControlTypes.NotMandatoryInterfaces.ListOfListCtrls
{
    public abstract class CustomizableInputViewModelBase2<T, I1, I2, T3>
    {



        public CustomizableInputViewModelBase2()
        {
        }

        private List<ControlListInfo> dialogInfo;

        private T item;
        public T Item
        {
            get => item;
            set => item = value;
        }
        public List<ControlListInfo> DialogInfo
        {
            get
            {
                // Once created, the list is reused on every read, so Item has to be in place
                // before the first access; an item that is null or not an IDialogBuilder2 leaves
                // the list empty for good.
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
