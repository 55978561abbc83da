/*
 * Control kinds, from TextBlock through MultilineTextBox; TextBlock is default 0, and the comma
 * after the last member is legal C#.
 */
namespace VELRATOR.ModelModuleProject
{
    public enum ControlType
    {
        TextBlock,
        TextBoxReadOnly,
        TextBox,
        DatePicker,
        ComboBox,
        CheckBox,
        CheckBoxReadOnly,
        RadioButton,
        ComboBoxWithDialogI1,
        ComboBoxWithDialogI2,
        ComboBoxWithDialogI3,
        OptionsControl,
        FilteredComboBox,
        MultilineTextBox,
    }
}
