using System;
using System.Text.Json;
using DorriRo.Core.Events;
using DorriRo.Core.ViewModels;
using DorriRo.Log;
using DorriRo.Model.Sys;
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
                using (JsonDocument document = JsonDocument.Parse(message))
                {
                    JsonElement root = document.RootElement;
                    if (!root.TryGetProperty("ChanNo", out JsonElement chan) || chan.GetString() != chanNo)
                    {
                        return;
                    }
                    JsonElement objectType;
                    root.TryGetProperty("ObjectType", out objectType);
                    switch (objectType.ValueKind == JsonValueKind.String ? objectType.GetString() : null)
                    {
                        case "Face":
                            Publish<FaceEvent>(root.Deserialize<FaceInfoViewModel>());
                            break;
                        case "Vehicle":
                            Publish<VehicleEvent>(root.Deserialize<VehicleInfoViewModel>());
                            break;
                        case "Nonmotor":
                            Publish<NonmotorEvent>(root.Deserialize<NonmotorInfoViemModel>());
                            break;
                    }
                }
            }
            catch (Exception ex) when (ex is JsonException || ex is InvalidOperationException || ex is ArgumentException)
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
