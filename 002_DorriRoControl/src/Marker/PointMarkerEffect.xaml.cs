using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace DorriRo.Control.Marker
{
    public partial class PointMarkerEffect : UserControl
    {
        Storyboard storyboard;
        public PointMarkerEffect()
        {
            InitializeComponent();

            // The resource must exist under this key, or the animation methods receive null.
            storyboard = this.FindResource("markerAni") as Storyboard;
        }

        /// <summary>
        /// 开始动画
        /// </summary>
        public void StartAnimation()
        {
            // Begin(this, true) resolves fill_ellipse in this control's name scope and keeps the
            // storyboard controllable for StopAnimation. The ellipse repeats a 1.5 s pulse that
            // grows from 0.2 to full size while fading out.
            storyboard.Begin(this, true);
        }
        /// <summary>
        /// 停止动画
        /// </summary>
        public void StopAnimation()
        {
            storyboard.Stop(this);
        }
    }
}
