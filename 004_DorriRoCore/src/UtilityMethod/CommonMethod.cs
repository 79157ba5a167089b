using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using DorriRo.Core.DataModel;

namespace DorriRo.Core.UtilityMethod
{
    public static class CommonMethod
    {
        /// <summary>
        /// The nearest visual ancestor of type T, the element itself included; null if there is
        /// none.
        /// </summary>
        public static DependencyObject VisualUpwardSearch<T>(DependencyObject source)
        {
            while (source != null && !(source is T))
            {
                source = source is Visual || source is System.Windows.Media.Media3D.Visual3D
                    ? VisualTreeHelper.GetParent(source)
                    : LogicalTreeHelper.GetParent(source);
            }
            return source;
        }

        /// <summary>
        /// The cursor position in screen coordinates.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool GetCursorPos(ref POINT point);
    }
}
