/*
 * Routed event arguments that can carry a command string alongside the usual routed event and
 * source.
 */
using System.Windows;

namespace DorriRo.Control.ImageControls
{
    public class ImageViewerEventArgs : RoutedEventArgs
    {
        public ImageViewerEventArgs()
        { }
        public ImageViewerEventArgs(RoutedEvent routedEvent):base(routedEvent)
        {}
        public ImageViewerEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source)
        {}

        public ImageViewerEventArgs(RoutedEvent routedEvent, object source,string commandStr) : base(routedEvent, source)
        {
            CommandStr = commandStr;
        }

        /// <summary>
        /// Only the four-argument constructor sets this; the other constructors leave it null.
        /// </summary>
        public string CommandStr { get; set; }
    }

}
