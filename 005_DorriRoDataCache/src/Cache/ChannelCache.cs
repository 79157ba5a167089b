using System.Collections.Generic;
using System.Linq;
using DorriRo.Dal;
using DorriRo.Model.Map;
using DorriRo.Model.Marker;
using DorriRo.Model.Video;

namespace DorriRo.DataCache
{
    /// <summary>
    /// The channel tree, channels, poles, patrol tours and markers of the platform, built from the
    /// data file.
    /// </summary>
    public static class ChannelCache
    {
        /// <summary>
        /// The root groups, each holding its child groups and channels.
        /// </summary>
        public static List<ChanGroupInfo> ListGroup { get; private set; } = new List<ChanGroupInfo>();

        public static Dictionary<int, ChanGroupInfo> DictGroup { get; private set; } = new Dictionary<int, ChanGroupInfo>();

        public static Dictionary<int, ChannelInfo> ChannelDic { get; private set; } = new Dictionary<int, ChannelInfo>();

        /// <summary>
        /// Poles by uuid.
        /// </summary>
        public static Dictionary<string, LayerPoint> DicChannelRod { get; private set; } = new Dictionary<string, LayerPoint>();

        public static Dictionary<string, string> DictGunBallMapping { get; private set; } = new Dictionary<string, string>();

        /// <summary>
        /// The root nodes of the patrol tree.
        /// </summary>
        public static List<GroupTurn> ListGroupTurn { get; private set; } = new List<GroupTurn>();

        public static List<ChannelMarker> ListMarker { get; private set; } = new List<ChannelMarker>();

        public static void Load(PlatformData data)
        {
            // A duplicate group ID throws here.
            DictGroup = data.Groups.ToDictionary(g => g.ID);
            foreach (ChanGroupInfo group in data.Groups)
            {
                // Every list must exist before linking starts, because a parent may come after its
                // child in data.Groups.
                group.ChildNode = new List<ChanGroupInfo>();
                group.ChannelNode = new List<ChannelInfo>();
            }
            var roots = new List<ChanGroupInfo>();
            foreach (ChanGroupInfo group in data.Groups)
            {
                ChanGroupInfo parent;
                // A group whose ParentID matches no group becomes a root.
                if (DictGroup.TryGetValue(group.ParentID, out parent))
                {
                    group.ParentNode = parent;
                    parent.ChildNode.Add(group);
                }
                else
                {
                    roots.Add(group);
                }
            }
            // BuildTurns below looks channels up here, so this must be set before it runs. A
            // duplicate ChanID throws.
            ChannelDic = data.Channels.ToDictionary(c => c.ChanID);
            foreach (ChannelInfo channel in data.Channels)
            {
                ChanGroupInfo group;
                // A channel whose group is missing stays findable by ID but appears in no tree.
                if (DictGroup.TryGetValue(channel.GroupID, out group))
                {
                    channel.ParentNode = group;
                    group.ChannelNode.Add(channel);
                }
            }
            // Counts run only after every channel is attached, so each subtree total is complete.
            foreach (ChanGroupInfo root in roots)
            {
                Count(root);
            }
            ListGroup = roots;

            DicChannelRod = data.Rods.ToDictionary(r => r.uuid);
            // This holds the same dictionary object as data, and ListMarker holds the same list.
            // Neither is copied.
            DictGunBallMapping = data.GunBallMapping;
            ListGroupTurn = BuildTurns(data.GroupTurns);
            ListMarker = data.Markers;
        }

        private static List<GroupTurn> BuildTurns(List<GroupTurn> turns)
        {
            var byId = turns.ToDictionary(t => t.ID);
            var roots = new List<GroupTurn>();
            foreach (GroupTurn turn in turns)
            {
                // Unknown channel IDs are dropped, and the remaining cameras keep their saved
                // order.
                turn.ChannelNode = turn.ChanIDs.Select(FindChanInfoById).Where(c => c != null).ToList();
                GroupTurn parent;
                if (byId.TryGetValue(turn.ParentID, out parent))
                {
                    // ChildGroup is not reset here, unlike the group lists above. It must already
                    // exist, and passing the same turn objects twice would add each child twice.
                    parent.ChildGroup.Add(turn);
                }
                else
                {
                    roots.Add(turn);
                }
            }
            return roots;
        }

        /// <summary>
        /// Each group's totals include all its descendants. For example, 2 own channels plus a
        /// child with 3 (1 online) gives ChannelCount 5 and an OnLineCount of its own online
        /// channels plus 1.
        /// </summary>
        private static void Count(ChanGroupInfo group)
        {
            group.ChannelCount = group.ChannelNode.Count;
            group.OnLineCount = group.ChannelNode.Count(c => c.IsOnline);
            foreach (ChanGroupInfo child in group.ChildNode)
            {
                Count(child);
                group.ChannelCount += child.ChannelCount;
                group.OnLineCount += child.OnLineCount;
            }
        }

        /// <summary>
        /// Gives null for an unknown ID. The lookup finder below does the same.
        /// </summary>
        public static ChannelInfo FindChanInfoById(int chanId)
        {
            ChannelInfo info;
            ChannelDic.TryGetValue(chanId, out info);
            return info;
        }

        public static ChanGroupInfo FindChanGroupByGroupId(int groupId)
        {
            ChanGroupInfo info;
            DictGroup.TryGetValue(groupId, out info);
            return info;
        }

        /// <summary>
        /// This is a linear scan. If a ChanNo repeats, the first match is returned.
        /// </summary>
        public static ChannelInfo FindChanInfoByChanNo(string chanNo)
        {
            return ChannelDic.Values.FirstOrDefault(c => c.ChanNo == chanNo);
        }

        /// <summary>
        /// The markers of a channel whose name holds the keyword; an empty keyword gives them all.
        /// </summary>
        public static List<ChannelMarker> FindChannelMarkerByKeyWord(string keyWord, int belongChanId)
        {
            // Matching is case-sensitive. A null keyword also returns all markers, and a marker
            // with no name matches only a null or empty keyword.
            return ListMarker.Where(m => m.ChanID == belongChanId
                && (string.IsNullOrEmpty(keyWord) || (m.Name != null && m.Name.Contains(keyWord)))).ToList();
        }
    }
}
