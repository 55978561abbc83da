/*
 * Defines the event that tells a FilteredComboBox to set its text and refilter, and its payload:
 * the target control's filterId and the new filter text.
 */
using Unity;
using Prism.Events;

namespace VELRATOR.GraphicsModuleProject.Wpf.CustomizableComboBox
{
    public class RefreshFilteredComboBox : PubSubEvent<FilteredComboBoxData> { }

    public class FilteredComboBoxData
    {
        public FilteredComboBoxData() { }

        public FilteredComboBoxData(string filterId_, string filter_)
        {
            filterId = filterId_;
            filter = filter_;
        }

        public string filterId { get; set; }
        public string filter { get; set; }
    }
}
