using System.Collections.Generic;
using System.IO;
using System.Linq;
using DorriRo.Model.Sys;
using DorriRo.Model.Video;
using Newtonsoft.Json;

namespace DorriRo.Dal
{
    /// <summary>
    /// Reads and writes the platform's data file named in the settings.
    /// </summary>
    public class ChannelDal
    {
        public static ChannelDal Instance { get; } = new ChannelDal();

        private readonly object sync = new object();

        public string DataFile
        {
            get { return SysSettings.Current.DataFile; }
        }

        public PlatformData Read()
        {
            lock (sync)
            {
                return JsonConvert.DeserializeObject<PlatformData>(File.ReadAllText(DataFile)) ?? new PlatformData();
            }
        }

        /// <summary>
        /// Removes the patrol group or tour with this ID, and everything under it, from the data
        /// file; false when there is none.
        /// </summary>
        public bool DelGroupTurn(int id)
        {
            lock (sync)
            {
                PlatformData data = Read();
                if (!data.GroupTurns.Any(t => t.ID == id))
                {
                    return false;
                }
                var removed = new System.Collections.Generic.HashSet<int> { id };
                int count;
                do
                {
                    count = removed.Count;
                    foreach (var turn in data.GroupTurns.Where(t => removed.Contains(t.ParentID)).ToList())
                    {
                        removed.Add(turn.ID);
                    }
                }
                while (removed.Count > count);
                data.GroupTurns.RemoveAll(t => removed.Contains(t.ID));
                Save(data);
                return true;
            }
        }

        /// <summary>
        /// Writes the patrol group or tour to the data file: one with ID 0 is added under a new ID
        /// (set on turn), another replaces the one with its ID; false when there is none.
        /// </summary>
        public bool SaveGroupTurn(GroupTurn turn)
        {
            lock (sync)
            {
                PlatformData data = Read();
                GroupTurn saved;
                if (turn.ID == 0)
                {
                    turn.ID = data.GroupTurns.Select(t => t.ID).DefaultIfEmpty().Max() + 1;
                    saved = new GroupTurn { ID = turn.ID };
                    data.GroupTurns.Add(saved);
                }
                else
                {
                    saved = data.GroupTurns.FirstOrDefault(t => t.ID == turn.ID);
                    if (saved == null)
                    {
                        return false;
                    }
                }
                saved.ParentID = turn.ParentID;
                saved.Name = turn.Name;
                saved.UserID = turn.UserID;
                saved.TreeType = turn.TreeType;
                saved.Interval = turn.Interval;
                saved.ChanIDs = turn.ChannelNode.Select(c => c.ChanID).ToList();
                Save(data);
                return true;
            }
        }

        /// <summary>
        /// Gives each user (other than the owner) a copy of the patrol group with everything under
        /// it, as a new root of their tree; false when there is no group with this ID.
        /// </summary>
        public bool ShareGroupTurn(int id, List<int> userIds)
        {
            lock (sync)
            {
                PlatformData data = Read();
                GroupTurn source = data.GroupTurns.FirstOrDefault(t => t.ID == id);
                if (source == null)
                {
                    return false;
                }
                int lastId = data.GroupTurns.Max(t => t.ID);
                foreach (int userId in userIds.Where(u => u != source.UserID).Distinct())
                {
                    CopyGroupTurn(data, source, 0, userId, ref lastId);
                }
                Save(data);
                return true;
            }
        }

        private static void CopyGroupTurn(PlatformData data, GroupTurn source, int parentId, int userId, ref int lastId)
        {
            List<GroupTurn> children = data.GroupTurns.Where(t => t.ParentID == source.ID).ToList();
            GroupTurn copy = new GroupTurn { ID = ++lastId, ParentID = parentId, Name = source.Name, UserID = userId, TreeType = source.TreeType, Interval = source.Interval, ChanIDs = source.ChanIDs };
            data.GroupTurns.Add(copy);
            foreach (GroupTurn child in children)
            {
                CopyGroupTurn(data, child, copy.ID, userId, ref lastId);
            }
        }

        public void Save(PlatformData data)
        {
            lock (sync)
            {
                File.WriteAllText(DataFile, JsonConvert.SerializeObject(data, Formatting.Indented));
            }
        }
    }
}
