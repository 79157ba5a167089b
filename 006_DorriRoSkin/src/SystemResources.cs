using System;
using System.Collections.Generic;
using System.IO.Packaging;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace DorriRo.Skin
{
    /// <summary>
    /// Named images of the skin assembly. Each key maps to a PNG under Images/SystemResources,
    /// loaded once through a pack URI and frozen, so the result can be shared across threads.
    /// An unknown or null key gives null.
    /// </summary>
    public static class SystemResources
    {
        private const string ImageFolder = "pack://application:,,,/DorriRo.Skin;component/Images/SystemResources/";

        private static readonly HashSet<string> Keys = new HashSet<string>(StringComparer.Ordinal)
        {
            "ErrorImg",
            "ModuleBarManager",
            "ModuleBarDefault",
            "ScreenHoverBrush",
            "ScreenBrush",
            "MarkerModelBorder",
            "MarkerModelBorder_Selected",
        };

        private static readonly Dictionary<string, ImageSource> Cache = new Dictionary<string, ImageSource>(StringComparer.Ordinal);

        private static readonly object SyncRoot = new object();

        static SystemResources()
        {
            // Touching PackUriHelper registers the "pack" URI scheme even when no WPF
            // Application has been created yet.
            _ = PackUriHelper.UriSchemePack;
        }

        /// <summary>
        /// Returns the frozen image for the key, or null if the key is unknown.
        /// </summary>
        public static ImageSource GetImage(string key)
        {
            if (key == null || !Keys.Contains(key))
            {
                return null;
            }
            lock (SyncRoot)
            {
                ImageSource image;
                if (!Cache.TryGetValue(key, out image))
                {
                    BitmapImage bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    bitmap.UriSource = new Uri(ImageFolder + key + ".png", UriKind.Absolute);
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.EndInit();
                    bitmap.Freeze();
                    image = bitmap;
                    Cache[key] = image;
                }
                return image;
            }
        }

        /// <summary>
        /// Returns a new frozen brush painting the key's image, or null if the key is unknown.
        /// </summary>
        public static ImageBrush GetImageBrush(string key)
        {
            ImageSource image = GetImage(key);
            if (image == null)
            {
                return null;
            }
            ImageBrush brush = new ImageBrush(image);
            brush.Freeze();
            return brush;
        }
    }
}
