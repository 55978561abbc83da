/*
 * Generates an input form whose editor type varies per field. Initialization builds and fills the
 * view model, sets it as DataContext, and adds one DockPanel per DialogInfo entry to Root. Each
 * panel holds a read-only label box followed by an editor. The entry's ControlType picks that
 * editor: a TextBox, DatePicker, ComboBox or three-state CheckBox.
 */
namespace VELRATOR.GraphicsModuleProject.CustomizableInput.MultipleControlTypes
{
	using VELRATOR.ModelModuleProject;
	using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
	using Prism.Mvvm;
	using System.Collections.ObjectModel;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;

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
				Root.Children.Add(unit);
			}
		}

		private DockPanel[] AssembleInputUnit(ObservableCollection<DialogInfo> data)
		{
			var panels = new DockPanel[data.Count];
			for (int i = 0; i < data.Count; i++)
			{
				panels[i] = new DockPanel();
				// The editor is always the last child added, so it fills the space after the
				// label.
				panels[i].LastChildFill = true;

				AssembleChildren(data, panels, i);
			}

			return panels;
		}

		private void AssembleChildren(ObservableCollection<DialogInfo> data, DockPanel[] panels, int i)
		{
			//INFO: Label is shared by ALL types.
			var label = new TextBox();
			label.Text = data[i].Label;
			label.IsReadOnly = true;
			panels[i].Children.Add(label);

			// An entry whose type matches no case gets a panel with only its label.
			switch (data[i].ControlType)
			{
				case (ControlType.TextBox):
					var textbox = new TextBox();
					textbox.SetBinding(TextBox.TextProperty, data[i].Binding);
					panels[i].Children.Add(textbox);
					break;

				case (ControlType.DatePicker):
					var datepicker = new DatePicker();
					// SelectedDate is a nullable DateTime, so the bound source should accept a
					// date or null.
					datepicker.SetBinding(DatePicker.SelectedDateProperty, data[i].Binding);
					panels[i].Children.Add(datepicker);
					break;

				case (ControlType.ComboBox):
					var combobox = new ComboBox();
					// Binding feeds the chosen item and SourceBinding the list of choices; without
					// SourceBinding the ComboBox has nothing to offer.
					combobox.SetBinding(Selector.SelectedItemProperty, data[i].Binding);
					combobox.SetBinding(ItemsControl.ItemsSourceProperty, data[i].SourceBinding);
					panels[i].Children.Add(combobox);
					break;

				case (ControlType.CheckBox):
					var checkbox = new CheckBox();
					// Three states let IsChecked carry null as well as true or false, so an unset
					// source value shows as indeterminate.
					checkbox.IsThreeState = true;
					checkbox.SetBinding(ToggleButton.IsCheckedProperty, data[i].Binding);
					panels[i].Children.Add(checkbox);
					break;

				default:
					break;
			}
		}
	}
}
