using System.Windows;

namespace DorriRo.Control.BlctLibText
{
    /// <summary>
    /// Specifies some orientation.
    /// </summary>
    public enum Orientation
    {
        /// <summary>
        /// Specifies that something has horizontal orientation.
        /// </summary>
        Horizontal = 0,
        /// <summary>
        /// Specifies that something has vertical orientation.
        /// </summary>
        Vertical = 1
    }

    /// <summary>
    /// <para>
    /// Determines the horizontal, justification, and indent variables for text.</para>
    /// </summary>
    /// <remarks>
    /// <para>
    /// <see cref="TextAlignment"/> is not the same as <see cref="HorizontalAlignment"/> nor is it the same
    /// as <see cref="VerticalAlignment"/>.</para>
    /// </remarks>
    public enum TextAlignment
    {
        /// <summary>
        /// Wrapped lines of text are aligned to the left edge of the text area.
        /// </summary>
        Left = 0,
        /// <summary>
        /// Wrapped lines of text are aligned to the top edge of the text area.
        /// </summary>
        Top = 0,
        /// <summary>
        /// Wrapped lines of text are aligned to the right edge of the text area.
        /// </summary>
        Right = 1,
        /// <summary>
        /// Wrapped lines of text are aligned to the bottom edge of the text area.
        /// </summary>
        Bottom = 1,
        /// <summary>
        /// Wrapped lines of text are centered within the text area.
        /// </summary>
        Center = 2,
        /// <summary>
        /// Wrapped lines of text are aligned to both the left and right edges of 
        /// the text area. The space between words is adjusted so that the text lines up with both 
        /// margins. The last wrapped line of a paragraph is aligned to the left edge.
        /// </summary>
        Justify = 3,
        /// <summary>
        /// Wrapped lines of text are aligned to both the left and right edges of
        /// the text area. The space between words is adjusted so that the text lines up with both
        /// margins. The last wrapped line of a paragraph is also justified.
        /// </summary>
        ForceJustify = 4
    }
}
