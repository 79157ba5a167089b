/*
 * Feeds raw JSON capture messages straight into the Kafka consumer's HandleMessage and records
 * what the face, vehicle and non-motor events carry on a fresh event aggregator. Each test
 * instance reloads a data copy and replaces the shared SysStaticCache.EventAggregator, so only
 * this instance's subscriptions collect anything. The first test expects one view model per
 * capture kind, in call order. The second expects nothing at all from mismatched, unknown,
 * malformed or null input.
 */
using System.Collections.Generic;
using DorriRo.Core.Events;
using DorriRo.Core.Kafka;
using DorriRo.Core.ViewModels;
using DorriRo.Model.Sys;
using Prism.Events;
using Xunit;

namespace DorriRo.Tests
{
    public class VideoStructKafkaConsumerTests
    {
        /// <summary>
        /// Holds each event's ParameterData in publication order, so indexes 0, 1 and 2 line up
        /// with the three HandleMessage calls.
        /// </summary>
        private readonly List<object> published = new List<object>();
        /// <summary>
        /// The tests only call HandleMessage on this consumer.
        /// </summary>
        private readonly VideoStructKafkaConsumer consumer = new VideoStructKafkaConsumer("127.0.0.1:9092", "admin");

        /// <summary>
        /// xUnit builds a new instance for each Fact, so this setup and the empty list are fresh
        /// for every test.
        /// </summary>
        public VideoStructKafkaConsumerTests()
        {
            TestData.LoadCopy();
            SysStaticCache.EventAggregator = new EventAggregator();
            // PublisherThread runs the handler synchronously on the caller's thread, so the list
            // is filled by the time HandleMessage returns; true keeps a strong reference to the
            // lambda.
            SysStaticCache.EventAggregator.GetEvent<FaceEvent>().Subscribe(e => published.Add(e.ParameterData), ThreadOption.PublisherThread, true);
            SysStaticCache.EventAggregator.GetEvent<VehicleEvent>().Subscribe(e => published.Add(e.ParameterData), ThreadOption.PublisherThread, true);
            SysStaticCache.EventAggregator.GetEvent<NonmotorEvent>().Subscribe(e => published.Add(e.ParameterData), ThreadOption.PublisherThread, true);
        }

        [Fact]
        public void EachKindOfCaptureOfTheChannelIsPublishedAsItsViewModel()
        {
            // The second argument is the channel being watched, and here it matches the message's
            // ChanNo.
            consumer.HandleMessage("{\"ObjectType\":\"Face\",\"ChanNo\":\"C0101\",\"Gender\":\"男\",\"ImageUrl\":\"http://127.0.0.1/f.jpg\"}", "C0101");
            consumer.HandleMessage("{\"ObjectType\":\"Vehicle\",\"ChanNo\":\"C0101\",\"PlateNo\":\"渝A12345\"}", "C0101");
            consumer.HandleMessage("{\"ObjectType\":\"Nonmotor\",\"ChanNo\":\"C0101\",\"NonmotorType\":\"自行车\"}", "C0101");

            Assert.Equal(3, published.Count);
            FaceInfoViewModel face = Assert.IsType<FaceInfoViewModel>(published[0]);
            Assert.Equal("男", face.Gender);
            Assert.Equal("http://127.0.0.1/f.jpg", face.ImageUrl);
            Assert.Equal("渝A12345", Assert.IsType<VehicleInfoViewModel>(published[1]).PlateNo);
            Assert.Equal("自行车", Assert.IsType<NonmotorInfoViemModel>(published[2]).NonmotorType);
        }

        [Fact]
        public void CapturesOfOtherChannelsOrKindsAndBadMessagesPublishNothing()
        {
            // ChanNo C0102 differs from the watched C0101, so this capture is dropped.
            consumer.HandleMessage("{\"ObjectType\":\"Face\",\"ChanNo\":\"C0102\"}", "C0101");
            consumer.HandleMessage("{\"ObjectType\":\"Person\",\"ChanNo\":\"C0101\"}", "C0101");
            // These are truncated JSON, an array instead of an object, a PlateNo that is an object
            // rather than text, and null.
            consumer.HandleMessage("{\"ObjectType\":\"Face\"", "C0101");
            consumer.HandleMessage("[1,2]", "C0101");
            consumer.HandleMessage("{\"ObjectType\":\"Vehicle\",\"ChanNo\":\"C0101\",\"PlateNo\":{}}", "C0101");
            consumer.HandleMessage(null, "C0101");

            Assert.Empty(published);
        }
    }
}
