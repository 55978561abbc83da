/*
 * Holds an item and a copy of its dialog descriptors for the generated form. FillData copies each
 * DialogInfo from the item's IDialogBuilder into a new observable collection. Only DialogInfo
 * raises change notification, through Prism's SetProperty; the Item setter raises none.
 */
using System.Collections.ObjectModel;
using Prism.Mvvm;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.ModelModuleProject;

namespace VELRATOR.GraphicsModuleProject.CustomizableInput.MultipleControlTypes.NotMandatoryInterfaces
{
    public abstract class ACustomizableInputViewModel<T> : BindableBase where T:new()
    {
        private T item;

        public T Item
        {
            get { return item; }
            set { item = value; }
        }

        private ObservableCollection<DialogInfo> dialogInfo;

        public ObservableCollection<DialogInfo> DialogInfo
        {
            get { return dialogInfo; }
            set { this.SetProperty(ref dialogInfo, value); }
        }
        public void FillData()
        {
            // When the item is not an IDialogBuilder, including a null item, DialogInfo keeps its
            // earlier value.
            if (item is IDialogBuilder)
            {
                IDialogBuilder dialogBuilder = item as IDialogBuilder;
                // Assigning through the property before adding raises one notification for the new
                // collection; later Adds are reported by the ObservableCollection itself.
                this.DialogInfo = new ObservableCollection<DialogInfo>();
                foreach (DialogInfo info in dialogBuilder.DialogInfo)
                {
                    this.DialogInfo.Add(info);
                }
            }
        }
    }

    public class CustomizableInputViewModel<T> : ACustomizableInputViewModel<T> where T : new()
    {
        public CustomizableInputViewModel()
        {
        }
    }
}
