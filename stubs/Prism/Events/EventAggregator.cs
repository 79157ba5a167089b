// Stand-in for Prism (not served here): EventAggregator, one event instance per type.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Prism.Events
{
    /// <summary>
    /// Thread-safe IEventAggregator. The SynchronizationContext current when it is constructed is
    /// the one ThreadOption.UIThread subscribers are posted to.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> events = new Dictionary<Type, EventBase>();
        private readonly SynchronizationContext synchronizationContext;

        public EventAggregator()
        {
            synchronizationContext = SynchronizationContext.Current;
        }

        public TEvent GetEvent<TEvent>() where TEvent : EventBase, new()
        {
            lock (events)
            {
                if (events.TryGetValue(typeof(TEvent), out EventBase existing))
                {
                    return (TEvent)existing;
                }

                TEvent created = new TEvent();
                created.SynchronizationContext = synchronizationContext;
                events.Add(typeof(TEvent), created);
                return created;
            }
        }
    }
}
