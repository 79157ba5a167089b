// Stand-in for WpfAnimatedGif (not served here): plays an animated GIF in a WPF Image.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace WpfAnimatedGif
{
    /// <summary>
    /// Attached properties for Image. Setting AnimatedSource shows the image; if it is a GIF frame
    /// from a GifBitmapDecoder with more than one frame, its frames are animated on Image.Source,
    /// repeating as RepeatBehavior says (Forever unless set). Other images are shown still.
    /// </summary>
    public static class ImageBehavior
    {
        public static readonly DependencyProperty AnimatedSourceProperty =
            DependencyProperty.RegisterAttached("AnimatedSource", typeof(ImageSource), typeof(ImageBehavior),
                new PropertyMetadata(null, OnSettingChanged));

        public static readonly DependencyProperty RepeatBehaviorProperty =
            DependencyProperty.RegisterAttached("RepeatBehavior", typeof(RepeatBehavior), typeof(ImageBehavior),
                new PropertyMetadata(RepeatBehavior.Forever, OnSettingChanged));

        public static ImageSource GetAnimatedSource(Image image)
        {
            return (ImageSource)image.GetValue(AnimatedSourceProperty);
        }

        public static void SetAnimatedSource(Image image, ImageSource value)
        {
            image.SetValue(AnimatedSourceProperty, value);
        }

        public static RepeatBehavior GetRepeatBehavior(Image image)
        {
            return (RepeatBehavior)image.GetValue(RepeatBehaviorProperty);
        }

        public static void SetRepeatBehavior(Image image, RepeatBehavior value)
        {
            image.SetValue(RepeatBehaviorProperty, value);
        }

        private static void OnSettingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Image image)
            {
                Restart(image);
            }
        }

        private static void Restart(Image image)
        {
            image.BeginAnimation(Image.SourceProperty, null);
            ImageSource source = GetAnimatedSource(image);
            image.Source = source;
            if (source == null)
            {
                return;
            }
            ObjectAnimationUsingKeyFrames animation = Compose(source);
            if (animation == null)
            {
                return;
            }
            animation.RepeatBehavior = GetRepeatBehavior(image);
            image.BeginAnimation(Image.SourceProperty, animation);
        }

        /// <summary>
        /// Builds one full-size picture per GIF frame (each frame drawn at its offset over what the
        /// previous frame's disposal left) and a key frame for each at its delay. Returns null when
        /// there is nothing to animate.
        /// </summary>
        private static ObjectAnimationUsingKeyFrames Compose(ImageSource source)
        {
            var gif = (source as BitmapFrame)?.Decoder as GifBitmapDecoder;
            if (gif == null || gif.Frames.Count < 2)
            {
                return null;
            }

            BitmapFrame first = gif.Frames[0];
            int width = Query(() => gif.Metadata, "/logscrdesc/Width", first.PixelWidth);
            int height = Query(() => gif.Metadata, "/logscrdesc/Height", first.PixelHeight);
            var full = new Rect(0, 0, width, height);

            var animation = new ObjectAnimationUsingKeyFrames();
            BitmapSource background = null;
            TimeSpan time = TimeSpan.Zero;
            foreach (BitmapFrame frame in gif.Frames)
            {
                Func<ImageMetadata> metadata = () => frame.Metadata;
                var area = new Rect(Query(metadata, "/imgdesc/Left", 0), Query(metadata, "/imgdesc/Top", 0),
                    frame.PixelWidth, frame.PixelHeight);
                int delay = Query(metadata, "/grctlext/Delay", 0) * 10;
                int disposal = Query(metadata, "/grctlext/Disposal", 0);

                BitmapSource picture = Render(width, height, dc =>
                {
                    if (background != null)
                    {
                        dc.DrawImage(background, full);
                    }
                    dc.DrawImage(frame, area);
                });
                animation.KeyFrames.Add(new DiscreteObjectKeyFrame(picture, KeyTime.FromTimeSpan(time)));
                time += TimeSpan.FromMilliseconds(delay > 10 ? delay : 100);

                if (disposal == 2)
                {
                    // Restore to background: the frame's area becomes transparent.
                    BitmapSource shown = picture;
                    background = Render(width, height, dc =>
                    {
                        dc.PushClip(new CombinedGeometry(GeometryCombineMode.Exclude,
                            new RectangleGeometry(full), new RectangleGeometry(area)));
                        dc.DrawImage(shown, full);
                        dc.Pop();
                    });
                }
                else if (disposal != 3)
                {
                    // 3 (restore previous) keeps the old background; anything else keeps the frame.
                    background = picture;
                }
            }
            animation.Duration = new Duration(time);
            return animation;
        }

        private static BitmapSource Render(int width, int height, Action<DrawingContext> draw)
        {
            var visual = new DrawingVisual();
            using (DrawingContext dc = visual.RenderOpen())
            {
                draw(dc);
            }
            var bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            bitmap.Freeze();
            return bitmap;
        }

        private static int Query(Func<ImageMetadata> getMetadata, string query, int fallback)
        {
            try
            {
                object value = (getMetadata() as BitmapMetadata)?.GetQuery(query);
                return value == null ? fallback : Convert.ToInt32(value);
            }
            catch (Exception)
            {
                // Metadata the decoder cannot give or read is treated as absent.
                return fallback;
            }
        }
    }
}
