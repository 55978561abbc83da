/*
 * A Prism event with no data that signals the splash to close.
 */
using Prism.Events;

namespace Splash.Events
{
    public class CloseSplashEvent : PubSubEvent<CloseSplashEvent> { }
}
