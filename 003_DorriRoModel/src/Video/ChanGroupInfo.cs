using System.Collections.Generic;
using Newtonsoft.Json;
using Prism.Mvvm;

namespace DorriRo.Model.Video
{
    /// <summary>
    /// A group of the channel tree, with its child groups and channels.
    /// </summary>
    public class ChanGroupInfo : BindableBase
    {
        public int ID { get; set; }

        public int ParentID { get; set; }

        public string NodeName { get; set; }

        /// <summary>
        /// The parent group; a field, as the tree reads it by reflection.
        /// </summary>
        [JsonIgnore]
        public ChanGroupInfo ParentNode;

        public List<ChanGroupInfo> ChildNode { get; set; } = new List<ChanGroupInfo>();

        [JsonIgnore]
        public List<ChannelInfo> ChannelNode { get; set; } = new List<ChannelInfo>();

        public int ChannelCount { get; set; }

        public int OnLineCount { get; set; }

        private bool isExpanded;
        [JsonIgnore]
        public bool IsExpanded
        {
            get { return isExpanded; }
            set { SetProperty(ref isExpanded, value); }
        }

        /// <summary>
        /// A copy with its own IsExpanded and its own lists, holding the same child groups and
        /// channels.
        /// </summary>
        public object Clone()
        {
            return new ChanGroupInfo
            {
                ID = ID,
                ParentID = ParentID,
                NodeName = NodeName,
                ParentNode = ParentNode,
                ChildNode = new List<ChanGroupInfo>(ChildNode),
                ChannelNode = new List<ChannelInfo>(ChannelNode),
                ChannelCount = ChannelCount,
                OnLineCount = OnLineCount,
                IsExpanded = IsExpanded
            };
        }
    }
}
