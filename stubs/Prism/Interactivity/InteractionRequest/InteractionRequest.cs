// Stand-in for Prism 6 (not served here): only the members this project calls.
using System;

namespace Prism.Interactivity.InteractionRequest
{
    /// <summary>
    /// Raised by a view model to ask its view for an interaction; the view handles Raised
    /// (usually through a trigger on the event named "Raised").
    /// </summary>
    public interface IInteractionRequest
    {
        event EventHandler<InteractionRequestedEventArgs> Raised;
    }

    public class InteractionRequestedEventArgs : EventArgs
    {
        public InteractionRequestedEventArgs(INotification context, Action callback)
        {
            Context = context;
            Callback = callback;
        }

        /// <summary>The notification to show.</summary>
        public INotification Context { get; }

        /// <summary>To be called by the handler when the interaction has finished.</summary>
        public Action Callback { get; }
    }

    public class InteractionRequest<T> : IInteractionRequest
        where T : INotification
    {
        public event EventHandler<InteractionRequestedEventArgs> Raised;

        /// <summary>
        /// Raises Raised with the context and a callback that does nothing.
        /// </summary>
        public void Raise(T context)
        {
            Raise(context, c => { });
        }

        /// <summary>
        /// Raises Raised; when the handler calls the event's Callback, callback gets the context.
        /// </summary>
        public void Raise(T context, Action<T> callback)
        {
            Raised?.Invoke(this, new InteractionRequestedEventArgs(context, () => callback?.Invoke(context)));
        }
    }

    /// <summary>
    /// Implemented by the content or view model of an interaction window: the window sets
    /// Notification and FinishInteraction, and the content calls FinishInteraction to close.
    /// </summary>
    public interface IInteractionRequestAware
    {
        INotification Notification { get; set; }

        Action FinishInteraction { get; set; }
    }
}
