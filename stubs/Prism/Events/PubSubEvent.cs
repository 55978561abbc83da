// Stand-in for Prism 6 (not served here): only the members this project calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Prism.Events
{
    /// <summary>
    /// An event with a payload of type TPayload. Publish calls every live subscriber.
    /// Unless a subscriber asks to be kept alive, only a weak reference to the delegate's target
    /// is held, so a subscription ends when its subscriber object is collected.
    /// </summary>
    public class PubSubEvent<TPayload> : IAggregatedEvent
    {
        private readonly List<Subscription> subscriptions = new List<Subscription>();
        private SynchronizationContext uiContext;

        SynchronizationContext IAggregatedEvent.UIContext
        {
            get { return uiContext; }
            set { uiContext = value; }
        }

        public SubscriptionToken Subscribe(Action<TPayload> action)
        {
            return Subscribe(action, ThreadOption.PublisherThread, false);
        }

        public SubscriptionToken Subscribe(Action<TPayload> action, bool keepSubscriberReferenceAlive)
        {
            return Subscribe(action, ThreadOption.PublisherThread, keepSubscriberReferenceAlive);
        }

        /// <summary>
        /// Unlike Prism, which throws InvalidOperationException here when ThreadOption.UIThread is
        /// asked for and the event has no synchronization context, this stub accepts the
        /// subscription and Publish then calls it inline on the publishing thread.
        /// </summary>
        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            var subscription = new Subscription(action, threadOption, keepSubscriberReferenceAlive);
            lock (subscriptions)
            {
                subscriptions.Add(subscription);
            }

            return subscription.Token;
        }

        public void Unsubscribe(SubscriptionToken token)
        {
            lock (subscriptions)
            {
                subscriptions.RemoveAll(s => s.Token == token);
            }
        }

        public void Publish(TPayload payload)
        {
            var targets = new List<KeyValuePair<Action<TPayload>, ThreadOption>>();
            lock (subscriptions)
            {
                for (int i = subscriptions.Count - 1; i >= 0; i--)
                {
                    Action<TPayload> action = subscriptions[i].GetAction();
                    if (action == null)
                    {
                        // The subscriber was collected.
                        subscriptions.RemoveAt(i);
                    }
                    else
                    {
                        targets.Insert(0, new KeyValuePair<Action<TPayload>, ThreadOption>(action, subscriptions[i].ThreadOption));
                    }
                }
            }

            foreach (KeyValuePair<Action<TPayload>, ThreadOption> target in targets)
            {
                Action<TPayload> action = target.Key;
                switch (target.Value)
                {
                    case ThreadOption.UIThread when uiContext != null:
                        uiContext.Post(state => action(payload), null);
                        break;
                    case ThreadOption.BackgroundThread:
                        Task.Run(() => action(payload));
                        break;
                    default:
                        action(payload);
                        break;
                }
            }
        }

        private sealed class Subscription
        {
            private readonly Action<TPayload> strongAction;
            private readonly WeakReference weakTarget;
            private readonly MethodInfo method;

            public Subscription(Action<TPayload> action, ThreadOption threadOption, bool keepAlive)
            {
                ThreadOption = threadOption;
                if (keepAlive || action.Target == null)
                {
                    strongAction = action;
                }
                else
                {
                    weakTarget = new WeakReference(action.Target);
                    method = action.Method;
                }
            }

            public SubscriptionToken Token { get; } = new SubscriptionToken();

            public ThreadOption ThreadOption { get; }

            /// <summary>
            /// The delegate to call, or null when the weakly held subscriber is gone.
            /// </summary>
            public Action<TPayload> GetAction()
            {
                if (strongAction != null)
                {
                    return strongAction;
                }

                object target = weakTarget.Target;
                return target == null
                    ? null
                    : (Action<TPayload>)Delegate.CreateDelegate(typeof(Action<TPayload>), target, method);
            }
        }
    }
}
