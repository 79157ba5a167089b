/*
 * A WPF user control that places a marker text box on a background image and flags its bound model
 * as edited when typing ends. Each size change recomputes the grid's position and width from the
 * control's width and the corner keyword in the background image's source. Pressing Enter moves
 * focus away, which runs the lost-focus handler. The model comes from DataContext the first time
 * it is needed.
 */
using DorriRo.Model.Marker;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using Key = System.Windows.Input.Key;

namespace DorriRo.Control.Marker
{
    /// <summary>
    /// TipMaker.xaml 的交互逻辑
    /// </summary>
    public partial class TipMaker : UserControl
    {
        public TipMarkerModel Model { get; set; }

        public TipMaker()
        {
            InitializeComponent();
        }
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ChangSize();
        }
        /// <summary>
        /// 改变尺寸大小
        /// </summary>
        private void ChangSize()
        {
            // Offsets below are set for a 574-wide layout and multiplied by scale. For example,
            // Width 287 gives scale 0.5, so left 248 becomes 124.
            double scale = this.Width / 574;

            // The corner is chosen by matching keywords against the image source's string form, so
            // it depends on how the source is named.
            string vbg = bg_videoMarker.ImageSource.ToString();

            // A keyword found at index 0 does not count, since the test is greater than zero; with
            // no keyword, the last branch uses the same offsets as leftbottom.
            if (vbg.ToLower().IndexOf("leftbottom") > 0)
            {
                Canvas.SetLeft(Grid_VideoMarker, 248 * scale);
                Canvas.SetTop(Grid_VideoMarker, 25 * scale);
            }
            else if (vbg.ToLower().IndexOf("lefttop")>0)
            {
                Canvas.SetLeft(Grid_VideoMarker, 248 * scale);
                Canvas.SetTop(Grid_VideoMarker, 40 * scale);
            }
            else if (vbg.ToLower().IndexOf("rightbottom") > 0)
            {
                Canvas.SetLeft(Grid_VideoMarker, 40 * scale);
                Canvas.SetTop(Grid_VideoMarker, 30 * scale);
            }
            else if (vbg.ToLower().IndexOf("righttop") > 0)
            {
                Canvas.SetLeft(Grid_VideoMarker, 40 * scale);
                Canvas.SetTop(Grid_VideoMarker, 45 * scale);
            }
            else
            {
                Canvas.SetLeft(Grid_VideoMarker, 248 * scale);
                Canvas.SetTop(Grid_VideoMarker, 25 * scale);
            }
            Grid_VideoMarker.Width = 250 * scale;
            txtMarker.Width = 200 * scale;
        }

        private void TxtMarker_LostFocus(object sender, RoutedEventArgs e)
        {
            InitViewModel();
            if (Model != null)
            {
                Model.IsEditTextBox = true;
            }
        }

        private void InitViewModel()
        {
            if (Model == null)
            {
                // Set only while Model is null, so a later DataContext change does not replace a
                // model already held.
                Model = this.DataContext as TipMarkerModel;
            }
        }

        private void TxtMarker_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            //按回车后关闭编辑事件
            if (e.Key == Key.Return)
            {
                // Moving focus to txtFocus makes txtMarker lose focus, so TxtMarker_LostFocus sets
                // IsEditTextBox.
                this.txtFocus.Focus();
            }
        }
    }
}
