/*
 * Draws a faded snapshot of the adorned element with its top-left corner at the mouse cursor, each
 * time the adorner renders.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using DorriRo.Core.DataModel;
using DorriRo.Core.UtilityMethod;

namespace DorriRo.Core.Drag
{
    /// <summary>
    /// A half-transparent picture of the dragged element that follows the mouse over the adorner
    /// layer while a drag runs.
    /// </summary>
    public class DragDropAdorner : Adorner
    {
        private readonly UIElement draggedElement;

        public DragDropAdorner(UIElement parent)
            : base(parent)
        {
            draggedElement = parent;
            // This keeps the picture from catching drop and hover events meant for the elements
            // beneath it.
            IsHitTestVisible = false;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            POINT point = new POINT();
            if (!CommonMethod.GetCursorPos(ref point))
            {
                return;
            }
            // Converts screen pixels to element coordinates, e.g. cursor (500,300) over an element
            // at screen (400,250) gives (100,50).
            Point position = AdornedElement.PointFromScreen(new Point(point.X, point.Y));
            Rect rect = new Rect(position, draggedElement.RenderSize);
            drawingContext.PushOpacity(0.6);
            drawingContext.DrawRectangle(new VisualBrush(draggedElement), null, rect);
            drawingContext.Pop();
        }
    }
}
