/*
 * Code-behind for a marker icon that plays a bubble animation on hover and shapes its context menu
 * by the active module and the marker's channel. The bubble animation is wrapped around
 * markerIcon. IsShowing is set when the animation starts and cleared by its completion event, so
 * hover events during playback are ignored. A separate storyboard from the control's resources,
 * together with fill_ellipse, is started and stopped from outside through StartAnimation and
 * StopAnimation.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using DorriRo.Animation;
using DorriRo.Core.Module;
using DorriRo.DataCache;
using DorriRo.Model.Marker;
using DorriRo.Model.Video;

namespace DorriRo.Control.Marker
{
    /// <summary>
    /// ImageMarker.xaml 的交互逻辑
    /// </summary>
    public partial class ImageMarker : UserControl
    {
        private string state = "State1";  // 当前状态   
        private bool IsShowing= false;

        Storyboard storyboard;
        AirBubblesAnimation airAni;

        public ImageMarker()
        {
            InitializeComponent();

            storyboard = FindResource("storyboard") as Storyboard;

            airAni = new AirBubblesAnimation(markerIcon);
            airAni.ShowAnimationCompleted += AirAni_ShowAnimationCompleted;
        }

        private void AirAni_ShowAnimationCompleted(object sender, EventArgs e)
        {
            IsShowing = false;
        }

        private void UserControl_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Edit and delete entries are shown only while the marker module is active, and they
            // are collapsed otherwise, each time the menu opens.
            if (ModuleManager.ActivedModule.ModuleType == ModuleType.MarkerModule)
            {
                mItemDelete.Visibility = Visibility.Visible;
                mItemEdit.Visibility = Visibility.Visible;
            }
            else
            {
                mItemDelete.Visibility = Visibility.Collapsed;
                mItemEdit.Visibility = Visibility.Collapsed;
            }

            if(this.DataContext is MarkerModel model)
            {
                ChannelInfo chan = ChannelCache.FindChanInfoById(model.ChanId);
                if(chan != null)
                {
                    // The enter-marker entry is made visible only when the DataContext is a
                    // MarkerModel whose channel is found in the cache and is an AR camera.
                    if (chan.IsARCamera)
                    {
                        mItemEnterMarker.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        public void StartAnimation()
        {
            fill_ellipse.Visibility = Visibility.Visible;
            // Begin with this control as the containing object so the storyboard's targets are
            // resolved within this control; controllable, so StopAnimation can stop it.
            storyboard.Begin(this, true);
        }

        public void StopAnimation()
        {
            fill_ellipse.Visibility = Visibility.Collapsed;
            // Stops the storyboard begun in StartAnimation with this control as its container. The
            // controllable Begin there is what lets this Stop take effect.
            storyboard.Stop(this);
        }

        #region 动画
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            UpdateState();
        }

        private void UpdateState() //鼠标进入时的变化
        {
            if (IsShowing)
            {
                return;
            }

            // Bubbles play only for a MarkerModel DataContext whose channel is not an AR camera. A
            // channel missing from the cache still lets them play, while any other DataContext
            // returns early.
            if (this.DataContext is MarkerModel model)
            {
                ChannelInfo chan = ChannelCache.FindChanInfoById(model.ChanId);
                if (chan != null)
                {
                    if (chan.IsARCamera)
                    {
                        return;
                    }
                }
            }
            else
            {
                return;
            }

            // Set before Show so that hovers arriving during playback return at the top until the
            // completion handler clears it.
            IsShowing = true;
            airAni.Show();
        }
        #endregion
    }
}
