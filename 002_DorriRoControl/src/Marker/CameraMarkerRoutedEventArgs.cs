/*
 * Routed event arguments that carry an image marker model and a confirm flag, which starts out
 * true.
 */
using System.Windows;
using DorriRo.Model.Marker;

namespace DorriRo.Control.Marker
{
    public class CameraMarkerRoutedEventArgs : RoutedEventArgs
    {
        public bool IsConfirm { get; set; } = true;

        public CameraMarkerRoutedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source) { }

        public ImageMarkerModel Model { get; set; }
    }
}
