/*
 * Edit panel for either an arrow-line marker (MarkerType 1) or a polyline/polygon marker
 * (MarkerType 2). Init reads the model that matches MarkerType, so that model must be set first.
 * Init snapshots the name, width, color and line type and loads them into the inputs. From then on
 * each input writes straight into the live model. Save flags the model for saving. Close restores
 * the snapshot and, when not editing an existing marker, publishes RemoveTempMarker through the
 * shared event aggregator. Both hide the panel and clear the model references and the edit flag.
 * The panel can also be dragged inside the canvas passed to Init.
 */
namespace DorriRo.Control.Marker
{
    using Prism.Events;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using DorriRo.Core.Events;
    using DorriRo.Model;
    using DorriRo.Model.Marker;
    using DorriRo.Model.Sys;

    /// <summary>
    /// PolyLineAndPolygonCtrl.xaml 的交互逻辑
    /// </summary>
    public partial class PolyLineAndPolygonCtrl : UserControl
    {
        /// <summary>
        /// Taken from SysStaticCache in the constructor; used only to publish the removal message
        /// when a new marker is cancelled.
        /// </summary>
        public IEventAggregator eventAggregator { get; set; }

        /// <summary>
        /// Live model being edited when MarkerType is 1; polygonModel plays the same role for
        /// MarkerType 2.
        /// </summary>
        public ArrowlineMarkerModel arrowModel;
        public PolylineMarkerModel polygonModel;
        /// <summary>
        /// Snapshot copies made by Init; they hold only name, width, color and line type, so close
        /// can restore only those four.
        /// </summary>
        ArrowlineMarkerModel oldArrowModel;
        PolylineMarkerModel oldPolygonModel;

        public PolyLineAndPolygonCtrl()
        {
            this.InitializeComponent();
            this.eventAggregator = SysStaticCache.EventAggregator;
        }

        /// <summary>
        /// arrowModel is checked before polygonModel; if both are null, markerModel stays null,
        /// nothing is restored and no event is published.
        /// </summary>
        private void BtnClosed_Click(object sender, RoutedEventArgs e)
        {
            DorriRo.Model.Marker.MarkerModel markerModel = null;
            if (this.arrowModel != null)
            {
                if (oldArrowModel != null)
                {
                    arrowModel.Name = oldArrowModel.Name;
                    arrowModel.LineWidth = oldArrowModel.LineWidth;
                    arrowModel.Color = oldArrowModel.Color;
                    arrowModel.LineType = oldArrowModel.LineType;
                }
                markerModel = this.arrowModel;
            }
            else if (this.polygonModel != null)
            {
                if (oldPolygonModel != null)
                {
                    polygonModel.Name = oldPolygonModel.Name;
                    polygonModel.LineWidth = oldPolygonModel.LineWidth;
                    polygonModel.Color = oldPolygonModel.Color;
                    polygonModel.LineType = oldPolygonModel.LineType;
                }
                markerModel = this.polygonModel;
            }
            // IsEditModel false means the marker is being created, so cancelling asks the video
            // module to remove the temporary marker drawn so far.
            if (!IsEditModel && markerModel != null) // 新建时点击取消
            {
                EventDataContext eventDataContext = new EventDataContext();
                eventDataContext.Code = MsgType.RemoveTempMarker;
                eventDataContext.ParameterData = markerModel;
                this.eventAggregator.GetEvent<VideoModuleEvent>().Publish(eventDataContext);
            }
            // Everything is reset, so the next use needs its model, MarkerType and IsEditModel set
            // again before calling Init.
            this.Visibility = Visibility.Collapsed;
            this.arrowModel = null;
            this.polygonModel = null;
            this.IsEditModel = false;
        }

