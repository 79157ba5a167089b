/*
 * A WPF colour-plate control that turns mouse picks, a hue slider, preset swatch buttons and an
 * opacity slider into one selected colour. Every input path ends in the five-argument UpdateColor,
 * which rebuilds SelectedBrush, the hex text, the preview border and the opacity slider's
 * gradient, then calls ColorCallBack. BackColor holds the opaque hue that the shaded field is
 * computed from. Hue and swatch changes replace it, while field picks and opacity changes leave it
 * alone. OK reports the colour once more and collapses the control, and Cancel only collapses it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace DorriRo.Control.ImageControls
{
    /// <summary>
    /// ColorPlateUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class ColorPlateUserControl : UserControl
    {
        //回调函数
        public Action<System.Windows.Media.Color> ColorCallBack;

        //当前的颜色属性
        public SolidColorBrush BackColor
        {
            get { return (SolidColorBrush)GetValue(BackColorProperty); }
            set { SetValue(BackColorProperty, value); }
        }

        private void UpdateColor()
        {
            if (colorTxt != null)
            {
                // Text shows the ARGB hex form, e.g. #FFBF5F5F.
                colorTxt.Text = SelectedBrush.Color.ToString();
            }
        }

        public static readonly DependencyProperty BackColorProperty =
            DependencyProperty.Register("BackColor",
                typeof(SolidColorBrush),
                typeof(ColorPlateUserControl),
                new PropertyMetadata(Brushes.Red));


        //选中的颜色的属性
        public static readonly DependencyProperty SelectedBrushProperty =
           DependencyProperty.Register("SelectedBrush",
               typeof(SolidColorBrush),
               typeof(ColorPlateUserControl),
               new PropertyMetadata(Brushes.Red, (o, args) =>
               {
                   ColorPlateUserControl colorUc = o as ColorPlateUserControl;
                   // Any SetValue on SelectedBrush, including one from outside the control,
                   // refreshes the hex text through this callback.
                   colorUc.UpdateColor();
               }));


        public SolidColorBrush SelectedBrush
        {
            get { return (SolidColorBrush)GetValue(SelectedBrushProperty); }
            set { SetValue(SelectedBrushProperty, value); }
        }

        public ColorPlateUserControl()
        {
            InitializeComponent();
            // Bindings in the control's markup that have no explicit source resolve against this
            // control's own properties.
            this.DataContext = this;
        }

        /// <summary>
        /// Last pointer position on the canvas; isDrag is true between a press and a release or
        /// leave, so moves only pick while the button is held.
        /// </summary>
        private Point startPoint = new Point();
        private bool isDrag = false;

        /// <summary>
        /// 按下的时候
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Canvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            isDrag = true;
            startPoint = e.GetPosition(canvas);           
            // Shifted by 6 on each axis so the marker sits around the pointer rather than hanging
            // from its top-left corner.
            Canvas.SetLeft(BorderPicker, startPoint.X - 6);
            Canvas.SetTop(BorderPicker, startPoint.Y - 6);
            UpdateColor(startPoint);
        }

        /// <summary>
        /// 鼠标拖拽
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Canvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (isDrag)
            {
                startPoint = e.GetPosition(canvas);
                Canvas.SetLeft(BorderPicker, startPoint.X - 6);
                Canvas.SetTop(BorderPicker, startPoint.Y - 6);
                UpdateColor(startPoint);
            }
        }

        /// <summary>
        /// 鼠标按键抬起
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Canvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            isDrag = false;
        }

        /// <summary>
        /// 鼠标移出的时候
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Canvas_MouseLeave(object sender, MouseEventArgs e)
        {
            // Ending the drag here stops a pointer that re-enters the canvas with the button
            // already up from going on picking colours.
            isDrag = false;
        }

        /// <summary>
        /// 更新颜色
        /// </summary>
        /// <param name="p"></param>
        private void UpdateColor(Point p)
        {
            // The pick spreads over a field that shades from white at top-left to BackColor at
            // top-right and to black along the bottom. For example, on a 200×100 canvas with
            // BackColor red, point (100,25) gives horizontal 0.5 and vertical 0.75. The grey is
            // 191, the tinted colour is (191,0,0) and the deltas are (0,191,191). The result is
            // (191,95,95), because the byte casts truncate 95.5.
            double factorHorizontalPosition = p.X / canvas.ActualWidth;
            double factorVerticalPosition = 1.0 - (p.Y / canvas.ActualHeight);
            Color colorAlongVerticalLine = Color.FromRgb(
                    (byte)(255 * factorVerticalPosition),
                      (byte)(255 * factorVerticalPosition),
                        (byte)(255 * factorVerticalPosition));
            Color tempColor = Color.FromRgb(
                   (byte)(BackColor.Color.R * factorVerticalPosition),
                    (byte)(BackColor.Color.G * factorVerticalPosition),
                   (byte)(BackColor.Color.B * factorVerticalPosition));
            int deltaR = colorAlongVerticalLine.R - tempColor.R;
            int deltaG = colorAlongVerticalLine.G - tempColor.G;
            int deltaB = colorAlongVerticalLine.B - tempColor.B;
            var color = Color.FromArgb(
                    (byte)_sliderOpacity.Value,
                    (byte)(colorAlongVerticalLine.R - (deltaR * factorHorizontalPosition)),
                    (byte)(colorAlongVerticalLine.G - (deltaG * factorHorizontalPosition)),
                    (byte)(colorAlongVerticalLine.B - (deltaB * factorHorizontalPosition)));

            // true keeps BackColor, so picking inside the field does not change the hue the field
            // is built from.
            UpdateColor(color.A, color.R, color.G, color.B, true);
        }

        /// <summary>
        /// 调色板按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            SolidColorBrush brush = button.Background as SolidColorBrush;
            // A swatch replaces BackColor with its own colour and keeps the current opacity.
            UpdateColor((byte)_sliderOpacity.Value, brush.Color.R, brush.Color.G, brush.Color.B);
        }

        /// <summary>
        /// 拖码条
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<Double> e)
        {
            // The slider value runs through three bands. Up to 255 it gives red (255,0,value).
            // From 256 to 510 it gives (0,value−255,255). Above 510 it gives (value−510,255,0).
            // For example, 600 gives (90,255,0).
            int value = (int)e.NewValue;
            // Falls back to the current alpha when _sliderOpacity has not been assigned yet, which
            // can happen while the control's XAML is still loading.
            byte a = _sliderOpacity == null ? SelectedBrush.Color.A : (byte)_sliderOpacity.Value;
            byte r = 255;
            byte g = 255;
            byte b = 255;
            if (value <= 255)
            {
                g = 0;
                b = (byte)value;
            }
            else if (value > 255 && value <= 510)
            {
                r = 0;
                g = (byte)(value - 255);
            }
            else
            {
                r = (byte)(value - 510);
                b = 0;
            }
            UpdateColor(a, r, g, b);
        }

        private void UpdateColor(byte A, byte R, byte G, byte B, bool keepBackColor = false)
        {
            // BackColor is kept opaque so the shaded field ignores opacity; only the selected
            // colour carries alpha. A pick in the field or a new opacity keeps the field's hue.
            if (!keepBackColor)
            {
                // BackColor stays opaque, so the field's hue is not affected by opacity.
                BackColor = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, R, G, B));
            }
            Color color = System.Windows.Media.Color.FromArgb(A, R, G, B);
            // Assigning SelectedBrush also fires its property callback, which writes the same text
            // that is set just below.
            SelectedBrush = new SolidColorBrush(color);
            if (colorTxt != null)
            {
                colorTxt.Text = SelectedBrush.Color.ToString();
            }
            if (selectColorBorder != null)
            {
                selectColorBorder.Background = SelectedBrush;
            }
            if (_sliderOpacity != null)
            {
                // The opacity track fades from transparent at the left to the opaque colour at 80%
                // of its width and stays solid beyond that, which shows what each alpha looks
                // like.
                LinearGradientBrush lgb = new LinearGradientBrush();
                lgb.StartPoint = new Point(0, 0);
                lgb.EndPoint = new Point(1, 0);
                lgb.GradientStops.Add(new GradientStop()
                {
                    Color = Colors.Transparent,
                    Offset = 0
                });
                lgb.GradientStops.Add(new GradientStop()
                {
                    Color = System.Windows.Media.Color.FromArgb(255, R, G, B),
                    Offset = 0.8
                });
                _sliderOpacity.Background = lgb;
            }
            //调色板颜色回调函数
            if (ColorCallBack != null)
            {
                ColorCallBack(color);
            }
        }

        private void _sliderOpacity_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Only the alpha changes; RGB comes from the current selection and the hue is kept.
            UpdateColor((byte)_sliderOpacity.Value,
                     SelectedBrush.Color.R,
                     SelectedBrush.Color.G,
                     SelectedBrush.Color.B, true);
        }

        /// <summary>
        /// 失去焦点的时候
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            // Adds nothing to the base focus handling.
            base.OnLostFocus(e);
        }

        /// <summary>
        /// 鼠标的离开时间
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            // Adds nothing to the base leave handling.
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// 点击确定按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ok_Click(object sender, RoutedEventArgs e)
        {
            // Hands the host the confirmed colour once more, then closes the plate.
            if (ColorCallBack != null)
            {
                ColorCallBack(SelectedBrush.Color);
            }
            this.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 关闭事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cancel_Click(object sender, RoutedEventArgs e)
        {
            // No callback is made here, so the host keeps whatever colour it last received while
            // the user was picking.
            this.Visibility = Visibility.Collapsed;
        }
    }
}
