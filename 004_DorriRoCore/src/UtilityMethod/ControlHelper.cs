using System.Windows;
using System.Windows.Media;

namespace DorriRo.Core.UtilityMethod
{
    public static class ControlHelper
    {
        /// <summary>
        /// The nearest ancestor of type T in the visual tree, the element itself included; null if
        /// there is none.
        /// </summary>
        public static T FindVisualParent<T>(DependencyObject element) where T : DependencyObject
        {
            while (element != null)
            {
                T found = element as T;
                if (found != null)
                {
                    return found;
                }
                element = element is Visual || element is System.Windows.Media.Media3D.Visual3D
                    ? VisualTreeHelper.GetParent(element)
                    : LogicalTreeHelper.GetParent(element);
            }
            return null;
        }

        /// <summary>
        /// The window that holds the element.
        /// </summary>
        public static Window FindWindow(DependencyObject element)
        {
            return Window.GetWindow(element);
        }
    }
}
