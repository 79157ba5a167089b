/*
 * Drives the map script bridge and the mini-map view model by calling mapAction as page script
 * would. It then checks the WebMapJsCallBack events or aggregator messages that result. Each test
 * builds its own invoker or aggregator, so nothing is shared between them.
 */
using System.Collections.Generic;
using DorriRo.Core.Events;
using DorriRo.Map;
using DorriRo.Map.ViewModels;
using DorriRo.Model.Map;
using DorriRo.Model.Sys;
using Prism.Events;
using Xunit;

namespace DorriRo.Tests
{
    public class MapInvokerTests
    {
        [Fact]
        public void ScriptCallbackIsTaggedWithTheInvokersDisplayType()
        {
            // With no list of maps, the invoker's own DisplayType is stamped on the single event
            // it raises.
            var invoker = new XYWebMapJSInvoker { DisplayType = MapDisplayType.Normal };
            var raised = new List<WebMapJSEventArgs>();
            // Collects every raised event, so the count of calls made to the handler can be
            // checked.
            invoker.WebMapJsCallBack += raised.Add;

            invoker.mapAction((int)WebMapCallbackType.PlayVideo, "101");

            var args = Assert.Single(raised);
            Assert.Equal(WebMapCallbackType.PlayVideo, args.CmdType);
            Assert.Equal("101", args.Args);
            Assert.Equal(MapDisplayType.Normal, args.MapDisplayType);
        }

        [Fact]
        public void ScriptCallbackForManyMapsRaisesOneEachWithNoneAsTheCurrentType()
        {
            var invoker = new XYWebMapJSInvoker { DisplayType = MapDisplayType.Open };
            var raised = new List<WebMapJSEventArgs>();
            invoker.WebMapJsCallBack += raised.Add;

            // Three calls yield two events, Scenes and then Open, where Open stands in for the
            // None entry. The empty array and the null list add no event.
            invoker.mapAction((int)WebMapCallbackType.BuildingClick, "7", new[] { (int)MapDisplayType.Scenes, (int)MapDisplayType.None });
            invoker.mapAction((int)WebMapCallbackType.BuildingClick, "7", new int[0]);
            invoker.mapAction((int)WebMapCallbackType.BuildingClick, "7", null);

            Assert.Equal(new[] { MapDisplayType.Scenes, MapDisplayType.Open }, raised.ConvertAll(a => a.MapDisplayType));
        }
    }

    public class MiniMapTests
    {
        [Fact]
        public void MiniMapRelaysThePagesCentreReplyAsGetMapCenter()
        {
            var aggregator = new EventAggregator();
            var model = new EllipseMapViewModel();
            model.Init(aggregator);
            // EllipseMapContainer tags its callbacks Mini, and the model acts on them.
            model.JsInvoker.DisplayType = MapDisplayType.Mini;
            EventDataContext published = null;
            aggregator.GetEvent<MapEvent>().Subscribe(e => published = e, ThreadOption.PublisherThread, true);

            // The reply text is relayed unchanged as Parameter, with code GetMapCenter, through
            // the aggregator passed to Init.
            model.JsInvoker.mapAction((int)WebMapCallbackType.GetMapLevelAndCenterPoint, "106.55,29.56,14");

            Assert.Equal(MsgType.GetMapCenter, published.Code);
            Assert.Equal("106.55,29.56,14", published.Parameter);
        }
    }
}
