/*
 * Shows a line or polygon marker whose DataContext is either ArrowlineMarkerModel or
 * PolylineMarkerModel; each handler checks which type it is and applies the same change. Menu
 * items show the name editor through IsShowEditText or change the color, and the save and close
 * buttons both hide that editor. While the pointer is inside the shape, FillBrush switches to the
 * "Brush3" resource for the marker's color. Leaving the shape or the control switches it back to
 * "Brush2". isFilled keeps these swaps from repeating on every move. The context menu opens only
 * over the drawn polyline, and its edit and delete items appear only while the marker module is
 * active.
 */
namespace DorriRo.Control.Marker
{
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using DorriRo.Core.Module;
    using DorriRo.Core.UtilityMethod;
    using DorriRo.DataCache;
    using DorriRo.Model.Marker;

    /// <summary>
    /// PolylineMarker.xaml 的交互逻辑
    /// </summary>
    public partial class PolylineMarker : UserControl
    {
        /// <summary>
        /// True while the hover brush is applied; set by the move handler and cleared by
        /// UnFillPolyline.
        /// </summary>
        private bool isFilled = false;
        public PolylineMarker()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Save and close behave the same here: both hide the name editor and touch no other model
        /// value.
        /// </summary>
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is ArrowlineMarkerModel)
            {
                ArrowlineMarkerModel model = this.DataContext as ArrowlineMarkerModel;
                if (model != null)
                {
                    model.IsShowEditText = false;
                }
            }
            else if (this.DataContext is PolylineMarkerModel)
            {
                PolylineMarkerModel model = this.DataContext as PolylineMarkerModel;
                if (model != null)
                {
                    model.IsShowEditText = false;
                }
            }
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is ArrowlineMarkerModel)
            {
                ArrowlineMarkerModel model = this.DataContext as ArrowlineMarkerModel;
                if (model != null)
                {
                    model.IsShowEditText = false;
                }
            }
            else if (this.DataContext is PolylineMarkerModel)
            {
                PolylineMarkerModel model = this.DataContext as PolylineMarkerModel;
                if (model != null)
                {
                    model.IsShowEditText = false;
                }
            }
        }

        /// <summary>
        /// The Tag carries the color name, which is written only when it differs from the current
        /// color.
        /// </summary>
        private void ColorMenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem current = sender as MenuItem;
            if (current != null)
            {
                if (this.DataContext is ArrowlineMarkerModel)
                {
                    ArrowlineMarkerModel model = this.DataContext as ArrowlineMarkerModel;
                    if (model != null && current.Tag.ToString() != model.Color)
                    {
                        model.Color = current.Tag.ToString();
                    }
                }
                else if (this.DataContext is PolylineMarkerModel)
                {
                    PolylineMarkerModel model = this.DataContext as PolylineMarkerModel;
                    if (model != null && current.Tag.ToString() != model.Color)
                    {
                        model.Color = current.Tag.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Showing the editor is the only effect; hiding it again is left to the save and close
        /// buttons.
        /// </summary>
        private void EidtNameMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is ArrowlineMarkerModel)
            {
                ArrowlineMarkerModel model = this.DataContext as ArrowlineMarkerModel;
                if (model != null)
                {
                    model.IsShowEditText = true;
                }
            }
            else if (this.DataContext is PolylineMarkerModel)
            {
                PolylineMarkerModel model = this.DataContext as PolylineMarkerModel;
                if (model != null)
                {
                    model.IsShowEditText = true;
                }
            }
        }

        /// <summary>
        /// Leaving the whole control reverts the fill, even when the last move was still inside the
        /// shape.
        /// </summary>
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            this.UnFillPolyline();
        }

        private void UserControl_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Hit test at the pointer position in polyLine's coordinates; a null result means the
            // pointer is not over the drawn line, and marking the event handled keeps the menu
            // closed.
            Point pt = Mouse.GetPosition(this.polyLine);
            HitTestResult hitTestResult = VisualTreeHelper.HitTest(this.polyLine, pt);
            if (hitTestResult == null)
            {
                e.Handled = true;
            }
            else
            {
                if (ModuleManager.ActivedModule.ModuleType == ModuleType.MarkerModule)
                {
                    this.mItemEdit.Visibility = Visibility.Visible;
                    this.mItemDelete.Visibility = Visibility.Visible;
                }
                else
                {
                    this.mItemEdit.Visibility = Visibility.Collapsed;
                    this.mItemDelete.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Tests the pointer, in polyLine's coordinates, against the polyline's own points through
        /// PolylineHelper.PointInPolygon.
        /// </summary>
        private bool MouseInPolyline()
        {
            var point = Mouse.GetPosition(this.polyLine);
            bool result = PolylineHelper.PointInPolygon(point.X, point.Y, this.polyLine.Points.ToList());
            return result;
        }

        private void UserControl_MouseMove(object sender, MouseEventArgs e)
        {
            // The outside check comes first, so moving out of the shape reverts the fill even
            // while isFilled is true.
            if (!this.MouseInPolyline())
            {
                this.UnFillPolyline();
                return;
            }
            // Once filled, further moves inside skip the resource lookup.
            if (isFilled)
            {
                return;
            }
            if (this.DataContext is PolylineMarkerModel)
            {
                PolylineMarkerModel model = this.DataContext as PolylineMarkerModel;
                if (model != null)
                {
                    // The resource key is built from the color. For example, Color "Orange" gives
                    // "MarkerOrangeBrush3".
                    model.FillBrush = (Brush)System.Windows.Application.Current.Resources[string.Format("Marker{0}Brush3", model.Color)];
                }
            }
            else if (this.DataContext is ArrowlineMarkerModel)
            {
                ArrowlineMarkerModel model = this.DataContext as ArrowlineMarkerModel;
                if (model != null)
                {
                    model.FillBrush = (Brush)System.Windows.Application.Current.Resources[string.Format("Marker{0}Brush3", model.Color)];
                }
            }
            isFilled = true;
        }

        /// <summary>
        /// Acts only when filled, so repeated moves outside the shape do not reassign the brush.
        /// For example, Color "Green" gives "MarkerGreenBrush2".
        /// </summary>
        private void UnFillPolyline()
        {
            if (isFilled)
            {
                if (this.DataContext is PolylineMarkerModel)
                {
                    PolylineMarkerModel model = this.DataContext as PolylineMarkerModel;
                    if (model != null)
                    {
                        model.FillBrush = (Brush)System.Windows.Application.Current.Resources[string.Format("Marker{0}Brush2", model.Color)];
                    }
                }
                else if (this.DataContext is ArrowlineMarkerModel)
                {
                    ArrowlineMarkerModel model = this.DataContext as ArrowlineMarkerModel;
                    if (model != null)
                    {
                        model.FillBrush = (Brush)System.Windows.Application.Current.Resources[string.Format("Marker{0}Brush2", model.Color)];
                    }
                }
                isFilled = false;
            }
        }

    }
}
