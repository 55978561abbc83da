/*
 * Mutable struct pairing a filter id with its filter text for the customizable combo box.
 */
namespace VELRATOR.GraphicsModuleProject.Wpf.CustomizableComboBox
{
    public struct FilteredComboBoxData
    {
        public string filterId;
        public string filter;
    }
}
