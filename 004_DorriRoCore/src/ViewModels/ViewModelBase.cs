using Prism.Events;
using Prism.Mvvm;

namespace DorriRo.Core.ViewModels
{
    /// <summary>
    /// Base of the view models: change notification and publishing on the event aggregator.
    /// </summary>
    public class ViewModelBase : BindableBase
    {
        public IEventAggregator EventAggregator { get; set; }

        /// <summary>
        /// Publishes on EventAggregator, or on the application's aggregator when none is set.
        /// </summary>
        public void PublishMsg<TEvent, TPayload>(TPayload payload) where TEvent : PubSubEvent<TPayload>, new()
        {
            (EventAggregator ?? DorriRo.Model.Sys.SysStaticCache.EventAggregator)?.GetEvent<TEvent>().Publish(payload);
        }
    }
}
