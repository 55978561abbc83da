/*
 * A Prism event that carries one status message for the splash screen.
 */
using Prism.Events;

namespace Splash.Events
{
    public class MessageUpdateEvent : PubSubEvent<MessageUpdateEvent>
    {

        public string Message { get; set; }

    }
}
