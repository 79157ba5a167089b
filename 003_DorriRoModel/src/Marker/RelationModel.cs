using Prism.Mvvm;

namespace DorriRo.Model.Marker
{
    /// <summary>
    /// The player linked to a marker: where it stands, its colour and type (kept equal to the
    /// marker's), and the side of the marker it is drawn on.
    /// </summary>
    public class RelationModel : BindableBase
    {
        private double x;
        public double X
        {
            get { return x; }
            set { SetProperty(ref x, value); }
        }

        private double y;
        public double Y
        {
            get { return y; }
            set { SetProperty(ref y, value); }
        }

        private string markerColor;
        public string MarkerColor
        {
            get { return markerColor; }
            set { SetProperty(ref markerColor, value); }
        }

        private int markerType;
        public int MarkerType
        {
            get { return markerType; }
            set { SetProperty(ref markerType, value); }
        }

        private int direction;
        /// <summary>
        /// 0 to 7, clockwise from up in 45° steps: 0 up, 2 right, 4 down, 6 left.
        /// </summary>
        public int Direction
        {
            get { return direction; }
            set { SetProperty(ref direction, value); }
        }

        /// <summary>
        /// Draws the player on another side of the marker.
        /// </summary>
        public void ChangeDirection(int direction)
        {
            Direction = direction;
        }
    }
}
