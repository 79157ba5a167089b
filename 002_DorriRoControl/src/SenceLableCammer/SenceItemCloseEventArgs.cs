/*
 * Carries the CammerNoValue of a closed label along with the CloseItem routed event raised by
 * SenceLableImageControl.
 */
using System.Windows;

namespace DorriRo.Control.SenceLableCammer
{
    public class SenceItemCloseEventArgs : RoutedEventArgs
    {
        public SenceItemCloseEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source)
        {
        }

        /// <summary>
        /// 标签信息
        /// </summary>
        public CammerNoValue Info { get; set; }

    }
}
