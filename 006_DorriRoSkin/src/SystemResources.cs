using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace DorriRo.Skin
{
    /// <summary>
    /// Named images of the skin assembly: each key is a PNG under Images/SystemResources.
    /// </summary>
    public static class SystemResources
    {
        private const string imageFolder = "pack://application:,,,/DorriRo.Skin;component/Images/SystemResources/";

        public static ImageSource GetImage(string key)
        {
            return new BitmapImage(new Uri(imageFolder + key + ".png"));
        }

        public static ImageBrush GetImageBrush(string key)
        {
            return new ImageBrush(GetImage(key));
        }
    }
}
