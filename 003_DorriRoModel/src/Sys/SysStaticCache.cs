using System.Windows;
using Prism.Events;

namespace DorriRo.Model.Sys
{
    /// <summary>
    /// Process-wide objects that the host sets at start.
    /// </summary>
    public static class SysStaticCache
    {
        public static IEventAggregator EventAggregator { get; set; }

        /// <summary>
        /// The video window that owns the marker dialogs.
        /// </summary>
        public static Window WinVideoMarker { get; set; }
    }
}