        /// <summary>
        /// One handler serves all five color radio buttons, chosen by control Name; "blue" maps to
        /// the model value "Cyanblue". These are the same strings Init compares when selecting a
        /// button.
        /// </summary>
        private void Orange_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton current = sender as RadioButton;
            if (current.Name == "orange")
            {
                if (this.MarkerType == 1)
                {
                    this.arrowModel.Color = "Orange";
                }
                else if (this.MarkerType == 2)
                {
                    this.polygonModel.Color = "Orange";
                }
            }
            else if (current.Name == "blue")
            {
                if (this.MarkerType == 1)
                {
                    this.arrowModel.Color = "Cyanblue";
                }
                else if (this.MarkerType == 2)
                {
                    this.polygonModel.Color = "Cyanblue";
                }
            }
            else if (current.Name == "green")
            {
                if (this.MarkerType == 1)
                {
                    this.arrowModel.Color = "Green";
                }
                else if (this.MarkerType == 2)
                {
                    this.polygonModel.Color = "Green";
                }
            }
            else if (current.Name == "yellow")
            {
                if (this.MarkerType == 1)
                {
                    this.arrowModel.Color = "Yellow";
                }
                else if (this.MarkerType == 2)
                {
                    this.polygonModel.Color = "Yellow";
                }
            }
            else if (current.Name == "purple")
            {
                if (this.MarkerType == 1)
                {
                    this.arrowModel.Color = "Purple";
                }
                else if (this.MarkerType == 2)
                {
                    this.polygonModel.Color = "Purple";
                }
            }
        }

