using System;
using DorriRo.Core.Events;
using DorriRo.Core.ViewModels;
using DorriRo.Log;
using DorriRo.Model.Sys;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Prism.Events;

namespace DorriRo.Core.Kafka
{
    /// <summary>
    /// Reads the video-structure captures and publishes each of the channel's faces, vehicles and
    /// non-motor vehicles on the application's event aggregator.
    /// </summary>
    public class VideoStructKafkaConsumer : KafkaConsumer
    {
        /// <summary>
        /// The user's name is the consumer group, so every user gets every capture.
        /// </summary>
        public VideoStructKafkaConsumer(string bootstrapServers, string userName) : base(bootstrapServers, userName)
        {
        }

        /// <summary>
        /// The message is a JSON object whose ObjectType ("Face", "Vehicle" or "Nonmotor") names
        /// the capture and whose other fields carry the view model's property names. A capture of
        /// another channel or of another kind is dropped; an unreadable message is logged.
        /// </summary>
        public override void HandleMessage(string message, string chanNo)
        {
            try
            {
                JObject root = JObject.Parse(message);
                if ((string)root["ChanNo"] != chanNo)
                {
                    return;
                }
                switch ((string)root["ObjectType"])
                {
                    case "Face":
                        Publish<FaceEvent>(JsonConvert.DeserializeObject<FaceInfoViewModel>(message));
                        break;
                    case "Vehicle":
                        Publish<VehicleEvent>(JsonConvert.DeserializeObject<VehicleInfoViewModel>(message));
                        break;
                    case "Nonmotor":
                        Publish<NonmotorEvent>(JsonConvert.DeserializeObject<NonmotorInfoViemModel>(message));
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.Add("VideoStruct message not read: " + message, ex);
            }
        }

        private static void Publish<TEvent>(object viewModel) where TEvent : PubSubEvent<EventDataContext>, new()
        {
            EventDataContext context = new EventDataContext();
            context.ParameterData = viewModel;
            SysStaticCache.EventAggregator.GetEvent<TEvent>().Publish(context);
        }
    }
}
