using Newtonsoft.Json;
using Prism.Mvvm;

namespace DorriRo.Model.Video
{
    /// <summary>
    /// One camera channel of the platform.
    /// </summary>
    public class ChannelInfo : BindableBase
    {
        public int ChanID { get; set; }

        public string ChanName { get; set; } = string.Empty;

        public string ChanNo { get; set; } = string.Empty;

        public string ChanIP { get; set; } = string.Empty;

        public int ChanPort { get; set; }

        public int ChanIndex { get; set; }

        public int ChanTypeKey { get; set; }

        public int GroupID { get; set; }

        /// <summary>
        /// Comma-separated tags; may be null.
        /// </summary>
        public string TagName { get; set; }

        /// <summary>
        /// Map coordinates (longitude, latitude); 0 when the channel has none.
        /// </summary>
        public double PX { get; set; }

        public double PY { get; set; }

        /// <summary>
        /// The channel stands in a building, so the map draws it on the building layer.
        /// </summary>
        public bool IsBuilding { get; set; }

        public bool IsARCamera { get; set; }

        public bool IsMasked { get; set; }

        public string NosensitiveUrl { get; set; }

        public string GifImgUrl { get; set; }

        public string BrandShowName { get; set; }

        private bool isOnline;
        public bool IsOnline
        {
            get { return isOnline; }
            set { SetProperty(ref isOnline, value); }
        }

        private bool isPlaying;
        [JsonIgnore]
        public bool IsPlaying
        {
            get { return isPlaying; }
            set { SetProperty(ref isPlaying, value); }
        }

        /// <summary>
        /// The group that holds the channel; a field, as the tree reads it by reflection.
        /// </summary>
        [JsonIgnore]
        public ChanGroupInfo ParentNode;
    }
}
