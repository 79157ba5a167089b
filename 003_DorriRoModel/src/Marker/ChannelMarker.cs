namespace DorriRo.Model.Marker
{
    /// <summary>
    /// A marker drawn on a channel's video.
    /// </summary>
    public class ChannelMarker
    {
        public string Name { get; set; }

        public int ChanID { get; set; }

        public int RowIndex { get; set; }

        public string CreateUser { get; set; }
    }
}
