using System.Collections.Generic;

namespace DorriRo.Model.Map
{
    /// <summary>
    /// A point of a map layer as the page script and the platform data give it: a channel, a pole
    /// (with its channels in Items) or a building.
    /// </summary>
    public class LayerPoint
    {
        public string uuid { get; set; }

        public int pointId { get; set; }

        public string pointName { get; set; }

        public string parentUid { get; set; }

        public string chanId { get; set; }

        public int layerId { get; set; }

        public bool isBuilding { get; set; }

        public double PX { get; set; }

        public double PY { get; set; }

        public bool online { get; set; }

        public List<LayerPoint> Items { get; set; } = new List<LayerPoint>();
    }
}
