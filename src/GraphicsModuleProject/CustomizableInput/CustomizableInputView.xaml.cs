/*
 * Builds a form at run time from an item's dialog description. Initialization fills a view model
 * from the item and makes it the DataContext. AssembleInputUnit then creates one DockPanel per
 * DialogInfo entry, holding a read-only label box and an editable TextBox bound through the
 * entry's Binding. The panels are appended to Root in entry order.
 */
namespace VELRATOR.GraphicsModuleProject.CustomizableInput
{
	using VELRATOR.ModelModuleProject;
	using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
	using Prism.Mvvm;
	using System.Collections.ObjectModel;
	using System.Windows.Controls;


	public partial class CustomizableInputView : UserControl
	{
		public CustomizableInputView()
		{
			InitializeComponent();
		}

		//INFO: Must be called only once to initialize the dialog.
		public void Initialization<T>(T item)
			where T : IDialogBuilder, new()
		{
			var viewModel = new CustomizableInputViewModel<T>();
			viewModel.Item = item;
			viewModel.FillData();
			DataContext = viewModel;
			var DockPanels = AssembleInputUnit(viewModel.DialogInfo);
			foreach (var unit in DockPanels)
			{
				// With three entries, Root gains three panels, stacked however Root's XAML lays
				// out its children.
				Root.Children.Add(unit);
			}
		}

		private DockPanel[] AssembleInputUnit(ObservableCollection<DialogInfo> data)
		{
			var panels = new DockPanel[data.Count];
			for (int i = 0; i < data.Count; i++)
			{
				panels[i] = new DockPanel();
				// The bound TextBox is added last, so it takes the width left beside the label.
				panels[i].LastChildFill = true;

				// AssembleChildren writes into panels[i], so the panel must exist before the call.
				AssembleChildren(data, panels, i);
			}

			return panels;
		}

		private void AssembleChildren(ObservableCollection<DialogInfo> data, DockPanel[] panels, int i)
		{
			var label = new TextBox();
			label.Text = data[i].Label;
			label.IsReadOnly = true;
			panels[i].Children.Add(label);

			var textbox = new TextBox();
			textbox.SetBinding(TextBox.TextProperty, data[i].Binding);
			panels[i].Children.Add(textbox);
		}
	}
}
