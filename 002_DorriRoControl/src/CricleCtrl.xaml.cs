/*
 * A clock-style angle picker: twelve radio buttons preset the Angle in 30-degree steps, and
 * dragging with the left button on the canvas sets it to the pointer's direction from the centre,
 * rounded down to a 6-degree step. Any change to Angle, from either source, raises the bubbling
 * AngleChanged routed event carrying the old and new values. SimplePanel lays every child over the
 * same full rectangle.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DorriRo.Control
{
    public partial class CricleCtrl : UserControl
    {
        public CricleCtrl()
        {
            InitializeComponent();

            // Each value becomes a button whose Checked handler copies that value into Angle, so
            // checking a button is the same as setting Angle directly.
            int[] Nums = new int[] { 300, 330, 0, 30, 60, 90, 120, 150, 180, 210, 240, 270 };
            foreach (var item in Nums)
            {
                ClockRadioButton rb = new ClockRadioButton { Num = item, Content = item };
                PART_PanelNum.Children.Add(rb);
                rb.Checked += (sender, e) => { Angle = item; };
            }
        }

        /// <summary>
        /// AffectsRender redraws the control on each change, and the callback turns every real
        /// value change into an AngleChanged event.
        /// </summary>
        public static readonly DependencyProperty AngleProperty = DependencyProperty.Register(
            "Angle", typeof(double), typeof(CricleCtrl), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender, AnglePropertyChangedCallback));

        /// <summary>
        /// The property system calls this only when the value actually changes, so setting Angle to
        /// its current value raises no event.
        /// </summary>
        private static void AnglePropertyChangedCallback(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is CricleCtrl ctrl)
            {
                ctrl.RaiseAngleChanged((double)e.NewValue, (double)e.OldValue);
            }
        }


        public static readonly RoutedEvent AngleChangedRoutedEvent = EventManager.RegisterRoutedEvent("AngleChanged",
            RoutingStrategy.Bubble, typeof(EventHandler<CricleRoutedEventArgs>), typeof(CricleCtrl));
        public event EventHandler<CricleRoutedEventArgs> AngleChanged
        {
            add { this.AddHandler(AngleChangedRoutedEvent, value); }
            remove { this.RemoveHandler(AngleChangedRoutedEvent, value); }
        }

        /// <summary>
        /// Builds the event arguments with this control as the source and bubbles them up the
        /// element tree.
        /// </summary>
        void RaiseAngleChanged(double newVal, double oldVal)
        {
            CricleRoutedEventArgs args = new CricleRoutedEventArgs(CricleCtrl.AngleChangedRoutedEvent, this);
            args.NewAngle = newVal;
            args.OldAngle = oldVal;
            this.RaiseEvent(args);
        }

        public double Angle
        {
            get { return (double)this.GetValue(AngleProperty); }
            set { this.SetValue(AngleProperty, value); }
        }

    
        /// <summary>
        /// Always marks the move as handled, even when no button is pressed, so it does not bubble
        /// further.
        /// </summary>
        private void PART_Canvas_MouseMove(object sender, MouseEventArgs e)
        {
          
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // The centre point is fixed at (85, 85) in canvas coordinates rather than taken
                // from the canvas size.
                double angle = CalAngle(new Point(85, 85), e.GetPosition(PART_Canvas));

                // Atan2 yields -180 to 180 degrees, with WPF's Y axis pointing down; a pointer
                // straight above the centre gives -90, which becomes 270.
                if (angle < 0)
                {
                    angle += 360;
                }
                // Rounds down to a multiple of 6, giving 60 positions: 47.3 has remainder 5.3 and
                // becomes 42, so the result stays between 0 and 354.
                angle = angle - angle % 6;
                this.Angle = angle;
            }
            e.Handled = true;
        }

        double CalAngle(Point center, Point p)
        {
            double valDegree = Math.Atan2(p.Y - center.Y, p.X - center.X) * 180 / Math.PI;
            return valDegree;
        }
    }

    public class CricleRoutedEventArgs : RoutedEventArgs
    {
        public CricleRoutedEventArgs(RoutedEvent routedEvent, object source)
             : base(routedEvent, source)
        {

        }
        public double NewAngle { get; set; }
        public double OldAngle { get; set; }
    }


    public class SimplePanel : Panel
    {
        /// <summary>
        /// The desired size is the largest width and the largest height among the children,
        /// measured independently.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            Size maxSize = new Size();
            foreach (UIElement element in this.InternalChildren)
            {
                if (element != null)
                {
                    element.Measure(availableSize);
                    maxSize.Width = Math.Max(maxSize.Width, element.DesiredSize.Width);
                    maxSize.Height = Math.Max(maxSize.Height, element.DesiredSize.Height);
                }
            }
            return maxSize;
        }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            foreach (UIElement element in this.InternalChildren)
            {
                element?.Arrange(new Rect(arrangeSize));
            }
            return arrangeSize;
        }
    }
}    
