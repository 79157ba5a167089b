using System.Windows;

namespace DorriRo.Model.Sys
{
    /// <summary>
    /// A pop-up window in the window bar: the window, the screen it is on, whether it is shown full
    /// screen, and its normal size to restore to.
    /// </summary>
    public class PopupWindowInfo
    {
        public Window Win { get; set; }

        public bool FullScreen { get; set; }

        /// <summary>
        /// Zero-based screen number.
        /// </summary>
        public int ScreenIndex { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }
    }
}
