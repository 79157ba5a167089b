/*
 * Tests for the caches built from the test data: the channel tree and its lookups, the marker
 * keyword search, the map layer JSON and area selections, deleting groups from the data file, and
 * rights and server lookups. Each test loads a fresh copy of the data in the constructor, because
 * xUnit creates a new instance for every test.
 */
using System.Collections.Generic;
using System.Linq;
using DorriRo.Dal;
using DorriRo.DataCache;
using DorriRo.Model.Map;
using DorriRo.Model.Sys;
using Newtonsoft.Json;
using Xunit;

namespace DorriRo.Tests
{
    public class DataCacheTests
    {
        public DataCacheTests()
        {
            TestData.LoadCopy();
        }

        [Fact]
        public void ChannelCacheBuildsTheTreeAndCountsChannelsUpward()
        {
            Assert.Single(ChannelCache.ListGroup);
            var root = ChannelCache.ListGroup[0];
            // Counts are summed up the tree, so the single root reports all 6 channels and the 4
            // that are online.
            Assert.Equal(6, root.ChannelCount);
            Assert.Equal(4, root.OnLineCount);
            var east = ChannelCache.FindChanInfoById(101);
            // Channel 101 hangs under group 23555, whose parent is the root.
            Assert.Same(ChannelCache.FindChanGroupByGroupId(23555), east.ParentNode);
            Assert.Same(root, east.ParentNode.ParentNode);
            Assert.Same(east, ChannelCache.FindChanInfoByChanNo("C0101"));
            // Unknown IDs and channel numbers give null rather than throwing.
            Assert.Null(ChannelCache.FindChanInfoById(999));
            Assert.Null(ChannelCache.FindChanGroupByGroupId(999));
            Assert.Null(ChannelCache.FindChanInfoByChanNo("none"));
        }

        [Fact]
        public void MarkerKeywordSearchKeepsToTheChannel()
        {
            // An empty keyword returns all of channel 101's markers. A keyword narrows them by
            // name and never reaches the markers of another channel.
            Assert.Equal(2, ChannelCache.FindChannelMarkerByKeyWord("", 101).Count);
            Assert.Equal("停车区", ChannelCache.FindChannelMarkerByKeyWord("停车", 101).Single().Name);
            Assert.Empty(ChannelCache.FindChannelMarkerByKeyWord("停车", 102));
        }

        [Fact]
        public void MapCacheDrawsOnlyChannelsWithCoordinatesAndSplitsBuildings()
        {
            var all = JsonConvert.DeserializeObject<List<LayerPoint>>(MapCache.GetLayerJson());
            // All five channels with coordinates are drawn. The IDs are sorted because order is
            // not asserted.
            Assert.Equal(new[] { "101", "102", "103", "104", "105" }, all.Select(p => p.uuid).OrderBy(u => u));
            var building = JsonConvert.DeserializeObject<List<LayerPoint>>(MapCache.GetBuildingJson());
            Assert.Equal("104", building.Single().uuid);
            var outside = JsonConvert.DeserializeObject<List<LayerPoint>>(MapCache.GetNobuildingJson());
            // Channel 104 is the only one in a building, so the outside layer holds the other
            // four.
            Assert.Equal(4, outside.Count);
        }

        [Fact]
        public void MapCacheSelectsThePointsInsideAShape()
        {
            // Corners in crossed order, as RectangleChoose passes them.
            var rect = JsonConvert.DeserializeObject<List<LayerPoint>>(MapCache.GetLayerForRectangle(106.555, 106.545, 29.560, 29.575));
            // The box spans longitudes 106.545 to 106.555 and latitudes 29.560 to 29.575, which
            // holds 101 and 102.
            Assert.Equal(new[] { "101", "102" }, rect.Select(p => p.uuid).OrderBy(u => u));
            // Points are "longitude,latitude" pairs separated by "|". These three make a triangle
            // that holds only 105.
            var triangle = JsonConvert.DeserializeObject<List<LayerPoint>>(MapCache.GetLayerForPolygon("106.52,29.53|106.545,29.53|106.52,29.56"));
            Assert.Equal("105", triangle.Single().uuid);
        }

        [Fact]
        public void DelGroupTurnRemovesTheGroupAndItsToursFromTheDataFile()
        {
            // Deleting group 1 also removes its tour (ID 2), leaving only entry 3, so a later
            // delete of 2 returns false.
            Assert.True(ChannelDal.Instance.DelGroupTurn(1));
            Assert.Equal(new[] { 3 }, ChannelDal.Instance.Read().GroupTurns.Select(t => t.ID));
            Assert.False(ChannelDal.Instance.DelGroupTurn(2));
        }

        [Fact]
        public void RightsAndServersComeFromTheDataFile()
        {
            // The loaded user has the playback right. User 2 lacks the mark-manage right, and with
            // no user set every check is false.
            Assert.True(UserRightCache.CheckPermission(emUserRight.手机客户端_历史回放));
            UserCache.User = ChannelDal.Instance.Read().Users.Single(u => u.User_ID == 2);
            Assert.False(UserRightCache.CheckPermission(emUserRight.SYSRIGHT_MARK_MANAGE));
            UserCache.User = null;
            Assert.False(UserRightCache.CheckPermission(emUserRight.SYSRIGHT_MARK_EDIT));
            // Server 380 is found with its port, while an unknown ID gives null.
            Assert.Equal(9092, ServerInfoCache.GetServerInfo(380).Port);
            Assert.Null(ServerInfoCache.GetServerInfo(1));
        }
    }
}
