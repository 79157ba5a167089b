using System.Collections.Generic;
using DorriRo.Model.Dal;
using DorriRo.Model.Map;
using DorriRo.Model.Marker;
using DorriRo.Model.Video;

namespace DorriRo.Dal
{
    /// <summary>
    /// The platform's data as the data file holds it: flat lists linked by ParentID.
    /// </summary>
    public class PlatformData
    {
        public List<ChanGroupInfo> Groups { get; set; } = new List<ChanGroupInfo>();

        public List<ChannelInfo> Channels { get; set; } = new List<ChannelInfo>();

        /// <summary>
        /// Poles, each with its channels in Items.
        /// </summary>
        public List<LayerPoint> Rods { get; set; } = new List<LayerPoint>();

        /// <summary>
        /// Gun camera number to the number of its ball camera.
        /// </summary>
        public Dictionary<string, string> GunBallMapping { get; set; } = new Dictionary<string, string>();

        public List<GroupTurn> GroupTurns { get; set; } = new List<GroupTurn>();

        public List<ChannelMarker> Markers { get; set; } = new List<ChannelMarker>();

        public List<OrganizationInfo> Organizations { get; set; } = new List<OrganizationInfo>();

        public List<UserInfo> Users { get; set; } = new List<UserInfo>();

        /// <summary>
        /// The logged-in user.
        /// </summary>
        public int CurrentUserID { get; set; }

        public List<ServerInfo> Servers { get; set; } = new List<ServerInfo>();
    }
}
