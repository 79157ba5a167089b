/*
 * Lets the user change a point marker's icon type, color and text direction from menu items, and
 * drag the marker, with every change written into the model held in DataContext. Each menu handler
 * copies the clicked item's Tag into the model only when it differs from the current value.
 * Dragging runs press, move, release: press records the mouse position and the control's canvas
 * position and captures the mouse, move adds the mouse offset to that start position and stores
 * the result as the model's X and Y, and release ends the drag. Move writes only model
 * coordinates, never Canvas.Left or Canvas.Top.
 */
namespace DorriRo.Control.Marker
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// PointMarkerExCtrl.xaml 的交互逻辑
    /// </summary>
    public partial class PointMarkerExCtrl : UserControl
    {
        /// <summary>
        /// Model taken from DataContext at press time, so the move handler can write to it without
        /// reading DataContext again.
        /// </summary>
        private DorriRo.Model.Marker.PointInfoMarkerModel model;

        public PointMarkerExCtrl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Set by press and cleared by release; move writes coordinates only while it is true.
        /// </summary>
        private bool down = false;
        /// <summary>
        /// Mouse position at press, relative to the window root, so it stays a fixed reference
        /// while the control itself moves.
        /// </summary>
        private Point mousepoint = new Point(0, 0);
        /// <summary>
        /// Canvas.Top and Canvas.Left of this control at press; each move adds the mouse offset to
        /// these, not to the last position.
        /// </summary>
        private double OriginalY = 0;
        private double OriginalX = 0;

        /// <summary>
        /// Tag holds the icon type as text; comparing as strings means picking the current type
        /// again causes no write, and int.Parse throws if the Tag is not integer text.
        /// </summary>
        private void TypeMenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem current = sender as MenuItem;
            if (current != null)
            {
                var model = this.DataContext as DorriRo.Model.Marker.PointInfoMarkerModel;
                if (model.ImgType.ToString() != current.Tag.ToString())
                {
                    model.ImgType = int.Parse(current.Tag.ToString());
                }
            }
        }

        /// <summary>
        /// Color is stored as the Tag's text itself, with no parsing.
        /// </summary>
        private void ColorMenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem current = sender as MenuItem;
            if (current != null)
            {
                var model = this.DataContext as DorriRo.Model.Marker.PointInfoMarkerModel;
                if (model.PointInfoColor.ToString() != current.Tag.ToString())
                {
                    model.PointInfoColor = current.Tag.ToString();
                }
            }
        }

        private void DirectionMenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem current = sender as MenuItem;
            if (current != null)
            {
                var model = this.DataContext as DorriRo.Model.Marker.PointInfoMarkerModel;
                if (model.TextDirection.ToString() != current.Tag.ToString())
                {
                    model.TextDirection = int.Parse(current.Tag.ToString());
                }
            }
        }

        /// <summary>
        /// When a model is present and not in edit mode, the drag never starts, so down stays false
        /// and move does nothing.
        /// </summary>
        private void Path_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.model = this.DataContext as DorriRo.Model.Marker.PointInfoMarkerModel;
            if (this.model != null)
            {
                if (!this.model.IsEdit)
                {
                    return;
                }
            }
            FrameworkElement frameworkElement = sender as FrameworkElement;
            mousepoint = e.GetPosition(null);
            down = true;
            // Capture keeps move and release events coming to this element even when the pointer
            // leaves it during a fast drag.
            frameworkElement.CaptureMouse();
            frameworkElement.Cursor = Cursors.SizeAll;
            double top = (double)this.GetValue(Canvas.TopProperty);
            double left = (double)this.GetValue(Canvas.LeftProperty);
            OriginalY = top;
            OriginalX = left;
        }

        private void Path_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (down)
                {
                    // Example: press at (100,50) with the control at Left 20, Top 30; the mouse
                    // now at (130,45) gives X = 50, Y = 25, and the marker is flagged as needing
                    // save.
                    Point tempPoint = e.GetPosition(null);
                    double offsetY = tempPoint.Y - mousepoint.Y;
                    double offsetX = tempPoint.X - mousepoint.X;
                    double y = offsetY + OriginalY;
                    double x = offsetX + OriginalX;
                    this.model.X = x;
                    this.model.Y = y;
                    this.model.IsNeedSave = true;
                }
            }
        }

        private void Path_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement frameworkElement = sender as FrameworkElement;
            // Clearing down stops further moves from writing, even while the button state is still
            // reported as pressed.
            down = false;
            frameworkElement.ReleaseMouseCapture();
            frameworkElement.Cursor = null;
        }

    }
}
