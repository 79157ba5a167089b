/*
 * Routed event arguments carrying a settable integer Index, which stays 0 until the raiser assigns
 * it.
 */
using System.Windows;

namespace DorriRo.Control.WPF
{
    public class WaterDropButtonGroupRoutedEventArgs : RoutedEventArgs
    {
        public WaterDropButtonGroupRoutedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source)
        {

        }
        public int Index { get; set; }
    }
}
