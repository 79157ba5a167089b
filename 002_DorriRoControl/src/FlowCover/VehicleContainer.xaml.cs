/*
 * Shows the most recent vehicles as cards in a grid, next to a five-digit counter of how many have
 * arrived. Init subscribes to VehicleEvent, and each event's payload goes through
 * CaptureEventHandler to AddVehicle on the UI thread. AddVehicle shifts the existing cards, adds a
 * new card, drops the oldest card past three, raises the count and starts ImageStoryboard. Each
 * counter digit is a TransitioningContentControl whose Tag records the digit it shows, so
 * unchanged digits keep their content. Clear resets the digits, the count and the cards.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Dynamic;
using DorriRo.Core.Events;
using DorriRo.Model.Sys;
using DorriRo.Core.ViewModels;

namespace DorriRo.Control.FlowCover 
{
    /// <summary>
    /// Interaction logic for VehicleContainer.xaml
    /// </summary>
    public partial class VehicleContainer : System.Windows.Controls.UserControl
    {
        private System.Windows.Media.Animation.Storyboard ImageStoryboard;
        private List<VehicleInfoView> lstVehicleView = new List<VehicleInfoView>();
        /// <summary>
        /// Most cards kept in lstVehicleView at once; adding a fourth removes the oldest.
        /// </summary>
        private int MaxShowView = 3;
        /// <summary>
        /// Counts every vehicle added since construction or the last Clear, including cards already
        /// removed.
        /// </summary>
        private int totalCount = 0;

        public VehicleContainer()
        {
            InitializeComponent();
            // Tags start at "0" because ShowCount calls Tag.ToString() and compares it, which
            // needs a non-null Tag.
            this.transitioning5.Tag = "0";
            this.transitioning4.Tag = "0";
            this.transitioning3.Tag = "0";
            this.transitioning2.Tag = "0";
            this.transitioning1.Tag = "0";
            // The storyboard is looked up once and restarted on each AddVehicle.
            this.ImageStoryboard = (Storyboard)this.FindResource("ImageStoryboard");
        }

        public void Init()
        {
            // ThreadOption.UIThread delivers events on the UI thread, and the last argument keeps
            // a strong reference to this handler.
            DorriRo.Model.Sys.SysStaticCache.EventAggregator.GetEvent<VehicleEvent>().Subscribe(this.CaptureEventHandler, Prism.Events.ThreadOption.UIThread, true);
        }

        private void CaptureEventHandler(EventDataContext arg)
        {
            // The as cast yields null for any other payload type, and the card is then built with
            // a null DataContext.
            VehicleInfoViewModel vehicle = arg.ParameterData as VehicleInfoViewModel;
            this.Dispatcher.Invoke(() => { this.AddVehicle(vehicle); });
        }

        public void AddVehicle(VehicleInfoViewModel vehicle)
        {
            // Existing cards are shifted before the new card is added, so the new card is not
            // moved with them.
            foreach (var item in this.lstVehicleView)
            {
                item.MoveTransform();
            }

            VehicleInfoView vehicleView = new VehicleInfoView()
            {
                Width = 200,
                Height = 152,
                Margin = new Thickness(5, 5, 0, 0),
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Top,
                FontSize = 12,
                DataContext = vehicle
            };

            this.gridContainer.Children.Add(vehicleView);
            this.lstVehicleView.Add(vehicleView);

            // Example: the fourth add makes the count 4, which is more than 3, so the card at
            // index 0 (the oldest) is given the grid for its RemoveAnimation and dropped from the
            // list, which leaves three.
            if (this.lstVehicleView.Count > this.MaxShowView)
            {
                this.lstVehicleView[0].RemoveAnimation(this.gridContainer);
                this.lstVehicleView.RemoveAt(0);
            }

            this.totalCount++;
            this.ShowTotalCount(this.totalCount.ToString());
            this.ImageStoryboard.Begin(this);
        }

        private void UserControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Digits are filled from the right: "12" puts "2" in transitioning5 and "1" in
        /// transitioning4. Controls left of the number's length are not touched, and a count of six
        /// or more digits matches no branch.
        /// </summary>
        private void ShowTotalCount(string count)
        {
            if (count.Length == 1)
            {
                // A single-digit count makes the panel visible again after Clear hid it.
                this.countPanel.Visibility = Visibility.Visible;
                this.ShowCount(this.transitioning5, count);
            }
            else if (count.Length == 2)
            {
                this.ShowCount(this.transitioning5, count.Substring(1, 1));
                this.ShowCount(this.transitioning4, count.Substring(0, 1));
            }
            else if (count.Length == 3)
            {
                this.ShowCount(this.transitioning5, count.Substring(2, 1));
                this.ShowCount(this.transitioning4, count.Substring(1, 1));
                this.ShowCount(this.transitioning3, count.Substring(0, 1));
            }
            else if (count.Length == 4)
            {
                this.ShowCount(this.transitioning5, count.Substring(3, 1));
                this.ShowCount(this.transitioning4, count.Substring(2, 1));
                this.ShowCount(this.transitioning3, count.Substring(1, 1));
                this.ShowCount(this.transitioning2, count.Substring(0, 1));
            }
            else if (count.Length == 5)
            {
                this.ShowCount(this.transitioning5, count.Substring(4, 1));
                this.ShowCount(this.transitioning4, count.Substring(3, 1));
                this.ShowCount(this.transitioning3, count.Substring(2, 1));
                this.ShowCount(this.transitioning2, count.Substring(1, 1));
                this.ShowCount(this.transitioning1, count.Substring(0, 1));
            }

        }

        private void ShowCount(MahApps.Metro.Controls.TransitioningContentControl tranCtrl, string count)
        {
            // Setting Content on a TransitioningContentControl plays its transition, so skipping
            // unchanged digits keeps them from animating.
            if (tranCtrl.Tag.ToString() != count)
            {
                tranCtrl.Tag = count;
                tranCtrl.Content = new TextBlock() { Text = count };
            }
        }

        /// <summary>
        /// Each Tag is reset together with its Content so that ShowCount's comparison matches what
        /// is displayed. Cards are removed from the grid directly, without RemoveAnimation.
        /// </summary>
        public void Clear()
        {
            this.transitioning5.Tag = "0";
            this.transitioning5.Content = new TextBlock() { Text = "0" };
            this.transitioning4.Tag = "0";
            this.transitioning4.Content = new TextBlock() { Text = "0" };
            this.transitioning3.Tag = "0";
            this.transitioning3.Content = new TextBlock() { Text = "0" };
            this.transitioning2.Tag = "0";
            this.transitioning2.Content = new TextBlock() { Text = "0" };
            this.transitioning1.Tag = "0";
            this.transitioning1.Content = new TextBlock() { Text = "0" };

            this.totalCount = 0;
            foreach (var item in this.lstVehicleView)
            {
                this.gridContainer.Children.Remove(item);
            }

            this.lstVehicleView.Clear();
            this.countPanel.Visibility = Visibility.Hidden;
        }
    }
}
