using DorriRo.Model.Sys;

namespace DorriRo.Core.Events
{
    /// <summary>
    /// The payload of every message on the event aggregator.
    /// </summary>
    public class EventDataContext
    {
        public MsgType Code { get; set; }

        public string Parameter { get; set; }

        public object ParameterData { get; set; }

        public object ParameterDataEx { get; set; }

        public string SourceModule { get; set; }

        /// <summary>
        /// A reply that a subscriber on the publisher's thread fills in before Publish returns.
        /// </summary>
        public object CallbackResult { get; set; }
    }
}
