using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace DorriRo.Animation
{
    /// <summary>
    /// The hover bubble of a marker icon: the icon swells from its foot and settles back.
    /// </summary>
    public class AirBubblesAnimation
    {
        private readonly UIElement element;

        /// <summary>
        /// Raised when the bubble has settled.
        /// </summary>
        public event EventHandler ShowAnimationCompleted;

        public AirBubblesAnimation(UIElement element)
        {
            this.element = element;
        }

        public void Show()
        {
            ScaleTransform scale = new ScaleTransform(1, 1);
            element.RenderTransformOrigin = new Point(0.5, 1);
            element.RenderTransform = scale;

            Duration duration = new Duration(TimeSpan.FromMilliseconds(200));
            DoubleAnimation scaleX = new DoubleAnimation(1, 1.3, duration) { AutoReverse = true };
            DoubleAnimation scaleY = new DoubleAnimation(1, 1.3, duration) { AutoReverse = true };
            scaleY.Completed += (sender, e) => ShowAnimationCompleted?.Invoke(this, EventArgs.Empty);
            scale.BeginAnimation(ScaleTransform.ScaleXProperty, scaleX);
            scale.BeginAnimation(ScaleTransform.ScaleYProperty, scaleY);
        }
    }
}
