/*
 * Builds two check boxes in code and binds the second one's visibility to the first one's checked
 * state, so the second shows only while the first is checked.
 */
using System.Windows.Controls;

namespace VELRATOR.GraphicsModuleProject.Wpf.CheckBoxControls
{
    /// <summary>
    /// Interaction logic for ConditionalCheckBoxInCode.xaml
    /// </summary>
    public partial class ConditionalCheckBoxInCode : UserControl
    {
        public ConditionalCheckBoxInCode()
        {
            InitializeComponent();

            CheckBox chck2 = new CheckBox { Name = "chck1", IsThreeState = false };
            CheckBox chck3 = new CheckBox { Name = "chck2", IsThreeState = true };

            // BooleanToVisibilityConverter maps true to Visible and false to Collapsed, so the
            // second box also takes no layout space while unchecked.
            System.Windows.Data.Binding oBinding1 = new System.Windows.Data.Binding
            {
                Source = chck2,
                UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged,
                Converter = new BooleanToVisibilityConverter(),
                Path = new System.Windows.PropertyPath("IsChecked"),
            };

            chck3.SetBinding(CheckBox.VisibilityProperty, oBinding1);

            // Root exists only after InitializeComponent, so these adds must follow it.
            Root.Children.Add(chck2);
            Root.Children.Add(chck3);
        }
    }
}
