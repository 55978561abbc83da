/*
 * Two commands each clear the result message and then raise their own interaction request, passing
 * the current Confirmation as the context. CustomPopup subscribes to both requests and opens the
 * matching window, so this class never creates windows itself.
 */
using Prism.Interactivity.InteractionRequest;
using System.Windows;
using log4net;
using System.Windows.Input;
using Prism.Commands;

namespace VELRATOR.GraphicsModuleProject.Wpf
{
    public class CustomPopupViewModel
    {
        public InteractionRequest<INotification> CustomPopupViewRequest { get; private set; }
        public InteractionRequest<INotification> CustomPopupViewRequest2 { get; private set; }
        public ICommand RaiseCustomPopupViewCommand { get; private set; }
        public ICommand RaiseCustomPopupViewCommand2 { get; private set; }

        public CustomPopupViewModel()
        {
            CustomPopupViewRequest = new InteractionRequest<INotification>();
            CustomPopupViewRequest2 = new InteractionRequest<INotification>();
            // DelegateCommand without a canExecute delegate, so both commands can always execute.
            RaiseCustomPopupViewCommand = new DelegateCommand(RaiseCustomPopupView);
            RaiseCustomPopupViewCommand2 = new DelegateCommand(RaiseCustomPopupView2);
        }

        public string InteractionResultMessage { get; set; }

        /// <summary>
        /// Read when a command runs, so each popup shows whatever this holds at that moment.
        /// </summary>
        public Confirmation Confirmation { get; set; }

        private void RaiseCustomPopupView()
        {
            this.InteractionResultMessage = "";
            // Raise without a callback uses Prism's empty callback, so nothing here runs when the
            // popup closes.
            this.CustomPopupViewRequest.Raise(this.Confirmation);
        }
        
        private void RaiseCustomPopupView2()
        {
            this.InteractionResultMessage = "";
            this.CustomPopupViewRequest2.Raise(this.Confirmation);
        }
    }
}
