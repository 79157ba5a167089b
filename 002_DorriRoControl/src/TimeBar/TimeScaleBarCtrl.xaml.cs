/*
 * Draws a time ruler over the span from StartScale to EndScale and lets the user mark part of it
 * for download. On each resize, SetItem redraws the tick lines and rescales the selection and
 * download bars held in selectBorder and downloadBorder. Mouse moves show the time under the
 * pointer, and left clicks build the selection. The cut button turns the selection into a start
 * and end time, asks for confirmation and raises the Download routed event. After that,
 * DowloadProgress grows the download bar until a value of 100 or more clears both bars. Changing
 * either scale clears them too, and releasing the slider raises SetProgress.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using DorriRo.Control.Dialog;
using DorriRo.Core;
using DorriRo.Core.UtilityMethod;
using DorriRo.Model.Common;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Input;
using System.Windows.Markup;
namespace DorriRo.Control.TimeBar
{
    /// <summary>
    /// 时间水平标尺控件
    /// </summary>
    public partial class TimeScaleBarCtrl : UserControl
    {
        /// <summary>
        /// The default is read once, when the property is registered, and the constructor then sets
        /// a one-hour span that ends at the current time. Any change clears the selection through
        /// OnTimeChanged.
        /// </summary>
        public static readonly DependencyProperty StartScaleProperty =
           DependencyProperty.Register("StartScale", typeof(DateTime), typeof(TimeScaleBarCtrl), new PropertyMetadata(DateTime.Now, new PropertyChangedCallback(OnTimeChanged)));

        /// <summary>
        /// 水平比例尺开始时间
        /// </summary>
        public DateTime StartScale
        {
            get
            {
                return (DateTime)GetValue(StartScaleProperty);
            }
            set
            {
                SetValue(StartScaleProperty, value);
            }
        }

        /// <summary>
        /// Shares OnTimeChanged with StartScale, so setting either end drops any selection and
        /// download bar.
        /// </summary>
        public static readonly DependencyProperty EndScaleProperty =
          DependencyProperty.Register("EndScale", typeof(DateTime), typeof(TimeScaleBarCtrl), new PropertyMetadata(DateTime.Now, new PropertyChangedCallback(OnTimeChanged)));

        /// <summary>
        /// 水平比例尺结束时间
        /// </summary>
        public DateTime EndScale
        {
            get
            {
                return (DateTime)GetValue(EndScaleProperty);
            }
            set
            {
                SetValue(EndScaleProperty, value);
            }
        }


        /// <summary>
        /// 下载视频触发事件
        /// </summary>
        public static readonly RoutedEvent DownloadEvent =
            EventManager.RegisterRoutedEvent("Download", RoutingStrategy.Bubble,
            typeof(DownloadEventHandler), typeof(TimeScaleBarCtrl));

        /// <summary>
        /// Handlers are added through AddHandler, so they receive the bubbling DownloadEventArgs
        /// raised by btnCut_Click, whether they listen here or on an ancestor.
        /// </summary>
        public event DownloadEventHandler Download
        {
            add { AddHandler(DownloadEvent, value); }
            remove { RemoveHandler(DownloadEvent, value); }
        }

        /// <summary>
        /// 设置播放进度触发事件
        /// </summary>
        public static readonly RoutedEvent SetProgressEvent =
           EventManager.RegisterRoutedEvent("SetProgressEvent", RoutingStrategy.Bubble,
           typeof(SetProgressEventHandler), typeof(TimeScaleBarCtrl));

        /// <summary>
        /// Raised when the left button is released over the slider, with the slider value as the
        /// original source.
        /// </summary>
        public event SetProgressEventHandler SetProgress
        {
            add { AddHandler(SetProgressEvent, value); }
            remove { RemoveHandler(SetProgressEvent, value); }
        }
        /// <summary>
        /// 播放进度
        /// </summary>
        public int PlayProgress
        {
            get
            {
                return (int)GetValue(PlayProgressProperty);
            }
            set
            {
                SetValue(PlayProgressProperty, value);
            }
        }

        /// <summary>
        /// Registered without a change callback, so setting it runs no logic in this class.
        /// </summary>
        public static readonly DependencyProperty PlayProgressProperty =
           DependencyProperty.Register("PlayProgress", typeof(Int32), typeof(TimeScaleBarCtrl), new PropertyMetadata(0));

        /// <summary>
        /// 下载进度
        /// </summary>
        public int DowloadProgress
        {
            get
            {
                return (int)GetValue(DowloadProgressProperty);
            }
            set
            {
                SetValue(DowloadProgressProperty, value);
            }
        }

        /// <summary>
        /// A change callback redraws or clears the download bar; see OnProgressChanged for the
        /// accepted range.
        /// </summary>
        public static readonly DependencyProperty DowloadProgressProperty =
           DependencyProperty.Register("DowloadProgress", typeof(Int32), typeof(TimeScaleBarCtrl), new PropertyMetadata(0, new PropertyChangedCallback(OnProgressChanged)));

        /// <summary>
        /// 进度是否移动
        /// </summary>
        public bool IsDragging
        {
            get
            {
                return (bool)GetValue(IsDraggingProperty);
            }
            set
            {
                SetValue(IsDraggingProperty, value);
            }
        }

        /// <summary>
        /// Set to true by videoProgress_DragStarted and back to false by
        /// videoProgress_DragCompleted.
        /// </summary>
        public static readonly DependencyProperty IsDraggingProperty =
           DependencyProperty.Register("IsDragging", typeof(bool), typeof(TimeScaleBarCtrl), new PropertyMetadata(false));

        /// <summary>
        /// The selection bar inside gridItemList. Its Margin.Left is its left edge in pixels and
        /// its Width is its length. It is null while nothing is selected.
        /// </summary>
        Border selectBorder;
        /// <summary>
        /// The download bar, drawn from the selection's left edge. It is non-null from a cut until
        /// a clear, and while it exists btnCut_Click starts no new cut.
        /// </summary>
        Border downloadBorder;
        public TimeScaleBarCtrl()
        {
            InitializeComponent();
            // Each of these two sets calls OnTimeChanged, which only clears the selection, and
            // that selection is still empty at this point.
            StartScale = DateTime.Now.AddHours(-1);
            EndScale = DateTime.Now;
            MouseMove += TimeScaleBarCtrl_MouseMove;
            MouseLeftButtonDown += TimeScaleBarCtrl_MouseLeftButtonDown;
            // Passing true makes the handler run even when the slider has already marked the
            // mouse-up event as handled.
            videoProgress.AddHandler(MouseLeftButtonUpEvent, new MouseButtonEventHandler(videoProgress_MouseLeftButtonUp), true);
        }

        private void TimeScaleBarCtrl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The position is taken relative to gridItemList, the grid that holds the bars, so it
            // can be used directly as a margin.
            Point point = Mouse.GetPosition(gridItemList);
            // The first click leaves a 1-pixel marker at the pointer. Each later click stretches
            // the bar between its left edge and the pointer.
            if (selectBorder == null)
            {
                selectBorder = new Border();
                selectBorder.Width = 1;
                selectBorder.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#4B8D8F"));
                selectBorder.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#4B8D8F"));
                selectBorder.BorderThickness = new Thickness(1);
                selectBorder.Margin = new Thickness(point.X, 0, 0, 0);
                selectBorder.HorizontalAlignment = HorizontalAlignment.Left;
                gridItemList.Children.Add(selectBorder);
            }
            else
            {

                var x = selectBorder.Margin.Left;
                // A click left of the edge moves the edge there. For example, with the edge at
                // 100, a click at 40 gives a margin of 40 and a width of 60, while a click at 250
                // keeps the edge and gives a width of 150.
                if (x > point.X)
                {
                    selectBorder.Margin = new Thickness(point.X, 0, 0, 0);
                    selectBorder.Width = x - point.X;
                }
                else
                {
                    selectBorder.Width = point.X - x;
                }
            }
        }

        /// <summary>
        /// 渲染事件
        /// </summary>
        /// <param name="sizeInfo">大小</param>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            SetItem(sizeInfo);
            base.OnRenderSizeChanged(sizeInfo);
        }


        /// <summary>
        /// 设置粗细分割线
        /// </summary>
        /// <param name="sizeInfo">大小</param>
        private void SetItem(SizeChangedInfo sizeInfo)
        {
            // Clearing removes the ticks and both bars. The bars are added back below after
            // scaling, so only the ticks are rebuilt from scratch.
            gridItemList.Children.Clear();
            if (selectBorder != null)
            {
                // The selection and the download bar are scaled by the ratio of new width to old
                // width, so they keep covering the same times after a resize. On the first layout
                // PreviousSize.Width is 0, but selectBorder is still null then, so no scaling
                // happens; a collapse to zero width, and the show after it, keep them as they are.
                var value = sizeInfo.NewSize.Width > 0 && sizeInfo.PreviousSize.Width > 0 ? sizeInfo.NewSize.Width / sizeInfo.PreviousSize.Width : 1;
                selectBorder.Margin = new Thickness(value*selectBorder.Margin.Left, 0, 0, 0);
                selectBorder.Width = value * selectBorder.Width;
                gridItemList.Children.Add(selectBorder);

                if (downloadBorder != null)
                {
                    downloadBorder.Margin = new Thickness(value * downloadBorder.Margin.Left, 0, 0, 0);
                    downloadBorder.Width = value * downloadBorder.Width;
                    gridItemList.Children.Add(downloadBorder);
                }
            }
            if (!double.IsNaN(this.ActualWidth))
            {
                // The width is truncated to an integer before dividing, so one tick is drawn for
                // each full 10 pixels. A width of 605 gives 60 ticks, at X = 10 through 600.
                var lengh = (int)this.ActualWidth / 10;
                int l = 0;
                for (int i = 0; i < lengh; i++)
                {
                    Line line = new Line();
                    // The counter l cycles from 0 to 5, so ticks 1, 7, 13 and so on are drawn 6
                    // high and thicker, and the rest are 3 high.
                    if (l == 0)
                    {
                        line.Y2 = 6;
                        line.StrokeThickness = 1.5;
                    }
                    else
                        line.Y2 = 3;
                    line.Y1 = 0;
                    line.X1 = line.X2 = (i + 1) * 10;
                    line.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("White"));
                    gridItemList.Children.Add(line);
                    l++;
                    if (l == 6)
                        l = 0;

                }
            }
        }

        /// <summary>
        /// 鼠标移动事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TimeScaleBarCtrl_MouseMove(object sender, MouseEventArgs e)
        {
            Point point = Mouse.GetPosition(this);
            // The label is shown only when the span is not reversed and the pointer lies between
            // 10 pixels from the control's left edge and 50 pixels from its right edge. Otherwise
            // the label is emptied.
            if ((StartScale >= DateTime.MinValue && EndScale >= DateTime.MinValue
                && EndScale >= StartScale && point.X >= 10 && point.X <= this.ActualWidth - 50) == false)
            {
                textBlockMove.Text = "";
            }
            else
            {
                // totalMilliseconds is negative whenever EndScale is after StartScale, so moveX is
                // negative and subtracting it moves forward in time. Example: a one-hour span over
                // a 600-pixel grid, with the pointer at X=310, gives 300 px, which is 30 minutes
                // after StartScale.
                var totalMilliseconds = (StartScale - EndScale).TotalMilliseconds;

                // Pixels are counted from X = 10 of the control, so a pointer at 10 shows
                // StartScale.
                var moveX = totalMilliseconds / gridItemList.ActualWidth * (point.X - 10);
                textBlockMove.Text = (StartScale + TimeSpan.FromMilliseconds(-moveX)).ToString("yyyy-MM-dd HH:mm:ss");
                // The label's ActualWidth comes from the last layout pass, before the new text is
                // measured. A label that would run past the grid's right edge is pinned 10 pixels
                // inside it, and one that would start left of 10 is pinned at 10. Otherwise the
                // label is centred on the pointer.
                if (point.X + textBlockMove.ActualWidth > gridItemList.ActualWidth)
                {
                    textBlockMove.Margin = new Thickness(gridItemList.ActualWidth - textBlockMove.ActualWidth - 10, 5, 0, 0);
                }
                else if (point.X - textBlockMove.ActualWidth < 10)
                {
                    textBlockMove.Margin = new Thickness(10, 5, 0, 0);
                }
                else
                {
                    textBlockMove.Margin = new Thickness(point.X - textBlockMove.ActualWidth/2, 5, 0, 0);
                }
            }
        }

        /// <summary>
        /// 点击清空
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            // Every Border child is removed, whichever field holds it. The index steps back after
            // each removal because the next child shifts into the same slot.
            for (int i = 0; i < gridItemList.Children.Count; i++)
            {
                if (gridItemList.Children[i] is Border border)
                {
                    gridItemList.Children.Remove(border);
                    i--;
                }
            }
            // Nulling both fields lets the next click start a new marker and lets btnCut_Click run
            // again. btnCut_Click, OnProgressChanged and OnTimeChanged also call this method with
            // null arguments.
            selectBorder = null;
            downloadBorder = null;
        }

        /// <summary>
        /// 点击截取
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCut_Click(object sender, RoutedEventArgs e)
        {
            // A pending or running download blocks a second cut until the bars are cleared.
            if (downloadBorder != null)
                return;

            DateTime startTime;
            DateTime endTime;
            double left = 0;
            // A selection wider than 1 pixel is turned into times with the same pixels-to-time
            // ratio as the hover label, but measured from the grid's left edge. For example, a
            // one-hour span on a 600-pixel grid with a bar at 150 and a width of 150 gives 15 and
            // 30 minutes after StartScale.
            if (selectBorder != null && selectBorder.Width > 1)
            {
                left = selectBorder.Margin.Left;
                var right = selectBorder.Margin.Left + selectBorder.Width;
                var totalMilliseconds = (StartScale - EndScale).TotalMilliseconds;
                var moveX = totalMilliseconds / gridItemList.ActualWidth * left;
                startTime = StartScale + TimeSpan.FromMilliseconds(-moveX);
                moveX = totalMilliseconds / gridItemList.ActualWidth * right;
                endTime = StartScale + TimeSpan.FromMilliseconds(-moveX);
            }
            else
            {
                // The 1-pixel marker of a single click gives way to the full-width selection.
                if (selectBorder != null)
                {
                    gridItemList.Children.Remove(selectBorder);
                }
                selectBorder = new Border();               
                selectBorder.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#4B8D8F"));
                selectBorder.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#4B8D8F"));
                selectBorder.BorderThickness = new Thickness(1);              
                // With no usable selection the whole span is taken: the bar fills the grid, and
                // left stays 0.
                selectBorder.Width = gridItemList.ActualWidth;
                selectBorder.HorizontalAlignment = HorizontalAlignment.Left;
                gridItemList.Children.Add(selectBorder);
                startTime = StartScale;
                endTime = EndScale;
            }
            // The download bar starts 1 pixel wide at the selection's left edge and is widened by
            // OnProgressChanged.
            downloadBorder = new Border();
            downloadBorder.Width = 1;
            downloadBorder.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#05F7F8"));
            downloadBorder.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#05F7F8"));
            downloadBorder.BorderThickness = new Thickness(1);
            downloadBorder.Margin = new Thickness(left, 0, 0, 0);
            downloadBorder.HorizontalAlignment = HorizontalAlignment.Left;
            gridItemList.Children.Add(downloadBorder);
            var mesage = string.Format("是否下载[{0}]至[{1}]间的视频", startTime, endTime);
            Window window = ControlHelper.FindWindow(this);

            // The returned flag decides whether the Download event is raised or the bars are
            // cleared.
            var isSubmit = DialogHelper.ShowFullScreenDialog(mesage, DialogType.YESNO, window, 400, 200);

            if (isSubmit)
            {
                // The event carries the computed start and end times and bubbles up from this
                // control.
                DownloadEventArgs arg = new DownloadEventArgs(startTime, endTime);
                arg.RoutedEvent = DownloadEvent;
                this.RaiseEvent(arg);
            }
            else
            {
                // Declining removes both bars, so the next cut starts from an empty ruler.
                btnClear_Click(null, null);
            }


        }

        /// <summary>
        /// 进度变化
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnProgressChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TimeScaleBarCtrl timeBar = d as TimeScaleBarCtrl;
            if (timeBar != null)
            {
                // The update is run through the control's Dispatcher with Invoke, which waits for
                // it to finish.
                timeBar.Dispatcher.Invoke(new System.Action(() =>
                {
                    // A value from 1 to 99 sets the bar width to that percentage of the selection
                    // width. For example, 40% of a 200-pixel selection is 80 pixels. Any value of
                    // 0, 100 or higher clears both bars, so reaching 100 ends the download state.
                    // With no download under way a value from 1 to 99 changes nothing.
                    if (timeBar.DowloadProgress > 0 & timeBar.DowloadProgress < 100)
                    {
                        if (timeBar.downloadBorder == null)
                            return;
                        // This is one percent of the selection width. selectBorder is always set
                        // when downloadBorder is, because btnCut_Click creates both and
                        // btnClear_Click clears both.
                        var value = timeBar.selectBorder.Width / 100;
                        timeBar.downloadBorder.Width = timeBar.DowloadProgress * value;
                    }
                    else
                    {
                        timeBar.btnClear_Click(null, null);
                    }
                }));
            }
        }
        /// <summary>
        /// 时间设置
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TimeScaleBarCtrl timeBar = d as TimeScaleBarCtrl;
            if (timeBar != null)
            {
                // Pixel positions no longer map to the same times once the span changes, so any
                // selection and download bar are dropped.
                timeBar.btnClear_Click(null, null);
            }
        }

        /// <summary>
        /// 设置播放进度
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void videoProgress_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // This runs on every left button release over the slider, whether after a drag or a
            // plain click.
            RoutedEventArgs arg = new RoutedEventArgs();
            arg.RoutedEvent = SetProgressEvent;
            // The slider value is set as the first Source, which makes it the OriginalSource.
            // RaiseEvent sets Source to this control for the handlers, so SetProgress handlers
            // read the value from e.OriginalSource.
            arg.Source = videoProgress.Value;
            this.RaiseEvent(arg);
        }

        private void videoProgress_DragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
            // Stays true from the start of a thumb drag until DragCompleted.
            IsDragging = true;
        }

        private void videoProgress_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            IsDragging = false;
        }
    }
}
