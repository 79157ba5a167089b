/*
 * A Thumb that moves its logical parent on a Canvas by adding each drag step to the parent's
 * Canvas.Left and Canvas.Top.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace DorriRo.Control.Behavior
{
    public class CanvasMoveThumb: Thumb
    {
        public CanvasMoveThumb()
        {
            DragDelta += new DragDeltaEventHandler(MoveThumb_DragDelta);
        }

        void MoveThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            FrameworkElement designerItem = Parent as FrameworkElement;

            if (designerItem != null)
            {
                // If Left or Top was never set on the parent, GetLeft or GetTop returns NaN and
                // the sum stays NaN, so the parent needs both values set before dragging.
                double left = Canvas.GetLeft(designerItem) + e.HorizontalChange;
                double top = Canvas.GetTop(designerItem) + e.VerticalChange;

                Canvas.SetLeft(designerItem, left);
                Canvas.SetTop(designerItem, top);
            }
        }
    }
}
