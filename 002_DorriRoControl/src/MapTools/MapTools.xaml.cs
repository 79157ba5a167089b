/*
 * User control that funnels clicks from its tool buttons into one bubbling ButtonClick routed
 * event. ToolItemClick builds a plain RoutedEventArgs whose Source is the clicked button. A host
 * can therefore subscribe once to ButtonClick and tell the tools apart by Source.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DorriRo.Control.MapTools
{
    /// <summary>
    /// MapTools.xaml 的交互逻辑
    /// </summary>
    public partial class MapTools : UserControl
    {
        private static readonly RoutedEvent ButtonClickEvent = EventManager.RegisterRoutedEvent("ButtonClick", RoutingStrategy.Bubble, typeof(EventHandler), typeof(MapTools));
        public event RoutedEventHandler ButtonClick
        {
            add { AddHandler(ButtonClickEvent, value); }
            remove { RemoveHandler(ButtonClickEvent, value); }
        }
        public MapTools()
        {
            InitializeComponent();
            this.Loaded += MapTools_Loaded;

        }

        private void MapTools_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void ToolItemClick(object sender, RoutedEventArgs e)
        {
            Button btn = (sender as Button);
            RoutedEventArgs routedArg = new RoutedEventArgs();
            routedArg.RoutedEvent = ButtonClickEvent;
            routedArg.Source = btn;
            // Raised from this control rather than from the button, so handlers on elements above
            // MapTools receive it as it bubbles up.
            this.RaiseEvent(routedArg);

        }

    }
}
