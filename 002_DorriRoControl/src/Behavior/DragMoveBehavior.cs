/*
 * Moves a FrameworkElement by mouse drag through a TranslateTransform and keeps the offset in the
 * bindable X and Y properties. A left press captures the mouse and subscribes to move, button-up
 * and lost-capture events. Each move adds the pointer's step to X and Y. Releasing capture
 * unsubscribes those handlers. Setting X or Y from outside also moves the element, and on attach
 * the behavior replaces the element's RenderTransform with its own.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media;

namespace DorriRo.Control.Behavior
{
    public class DragMoveBehavior : Behavior<FrameworkElement>
    {
        public static readonly DependencyProperty XProperty =
     DependencyProperty.Register("X", typeof(double), typeof(DragMoveBehavior), new PropertyMetadata(0d, OnXChanged));

        public static readonly DependencyProperty YProperty =
            DependencyProperty.Register("Y", typeof(double), typeof(DragMoveBehavior), new PropertyMetadata(0d, OnYChanged));

        public double X
        {
            get
            {
                return (double)GetValue(XProperty);
            }
            set
            {
                SetValue(XProperty, value);
            }
        }

        public double Y
        {
            get
            {
                return (double)GetValue(YProperty);
            }
            set
            {
                SetValue(YProperty, value);
            }
        }

        /// <summary>
        /// The transform this behavior last assigned; the element's own RenderTransform is never
        /// read back.
        /// </summary>
        private Transform _cachedRenderTransfrom;
        /// <summary>
        /// Last pointer position relative to the window root, so each move adds only the step since
        /// the previous event.
        /// </summary>
        private Point _mousePoint;

        private Transform RenderTransform
        {
            get { return _cachedRenderTransfrom; }
            set
            {
                _cachedRenderTransfrom = value;
                AssociatedObject.RenderTransform = value;
            }
        }

        private static void OnXChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var behavior = (DragMoveBehavior)sender;
            behavior.UpdatePosition(new Point((double)e.NewValue, behavior.Y));
        }

        private static void OnYChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var behavior = (DragMoveBehavior)sender;
            behavior.UpdatePosition(new Point(behavior.X, (double)e.NewValue));
        }

        protected override void OnAttached()
        {
            // Handled events are not received, so a press already handled by a child element
            // starts no drag.
            AssociatedObject.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(OnMouseLeftButtonDown), false);
            // Applies the current X and Y at once, so a bound starting offset shows before any
            // drag.
            UpdatePosition(new Point(X, Y));
        }

        protected override void OnDetaching()
        {
            AssociatedObject.RemoveHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(OnMouseLeftButtonDown));
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _mousePoint = e.GetPosition(null);
            // Capture keeps move events arriving after the pointer leaves the element; the
            // handlers added below are removed only in OnLostMouseCapture.
            AssociatedObject.CaptureMouse();
            AssociatedObject.MouseMove += OnMouseMove;
            AssociatedObject.LostMouseCapture += OnLostMouseCapture;
            AssociatedObject.AddHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(OnMouseLeftButtonUp), false);
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            var currentPoint = e.GetPosition(null);
            // Example: previous point (100,50) and current point (112,47) give a delta of (12,-3),
            // so an offset of (0,0) becomes (12,-3).
            var deltaVector = currentPoint - _mousePoint;
            _mousePoint = currentPoint;
            ApplyTranslation(X + deltaVector.X, Y + deltaVector.Y);
        }

        private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing capture raises LostMouseCapture, which ends the drag by unsubscribing.
            AssociatedObject.ReleaseMouseCapture();
        }

        private void OnLostMouseCapture(object sender, MouseEventArgs e)
        {
            AssociatedObject.MouseMove -= OnMouseMove;
            AssociatedObject.LostMouseCapture -= OnLostMouseCapture;
            AssociatedObject.RemoveHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(OnMouseLeftButtonUp));
        }

        private void UpdatePosition(Point point)
        {
            // X or Y may be set before attach; that value is applied later in OnAttached.
            if (AssociatedObject == null)
                return;

            ApplyTranslation(point.X, point.Y);
        }

        private void ApplyTranslation(double x, double y)
        {
            var translation = RenderTransform as TranslateTransform;
            if (translation == null)
            {
                // The first call creates the transform and assigns it to the element; X and Y are
                // not written on this path.
                RenderTransform = new TranslateTransform(x, y);
            }
            else
            {
                // Writing X or Y re-enters OnXChanged or OnYChanged, which calls this method with
                // the same values; the nested call sees no change and stops.
                translation.X = X = x;
                translation.Y = Y = y;
            }
        }
    }
}
