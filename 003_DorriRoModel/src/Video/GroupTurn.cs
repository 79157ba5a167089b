using System.Collections.Generic;
using Newtonsoft.Json;
using Prism.Mvvm;

namespace DorriRo.Model.Video
{
    /// <summary>
    /// A node of the patrol tree: a group (TreeType 0) or a tour of channels.
    /// </summary>
    public class GroupTurn : BindableBase
    {
        public int ID { get; set; }

        public int ParentID { get; set; }

        public string Name { get; set; }

        public int UserID { get; set; }

        /// <summary>
        /// 0: a group; otherwise a tour.
        /// </summary>
        public int TreeType { get; set; }

        /// <summary>
        /// A tour's parameter: the seconds each of its cameras is shown.
        /// </summary>
        public int Interval { get; set; } = 10;

        private bool isRunning;
        public bool IsRunning
        {
            get { return isRunning; }
            set { SetProperty(ref isRunning, value); }
        }

        public List<GroupTurn> ChildGroup { get; set; } = new List<GroupTurn>();

        /// <summary>
        /// A tour's cameras in the order they are shown; the data file keeps their IDs in ChanIDs.
        /// </summary>
        [JsonIgnore]
        public List<ChannelInfo> ChannelNode { get; set; } = new List<ChannelInfo>();

        public List<int> ChanIDs { get; set; } = new List<int>();
    }
}
