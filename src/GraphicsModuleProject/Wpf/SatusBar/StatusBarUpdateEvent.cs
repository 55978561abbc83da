using Prism.Events;

namespace VELRATOR.GraphicsModuleProject.Wpf.SatusBar
{
    /// <summary>
    /// Event for notifying the status bar to show new messages
    /// </summary>
    public class StatusBarUpdateEvent : PubSubEvent<StatusBarUpdateEvent>
    {
        /// <summary>
        /// Gets or sets the message property.
        /// </summary>
        /// <value>
        /// The message property.
        /// </value>
        public string Message1 { get; set; }
        /// <summary>
        /// Second status text; a null or empty value leaves the status bar's second item unchanged.
        /// </summary>
        public string Message2 { get; set; }
    }
}
