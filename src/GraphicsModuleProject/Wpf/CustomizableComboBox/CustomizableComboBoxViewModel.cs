using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;

namespace VELRATOR.GraphicsModuleProject.Wpf.CustomizableComboBox
{
    /// <summary>
    /// A concrete, otherwise empty subclass of the generic parent-selection view model, so views
    /// can create it with new.
    /// </summary>
    public class CustomizableComboBoxViewModel<P,C> : ACustomizableComboBoxViewModel<P,C>
        where P : ITypeDbId
        where C : ITypeParent<P,C>,  new()
    {
        public CustomizableComboBoxViewModel()
        { 
        }
    }
}
