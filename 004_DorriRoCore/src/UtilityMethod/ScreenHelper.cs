using System.Drawing;
using System.Windows;

namespace DorriRo.Core.UtilityMethod
{
    public static class ScreenHelper
    {
        /// <summary>
        /// A picture of the screen area rect, in screen pixels.
        /// </summary>
        public static Bitmap cutScreen(Int32Rect rect)
        {
            var bitmap = new Bitmap(rect.Width, rect.Height);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.CopyFromScreen(rect.X, rect.Y, 0, 0, new System.Drawing.Size(rect.Width, rect.Height));
            }
            return bitmap;
        }
    }
}
