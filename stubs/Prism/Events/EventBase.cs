// Stand-in for Prism (not served here): EventBase, the base of every event the aggregator holds.
using System.Threading;

namespace Prism.Events
{
    /// <summary>
    /// Base of the events that IEventAggregator.GetEvent hands out.
    /// </summary>
    public abstract class EventBase
    {
        /// <summary>
        /// The context ThreadOption.UIThread subscribers are posted to; set by the EventAggregator
        /// that created this event. Null means UIThread subscribers run inline.
        /// </summary>
        internal SynchronizationContext SynchronizationContext { get; set; }
    }
}
