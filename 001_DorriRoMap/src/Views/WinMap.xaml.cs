/*
 * Hosts a map window with a map control, a channel tree and a collapsible panel of layer toggle
 * buttons built from _layerGourpId. Loaded builds the tree and buttons once, reloads the map and
 * starts the sweeping ellipse animation. btLayer animates the panel between 313 by 980 and zero.
 * Clicking a layer button loads its group into the tree and unchecks the others, while the
 * button's selection separately shows or hides that layer on the map. Closing the window disposes
 * the map; the close button only hides it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using DorriRo.Control.ChanTree;
using DorriRo.Control.MapLayerControl;
using DorriRo.Core.Events;
using DorriRo.DataCache;
using DorriRo.Model.Sys;
using DorriRo.Model.Video;
using Prism.Events;
using System.Windows.Controls;
using MaterialDesignThemes.Wpf;
using CefSharp.Wpf;

namespace DorriRo.Map.Views
{
    /// <summary>
    /// WinMap.xaml 的交互逻辑
    /// </summary>
    public partial class WinMap : Window
    {
        private IEventAggregator eventAggregator;
        /// <summary>
        /// Layer groups shown as buttons, keyed by group id with the display label as the value.
        /// Key 99999 is counted apart from the others in LoadLayerItemsCount.
        /// </summary>
        private Dictionary<int, string> _layerGourpId = new Dictionary<int, string>() {
            {25615,"城区教育" },
            {38903,"一类高清点" },
            {23555,"城区党群" },
            { 38737,"高空瞭望"},
            { 23594,"爱心大厦"},
            { 38869,"城区小天眼"},
            {99999,"立杆信息" },
        };
        /// <summary>
        /// Backgrounds for btLayer: _openSource while the panel is collapsed and _closeSource while
        /// it is open. Both are rebuilt on every Loaded.
        /// </summary>
        ImageBrush _openSource = null;
        ImageBrush _closeSource = null;
        Storyboard _bigstoryboard = null;
        Storyboard _smallstoryboard = null;
        /// <summary>
        /// True while the layer panel is collapsed; btLayer_Click reads it to choose the direction
        /// and then flips it.
        /// </summary>
        bool isClosed = false;
        /// <summary>
        /// Duration of both panel resize animations.
        /// </summary>
        readonly TimeSpan _time = TimeSpan.FromSeconds(0.5);

        public WinMap(IEventAggregator eventAggregator,bool isLoadBuildingLayer,bool isLoadGridLayer)
        {
            InitializeComponent();

            this.eventAggregator = eventAggregator;
            this.Closing += WinMap_Closing;
            this.Loaded += WinMap_Loaded;
            map.Model.IsLoadBuildingLayer = isLoadBuildingLayer;
            map.Model.IsLoadGridLayer = isLoadGridLayer;
            // The window's map runs in the Open display type, with the mode tool shown and the
            // size tool hidden.
            map.Model.JsInvoker.DisplayType = Model.Map.MapDisplayType.Open;
            map.Model.MapModeToolVisile = Visibility.Visible;
            map.Model.MapSizeToolVisile = Visibility.Collapsed;
            // Building and grid scenes both hide the layer button and panel. If both flags are
            // set, the grid title wins because it is assigned last, and only the grid scene turns
            // on the grid tool.
            if (isLoadBuildingLayer)
            {
                this.Title = "高低场景";
                btLayer.Visibility = Visibility.Hidden;
                layerMainGrid.Visibility = Visibility.Hidden;
            }
            if (isLoadGridLayer)
            {
                this.Title = "圈块格点场景";
                btLayer.Visibility = Visibility.Hidden;
                layerMainGrid.Visibility = Visibility.Hidden;
                map.Model.GridToolVisile = Visibility.Visible;
            }
            tree.SetCtrlState(false);
        }

        /// <summary>
        /// Maps a group id to its button icon by converting a pack URI into an ImageSource. Of the
        /// keys in _layerGourpId, only 23555, 23594 and 99999 have their own case, and the first
        /// two share one image. Every other id takes the default image.
        /// </summary>
        private ImageSource GetLayerButtonSource(int index)
        {
            ImageSourceConverter converter = new ImageSourceConverter();
            object img = null;
            switch (index)
            {
                case 24317:
                    img = converter.ConvertFrom("pack://application:,,,/DorriRo.Skin;component/Images/Map/MapLayerImage/gqsp.png");
                    break;
                case 24303:
                    img = converter.ConvertFrom("pack://application:,,,/DorriRo.Skin;component/Images/Map/MapLayerImage/gy.png");
                    break;
                case 23555:
                    img = converter.ConvertFrom("pack://application:,,,/DorriRo.Skin;component/Images/Map/MapLayerImage/aixin.png");
                    break;
                case 24316:
                    img = converter.ConvertFrom("pack://application:,,,/DorriRo.Skin;component/Images/Map/MapLayerImage/gk.png");
                    break;
                case 23594:
                    img = converter.ConvertFrom("pack://application:,,,/DorriRo.Skin;component/Images/Map/MapLayerImage/aixin.png");
                    break;
                case 24374:
                    img = converter.ConvertFrom("pack://application:,,,/DorriRo.Skin;component/Images/Map/MapLayerImage/xty.png");
                    break;
                case 24312:
                    img = converter.ConvertFrom("pack://application:,,,/DorriRo.Skin;component/Images/Map/MapLayerImage/shqy.png");
                    break;
                case 99999:
                    img = converter.ConvertFrom("pack://application:,,,/DorriRo.Skin;component/Images/Map/MapLayerImage/rod.png");
                    break;
                default:
                    img = converter.ConvertFrom("pack://application:,,,/DorriRo.Skin;component/Images/Map/MapLayerImage/gqsp.png");
                    break;
            }
            if (img != null)
            {
                return img as ImageSource;
            }
            return null;
        }
        private void WinMap_Loaded(object sender, RoutedEventArgs e)
        {
            // The btLayer brushes are recreated on every Loaded, outside the guard below.
            BitmapImage openSourceImage = new BitmapImage(new Uri("pack://application:,,,/DorriRo.Skin;component/Images/Map/MapLayerImage/layerIcon.png"));
            BitmapImage closeSourceImage = new BitmapImage(new Uri("pack://application:,,,/DorriRo.Skin;component/Images/Map/MapLayerImage/layerIconClose.png"));
            _openSource = new ImageBrush();
            _openSource.ImageSource = openSourceImage;
            _closeSource = new ImageBrush();
            _closeSource.ImageSource = closeSourceImage;

            // Loaded can fire again when a hidden window is shown again, and this guard keeps the
            // tree and the layer panel from being rebuilt and refilled each time.
            if (tree.Model == null)
            {
                // The tree model is created only here, so a non-null Model is what marks the tree
                // as built.
                TreeViewModel model = new TreeViewModel();
                model.IsInMapWinOpenPlayer = true;
                this.tree.Init(model);
                tree.Model.LayerVisable = Visibility.Collapsed;
                // The tree must hold the channel data before LoadLayerItemsCount runs, because the
                // counts come from tree.Model.
                tree.Model.InitData(ChannelCache.ListGroup, ChannelCache.ChannelDic.Values.ToList(), null);
                // The tree uses the shared aggregator from SysStaticCache, not the one passed to
                // this window.
                tree.Model.EventAggregator = Model.Sys.SysStaticCache.EventAggregator;
                foreach (var group in _layerGourpId)
                {
                    var layer = new MapLayerToggleButton();
                    layer.GroupIndexID = group.Key;
                    layer.Content = group.Value;
                    layer.LayerImageSource = GetLayerButtonSource(group.Key);
                    // Click chooses the group shown in the tree, while CheckRoute carries the
                    // selection change that toggles the layer on the map.
                    layer.Click += MapLayerToggleButton_Click;
                    layer.CheckRoute += layer_CheckRoute;
                    layerControl.Children.Add(layer);
                }
                LoadLayerItemsCount();
            }
            // The map is loaded on every Loaded, unlike the tree and the buttons.
            map.LoadMap();

            StartEllipseAnimation(true);
        }




        /// <summary>
        /// Fills each button's channel count from the tree and shows the total on btLayer. Group
        /// 99999 shows its own count but is left out of the total, so counts of 5, 3 and 2 in three
        /// groups and 7 in 99999 make btLayer show 10. Buttons with a non-positive id are skipped.
        /// </summary>
        private void LoadLayerItemsCount()
        {
            int total = 0;
            for (int i = 0; i < layerControl.Children.Count; i++)
            {
                var ch = layerControl.Children[i] as MapLayerToggleButton;
                if (ch != null)
                {
                    int index = ch.GroupIndexID;
                    if (index > 0)
                    {
                        if (index == 99999)
                        {
                            int  count = tree.Model.LoadGroupLayerCount(index);
                            ch.ChennelCount = count.ToString();
                        }
                        else
                        {
                            int count = tree.Model.LoadGroupLayerCount(index);
                            ch.ChennelCount = count.ToString();
                            total += count;
                        }
                    }
                }
            }
            btLayer.Content = total.ToString();
        }

        private async Task<int> LoadLayerCountSize(int layerIndex)
        {
            return await Task.Run(() =>
            {
                return 0;
            });
        }
        #region Event Handler
        private void WinMap_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Only a real close disposes the map. BtnClose_Click hides the window instead, so the
            // map and tree stay built for the next show.
            map.DisposeMap();
        }
        #endregion

        private void BtnClose_Click(  object sender, RoutedEventArgs e)
        {
            // The window is hidden and minimized rather than closed, so Closing does not run and
            // the map is not disposed.
            this.Hide();
            this.WindowState = WindowState.Minimized;
        }

        private void MapLayerToggleButton_Click(object sender, RoutedEventArgs e)
        {


            // Acts like a radio group: the clicked button's group is loaded into the tree and
            // every other button's IsChecked is cleared. IsChecked is separate from IsSelected,
            // which drives map layer visibility in layer_CheckRoute.
            MapLayerToggleButton layer = sender as MapLayerToggleButton;
            tree.Model.LoadGroupLayer(layer.GroupIndexID);
            for (int i = 0; i < layerControl.Children.Count; i++)
            {
                if (layer != layerControl.Children[i])
                {
                    (layerControl.Children[i] as MapLayerToggleButton).IsChecked = false;
                }
            }

        }

        private void layer1_Unchecked(object sender, RoutedEventArgs e)
        {


        }

        private void layer1_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void btLayer_Click(object sender, RoutedEventArgs e)
        {
            // isClosed true means the panel is collapsed, so this branch expands it. The ellipse
            // is shown, the panel stretches vertically and grows to 313 by 980, and the ellipse
            // animation restarts only when that storyboard completes.
            if (isClosed)
            {
                isClosed = !isClosed;
                btLayer.ToolTip = "收起镜头图层";
                btLayer.Background = _closeSource;
                animationEllipse.Visibility = Visibility.Visible;
                exMainGrid.HorizontalAlignment = HorizontalAlignment.Left;
                exMainGrid.VerticalAlignment = VerticalAlignment.Stretch;
                exMainGrid.Visibility = Visibility.Visible;
                LayerAnimationToBig();
            }
            else
            {
                // Collapsing stops the ellipse before hiding it and then shrinks the panel to
                // zero; exMainGrid is hidden only when that storyboard completes. The first click
                // takes this branch, since isClosed starts false.
                StartEllipseAnimation(false);
                animationEllipse.Visibility = Visibility.Hidden;
                btLayer.ToolTip = "展开镜头图层";
                btLayer.Background = _openSource;
                isClosed = !isClosed;
                LayerAnimationToSmall();
            }
        }

        private void LayerAnimationToBig()
        {
            // Each expand makes a new storyboard and a new Completed subscription. Each track has
            // one key frame at _time, so it animates from the current size to 313 wide and 980
            // high. With no easing function set, the change is linear, and the storyboard holds
            // the end values after it finishes.
            _bigstoryboard = new Storyboard();
            _bigstoryboard.Completed += _bigstoryboard_Completed;
            DoubleAnimationUsingKeyFrames widthAnimation = new DoubleAnimationUsingKeyFrames();
            EasingDoubleKeyFrame kf1 = new EasingDoubleKeyFrame();
            kf1.Value = 313;
            kf1.KeyTime = KeyTime.FromTimeSpan(_time);
            widthAnimation.KeyFrames.Add(kf1);
            Storyboard.SetTarget(widthAnimation, layerMainGrid);
            Storyboard.SetTargetProperty(widthAnimation, new PropertyPath(Grid.WidthProperty));
            _bigstoryboard.Children.Add(widthAnimation);

            DoubleAnimationUsingKeyFrames heightAnimation = new DoubleAnimationUsingKeyFrames();
            EasingDoubleKeyFrame kf2 = new EasingDoubleKeyFrame();
            kf2.Value = 980;
            kf2.KeyTime = KeyTime.FromTimeSpan(_time);
            heightAnimation.KeyFrames.Add(kf2);
            Storyboard.SetTarget(heightAnimation, layerMainGrid);
            Storyboard.SetTargetProperty(heightAnimation, new PropertyPath(Grid.HeightProperty));
            _bigstoryboard.Children.Add(heightAnimation);

            _bigstoryboard.Begin();
        }
        /// <summary>
        /// Built once and reused by every later call.
        /// </summary>
        Storyboard _rightEllipseAnimation = null;
        /// <summary>
        /// Begins the sweep when start is true and stops it otherwise. The first call also builds
        /// and begins the storyboard, so a first call with false builds it, starts it and stops it
        /// at once.
        /// </summary>
        private void StartEllipseAnimation(bool start = false)
        {
            if (_rightEllipseAnimation == null)
            {
                _rightEllipseAnimation = new Storyboard();
                DoubleAnimation tranformdx = new DoubleAnimation();
                // Each cycle moves the ellipse's Y offset from 945 to 0 over 10 seconds.
                // AccelerationRatio 1 makes it speed up for the whole cycle, and it repeats
                // forever.
                tranformdx.Duration = TimeSpan.FromSeconds(10);
                tranformdx.From = 945;
                tranformdx.To = 0;
                tranformdx.AccelerationRatio = 1;
                tranformdx.RepeatBehavior = RepeatBehavior.Forever;
                Storyboard.SetTarget(tranformdx, animationEllipse);
                // The target is the TranslateTransform at index 3 of the ellipse's TransformGroup,
                // so the ellipse's RenderTransform must be a TransformGroup with a
                // TranslateTransform in that slot.
                Storyboard.SetTargetProperty(tranformdx, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[3].(TranslateTransform.Y)"));
                _rightEllipseAnimation.Children.Add(tranformdx);
                _rightEllipseAnimation.Begin();
            }
            if (start)
            {
                // Calling Begin on a running storyboard restarts it from the start of the cycle.
                _rightEllipseAnimation.Begin();
            }
            else
            {
                _rightEllipseAnimation.Stop();
            }
        }

        private void _bigstoryboard_Completed(object sender, EventArgs e)
        {
            StartEllipseAnimation(true);
        }

        void _smallstoryboard_Completed(object sender, EventArgs e)
        {
            // Runs after the collapse animation. exMainGrid is hidden here and not in
            // btLayer_Click, so the shrink stays visible while it plays.
            btLayer.Visibility = Visibility.Visible;
            exMainGrid.HorizontalAlignment = HorizontalAlignment.Left;
            exMainGrid.VerticalAlignment = VerticalAlignment.Top;
            exMainGrid.Visibility = Visibility.Hidden;
        }

        private void LayerAnimationToSmall()
        {
            // Mirrors LayerAnimationToBig, but both tracks end at 0, collapsing the panel over
            // _time.
            _smallstoryboard = new Storyboard();
            _smallstoryboard.Completed += _smallstoryboard_Completed;
            DoubleAnimationUsingKeyFrames widthAnimation = new DoubleAnimationUsingKeyFrames();
            EasingDoubleKeyFrame kf1 = new EasingDoubleKeyFrame();
            kf1.Value = 0;
            kf1.KeyTime = KeyTime.FromTimeSpan(_time);
            widthAnimation.KeyFrames.Add(kf1);
            Storyboard.SetTarget(widthAnimation, layerMainGrid);
            Storyboard.SetTargetProperty(widthAnimation, new PropertyPath(Grid.WidthProperty));
            _smallstoryboard.Children.Add(widthAnimation);

            DoubleAnimationUsingKeyFrames heightAnimation = new DoubleAnimationUsingKeyFrames();
            EasingDoubleKeyFrame kf2 = new EasingDoubleKeyFrame();
            kf2.Value = 0;
            kf2.KeyTime = KeyTime.FromTimeSpan(_time);
            heightAnimation.KeyFrames.Add(kf2);
            Storyboard.SetTarget(heightAnimation, layerMainGrid);
            Storyboard.SetTargetProperty(heightAnimation, new PropertyPath(Grid.HeightProperty));
            _smallstoryboard.Children.Add(heightAnimation);

            _smallstoryboard.Begin();
        }

        /// <summary>
        /// Shows the layer for a button whose IsSelected is true and hides it when IsSelected is
        /// false or null. Handled stops the routed event from travelling further up.
        /// </summary>
        private void layer_CheckRoute(object sender, RoutedEventArgs e)
        {
            var layer = sender as MapLayerToggleButton;
            if (layer != null)
            {
                if (layer.IsSelected == true)
                    map.Model.SetLayerVisable(layer.GroupIndexID, true);
                else
                    map.Model.SetLayerVisable(layer.GroupIndexID, false);
            }
            e.Handled = true;
        }

        private void checkAll_Unchecked(object sender, RoutedEventArgs e)
        {
            // Clears every button's selection and relabels the toggle as select-all. The null and
            // count guards let this run before the panel holds any buttons.
            checkAll.Content = "全选";
            if (layerControl != null && layerControl.Children != null && layerControl.Children.Count > 0)
            {
                for (int i = 0; i < layerControl.Children.Count; i++)
                {
                    var layer = layerControl.Children[i] as MapLayerToggleButton;
                    if (layer != null)
                    {
                        layer.IsSelected = false;
                    }

                }
            }
        }

        private void checkAll_Checked(object sender, RoutedEventArgs e)
        {
            // Selects every button and relabels the toggle so that its next click clears them all.
            checkAll.Content = "取消全选";
            if (layerControl != null && layerControl.Children != null && layerControl.Children.Count > 0)
            {
                for (int i = 0; i < layerControl.Children.Count; i++)
                {
                    var layer = layerControl.Children[i] as MapLayerToggleButton;
                    if (layer != null)
                    {
                        layer.IsSelected = true;
                    }

                }
            }
        }

        private void unchecks_Unchecked(object sender, RoutedEventArgs e)
        {
            // Checked and Unchecked do the same thing, so each click of this toggle inverts every
            // button. With A selected and B not, A becomes unselected and B selected.
            if (layerControl != null && layerControl.Children != null && layerControl.Children.Count > 0)
            {
                for (int i = 0; i < layerControl.Children.Count; i++)
                {
                    var layer = layerControl.Children[i] as MapLayerToggleButton;
                    if (layer != null)
                    {
                        layer.IsSelected = !layer.IsSelected;
                    }

                }
            }
        }

        private void unchecks_Checked(object sender, RoutedEventArgs e)
        {
            // Applies the same inversion as unchecks_Unchecked, so the toggle's own checked state
            // carries no meaning.
            if (layerControl != null && layerControl.Children != null && layerControl.Children.Count > 0)
            {
                for (int i = 0; i < layerControl.Children.Count; i++)
                {
                    var layer = layerControl.Children[i] as MapLayerToggleButton;
                    if (layer != null)
                    {
                        layer.IsSelected = !layer.IsSelected;
                    }

                }
            }
        }
    }
}
