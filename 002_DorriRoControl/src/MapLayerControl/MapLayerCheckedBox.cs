/*
 * A CheckBox for map layer lists that marks its own Click as handled, so the click stops bubbling
 * up to parent elements.
 */
using System.Windows.Controls;

namespace DorriRo.Control.MapLayerControl
{
    public class MapLayerCheckedBox : CheckBox
    {
        public MapLayerCheckedBox()
        {
            this.Click += new System.Windows.RoutedEventHandler((d, e) =>
            {
                e.Handled = true;
            });
        }

        protected override void OnClick()
        {
            base.OnClick();
        }
    }
}
