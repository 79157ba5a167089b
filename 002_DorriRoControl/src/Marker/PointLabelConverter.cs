using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace DorriRo.Control.Marker
{
    /// <summary>
    /// Lays out a point marker's name label. TextDirection gives its cell in the 3 × 3 grid around
    /// the icon: the parameter is the digit for an unknown direction followed by those of 1 to 8,
    /// e.g. "110001222" for Grid.Row. ShowKind with PointInfoColor gives its background, the same
    /// banner or hexagon image that the point editor previews; other values leave the fallback.
    /// </summary>
    public class PointLabelConverter : IValueConverter, IMultiValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int direction = value is int d && d >= 1 && d <= 8 ? d : 0;
            return parameter.ToString()[direction] - '0';
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string color = values[1] as string;
            if (!(values[0] is int kind) || kind < 1 || kind > 2 || (color != "Orange" && color != "Cyanblue" && color != "Green"))
            {
                return DependencyProperty.UnsetValue;
            }
            return new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/DorriRo.Skin;component/VideoMarker/" + (kind == 1 ? "PointInfoMarker_" : "PointMarkerBorder_") + color + ".png")));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
