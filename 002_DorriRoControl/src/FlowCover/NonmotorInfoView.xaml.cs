/*
 * Code-behind for a list tile built around storyboards from its own resources. It animates itself
 * in when loaded and steps down one slot per MoveTransform call. It animates out before removing
 * itself from its Grid, and on double-click publishes a RecordEvent carrying its view model.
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
    /// NonmotorInfoView.xaml 的交互逻辑
    /// </summary>
    public partial class NonmotorInfoView : UserControl
    {
        /// <summary>
        /// Slot number used by MoveTransform as the animation start; each call increments it.
        /// </summary>
        public int Index { get; set; }
        public NonmotorInfoView()
        {
            InitializeComponent();
        }

        private void UcNonmotorInfo_Loaded(object sender, RoutedEventArgs e)
        {
            AddAnimation();
        }

        public void MoveTransform()
        {
            var sb = this.FindResource("flowStoryboard") as Storyboard;
            var da = sb.Children[0] as DoubleAnimation;
            // Each slot is Height + 2, so with Height 80 and Index 2 the animation runs from 164
            // to 246 and Index becomes 3. An unset Height is NaN, so an explicit Height is needed.
            da.From = ((Height + 2) * Index);
            da.To = ((Height + 2) * (Index + 1));
            sb.Begin(this);
            Index++;
        }

        public void AddAnimation()
        {
            var sb = this.FindResource("addStoryboard") as Storyboard;
            sb.Begin(this);
        }

        public void RemoveAnimation(Grid parent)
        {
            var sb = this.FindResource("removeStoryboard") as Storyboard;
            // Removal waits for Completed, so the tile stays in parent until the remove animation
            // finishes.
            sb.Completed += delegate (object taget, EventArgs arg)
            {
                parent.Children.Remove(this);
            };
            sb.Begin(this);
        }

        private void UcNonmotorInfo_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var eventArg = new EventDataContext();
            eventArg.Code = MsgType.ShowNonmotorPictureDetail;
            // ParameterData is null when DataContext is not a NonmotorInfoViemModel.
            eventArg.ParameterData = (DataContext as NonmotorInfoViemModel);
            eventArg.SourceModule = "RecordModule";
            Model.Sys.SysStaticCache.EventAggregator.GetEvent<RecordEvent>().Publish(eventArg);
        }
    }
}
