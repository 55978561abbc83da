/*
 * Prism pub-sub event with an untyped payload, raised and received through the event aggregator.
 */
using Prism.Events;

namespace VELRATOR.GraphicsModuleProject.Wpf.Controls.ConfirmationPopup
{
    public class ShowCustomPopupRed : PubSubEvent<object> { }
}