        /// <summary>
        /// Save restores nothing, because every input has already written into the live model; any
        /// MarkerType other than 1 goes to polygonModel.
        /// </summary>
        private void SaveBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
            if (this.MarkerType == 1)
            {
                this.arrowModel.IsNeedSave = true;
            }
            else
            {
                this.polygonModel.IsNeedSave = true;
            }
            this.arrowModel = null;
            this.polygonModel = null;
            this.IsEditModel = false;
        }

        /// <summary>
        /// Trimmed text is stored, so leading and trailing spaces never reach the model.
        /// </summary>
        private void Markname_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.MarkerType == 1)
            {
                this.arrowModel.Name = markname.Text.Trim();
            }
            else if (this.MarkerType == 2)
            {
                this.polygonModel.Name = markname.Text.Trim();
            }
        }

        /// <summary>
        /// Canvas given to Init; drag positions are measured relative to it.
        /// </summary>
        private Canvas container;
        private Point mouseStartPressPoint;
        /// <summary>
        /// The panel's own Canvas Left and Top at press; each move adds the mouse offset to these.
        /// </summary>
        private double InitX, InitY;
        public double LocationX { get; set; }
        public double LocationY { get; set; }

        /// <summary>
        /// True when an existing marker is open; decides whether close also removes the marker.
        /// </summary>
        public bool IsEditModel { get; set; }

        /// <summary>
        /// 1 selects arrowModel and 2 selects polygonModel; for any other value Init loads nothing
        /// and the input handlers write nothing.
        /// </summary>
        public int MarkerType { get; set; }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="container"></param>
        public void Init(Canvas container)
        {
            this.container = container;

            if (this.MarkerType == 1)
            {
                // The snapshot is taken before the inputs are filled. Setting the text boxes and
                // radio buttons fires their change handlers, which write back into the live model.
                oldArrowModel = new ArrowlineMarkerModel();
                oldArrowModel.Name = this.arrowModel.Name;
                oldArrowModel.LineWidth = arrowModel.LineWidth;
                oldArrowModel.Color = arrowModel.Color;
                oldArrowModel.LineType = arrowModel.LineType;

                this.markname.Text = this.arrowModel.Name;
                this.txtLineWidth.Text = this.arrowModel.LineWidth.ToString();
                // A color outside the five known names leaves every radio button as it was.
                if (this.arrowModel.Color == "Orange")
                {
                    this.orange.IsChecked = true;
                }
                else if (this.arrowModel.Color == "Cyanblue")
                {
                    this.blue.IsChecked = true;
                }
                else if (this.arrowModel.Color == "Green")
                {
                    this.green.IsChecked = true;
                }
                else if (this.arrowModel.Color == "Yellow")
                {
                    this.yellow.IsChecked = true;
                }
                else if (this.arrowModel.Color == "Purple")
                {
                    this.purple.IsChecked = true;
                }
                // LineType 1 is dotted; every other value shows as solid.
                if (this.arrowModel.LineType == 1)
                {
                    this.rbDottedLineType.IsChecked = true;
                }
                else
                {
                    this.rbSolidLineType.IsChecked = true;
                }
            }
            else if (this.MarkerType == 2)
            {
                oldPolygonModel = new PolylineMarkerModel();
                oldPolygonModel.Name = this.polygonModel.Name;
                oldPolygonModel.LineWidth = polygonModel.LineWidth;
                oldPolygonModel.Color = polygonModel.Color;
                oldPolygonModel.LineType = polygonModel.LineType;
                this.markname.Text = this.polygonModel.Name;
                this.txtLineWidth.Text = this.polygonModel.LineWidth.ToString();
                if (this.polygonModel.Color == "Orange")
                {
                    this.orange.IsChecked = true;
                }
                else if (this.polygonModel.Color == "Cyanblue")
                {
                    this.blue.IsChecked = true;
                }
                else if (this.polygonModel.Color == "Green")
                {
                    this.green.IsChecked = true;
                }
                else if (this.polygonModel.Color == "Yellow")
                {
                    this.yellow.IsChecked = true;
                }
                else if (this.polygonModel.Color == "Purple")
                {
                    this.purple.IsChecked = true;
                }
                if (this.polygonModel.LineType == 1)
                {
                    this.rbDottedLineType.IsChecked = true;
                }
                else
                {
                    this.rbSolidLineType.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// 0 means solid, matching the else branch in Init.
        /// </summary>
        private void RbSolidLineType_Click(object sender, RoutedEventArgs e)
        {
            if (this.MarkerType == 1)
            {
                if (this.arrowModel != null)
                {
                    this.arrowModel.LineType = 0;
                }
            }
            else if (this.MarkerType == 2)
            {
                if (this.polygonModel != null)
                {
                    this.polygonModel.LineType = 0;
                }
            }
        }

        private void RbDottedLineType_Click(object sender, RoutedEventArgs e)
        {
            if (this.MarkerType == 1)
            {
                if (this.arrowModel != null)
                {
                    this.arrowModel.LineType = 1;
                }
            }
            else if (this.MarkerType == 2)
            {
                if (this.polygonModel != null)
                {
                    this.polygonModel.LineType = 1;
                }
            }
        }

        /// <summary>
        /// Non-numeric, zero or negative text is ignored and the model keeps its previous width.
        /// For example, "0" changes nothing, while "5" sets width 5.
        /// </summary>
        private void TxtLineWidth_TextChanged(object sender, TextChangedEventArgs e)
        {
            int numLineWidth = 2;
            if (int.TryParse(this.txtLineWidth.Text, out numLineWidth))
            {
                if (numLineWidth > 0)
                {
                    if (this.MarkerType == 1)
                    {
                        this.arrowModel.LineWidth = numLineWidth;
                    }
                    else if (this.MarkerType == 2)
                    {
                        this.polygonModel.LineWidth = numLineWidth;
                    }
                }
            }
        }

        /// <summary>
        /// Start of a panel drag; records the press point and the panel's position.
        /// </summary>
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.mouseStartPressPoint = e.GetPosition(this.container);
            InitX = Canvas.GetLeft(this);
            InitY = Canvas.GetTop(this);
        }

        /// <summary>
        /// Example: press at (200,100) with the panel at Left 50, Top 40; moving to (230,90) puts
        /// the panel at Left 80, Top 30.
        /// </summary>
        private void Grid_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Point p = e.GetPosition(container);
                double X = p.X - mouseStartPressPoint.X;
                double Y = p.Y - mouseStartPressPoint.Y;
                Canvas.SetLeft(this, InitX + X);
                Canvas.SetTop(this, InitY + Y);
            }
        }
    }
}
