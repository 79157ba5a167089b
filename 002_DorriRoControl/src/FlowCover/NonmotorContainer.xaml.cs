/*
 * Shows non-motor vehicle captures as a rolling strip of at most three cards, with a five-digit
 * animated counter. Captures arrive either through its own event subscription in Init or through
 * direct AddData calls, as CaptureContainer does. AddData shifts the existing cards, appends a new
 * one, retires the oldest one beyond three, and then updates the counter and replays the
 * storyboard. Clear resets the counter and removes the cards.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using DorriRo.Core.Events;
using DorriRo.Core.ViewModels;
using DorriRo.Model.Sys;

namespace DorriRo.Control.FlowCover
{
    /// <summary>
    /// NonmotorContainer.xaml 的交互逻辑
    /// </summary>
    public partial class NonmotorContainer : UserControl
    {
        Storyboard ImageStoryboard = null;
        /// <summary>
        /// The cards currently in gridContainer, oldest first.
        /// </summary>
        List<NonmotorInfoView> lstView = new List<NonmotorInfoView>();
        /// <summary>
        /// Up to three cards stay on screen; a fourth triggers removal of the oldest.
        /// </summary>
        int MaxShowView = 3;
        /// <summary>
        /// Items added since the last Clear.
        /// </summary>
        int totalCount = 0;
        public NonmotorContainer()
        {
            InitializeComponent();
            // The Tags start at "0" to match the digits shown, so ShowCount can compare against
            // them; slot 5 is the ones place.
            this.transitioning5.Tag = "0";
            this.transitioning4.Tag = "0";
            this.transitioning3.Tag = "0";
            this.transitioning2.Tag = "0";
            this.transitioning1.Tag = "0";
            this.ImageStoryboard = (Storyboard)this.FindResource("ImageStoryboard");
        }

        public void Init()
        {
            SysStaticCache.EventAggregator.GetEvent<NonmotorEvent>().Subscribe(CaptureEventHandler, Prism.Events.ThreadOption.UIThread, true);
        }

        private void CaptureEventHandler(EventDataContext arg)
        {
            // The as cast yields null for any other payload type, and AddData binds that null as
            // the card's DataContext.
            NonmotorInfoViemModel info = arg.ParameterData as NonmotorInfoViemModel;
            this.Dispatcher.Invoke(() =>
            {
                AddData(info);
            });
        }

        public void AddData(NonmotorInfoViemModel nonmotor)
        {
            // Existing cards shift before the new one is added.
            foreach (NonmotorInfoView item in this.lstView)
            {
                item.MoveTransform();
            }
            NonmotorInfoView nonmotorView = new NonmotorInfoView()
            {
                Width = 120,
                Height = 152,
                Margin = new Thickness(5, 5, 0, 0),
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Top,
                FontSize = 9,
                DataContext = nonmotor
            };

            this.gridContainer.Children.Add(nonmotorView);
            this.lstView.Add(nonmotorView);

            // For example, the fourth item makes the count 4, which is more than 3, so card 0 goes
            // through RemoveAnimation and is dropped from the list.
            if (lstView.Count > MaxShowView)
            {
                this.lstView[0].RemoveAnimation(gridContainer);
                this.lstView.RemoveAt(0);
            }
            this.totalCount++;
            ShowTotalCount(this.totalCount.ToString());
            this.ImageStoryboard.Begin(this);
        }

        private void UserControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Places the digits right-aligned; for example, "45" sets slot 5 to 5 and slot 4 to 4.
        /// Counts of 100000 or more update nothing.
        /// </summary>
        private void ShowTotalCount(string count)
        {
            if (count.Length == 1)
            {
                // The panel is shown whenever the count has one digit, so it reappears on the
                // first item after Clear.
                this.countPanel.Visibility = Visibility.Visible;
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
        /// Only a changed digit gets new content, so unchanged slots do not animate.
        /// </summary>
        private void ShowCount(MahApps.Metro.Controls.TransitioningContentControl tranCtrl, string count)
        {
            if (tranCtrl.Tag.ToString() != count)
            {
                tranCtrl.Tag = count;
                tranCtrl.Content = new TextBlock() { Text = count };
            }
        }

        /// <summary>
        /// Resets the digits to "0", zeroes the count, removes the cards without animation and
        /// hides the counter.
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
            foreach (NonmotorInfoView item in this.lstView)
            {
                this.gridContainer.Children.Remove(item);
            }
            this.lstView.Clear();
            this.countPanel.Visibility = Visibility.Collapsed;
        }
    }
}
