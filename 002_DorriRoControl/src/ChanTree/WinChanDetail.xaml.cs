/*
 * A draggable window that shows one channel's details. The constructor binds the channel and fills
 * its type and coordinate text. After the first render it loads the preview image and the tag
 * labels. LoadImage tries the GIF URL first and falls back to the JPG URL; downloads run on worker
 * threads and UI updates go through the Dispatcher. If neither yields an image, an error image is
 * shown. Tags are split on commas and colored from a cycling brush list that InitBrush fills in
 * the constructor, before LoadInfo can run.
 */
using System.Windows;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Stretch = System.Windows.Media.Stretch;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DorriRo.Model;
using DorriRo.Model.Video;
using DorriRo.Skin;
using WpfAnimatedGif;

namespace DorriRo.Control.ChanTree
{
    /// <summary>
    /// WinChanDetail.xaml 的交互逻辑
    /// </summary>
    public partial class WinChanDetail : System.Windows.Window
    {
        /// <summary>
        /// The channel shown; LoadImage and LoadInfo read it again after render.
        /// </summary>
        ChannelInfo chanInfo;
        /// <summary>
        /// Tag colors in order of use; filled by InitBrush.
        /// </summary>
        List<System.Windows.Media.SolidColorBrush> lstBrushes;
        /// <summary>
        /// Shows one channel's details; the channel is also the DataContext, so the bound text
        /// boxes read its ChanName, ChanNo, ChanID and ChanIP directly; its type name and map
        /// coordinate are filled here.
        /// </summary>
        public WinChanDetail(ChannelInfo chan)
        {
            InitializeComponent();
            InitBrush();
            Loaded += (sender, e) =>
            {
                this.MouseDown += (x, y) =>
                {
                    // DragMove throws unless the left button is down, so the press is checked
                    // first.
                    if (y.LeftButton == MouseButtonState.Pressed)
                    {
                        DragMove();
                    }
                };
            };
            chanInfo = chan;
            this.DataContext = chan;
            // The view model's type-name lookup is reused; the text stays empty when ChanTypeKey
            // is not in the dictionary.
            txtChanType.Text = new WinChanDetailViewModel(chan).ChannelType;
            // Example: PX 120 and PY 45 give "120,45".
            txtChanCoordinate.Text = string.Format("{0},{1}", chan.PX, chan.PY);
            // The image and tags load after the window is drawn, so it appears before the download
            // starts.
            ContentRendered += (sender, e) =>
            {
                LoadImage();
                LoadInfo();
            };
        }


        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void BtnCopy_Click(object sender, RoutedEventArgs e)
        {
            // Only Buttons are handled; the button's Name decides which field is copied.
            if (sender is Button)
            {
                Button btn = sender as Button;

                string txt = string.Empty;
                if (btn.Name == "btnCopyChanName")
                {
                    txt = txtChanName.Text;
                }
                else if (btn.Name == "btnCopyChanNo")
                {
                    txt = txtChanNo.Text;
                }
                else if (btn.Name == "btnCopyChanId")
                {
                    txt = txtChanId.Text;
                }
                else if (btn.Name == "btnCopyChanIP")
                {
                    txt = txtChanIP.Text;
                }
                else if (btn.Name == "btnCopyChanType")
                {
                    txt = txtChanType.Text;
                }
                else if (btn.Name == "btnCopyCoordinate")
                {
                    txt = txtChanCoordinate.Text;
                }

                // An unmatched name or an empty field leaves txt empty, and the clipboard is left
                // untouched.
                if (txt.Length > 0)
                {
                    Clipboard.SetText(txt);
                }
            }
        }


