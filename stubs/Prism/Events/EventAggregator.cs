// Stand-in for Prism 6 (not served here): only the members this project calls.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Prism.Events
{
    /// <summary>
    /// Creates each event type on first request and returns the same instance afterwards.
    /// Subscriptions with ThreadOption.UIThread run on the synchronization context that was
    /// current when the aggregator was created.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, object> events = new Dictionary<Type, object>();
        private readonly SynchronizationContext uiContext = SynchronizationContext.Current;

        public TEventType GetEvent<TEventType>() where TEventType : new()
        {
            lock (events)
            {
                if (events.TryGetValue(typeof(TEventType), out object existing))
                {
                    return (TEventType)existing;
                }

                TEventType created = new TEventType();
                if (created is IAggregatedEvent aggregated)
                {
                    aggregated.UIContext = uiContext;
                }

                events.Add(typeof(TEventType), created);
                return created;
            }
        }
    }

    /// <summary>
    /// Lets the aggregator pass its UI synchronization context to the events it creates.
    /// </summary>
    internal interface IAggregatedEvent
    {
        SynchronizationContext UIContext { get; set; }
    }
}
