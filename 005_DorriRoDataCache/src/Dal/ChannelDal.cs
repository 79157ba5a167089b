using System.IO;
using System.Linq;
using DorriRo.Model.Sys;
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

        public void Save(PlatformData data)
        {
            lock (sync)
            {
                File.WriteAllText(DataFile, JsonConvert.SerializeObject(data, Formatting.Indented));
            }
        }
    }
}
