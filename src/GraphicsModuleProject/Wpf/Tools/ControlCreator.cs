using System.Collections;
using System.Windows.Controls;
using System.Windows.Data;

namespace VELRATOR.GraphicsModuleProject.Wpf.Tools
{
    /// <summary>
    /// Builds the labelled drop-downs of the customizable combo box views.
    /// </summary>
    public static class ControlCreator
    {
        /// <summary>
        /// A combo box over list whose selected index is bound two-way to the property selectedName of vm.
        /// </summary>
        public static ComboBox CreateComboBox(object vm, IEnumerable list, string selectedName)
        {
            ComboBox comboBox = new ComboBox();
            comboBox.SetBinding(ComboBox.ItemsSourceProperty, new Binding("") { Source = list });
            comboBox.SetBinding(ComboBox.SelectedIndexProperty, new Binding(selectedName)
            {
                Source = vm,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
            return comboBox;
        }

        public static StackPanel CreatePanel(string label, ComboBox cb)
        {
            StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(new Label { Content = label });
            panel.Children.Add(cb);
            return panel;
        }
    }
}
