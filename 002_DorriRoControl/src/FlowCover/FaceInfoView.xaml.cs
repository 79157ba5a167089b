/*
 * Provides a face-record card control that animates itself in when loaded, steps further back and
 * smaller with each MoveTransform call, and animates out before removing itself from a Grid.
 * MoveTransform reuses the flowStoryboard resource, and each call starts from the previous call's
 * end values. Index counts these steps. Double-clicking publishes a picture-detail request that
 * carries the card's DataContext.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using DorriRo.Core.ViewModels;

namespace DorriRo.Control.FlowCover
{
    /// <summary>
    /// FaceInfoView.xaml 的交互逻辑
    /// </summary>
    public partial class FaceInfoView : UserControl
    {
        /// <summary>
        /// Number of MoveTransform steps already run. It sets the target scale and offset of the
        /// next step.
        /// </summary>
        public int Index { get => index; set => index = value; }

        private int index;

        public FaceInfoView()
        {
            InitializeComponent();
        }


        /// <summary>
        /// 左滑
        /// </summary>
        public void MoveTransform()
        {
            Storyboard storyboard = this.FindResource("flowStoryboard") as Storyboard;
            // The children animate ScaleX, ScaleY, X and Y in that order.
            DoubleAnimation scaleXAnimation = storyboard.Children[0] as DoubleAnimation;
            DoubleAnimation scaleYAnimation = storyboard.Children[1] as DoubleAnimation;
            DoubleAnimation translateXAnimation = storyboard.Children[2] as DoubleAnimation;
            DoubleAnimation translateYAnimation = storyboard.Children[3] as DoubleAnimation;

            // The first step starts from full size at the origin. Later steps rely on the
            // storyboard still holding the To values set by the previous call.
            if (this.Index == 0)
            {
                //缩放变换
                scaleXAnimation.From = 1;
                scaleYAnimation.From = 1;
                scaleXAnimation.To = 0.7;
                scaleYAnimation.To = 0.7;
                translateXAnimation.From = 0;
                translateYAnimation.From = 0;
                translateXAnimation.To = 170;
                translateYAnimation.To = 30;
            }
            else
            {
                //缩放变换
                scaleXAnimation.From = scaleXAnimation.To;
                scaleYAnimation.From = scaleYAnimation.To;
                // For example, at Index 1 the scale goes to 0.6 and the offset to (180, 33). At
                // Index 3 it goes to 0.4 and (200, 39).
                scaleXAnimation.To = 0.7 - (this.Index / 10.0);
                scaleYAnimation.To = 0.7 - (this.Index / 10.0);
                translateXAnimation.From = translateXAnimation.To;
                translateYAnimation.From = translateYAnimation.To;
                translateXAnimation.To = 170 + (this.Index * 10);
                translateYAnimation.To = 30 + (this.Index * 3);
            }
            // Passing this as the containing object resolves the storyboard's target names within
            // this control.
            storyboard.Begin(this);
            // Index is incremented after the animation starts, so the next call computes the
            // following step.
            this.Index++;
        }

        /// <summary>
        /// 添加的动画
        /// </summary>
        public void AddAnimation()
        {
            Storyboard storyboard = this.FindResource("addStoryboard") as Storyboard;
            storyboard.Begin(this);
        }

        /// <summary>
        /// 删除的动画
        /// </summary>
        public void RemoveAnimation(Grid parent)
        {
            Storyboard storyboard = this.FindResource("removeStoryboard") as Storyboard;
            // The card stays in the parent Grid until the remove animation finishes, and only then
            // is taken out.
            storyboard.Completed += (object taget, EventArgs arg) =>
            {
                parent.Children.Remove(this);
            };
            storyboard.Begin(this);
        }

        /// <summary>
        /// The entry animation runs every time the control raises Loaded.
        /// </summary>
        private void UcFaceInfoView_Loaded(object sender, RoutedEventArgs e)
        {
            AddAnimation();
        }

        private void UcFaceInfoView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DorriRo.Core.Events.EventDataContext eventDataContext = new DorriRo.Core.Events.EventDataContext();
            eventDataContext.Code = DorriRo.Model.Sys.MsgType.ShowFacePictureDetail;
            // If the DataContext is not a FaceInfoViewModel, this is null and the event is still
            // published.
            eventDataContext.ParameterData = this.DataContext as DorriRo.Core.ViewModels.FaceInfoViewModel;
            eventDataContext.SourceModule = "RecordModule";
            // RecordEvent subscribers receive the ShowFacePictureDetail code with the view model
            // as its parameter.
            DorriRo.Model.Sys.SysStaticCache.EventAggregator.GetEvent<Core.Events.RecordEvent>().Publish(eventDataContext);
        }
    }
}
