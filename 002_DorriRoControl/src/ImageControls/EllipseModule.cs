/*
 * Holds the data for a drawn ellipse: a center point, separate horizontal and vertical radii, a
 * stroke weight, a closed flag and an optional label. Each setter calls SerPortertyChanged with
 * its property's name.
 */
using System.Windows;

namespace DorriRo.Control.ImageControls
{
    public class EllipseModule:BaseModule
    {
        /// <summary>
        /// The center starts at (0,0) and both radii at 0, so a new instance describes an ellipse
        /// with no size until the radii are set.
        /// </summary>
        private Point _cneterPoint = new Point();
        private double raduisX = 0;
        private double raduisY = 0;
        private FontModule font;

        /// <summary>
        /// Point is a struct, so moving the center means assigning a whole new Point, which goes
        /// through this setter and is reported.
        /// </summary>
        public Point CenterPoint
        {
            get
            {
                return _cneterPoint;
            }
            set
            {
                _cneterPoint = value;
                SerPortertyChanged("CenterPoint");
            }
        }

        public double RaduisX
        {
            get
            {
                return raduisX;
            }
            set
            {
                raduisX = value;
                SerPortertyChanged("RaduisX");
            }
        }

        public double RaduisY
        {
            get
            {
                return raduisY;
            }
            set
            {
                raduisY = value;
                SerPortertyChanged("RaduisY");
            }
        }

        public FontModule Font { get => font; set { font = value;
                SerPortertyChanged("Font");
            } }

        private double _weight = 1;
        public double Weight
        {
            get
            {
                return _weight;
            }
            set
            {
                _weight = value;
                SerPortertyChanged("Weight");
            }
        }

        private bool _isClose=true;

        public bool IsClose
        {
            get { return _isClose; }
            set { 
                _isClose = value;
                SerPortertyChanged("IsClose");

            }
        }


        public override OperationType ElementType { get; set; } = OperationType.DrawEllipse;
    }
}
