namespace VELRATOR.GraphicsModuleProject.CustomizableInput.MultipleControlTypes
{
	using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;

	/// <summary>
	/// Empty concrete subclass, so the view can create the abstract base view model.
	/// </summary>
	public class CustomizableInputViewModel<T> : ACustomizableInputViewModel<T>
		where T : IDialogBuilder, new()
	{

	}
}
