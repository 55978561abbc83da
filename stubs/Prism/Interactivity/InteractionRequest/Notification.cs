// Stand-in for Prism 6 (not served here): only the members this project calls.
namespace Prism.Interactivity.InteractionRequest
{
    /// <summary>
    /// What an interaction request shows: a title and any content.
    /// </summary>
    public interface INotification
    {
        string Title { get; set; }

        object Content { get; set; }
    }

    public class Notification : INotification
    {
        public string Title { get; set; }

        public object Content { get; set; }
    }

    /// <summary>
    /// A notification the user can accept (Confirmed = true) or cancel.
    /// </summary>
    public interface IConfirmation : INotification
    {
        bool Confirmed { get; set; }
    }

    public class Confirmation : Notification, IConfirmation
    {
        public bool Confirmed { get; set; }
    }
}
