/*
 * Assembles a dialog for an item with several parents. It stacks the multi-control-type input view
 * for the item's fields above the Parents combo-box view in DialogRoot. A new DialogViewModel
 * supplies save and cancel handling as DataContext.
 */
namespace VELRATOR.GraphicsModuleProject.Wpf.CustomizableDialog.ParentsSelection
{
	using System.Windows.Controls;
	using VELRATOR.GraphicsModuleProject.CustomizableInput.MultipleControlTypes;
	using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
	using VELRATOR.GraphicsModuleProject.Wpf.CustomizableComboBox.Parents;

	public partial class MFParentsSelectionDialogView : UserControl
	{
		public MFParentsSelectionDialogView()
		{
			InitializeComponent();
		}

		//INFO: Must be called only once to initialize the dialog.
		public void Initialize<P, C>(C item)
			where P : ITypeDbId, new()
			where C : IDialogBuilder, ITypeParents<P, C>, ITypeCommands, new()
		{
			if (item is IDialogBuilder)
			{
				if (item != null)
				{
					// This CustomizableInputView resolves to the MultipleControlTypes version, so
					// fields can be text boxes, date pickers, combo boxes or check boxes.
					CustomizableInputView view1 = new CustomizableInputView();
					view1.Initialization(item);
					DialogRoot.Children.Add(view1);
				}
			}
			if (item is ITypeParents<P, C>)
			{
				if (item != null)
				{
					CustomizableComboBoxView view2 = new CustomizableComboBoxView();
					// P must be given explicitly because it appears only in the constraint on C.
					view2.Initialization<P, C>(item);
					DialogRoot.Children.Add(view2);
				}
			}
			DataContext = new DialogViewModel();
		}
	}
}