        /// <summary>
        /// Runs from ContentRendered without being awaited; any exception inside a download task is
        /// swallowed and leaves hasImg false.
        /// </summary>
        private async void LoadImage()
        {
            string jpgUrl = chanInfo.NosensitiveUrl;
            string gifUrl = chanInfo.GifImgUrl;
            bool hasImg = false;
            if (!string.IsNullOrWhiteSpace(gifUrl))
            {
                // Only a URL ending in .gif, in any case, is fetched as an animation.
                if (gifUrl.ToLower().EndsWith(".gif"))
                {
                    await Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            byte[] imgBytes = DorriRo.Dal.WebAPIDal.Instance.GetImageFromResponse(gifUrl, null);
                            if (imgBytes != null)
                            {
                                // Invoke blocks the worker until the UI thread has built the
                                // frame, so hasImg is set before the task finishes.
                                this.Dispatcher.Invoke(() =>
                                {
                                    // The stream is not disposed, since with the default cache
                                    // option the frame may read it later.
                                    MemoryStream stream = new MemoryStream(imgBytes);
                                    BitmapFrame frame = BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.Default);
                                    ImageBehavior.SetAnimatedSource(chanImg, frame);
                                    // The animation plays five times and then stops.
                                    ImageBehavior.SetRepeatBehavior(chanImg, new RepeatBehavior(5));
                                    hasImg = true;
                                });
                            }
                        }
                        catch (Exception)
                        {
                        }
                    });
                }
            }
            // Each download is awaited, so this check and the one below see what it set.
            if (!hasImg)
            {
                if (!string.IsNullOrWhiteSpace(jpgUrl))
                {
                    // Only .jpg is accepted here; any other extension falls through to the error
                    // image.
                    if (jpgUrl.ToLower().EndsWith(".jpg"))
                    {
                        await Task.Factory.StartNew(() =>
                        {
                            try
                            {
                                byte[] imgBytes = DorriRo.Dal.WebAPIDal.Instance.GetImageFromResponse(jpgUrl, null);
                                if (imgBytes != null)
                                {
                                    this.Dispatcher.Invoke(() =>
                                    {
                                        MemoryStream stream = new MemoryStream(imgBytes);
                                        chanImg.Source = BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.Default);
                                        hasImg = true;
                                    });
                                }
                            }
                            catch (Exception)
                            {
                            }
                        });
                    }
                }
            }
            // The loading panel is hidden once the downloads are done.
            this.Dispatcher.Invoke(() =>
            {
                plLoading.Visibility = Visibility.Collapsed;
                if (!hasImg)
                {
                    // Reached when both URLs are blank, have other extensions, return null or
                    // throw.
                    chanImg.Source = SystemResources.GetImage("ErrorImg");
                }
            });
        }

        private void LoadInfo()
        {
            // Cleared first, so a repeat call does not stack labels.
            gridTag.Children.Clear();
            if (!string.IsNullOrEmpty(chanInfo.TagName))
            {
                // Example: "a,b" gives two labels; the empty pieces from ",," are still added as
                // blank labels.
                string[] tagArr = chanInfo.TagName.Split(',');

                int brushIndex = 0;
                foreach (string tag in tagArr)
                {
                    TextBlock txt = new TextBlock();
                    txt.Text = tag;
                    txt.Margin = new Thickness(5);

                    // Wraps around: with 20 brushes, the 21st tag uses brush 0 again.
                    if (brushIndex >= lstBrushes.Count)
                    {
                        brushIndex = 0;
                    }
                    txt.Foreground = lstBrushes[brushIndex];

                    gridTag.Children.Add(txt);

                    brushIndex++;
                }
            }
        }

        /// <summary>
        /// Builds the 20 tag brushes from hex strings; their order decides which tag gets which
        /// color.
        /// </summary>
        private void InitBrush()
        {
            lstBrushes = new List<System.Windows.Media.SolidColorBrush>();
            lstBrushes.Add(new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#19CAAD")));
            lstBrushes.Add(new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#fa5a5a")));
            lstBrushes.Add(new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#f0d264")));
            lstBrushes.Add(new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#82c8a0")));
            lstBrushes.Add(new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#7fccde")));
            lstBrushes.Add(new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#cb99c5")));
            lstBrushes.Add(new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#19CAAD")));
            lstBrushes.Add(new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#ECAD9E")));
            lstBrushes.Add(new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#D1BA74")));
            lstBrushes.Add(new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#A0EEE1")));
            lstBrushes.Add(new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#6698cb")));

            lstBrushes.Add(new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#2ae0c8")));
            lstBrushes.Add(new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#fe6673")));
            lstBrushes.Add(new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#fbb8ac")));
            lstBrushes.Add(new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#fad8be")));
            lstBrushes.Add(new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#e3c887")));
            lstBrushes.Add(new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#e6e2c3")));
            lstBrushes.Add(new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#e03997")));
            lstBrushes.Add(new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#9c26b0")));
            lstBrushes.Add(new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#0081ff")));

        }
    }
}
