// Stand-in for Prism (not served here): IEventAggregator.
namespace Prism.Events
{
    /// <summary>
    /// Hands out one event instance per event type.
    /// </summary>
    public interface IEventAggregator
    {
        TEvent GetEvent<TEvent>() where TEvent : EventBase, new();
    }
}
