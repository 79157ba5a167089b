// Stand-in for Prism (not served here): PubSubEvent<TPayload>, an event that dispatches to its subscribers.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Prism.Events
{
    /// <summary>
    /// An event with a payload. Subscribers are called on the thread their ThreadOption names.
    /// Every subscriber is held strongly (the program always passes keepSubscriberReferenceAlive
    /// true).
    /// </summary>
    public class PubSubEvent<TPayload> : EventBase
    {
        private readonly List<Subscription> subscriptions = new List<Subscription>();

        /// <summary>
        /// keepSubscriberReferenceAlive is ignored here. Prism holds the subscriber weakly when it
        /// is false.
        /// </summary>
        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            Subscription subscription = new Subscription(action, threadOption);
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
                int index = subscriptions.FindIndex(s => s.Action.Equals(subscriber));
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
                return subscriptions.Exists(s => s.Action.Equals(subscriber));
            }
        }

        public void Publish(TPayload payload)
        {
            Subscription[] targets;
            lock (subscriptions)
            {
                targets = subscriptions.ToArray();
            }

            foreach (Subscription target in targets)
            {
                Dispatch(target.Action, target.ThreadOption, payload);
            }
        }

        private void Dispatch(Action<TPayload> action, ThreadOption threadOption, TPayload payload)
        {
            switch (threadOption)
            {
                case ThreadOption.UIThread:
                    // With no context this stub calls on the publisher thread, while Prism refuses
                    // a UIThread subscription in that case.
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
        /// One subscriber: its delegate and the thread it is called on.
        /// </summary>
        private sealed class Subscription
        {
            public Subscription(Action<TPayload> action, ThreadOption threadOption)
            {
                Action = action;
                ThreadOption = threadOption;
            }

            public Action<TPayload> Action { get; }

            public ThreadOption ThreadOption { get; }

            public SubscriptionToken Token { get; } = new SubscriptionToken();
        }
    }
}
