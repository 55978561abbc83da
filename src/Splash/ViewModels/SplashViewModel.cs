/*
 * The splash window's view model. It keeps two growing text blocks, Status and Alarm, which are
 * fed by MessageUpdateEvent and AlarmUpdateEvent. Each non-empty message is appended on a new line
 * and raises PropertyChanged so that the bound text refreshes.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using Prism.Events;
using Splash.Events;

namespace Splash.ViewModels
{
    public class SplashViewModel : INotifyPropertyChanged
    {
        private string _status;
        private string _alarm;

        public SplashViewModel(IEventAggregator eventAggregator)
        {
            // These subscriptions use Prism's default publisher-thread option, so the updates run
            // on whichever thread publishes.
            eventAggregator.GetEvent<MessageUpdateEvent>().Subscribe((e) => UpdateMessage(e.Message));
            eventAggregator.GetEvent<AlarmUpdateEvent>().Subscribe((e) => UpdateAlarm(e.Alarm));
        }

        public string Status
        {
            get { return _status; }
            set
            {
                _status = value;
                NotifyPropertyChanged("Status");
            }
        }

        public string Alarm
        {
            get { return _alarm; }
            set
            {
                _alarm = value;
                NotifyPropertyChanged("Alarm");
            }
        }

        private void UpdateMessage(string message)
        {
            if (string.IsNullOrEmpty(message))
                return;
            // Each message gets a leading newline, even the first one. Because _status starts out
            // null, a first message "Loading" gives Status = newline + "Loading...".
            this.Status += Environment.NewLine + message + "...";
        }

        private void UpdateAlarm(string message)
        {
            if (string.IsNullOrEmpty(message))
                return;
            // Same as UpdateMessage, but without the trailing "...".
            this.Alarm += Environment.NewLine + message;
        }

        #region Implement INPC Interface

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName)
        {
            // Copying to a local means a handler removed between the check and the call cannot
            // cause a null invoke.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
