/*
 * Builds a WPF input form at runtime from a list of DialogInfo descriptors. Initialization wraps
 * the item in a view model, copies its descriptors, and makes that view model the DataContext, so
 * bindings with no source of their own resolve against it. It then creates one DockPanel per
 * descriptor and appends each to Root. Each panel holds a read-only label box followed by an
 * editor chosen by ControlType.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Data;
using VELRATOR.ModelModuleProject;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;

namespace VELRATOR.GraphicsModuleProject.CustomizableInput.MultipleControlTypes.NotMandatoryInterfaces
{
    /// <summary>
    /// Interaction logic for CustomizableInputView.xaml
    /// </summary>
    public partial class CustomizableInputView : UserControl
    {

        public CustomizableInputView()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Each call replaces DataContext and appends new panels to Root without removing earlier
        /// children, so a second call adds a second set of rows.
        /// </summary>
        public void Initialization<T>(T item) where T:new()
        {
            CustomizableInputViewModel<T> mod = new CustomizableInputViewModel<T>();
            mod.Item = item;
            // The item must implement IDialogBuilder. Otherwise DialogInfo stays null and
            // the form is left empty.
            mod.FillData();
            this.DataContext = mod;
            // A null DialogInfo falls back to an empty collection, so zero panels are added
            // instead of throwing.
            DockPanel[] inputUnit = AssembleInputUnit(mod.DialogInfo ?? new ObservableCollection<DialogInfo>());

            foreach (DockPanel panel in inputUnit)
                this.Root.Children.Add(panel);
        }

        private DockPanel[] AssembleInputUnit(ObservableCollection<DialogInfo> data)
        {
            // Index i in data and index i in the returned array describe the same row, and rows
            // keep the descriptors' order.
            DockPanel[] unit = new DockPanel[data.Count];
            for (int i = 0; i < data.Count; i++)
            {
                // With LastChildFill set, the editor, added after the label, stretches over the
                // remaining width.
                unit[i] = new DockPanel() { LastChildFill = true };
                AssembleChildren(data, unit, i);
            }
            return unit;
        }

        private void AssembleChildren(ObservableCollection<DialogInfo> data, DockPanel[] panels, int i)
        {
            // The label goes in first, so it docks to the left and the editor that follows fills
            // the rest.
            TextBox textBox = new TextBox() { Text = data[i].Label, IsReadOnly = true };
            panels[i].Children.Add(textBox);
            // A ControlType value with no case here leaves the panel holding only its label.
            switch (data[i].ControlType)
            {
                case ControlType.TextBox:
                    TextBox textBox2 = new TextBox();
                    textBox2.SetBinding(TextBox.TextProperty, data[i].Binding);
                    panels[i].Children.Add(textBox2);
                    break;
                case ControlType.DatePicker:
                    DatePicker datePicker = new DatePicker();
                    datePicker.SetBinding(DatePicker.SelectedDateProperty, data[i].Binding);
                    panels[i].Children.Add(datePicker);
                    break;
                case ControlType.ComboBox:
                    ComboBox comboBox = new ComboBox();
                    // The ComboBox takes two bindings: the chosen value from Binding and the list
                    // of choices from SourceBinding.
                    comboBox.SetBinding(ComboBox.SelectedItemProperty,
                        data[i].Binding);
                    comboBox.SetBinding(ComboBox.ItemsSourceProperty,
                        data[i].SourceBinding);

                    panels[i].Children.Add(comboBox);
                    break;
                case ControlType.CheckBox:
                    // IsThreeState lets the box show and set null as an indeterminate state, so
                    // the bound property can hold a nullable bool.
                    CheckBox checkBox = new CheckBox() { IsThreeState = true };
                    checkBox.SetBinding(CheckBox.IsCheckedProperty,
                        data[i].Binding);
                    panels[i].Children.Add(checkBox);
                    break;
            }
        }
    }
}
