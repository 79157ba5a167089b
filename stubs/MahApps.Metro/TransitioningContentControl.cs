// Stand-in for MahApps.Metro (not served here): a content control that animates new content in.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// How new content comes in.
    /// </summary>
    public enum TransitionType
    {
        /// <summary>
        /// New content fades in.
        /// </summary>
        Default,

        /// <summary>
        /// New content slides up from below while fading in.
        /// </summary>
        Up,
    }

    /// <summary>
    /// When Content changes after the control is loaded, the new content plays the Transition.
    /// Content outside the control's bounds is clipped.
    /// </summary>
    public class TransitioningContentControl : ContentControl
    {
        public static readonly DependencyProperty TransitionProperty =
            DependencyProperty.Register(nameof(Transition), typeof(TransitionType), typeof(TransitioningContentControl),
                new FrameworkPropertyMetadata(TransitionType.Default));

        private static readonly Duration TransitionDuration = new Duration(TimeSpan.FromMilliseconds(300));

        public TransitioningContentControl()
        {
            ClipToBounds = true;
        }

        public TransitionType Transition
        {
            get { return (TransitionType)GetValue(TransitionProperty); }
            set { SetValue(TransitionProperty, value); }
        }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            if (!IsLoaded)
            {
                return;
            }
            // The template's root (the content presenter) moves, so the control's own clip hides
            // the part still below its bounds. Without a template the control itself animates.
            UIElement target = this;
            if (VisualTreeHelper.GetChildrenCount(this) > 0 && VisualTreeHelper.GetChild(this, 0) is UIElement root)
            {
                target = root;
            }
            target.BeginAnimation(OpacityProperty, new DoubleAnimation(0, 1, TransitionDuration));
            if (Transition == TransitionType.Up)
            {
                var shift = new TranslateTransform();
                target.RenderTransform = shift;
                double from = ActualHeight > 0 ? ActualHeight : 20;
                shift.BeginAnimation(TranslateTransform.YProperty, new DoubleAnimation(from, 0, TransitionDuration));
            }
        }
    }
}
