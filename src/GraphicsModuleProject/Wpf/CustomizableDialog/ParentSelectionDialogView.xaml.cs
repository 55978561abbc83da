/*
 * Assembles a dialog for an item that has editable fields and one parent. The item's fields come
 * first, through the TextBox-only CustomizableInputView. A CustomizableComboBoxView for choosing
 * the parent follows, both added to DialogRoot in that order. A new DialogViewModel then becomes
 * the DataContext.
 */
namespace VELRATOR.GraphicsModuleProject.Wpf.CustomizableDialog
{
	using System.Windows.Controls;
	using VELRATOR.GraphicsModuleProject.CustomizableInput;
	using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
	using VELRATOR.GraphicsModuleProject.Wpf.CustomizableComboBox;

	public partial class ParentSelectionDialogView : UserControl
	{
		public ParentSelectionDialogView()
		{
			InitializeComponent();
		}

		//INFO: Must be called only once to initialize the dialog.
		public void Initialize<P, C>(C item)
			where P : ITypeDbId, new()
			where C : IDialogBuilder, ITypeParent<P, C>, ITypeCommands, new()
		{
			if (item is IDialogBuilder)
			{
				// The type constraints already guarantee both interfaces, so in practice only this
				// null test decides whether the input view is added.
				if (item != null)
				{
					CustomizableInputView view1 = new CustomizableInputView();
					view1.Initialization(item);
					DialogRoot.Children.Add(view1);
				}
			}
			if (item is ITypeParent<P, C>)
			{
				if (item != null)
				{
					CustomizableComboBoxView view2 = new CustomizableComboBoxView();
					// Both type arguments are passed explicitly because P cannot be inferred from
					// the item.
					view2.Initialization<P, C>(item);
					DialogRoot.Children.Add(view2);
				}
			}
			DataContext = new DialogViewModel();
		}
	}
}
