/*
 * Turns the image URI string set on NormalBackgroundImage into the button's Background brush
 * through the property's change callback, so setting it in XAML or by binding replaces the
 * background at once.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace DorriRo.Control
{
    /// <summary>
    /// A button drawn over an image: NormalBackgroundImage (a pack URI) becomes its background.
    /// </summary>
    public class ImageButton : Button
    {
        public static readonly DependencyProperty NormalBackgroundImageProperty = DependencyProperty.Register(
            "NormalBackgroundImage", typeof(string), typeof(ImageButton), new PropertyMetadata(null, OnNormalBackgroundImageChanged));

        public string NormalBackgroundImage
        {
            get { return (string)GetValue(NormalBackgroundImageProperty); }
            set { SetValue(NormalBackgroundImageProperty, value); }
        }

        private static void OnNormalBackgroundImageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A null or empty value clears the background instead of building a brush.
            string uri = e.NewValue as string;
            ((ImageButton)d).Background = string.IsNullOrEmpty(uri)
                ? null
                : new ImageBrush(new BitmapImage(new Uri(uri, UriKind.RelativeOrAbsolute)));
        }
    }
}
