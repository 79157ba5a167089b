// Stand-in for Prism (not served here): PubSubEvent<TPayload>, an event that dispatches to its subscribers.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;

namespace Prism.Events
{
    /// <summary>
    /// An event with a payload. Subscribers are called on the thread their ThreadOption names.
    /// A subscription made with keepSubscriberReferenceAlive false holds the handler's target
    /// weakly; once the target is collected the subscription is dropped on the next Publish.
    /// </summary>
    public class PubSubEvent<TPayload> : EventBase
    {
        private readonly List<Subscription> subscriptions = new List<Subscription>();

        public SubscriptionToken Subscribe(Action<TPayload> action)
        {
            return Subscribe(action, ThreadOption.PublisherThread, false);
        }

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption)
        {
            return Subscribe(action, threadOption, false);
        }

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            Subscription subscription = new Subscription(action, threadOption, keepSubscriberReferenceAlive);
            lock (subscriptions)
            {
                subscriptions.Add(subscription);
            }

            return subscription.Token;
        }

        public void Unsubscribe(Action<TPayload> subscriber)
        {
            lock (subscriptions)
            {
                int index = subscriptions.FindIndex(s => s.Matches(subscriber));
                if (index >= 0)
                {
                    subscriptions.RemoveAt(index);
                }
            }
        }

        public bool Contains(Action<TPayload> subscriber)
        {
            lock (subscriptions)
            {
                return subscriptions.Exists(s => s.Matches(subscriber));
            }
        }

        public void Publish(TPayload payload)
        {
            List<KeyValuePair<Action<TPayload>, ThreadOption>> targets = new List<KeyValuePair<Action<TPayload>, ThreadOption>>();
            lock (subscriptions)
            {
                for (int i = subscriptions.Count - 1; i >= 0; i--)
                {
                    Action<TPayload> action = subscriptions[i].GetAction();
                    if (action == null)
                    {
                        subscriptions.RemoveAt(i);
                    }
                    else
                    {
                        targets.Add(new KeyValuePair<Action<TPayload>, ThreadOption>(action, subscriptions[i].ThreadOption));
                    }
                }
            }

            // Collected newest first above; call in subscription order.
            targets.Reverse();
            foreach (KeyValuePair<Action<TPayload>, ThreadOption> target in targets)
            {
                Dispatch(target.Key, target.Value, payload);
            }
        }

        private void Dispatch(Action<TPayload> action, ThreadOption threadOption, TPayload payload)
        {
            switch (threadOption)
            {
                case ThreadOption.UIThread:
                    if (SynchronizationContext != null)
                    {
                        SynchronizationContext.Post(_ => action(payload), null);
                    }
                    else
                    {
                        action(payload);
                    }
                    break;
                case ThreadOption.BackgroundThread:
                    Task.Run(() => action(payload));
                    break;
                default:
                    action(payload);
                    break;
            }
        }

        /// <summary>
        /// One subscriber: the delegate itself when held strongly, otherwise a weak reference to
        /// its target plus its method.
        /// </summary>
        private sealed class Subscription
        {
            private readonly Action<TPayload> strongAction;
            private readonly WeakReference weakTarget;
            private readonly MethodInfo method;

            public Subscription(Action<TPayload> action, ThreadOption threadOption, bool keepAlive)
            {
                ThreadOption = threadOption;
                Token = new SubscriptionToken();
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

            public ThreadOption ThreadOption { get; }

            public SubscriptionToken Token { get; }

            /// <summary>
            /// The delegate to call, or null once a weakly held target has been collected.
            /// </summary>
            public Action<TPayload> GetAction()
            {
                if (strongAction != null)
                {
                    return strongAction;
                }

                object target = weakTarget.Target;
                if (target == null)
                {
                    return null;
                }

                return (Action<TPayload>)method.CreateDelegate(typeof(Action<TPayload>), target);
            }

            public bool Matches(Action<TPayload> other)
            {
                if (other == null)
                {
                    return false;
                }

                Action<TPayload> action = GetAction();
                return action != null && action.Equals(other);
            }
        }
    }
}
