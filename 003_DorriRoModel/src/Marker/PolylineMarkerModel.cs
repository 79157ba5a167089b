using System.Windows.Media;

namespace DorriRo.Model.Marker
{
    /// <summary>
    /// A polygon marker: its corners, colour key and fill.
    /// </summary>
    public class PolylineMarkerModel : MarkerModel
    {
        private PointCollection points = new PointCollection();
        public PointCollection Points
        {
            get { return points; }
            set { SetProperty(ref points, value); }
        }

        private string color;
        /// <summary>
        /// "Orange", "Cyanblue", "Green", "Yellow" or "Purple".
        /// </summary>
        public string Color
        {
            get { return color; }
            set { SetProperty(ref color, value); }
        }

        private bool isShowEditText;
        /// <summary>
        /// The name editor is shown.
        /// </summary>
        public bool IsShowEditText
        {
            get { return isShowEditText; }
            set { SetProperty(ref isShowEditText, value); }
        }

        private Brush fillBrush;
        public Brush FillBrush
        {
            get { return fillBrush; }
            set { SetProperty(ref fillBrush, value); }
        }
    }
}
