/*
 * Holds the data for a polyline made of LineModule segments, plus a closed flag and an optional
 * label.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace DorriRo.Control.ImageControls
{
    public class LinesModule : BaseModule,INotifyPropertyChanged
    {

        /// <summary>
        /// Starts null. Because List&lt;T&gt; raises no change events, only assigning a new list is
        /// reported under "Lines"; adding segments to the existing list is not reported.
        /// </summary>
        private List<LineModule> _lines;
        private FontModule font;

        public List<LineModule> Lines
        {
            get
            {
                return _lines;
            }
            set
            {
                _lines = value;
                SerPortertyChanged("Lines");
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

        public FontModule Font { get => font; set { font = value; SerPortertyChanged("Font"); } }
        public override OperationType ElementType { get; set; } = OperationType.DrawPLine;

    }
}
