/*
 * A Prism event that carries one alarm line for the splash screen.
 */
using Prism.Events;

namespace Splash.Events
{
    public class AlarmUpdateEvent : PubSubEvent<AlarmUpdateEvent>
    {

        public string Alarm { get; set; }

    }
}
