/*
 * Turns the map tool panel's check boxes into layer show and hide requests. Each handler builds an
 * EventDataContext with the parameter "1" and the source "MapModule". It picks the show or hide
 * code for one layer from the box's current state and publishes it as a MapEvent through the
 * static aggregator in SysStaticCache. The layers are the polygon, block, grid, high-building and
 * low-building layers. Only the polygon handler waits for the control to be loaded.
 */
using Prism.Events;

using System;
using System.Windows;
using System.Windows.Controls;
using DorriRo.Core.Events;

namespace DorriRo.Map.Views
{
    /// <summary>
    /// GridToolView.xaml 的交互逻辑
    /// </summary>
    public partial class GridToolView : UserControl
    {
        public GridToolView()
        {
            InitializeComponent();
        }

        private void ChbShowPoly_Checked(object sender, RoutedEventArgs e)
        {
            // This guard drops events raised before the control is loaded, for example when the
            // markup sets an initial IsChecked value. The other handlers have no such guard and
            // publish even during loading.
            if (this.IsLoaded)
            {
                var eventArg = new EventDataContext();
                eventArg.Parameter = "1";
                eventArg.SourceModule = "MapModule";
                // The code is chosen from the box's current state rather than from the event that
                // fired. An indeterminate (null) state would make Value throw
                // InvalidOperationException.
                if (chbShowPoly.IsChecked.Value)
                {
                    eventArg.Code = Model.Sys.MsgType.MapShowNSPoly;
                }
                else
                {
                    eventArg.Code = Model.Sys.MsgType.MapHiddenNSPoly;
                }
                // The static aggregator is used because this view has no injected one.
                Model.Sys.SysStaticCache.EventAggregator.GetEvent<MapEvent>().Publish(eventArg);
            }
        }

        /// <summary>
        /// This uses the same pattern for the block layer, without the loaded check.
        /// </summary>
        private void ChbShowBlock_Checked(object sender, RoutedEventArgs e)
        {
            var eventArg = new EventDataContext();
            eventArg.Parameter = "1";
            eventArg.SourceModule = "MapModule";
            if (chbShowBlock.IsChecked.Value)
            {
                eventArg.Code = Model.Sys.MsgType.MapShowNSBlock;
            }
            else
            {
                eventArg.Code = Model.Sys.MsgType.MapHiddenNSBlock;
            }
            Model.Sys.SysStaticCache.EventAggregator.GetEvent<MapEvent>().Publish(eventArg);
        }

        /// <summary>
        /// This uses the same pattern for the grid layer.
        /// </summary>
        private void ChbShowGrid_Checked(object sender, RoutedEventArgs e)
        {
            var eventArg = new EventDataContext();
            eventArg.Parameter = "1";
            eventArg.SourceModule = "MapModule";
            if (chbShowGrid.IsChecked.Value)
            {
                eventArg.Code = Model.Sys.MsgType.MapShowNSGrid;
            }
            else
            {
                eventArg.Code = Model.Sys.MsgType.MapHiddenNSGrid;
            }
            Model.Sys.SysStaticCache.EventAggregator.GetEvent<MapEvent>().Publish(eventArg);
        }

        /// <summary>
        /// This uses the same pattern for high buildings.
        /// </summary>
        private void ChbShowHighBuild_Checked(object sender, RoutedEventArgs e)
        {
            var eventArg = new EventDataContext();
            eventArg.Parameter = "1";
            eventArg.SourceModule = "MapModule";
            if (chbShowHighBuild.IsChecked.Value)
            {
                eventArg.Code = Model.Sys.MsgType.MapShowHighBuilding;
            }
            else
            {
                eventArg.Code = Model.Sys.MsgType.MapHiddenHighBuilding;
            }
            Model.Sys.SysStaticCache.EventAggregator.GetEvent<MapEvent>().Publish(eventArg);
        }

        /// <summary>
        /// This uses the same pattern for low buildings.
        /// </summary>
        private void ChbShowLowBuild_Checked(object sender, RoutedEventArgs e)
        {
            var eventArg = new EventDataContext();
            eventArg.Parameter = "1";
            eventArg.SourceModule = "MapModule";
            if (chbShowLowBuild.IsChecked.Value)
            {
                eventArg.Code = Model.Sys.MsgType.MapShowLowBuilding;
            }
            else
            {
                eventArg.Code = Model.Sys.MsgType.MapHiddenLowBuilding;
            }
            Model.Sys.SysStaticCache.EventAggregator.GetEvent<MapEvent>().Publish(eventArg);
        }
    }
}
