using System;
using System.Windows;
using System.Windows.Controls;

namespace DorriRo.Control
{
    /// <summary>
    /// Lays its children on a circle like the numbers of a clock face: with n children, child i
    /// sits at hour position i + 1, so with twelve the first is at one o'clock and the rest follow
    /// clockwise.
    /// </summary>
    public class CirclePanel : Panel
    {
        protected override Size MeasureOverride(Size availableSize)
        {
            foreach (UIElement element in this.InternalChildren)
            {
                element.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            }
            double width = double.IsInfinity(availableSize.Width) ? 0 : availableSize.Width;
            double height = double.IsInfinity(availableSize.Height) ? 0 : availableSize.Height;
            return new Size(width, height);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            int count = this.InternalChildren.Count;
            Point center = new Point(finalSize.Width / 2, finalSize.Height / 2);
            for (int i = 0; i < count; i++)
            {
                UIElement element = this.InternalChildren[i];
                Size size = element.DesiredSize;
                double radius = Math.Min(finalSize.Width, finalSize.Height) / 2 - Math.Max(size.Width, size.Height) / 2;
                double angle = ((i + 1) * 360.0 / count - 90) * Math.PI / 180;
                double x = center.X + radius * Math.Cos(angle) - size.Width / 2;
                double y = center.Y + radius * Math.Sin(angle) - size.Height / 2;
                element.Arrange(new Rect(new Point(x, y), size));
            }
            return finalSize;
        }
    }
}
