/*
 * Shows incoming face captures as a rolling strip of at most four cards, with a five-digit
 * animated counter of faces seen. Init subscribes to face events, and the handler makes the
 * control visible and calls AddFace on the UI thread. AddFace shifts the existing cards, appends a
 * new card, retires the oldest card once there are more than four, and then updates the counter
 * and replays the storyboard. Clear resets the digits and the count and removes every card.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using MahApps.Metro.Controls;
using DorriRo.Core.Events;
using DorriRo.Core.ViewModels;
using DorriRo.Model.Sys;

namespace DorriRo.Control.FlowCover
{
    /// <summary>
    /// FaceContainer.xaml 的交互逻辑
    /// </summary>
    public partial class FaceContainer : UserControl
    {
        Storyboard ImageStoryboard = null;
        /// <summary>
        /// The cards currently in gridContainer, oldest first; index 0 is the one retired next.
        /// </summary>
        List<FaceInfoView> lstFaceView = new List<FaceInfoView>();
        int MaxShowView = 4;
        /// <summary>
        /// Faces added since the last Clear; it drives both the digits and the counter panel's
        /// visibility.
        /// </summary>
        int totalCapCount = 0;

        public FaceContainer()
        {
            InitializeComponent();
            // Each Tag records the digit its slot shows, so ShowCount can skip unchanged digits;
            // transitioning5 is the ones place and transitioning1 the ten-thousands place.
            this.transitioning5.Tag = "0";
            this.transitioning4.Tag = "0";
            this.transitioning3.Tag = "0";
            this.transitioning2.Tag = "0";
            this.transitioning1.Tag = "0";
            this.ImageStoryboard = (Storyboard)this.FindResource("ImageStoryboard");
        }

        public void Init()
        {
            SysStaticCache.EventAggregator.GetEvent<FaceEvent>().Subscribe(CaptureEventHandler, Prism.Events.ThreadOption.UIThread, true);
        }

        private void CaptureEventHandler(EventDataContext arg)
        {
            // The as cast yields null for any other payload type, and AddFace then binds that null
            // as the card's DataContext.
            FaceInfoViewModel face = arg.ParameterData as FaceInfoViewModel;
            this.Dispatcher.Invoke(()=> {
                if (this.Visibility != Visibility.Visible)
                {
                    this.Visibility = Visibility.Visible;
                }
                AddFace(face);
            });
        }

        /// <summary>
        /// Adds one face card and updates the running total.
        /// </summary>
        public void AddFace(FaceInfoViewModel face)
        {
            // Existing cards shift before the new one is added, so the new card itself is not
            // moved.
            foreach (FaceInfoView fv in this.lstFaceView)
            {
                fv.MoveTransform();
            }
            FaceInfoView faceView = new FaceInfoView()
            {
                Width = 154,
                Height = 186,
                Margin = new Thickness(10, 5, 0, 0),
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top,
                FontSize = 12,
                DataContext = face
            };

            this.gridContainer.Children.Add(faceView);
            this.lstFaceView.Add(faceView);

            // On the fifth face the list holds five cards, so the oldest goes through
            // RemoveAnimation and leaves the list, which keeps four.
            if (lstFaceView.Count > MaxShowView)
            {
                this.lstFaceView[0].RemoveAnimation(gridContainer);
                this.lstFaceView.RemoveAt(0);
            }
            this.totalCapCount++;
            // The counter panel appears when the count reaches 2, so a single face shows no
            // counter.
            if (this.totalCapCount == 2)
            {
                this.countPanel.Visibility = Visibility.Visible;
            }
            ShowTotalCount(this.totalCapCount.ToString());
            this.ImageStoryboard.Begin(this);
        }

        /// <summary>
        /// Right-aligns the decimal string across the five slots; for example, "123" puts 3 in slot
        /// 5, 2 in slot 4 and 1 in slot 3. Counts of six or more digits update no slot.
        /// </summary>
        private void ShowTotalCount(string count)
        {
            if (count.Length == 1)
            {
                ShowCount(this.transitioning5, count);
            }
            else if (count.Length == 2)
            {
                ShowCount(this.transitioning5, count.Substring(1, 1));
                ShowCount(this.transitioning4, count.Substring(0, 1));
            }
            else if (count.Length == 3)
            {
                ShowCount(this.transitioning5, count.Substring(2, 1));
                ShowCount(this.transitioning4, count.Substring(1, 1));
                ShowCount(this.transitioning3, count.Substring(0, 1));
            }
            else if (count.Length == 4)
            {
                ShowCount(this.transitioning5, count.Substring(3, 1));
                ShowCount(this.transitioning4, count.Substring(2, 1));
                ShowCount(this.transitioning3, count.Substring(1, 1));
                ShowCount(this.transitioning2, count.Substring(0, 1));
            }
            else if (count.Length == 5)
            {
                ShowCount(this.transitioning5, count.Substring(4, 1));
                ShowCount(this.transitioning4, count.Substring(3, 1));
                ShowCount(this.transitioning3, count.Substring(2, 1));
                ShowCount(this.transitioning2, count.Substring(1, 1));
                ShowCount(this.transitioning1, count.Substring(0, 1));
            }
        }

        /// <summary>
        /// Replacing Content only when the digit changes means only changed digits get a new
        /// TextBlock and animate.
        /// </summary>
        private void ShowCount(TransitioningContentControl tranCtrl, string count)
        {
            if (tranCtrl.Tag.ToString() != count)
            {
                tranCtrl.Tag = count;
                tranCtrl.Content = new TextBlock() { Text = count };
            }
        }

        /// <summary>
        /// Resets every digit slot to "0" and zeroes the count.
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

            this.totalCapCount = 0;
            // Cards are removed from the grid directly, without the RemoveAnimation used in
            // AddFace.
            foreach (FaceInfoView faceView in this.lstFaceView)
            {
                this.gridContainer.Children.Remove(faceView);
            }
            this.lstFaceView.Clear();
            // Hidden until the count reaches 2 again.
            this.countPanel.Visibility = Visibility.Collapsed;
        }

        private void UserControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

        }
    }
}
