/*
 * Holds the data for a text label: where it is placed, its size, its font family and the string to
 * show. The other shape modules keep one of these in their Font property.
 */
using System.Windows;
using System.Windows.Media;

namespace DorriRo.Control.ImageControls
{
    public class FontModule:BaseModule
    {
        /// <summary>
        /// A fresh instance sits at (0,0) with size 0, and its family and content are null until
        /// assigned.
        /// </summary>
        private Point location = new Point();
        private double fontSize;

        private FontFamily _fontFamily;
        private string content;

        public Point Location
        {
            get
            {
                return location;
            }
            // The setters here do not compare against the old value, so assigning the same value
            // still calls SerPortertyChanged.
            set
            {
                location = value;
                SerPortertyChanged("Location");
            }
        }

        public double FontSize
        {
            get
            {
                return fontSize;
            }
            set
            {
                fontSize = value;
                SerPortertyChanged("FontSize");
            }
        }

        public FontFamily Family
        {
            get
            {
                return _fontFamily;
            }
            set
            {
                _fontFamily = value;
                SerPortertyChanged("Family");
            }
        }

        public string Content
        {
            get
            {
                return content;
            }
            set
            {
                content = value;
                SerPortertyChanged("Content");
            }
        }
        public override OperationType ElementType { get; set; } = OperationType.Font;

    }
}
