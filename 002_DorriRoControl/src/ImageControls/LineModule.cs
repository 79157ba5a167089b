/*
 * Holds the data for a single straight segment: start and end points, a stroke weight, an arrow
 * flag and an optional label. Each setter calls SerPortertyChanged with its property's name.
 * LinesModule keeps a list of these segments.
 */
using System.Windows;

namespace DorriRo.Control.ImageControls
{
    public class LineModule:BaseModule
    {
        /// <summary>
        /// Both ends start at (0,0), so a fresh line has zero length. The weight defaults to 1, and
        /// no arrow is requested.
        /// </summary>
        private Point startPoint = new Point();
        private Point endPoint = new Point();
        private double weight = 1;

        private bool hasArrow = false;
        private FontModule font;


        public Point StartPoint
        {
            get
            {
                return startPoint;
            }
            set
            {
                startPoint = value;
                SerPortertyChanged("StartPoint");
            }
        }

        public Point EndPoint
        {
            get
            {
                return endPoint;
            }
            set
            {
                endPoint = value;
                SerPortertyChanged("EndPoint");
            }
        }

        public double Weight
        {
            get
            {
                return weight;
            }
            set
            {
                weight = value;
                SerPortertyChanged("Weight");
            }
        }

        public bool HasArrow
        {
            get
            {
                return hasArrow;
            }
            set
            {
                hasArrow = value;
                SerPortertyChanged("HasArrow");
            }
        }

        /// <summary>
        /// Font stays null unless a label is assigned, so readers of this property must allow for
        /// null.
        /// </summary>
        public FontModule Font { get => font; set { font = value;
                SerPortertyChanged("Font");
            } }
        public override OperationType ElementType { get; set; } = OperationType.DrawLine;

    }



}
