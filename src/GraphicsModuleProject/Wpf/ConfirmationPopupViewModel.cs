/*
 * Holds the state for raising a confirmation popup. A caller sets Confirmation and PopupCallback,
 * then executes RaiseConfirmationPopupViewCommand, which raises ConfirmationPopupViewRequest with
 * that confirmation as context. A view listening on the request's Raised event, such as
 * ConfirmationPopup with ConfirmationPopupAction, shows the window; once it closes, the request
 * hands the same Confirmation to PopupCallback.
 */
using System;
using Unity;
using Prism.Commands;
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;

namespace VELRATOR.GraphicsModuleProject.Wpf
{
    public class ConfirmationPopupViewModel
    {
        private IUnityContainer container;
        private IEventAggregator eventAggregator;
        private InteractionRequest<IConfirmation> _confirmationPopupViewRequest;

        private System.Windows.Input.ICommand _raiseConfirmationPopupViewCommand;

        private string _interactionResultMessage;

        /// <summary>
        /// Passed as-is as the request context; if it is null when raised, ConfirmationPopupAction
        /// shows no window.
        /// </summary>
        private Confirmation _confirmation;
        public Confirmation Confirmation
        {
            get { return _confirmation; }
            set { _confirmation = value; }
        }

        private ISelectionService _selection;
        public ISelectionService Selection
        {
            get { return _selection; }
            set
            {
                _selection = value;
            }
        }

        private Action<IConfirmation> _popupcallback;
        public Action<IConfirmation> PopupCallback
        {
            get { return _popupcallback; }
            set { _popupcallback = value; }
        }

        /// <summary>
        /// ctor
        /// </summary>
        public ConfirmationPopupViewModel()
        {
            // Both are created here and have private setters, so the triggers and bindings hooked
            // to them stay valid for the view model's lifetime.
            ConfirmationPopupViewRequest = new InteractionRequest<IConfirmation>();
            RaiseConfirmationPopupViewCommand = new DelegateCommand(RaiseConfirmationPopupView);
        }

        public InteractionRequest<IConfirmation> ConfirmationPopupViewRequest
        {
            get { return _confirmationPopupViewRequest; }
            private set { this._confirmationPopupViewRequest = value; }
        }

        public System.Windows.Input.ICommand RaiseConfirmationPopupViewCommand
        {
            get { return _raiseConfirmationPopupViewCommand; }
            private set { _raiseConfirmationPopupViewCommand = value; }
        }

        public string InteractionResultMessage
        {
            get { return _interactionResultMessage; }
            set { _interactionResultMessage = value; }
        }

        public IUnityContainer Container
        {
            private get { return container; }
            set
            {
                container = value;
                // Resolved as soon as the container is set, so the container must have an
                // IEventAggregator registered; a null container throws.
                eventAggregator = container.Resolve<IEventAggregator>();
            }
        }


        private void RaiseConfirmationPopupView()
        {
            InteractionResultMessage = "";

            ConfirmationPopupViewRequest.Raise(Confirmation, PopupCallback);
        }
    }
}
