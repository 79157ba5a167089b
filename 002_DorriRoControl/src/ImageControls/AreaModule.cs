/*
 * Holds the data for a drawn area shape: an ordered point list, whether the outline is closed, an
 * optional text label and a stroke weight. Each setter calls SerPortertyChanged with its
 * property's name.
 */
using System.Collections.ObjectModel;
using System.Windows;

namespace DorriRo.Control.ImageControls
{
    public class AreaModule : BaseModule
    {
        private ObservableCollection<Point> _points = new ObservableCollection<Point>();

        /// <summary>
        /// Assigning replaces the whole collection and is reported under "Points". Adding or
        /// removing points changes the existing ObservableCollection, which raises its own
        /// CollectionChanged instead.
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

        /// <summary>
        /// Font stays null until a label is assigned.
        /// </summary>
        public FontModule Font { get => font; set { font = value; SerPortertyChanged("Font"); } }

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
        public override OperationType ElementType { get; set; } =OperationType.DrawArea;

    }
}
