namespace DorriRo.Model.Marker
{
    /// <summary>
    /// A point marker with a name label.
    /// </summary>
    public class PointInfoMarkerModel : MarkerModel
    {
        private int showKind;
        /// <summary>
        /// 1 banner, 2 hexagon.
        /// </summary>
        public int ShowKind
        {
            get { return showKind; }
            set { SetProperty(ref showKind, value); }
        }

        private int imgType;
        /// <summary>
        /// 1 dome camera, 3 building, 4 bullet camera, 5 nothing.
        /// </summary>
        public int ImgType
        {
            get { return imgType; }
            set { SetProperty(ref imgType, value); }
        }

        private string pointInfoColor;
        /// <summary>
        /// "Orange", "Cyanblue" or "Green".
        /// </summary>
        public string PointInfoColor
        {
            get { return pointInfoColor; }
            set { SetProperty(ref pointInfoColor, value); }
        }

        private int textDirection;
        /// <summary>
        /// Side of the label, clockwise from 1 left: 2 up-left, 3 up, 4 up-right, 5 right,
        /// 6 down-right, 7 down, 8 down-left.
        /// </summary>
        public int TextDirection
        {
            get { return textDirection; }
            set { SetProperty(ref textDirection, value); }
        }
    }
}
