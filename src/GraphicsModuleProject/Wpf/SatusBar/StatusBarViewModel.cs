/*
 * Keeps two status bar lines that views bind to, filled from StatusBarUpdateEvent messages
 * published through Prism's event aggregator. The subscription is made once, in the constructor.
 */
using System;

using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;

namespace VELRATOR.GraphicsModuleProject.Wpf.SatusBar
{
    public class StatusBarViewModel : BindableBase
    {
        private string status1;
        public string Status1
        {
            get { return status1; }
            set { SetProperty(ref status1, value, nameof(Status1)); }
        }
        private string status2;
        public string Status2
        {
            get { return status2; }
            set { SetProperty(ref status2, value, nameof(Status2)); }
        }
        public StatusBarViewModel(IEventAggregator eventAggregator)
        {
            eventAggregator.GetEvent<StatusBarUpdateEvent>().Subscribe(e => UpdateMessage(e.Message1, e.Message2));
        }

        /// <summary>
        /// A null or empty message leaves its line as it was, so a publisher can change one line
        /// alone: Message1 "Saved" with Message2 null updates only Status1.
        /// </summary>
        private void UpdateMessage(string message1, string message2)
        {
            if (!string.IsNullOrEmpty(message1))
            {
                Status1 = message1;
            }
            if (!string.IsNullOrEmpty(message2))
            {
                Status2 = message2;
            }
        }
    }
}
