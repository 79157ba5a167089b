/*
 * Defines a styled toggle button for a map layer entry, and a routed event that reports changes to
 * the button's own IsSelected property. The constructor loads a resource dictionary from the
 * control library and applies its MapLayerToggleButtonStyle, so the button's look comes from XAML
 * rather than code. Changing IsSelected raises the bubbling CheckRoute event with a
 * CheckRouteEventArgs that carries the new value. A parent container can then handle every layer
 * button through one handler.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace DorriRo.Control.MapLayerControl
{
    public class MapLayerToggleButton : ToggleButton
    {
        private static readonly RoutedEvent CheckRouteEvent = EventManager.RegisterRoutedEvent("CheckRoute", RoutingStrategy.Bubble, typeof(EventArgs), typeof(MapLayerToggleButton));
        public event RoutedEventHandler CheckRoute
        {
            add
            {
                this.AddHandler(CheckRouteEvent, value);
            }
            remove
            {
                this.RemoveHandler(CheckRouteEvent, value);
            }
        }

        public static readonly DependencyProperty GroupIndexIDProperty =
       DependencyProperty.Register("GroupIndexID", typeof(int), typeof(MapLayerToggleButton), new PropertyMetadata(0));


        public static readonly DependencyProperty ChennelCountProperty =
       DependencyProperty.Register("ChennelCount", typeof(string), typeof(MapLayerToggleButton), new PropertyMetadata("镜头数量"));

        public static readonly DependencyProperty LayerImageSourceProperty =
       DependencyProperty.Register("LayerImageSource", typeof(ImageSource), typeof(MapLayerToggleButton), new PropertyMetadata(null));

        /// <summary>
        /// IsSelected is separate from the inherited IsChecked and defaults to true, so a new
        /// button starts selected without the callback running. The callback runs only when the
        /// value actually changes: setting false and then false again raises CheckRoute once.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool?), typeof(MapLayerToggleButton), new PropertyMetadata(true, new PropertyChangedCallback(
       (d, e) =>
       {
           MapLayerToggleButton button = (d as MapLayerToggleButton);
           CheckRouteEventArgs arg = new CheckRouteEventArgs();
           arg.RoutedEvent = CheckRouteEvent;
           arg.Source = button;
           arg.IsSelected = button.IsSelected;
           button.RaiseEvent(arg);
       }
        )));

        public MapLayerToggleButton()
        {
            var dict = new ResourceDictionary();
            dict.Source = new Uri(@"pack://application:,,,/DorriRo.Control;component/MapLayerControl/MapLayerCustomControl.xaml");

            // Find by key 
            Style style = dict["MapLayerToggleButtonStyle"] as Style;
            // If the key is absent from the dictionary, the as cast yields null and no custom
            // style is applied.
            this.Style = style;
        }

        public int GroupIndexID
        {
            get { return (int)GetValue(GroupIndexIDProperty); }
            set { SetValue(GroupIndexIDProperty, value); }
        }

        public string ChennelCount
        {
            get { return (string)GetValue(ChennelCountProperty); }
            set { SetValue(ChennelCountProperty, value); }
        }

        public ImageSource LayerImageSource
        {
            get { return (ImageSource)GetValue(LayerImageSourceProperty); }
            set { SetValue(LayerImageSourceProperty, value); }
        }

        public bool? IsSelected
        {
            get { return (bool?)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }


        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
        }
    }

    /// <summary>
    /// Carries the IsSelected value read when the change happened. The initializer's true is
    /// overwritten whenever the property callback raises the event.
    /// </summary>
    public class CheckRouteEventArgs : RoutedEventArgs
    {
        public bool? IsSelected { get; set; } = true;
    }
}
