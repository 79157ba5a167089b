/*
 * Builds a channel tooltip that fills in from ChannelModel when it loads. An online channel turns
 * the status point and label green and shows the brand name. A preview image is then fetched: an
 * animated GIF first, a JPG only if no GIF was shown, and an error image if neither succeeds.
 * Bytes are downloaded on thread-pool tasks, and bitmaps are built on the UI thread through
 * Dispatcher.Invoke. The local hasImg flag carries the result between those steps.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using WpfAnimatedGif;
using DorriRo.Dal;
using DorriRo.Model.Video;
using DorriRo.Skin;

namespace DorriRo.Control.ChanTree
{
    /// <summary>
    /// TreeItemToolTip.xaml 的交互逻辑
    /// </summary>
    public partial class TreeItemToolTip
    {
        public TreeItemToolTip()
        {
            InitializeComponent();
            this.Loaded += TreeItemToolTip_Loaded;
        }

        /// <summary>
        /// ChannelModel must already be set when Loaded fires. It is read only here, so later
        /// changes are not redrawn. For an offline channel, the status elements are left as they
        /// are.
        /// </summary>
        private void TreeItemToolTip_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.ChannelModel != null)
                {
                    if (this.ChannelModel.IsOnline)
                    {
                        StatusPoint.Fill = new SolidColorBrush((Color)ColorConverter.ConvertFromString("LightGreen"));
                        StatusLabel.Text = "在线";
                        StatusLabel.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("LightGreen"));
                        lblBrand.Text = this.ChannelModel.BrandShowName;
                    }
                    // LoadImage is async void and returns at its first await. Its later exceptions
                    // therefore escape this try block and are handled only by its own inner
                    // catches.
                    LoadImage();
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// 获取图像
        /// </summary>
        private async void LoadImage()
        {
            string jpgUrl = this.ChannelModel.NosensitiveUrl;
            string gifUrl = this.ChannelModel.GifImgUrl;
            bool hasImg = false;
            if (!string.IsNullOrWhiteSpace(gifUrl))
            {
                // The check is case-insensitive, so "a.GIF" passes. A URL with a query after the
                // extension, such as "a.gif?x=1", does not.
                if (gifUrl.ToLower().EndsWith(".gif"))
                {
                    // The await resumes only after the download and any UI update inside it have
                    // finished.
                    await Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            var buffer = DorriRo.Dal.WebAPIDal.Instance.GetImageFromResponse(gifUrl, null);
                            if (buffer != null)
                            {
                                // Invoke is synchronous, so hasImg is already set when the task
                                // completes and is read at the JPG fallback.
                                this.Dispatcher.Invoke(() =>
                                {
                                    MemoryStream ms = new MemoryStream(buffer);
                                    BitmapFrame frame = BitmapFrame.Create(ms, BitmapCreateOptions.None, BitmapCacheOption.Default);
                                    ImageBehavior.SetAnimatedSource(this.img, frame);
                                    // The animation plays three times and then stops.
                                    ImageBehavior.SetRepeatBehavior(this.img, new RepeatBehavior(3));
                                    hasImg = true;
                                });
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                    });
                }
            }

            // Reached with hasImg false when the GIF URL is blank, lacks ".gif", returned no
            // bytes, or threw.
            if (!hasImg)
            {
                if (!string.IsNullOrWhiteSpace(jpgUrl))
                {
                    if (jpgUrl.ToLower().EndsWith(".jpg"))
                    {
                        await Task.Factory.StartNew(() =>
                        {
                            try
                            {
                                var buffer = DorriRo.Dal.WebAPIDal.Instance.GetImageFromResponse(jpgUrl, null);
                                if (buffer != null)
                                {
                                    this.Dispatcher.Invoke(() =>
                                    {
                                        MemoryStream ms = new MemoryStream(buffer);
                                        // A static JPG is assigned directly to Source, unlike the
                                        // GIF path, which goes through the animation behaviour.
                                        this.img.Source = BitmapFrame.Create(ms, BitmapCreateOptions.None, BitmapCacheOption.Default);
                                        hasImg = true;
                                    });
                                }
                            }
                            catch (Exception ex)
                            {
                            }
                        });
                    }
                }
            }

            // Once the downloads are done, hides the loading text and shows the "ErrorImg" resource
            // when neither gave an image.
            this.Dispatcher.Invoke(() =>
            {
                this.plLoading.Visibility = Visibility.Collapsed;
                if (!hasImg)
                {
                    this.img.Source = SystemResources.GetImage("ErrorImg");
                }
            });
        }


        /// <summary>
        /// The default is null.
        /// </summary>
        public static readonly DependencyProperty ChannelModelProperty =
         DependencyProperty.Register("ChannelModel", typeof(ChannelInfo), typeof(TreeItemToolTip), new PropertyMetadata(null));

        /// <summary>
        /// A CLR wrapper over ChannelModelProperty. It is null until a binding or caller sets it,
        /// and then the Loaded handler does nothing.
        /// </summary>
        public ChannelInfo ChannelModel
        {
            get { return (ChannelInfo)GetValue(ChannelModelProperty); }
            set { SetValue(ChannelModelProperty, value); }
        }
    }
}
