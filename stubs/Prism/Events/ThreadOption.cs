// Stand-in for Prism (not served here): ThreadOption, the thread a subscriber is called on.
namespace Prism.Events
{
    /// <summary>
    /// Where a PubSubEvent calls a subscriber when the event is published.
    /// </summary>
    public enum ThreadOption
    {
        /// <summary>Inline, on the thread that called Publish.</summary>
        PublisherThread,

        /// <summary>Posted through the SynchronizationContext captured by the EventAggregator, or inline when there was none.</summary>
        UIThread,

        /// <summary>On the thread pool.</summary>
        BackgroundThread
    }
}
