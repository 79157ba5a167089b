/*
 * Draws a custom title bar for its host window, which it finds on Loaded and whose title it
 * copies. Pressing and dragging moves the window unless the bar believes the window is maximised.
 * The minimise, maximise and close buttons act on the host window. Maximise and restore use the
 * PopupWindowInfo stored in the window's Tag and place the window on its ScreenIndex through
 * DisplayHelper. WinStateChangeAction tells the owner whether the window is now maximised.
 * InitWindowState should set the starting state, because bMax is never read back from the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DorriRo.Core.Events;
using DorriRo.Core.UtilityMethod;
using System.Runtime.ExceptionServices;
using DorriRo.Model.Sys;

namespace DorriRo.Control.Sys
{
    /// <summary>
    /// TitleBar.xaml 的交互逻辑
    /// </summary>
    public partial class TitleBar : System.Windows.Controls.UserControl
    {
        Window parentWindow = null;
        PopupWindowInfo winInfo = null;
        /// <summary>
        /// Receives true when the bar maximises the window and false when it minimises or restores
        /// it.
        /// </summary>
        public Action<bool> WinStateChangeAction = null;

        /// <summary>
        /// 默认处理方式为:显示标题栏，默认为标题栏为自定义，该属性由用户自行设置
        /// </summary>
        public Visibility ShowTitle
        {
            get { return (Visibility)GetValue(ShowTitleProperty); }
            set { SetValue(ShowTitleProperty, value); }
        }
        public static readonly DependencyProperty ShowTitleProperty =
            DependencyProperty.Register("ShowTitle", typeof(Visibility), typeof(TitleBar), new PropertyMetadata(Visibility.Visible));

        ImageSourceConverter imgConverter = new ImageSourceConverter();
        /// <summary>
        /// This is the bar's own record of the maximised state. Only InitWindowState and
        /// BtnMax_Click change it.
        /// </summary>
        private bool bMax = false;

        /// <summary>
        /// White at alpha 20 of 255, used as a faint top shade while the window is not maximised.
        /// </summary>
        SolidColorBrush bgBrush = new SolidColorBrush(Color.FromArgb(20,255,255,255));

        public TitleBar()
        {
            InitializeComponent();

            Loaded += (target, arg) => {

                parentWindow = ControlHelper.FindWindow(this);
                if (parentWindow != null)
                {
                    lblTitle.Text = parentWindow.Title;
                }
            }; ;

            MouseDown += (x, y) => {
                if (!bMax)
                {
                    // DragMove needs the left button to be down, so the drag runs only for a left
                    // press.
                    if (y.LeftButton == MouseButtonState.Pressed)
                    {
                        parentWindow?.DragMove();
                    }
                }
            };
        }

        public void InitWindowState(bool bMax)
        {
            this.bMax = bMax;
        }

        /// <summary>
        /// Hides the minimise and maximise buttons, leaving only close.
        /// </summary>
        public void SingleMode()
        {
            btnMin.Visibility = Visibility.Collapsed;
            btnMax.Visibility = Visibility.Collapsed;
            // 顶部不遮光
            root.Background = bgBrush;
        }

        private void BtnMin_Click(object sender, RoutedEventArgs e)
        {
            if (parentWindow != null)
            {
                parentWindow.WindowState = WindowState.Minimized;
                WinStateChangeAction?.Invoke(false);
            }
        }

        private void BtnMax_Click(object sender, RoutedEventArgs e)
        {
            if (parentWindow == null) return;

            // 窗口要求支持拖动变大小时
            if (winInfo == null)
            {
                // Width and height are captured only on the first click, from the window's normal
                // size (its restore bounds when it is maximised). A restore returns to that size.
                winInfo = parentWindow.Tag as PopupWindowInfo;
                if (winInfo != null)
                {
                    winInfo.Width = bMax ? parentWindow.RestoreBounds.Width : parentWindow.ActualWidth;
                    winInfo.Height = bMax ? parentWindow.RestoreBounds.Height : parentWindow.ActualHeight;
                }
            }

            if (bMax)
            {
                // Restore: the window returns to Normal at the captured size and is placed on its
                // ScreenIndex without full screen.
                parentWindow.WindowState = WindowState.Normal;
                WinStateChangeAction?.Invoke(false);

                // 向下还原，再次最大化时将使用新的大小来还原
                if (winInfo != null)
                {
                    parentWindow.Width = winInfo.Width;
                    parentWindow.Height = winInfo.Height;
                    DisplayHelper.Display(winInfo.ScreenIndex, parentWindow, false);
                }

                imgWinMax.Source = (ImageSource)imgConverter.ConvertFromString("pack://application:,,,/DorriRo.Skin;component/MainWindow/WinMax.png");
                btnMax.ToolTip = "最大化";
                // 顶部不遮光
                root.Background = bgBrush;
            }
            else
            {
                // Maximise: WindowState is not changed here. The maximised layout comes from
                // DisplayHelper.Display with its last argument set to true.
                WinStateChangeAction?.Invoke(true);

                if (winInfo != null)
                {
                    DisplayHelper.Display(winInfo.ScreenIndex, parentWindow, true);
                }

                imgWinMax.Source = (ImageSource)imgConverter.ConvertFromString("pack://application:,,,/DorriRo.Skin;component/MainWindow/WinNormal.png");
                btnMax.ToolTip = "向下还原";
                // 窗口最大化时，顶部遮光效果消除
                root.Background = null;
            }

            // The flag is flipped last, so both branches above act on the state from before the
            // click.
            bMax = !bMax;
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            if (parentWindow != null)
            {
                parentWindow.Close();
            }
        }
    }
}
