/*
 * Declares two Prism pub-sub events with an untyped payload, and a helper that builds a dynamic
 * popup view model: an ExpandoObject holding a Prism Confirmation with the given title and text,
 * plus a callback for when the popup closes.
 */
using System;

namespace VELRATOR.GraphicsModuleProject.Wpf.Controls.ConfirmationPopup
{
    public class ShowConfirmationPopup : Prism.Events.PubSubEvent<object> { }
    public class ShowCustomPopupGreen : Prism.Events.PubSubEvent<object>    {}

    public class ConfirmationPopupViewModelGenerator
    {
        public object CreatePopUpViewModel_Simple(string title, string text)
        {
            dynamic ConfirmationViewModel = new System.Dynamic.ExpandoObject();

            ConfirmationViewModel.Confirmation = new Prism.Interactivity.InteractionRequest.Confirmation()
            {
                Title = title,
                Content = text
            };

            ConfirmationViewModel.PopupCallback = CallBackFromPopUp();
            return ConfirmationViewModel;
        }
        /// <summary>
        /// Returns a callback whose body is empty, so the confirmation handed back by the popup has
        /// no effect.
        /// </summary>
        public Action<Prism.Interactivity.InteractionRequest.IConfirmation> CallBackFromPopUp()
        {
            Action<Prism.Interactivity.InteractionRequest.IConfirmation> PopUpCallback =
            (Prism.Interactivity.InteractionRequest.IConfirmation returned)
            =>
            {

            };

            return PopUpCallback;
        }
    }
}
