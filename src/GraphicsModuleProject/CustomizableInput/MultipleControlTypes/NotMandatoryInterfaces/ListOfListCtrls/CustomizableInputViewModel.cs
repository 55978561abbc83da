/*
 * A concrete single-parameter view model; all behavior, including the DialogInfo list built on
 * first read, comes from CustomizableInputViewModelBase<T>.
 */
using VELRATOR.ModelModuleProject;
using Prism.Mvvm;
using Prism.Commands;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;

namespace VELRATOR.GraphicsModuleProject.CustomizableInput.MultipleControlTypes.NotMandatoryInterfaces.ListOfListCtrls
{
    public class CustomizableInputViewModel<T>: CustomizableInputViewModelBase<T>
    {
        public CustomizableInputViewModel(): base()
        {

        }
        
    }
}
