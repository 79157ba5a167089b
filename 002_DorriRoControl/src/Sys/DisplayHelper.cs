using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;

namespace DorriRo.Control.Sys
{
    public static class DisplayHelper
    {
        /// <summary>
        /// Moves the window to screen screenIndex (zero-based; the primary screen when there is no
        /// such screen), centred at its own size, then maximises it there when fullScreen is true.
        /// </summary>
        public static void Display(int screenIndex, Window win, bool fullScreen)
        {
            Screen[] screens = Screen.AllScreens;
            Screen screen = screenIndex >= 0 && screenIndex < screens.Length ? screens[screenIndex] : Screen.PrimaryScreen;
            DpiScale dpi = VisualTreeHelper.GetDpi(win);
            double left = screen.WorkingArea.Left / dpi.DpiScaleX;
            double top = screen.WorkingArea.Top / dpi.DpiScaleY;
            double areaWidth = screen.WorkingArea.Width / dpi.DpiScaleX;
            double areaHeight = screen.WorkingArea.Height / dpi.DpiScaleY;
            double width = double.IsNaN(win.Width) ? win.ActualWidth : win.Width;
            double height = double.IsNaN(win.Height) ? win.ActualHeight : win.Height;

            win.WindowState = WindowState.Normal;
            win.Left = left + (areaWidth - width) / 2;
            win.Top = top + (areaHeight - height) / 2;
            if (fullScreen)
            {
                win.WindowState = WindowState.Maximized;
            }
        }
    }
}
