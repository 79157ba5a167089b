using System;

namespace DorriRo.Control.Arrows
{
    /// <summary>
    /// Arrow ends which cap shall be displayed
    /// </summary>
    [Flags]
    public enum ArrowEnds
    {
        /// <summary>
        /// No line cap
        /// </summary>
        None = 0,

        /// <summary>
        /// Arrow cap drawn on the start of the line
        /// </summary>
        Start = 1,
        
        /// <summary>
        /// Arrow cap drawn on the end of the line
        /// </summary>
        End = 2,

        /// <summary>
        /// Arrow cap drawn on the start and end of the line
        /// </summary>
        Both = Start | End
    }
}
