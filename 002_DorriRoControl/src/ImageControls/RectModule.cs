/*
 * Holds the data for a rectangle given as a point list, with a closed flag, an optional label and
 * a stroke weight. Apart from its ElementType default, it carries the same members as AreaModule.
 */
using System.Collections.ObjectModel;
using System.Windows;

namespace DorriRo.Control.ImageControls
{
    public class RectModule : BaseModule
    {
        private ObservableCollection<Point> _points = new ObservableCollection<Point>();

        /// <summary>
        /// Replacing the collection is reported under "Points". Editing points in place relies on
        /// the ObservableCollection's own CollectionChanged.
        /// </summary>
        public ObservableCollection<Point> Points
        {
            get
            {
                return _points;
            }
            set
            {
                _points = value;
                SerPortertyChanged("Points");
            }
        }

        private bool _isClose = true;

        public bool IsClose
        {
            get { return _isClose; }
            set { _isClose = value;
                SerPortertyChanged("IsClose");
            }
        }

        private FontModule font;

        public FontModule Font { get => font; set { font = value; SerPortertyChanged("Font"); } }

        /// <summary>
        /// Weight starts at 1 and, like the other setters, is reported even when the new value
        /// equals the old one.
        /// </summary>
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

        public override OperationType ElementType { get; set; } =OperationType.DrawRect;

    }
}
