/*
 * A WPF user control with five boolean display flags, each raising PropertyChanged when set so
 * that bindings can show or hide parts of the window. A one-second DispatcherTimer writes the
 * current time into txtTime and starts the logoStoryboard light animation on the first tick of
 * each cycle. The first cycle lasts 15 ticks, and each later cycle lasts a random 10 to 99 ticks.
 * When the storyboard completes, pathLight is made fully transparent. The timer is stopped and
 * started from the Unloaded and Loaded events.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace DorriRo.Control.Windows
{
    /// <summary>
    /// MainWindowAdorn.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindowAdorn : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// 是否显示MainWindow左上角的logo
        /// </summary>
        private bool showLogo = true;

        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the new value equals
        /// the old one; the other flag properties behave the same way.
        /// </summary>
        public bool ShowLogo
        {
            get { return showLogo; }
            set
            {
                showLogo = value;
                this.RaisePropertyChanged("ShowLogo");
            }
        }

        /// <summary>
        /// MainWindow的标题栏前缀是否显示
        /// </summary>
        private bool showTitle = true;

        public bool ShowTitle
        {
            get { return showTitle; }
            set
            {
                showTitle = value;
                this.RaisePropertyChanged("ShowTitle");
            }
        }

        /// <summary>
        /// MainWindow是否显示云台控件
        /// </summary>
        private bool showPtz = true;

        public bool ShowPtz
        {
            get { return showPtz; }
            set
            {
                showPtz = value;
                this.RaisePropertyChanged("ShowPtz");
            }
        }

        /// <summary>
        /// MainWindow是否显示Map控件
        /// </summary>
        private bool showMap = true;

        public bool ShowMap
        {
            get { return showMap; }
            set
            {
                showMap = value;
                this.RaisePropertyChanged("ShowMap");
            }
        }

        /// <summary>
        /// Unlike the other four flags, this one starts as false, so the mini title bar is off
        /// until it is set.
        /// </summary>
        private bool showMiniTitle;

        /// <summary>
        /// MainWindow是否显示小标题栏
        /// </summary>
        public bool ShowMiniTitle
        {
            get { return showMiniTitle; }
            set
            {
                showMiniTitle = value;
                this.RaisePropertyChanged("ShowMiniTitle");
            }
        }

        /// <summary>
        /// 计时器
        /// </summary>
        private DispatcherTimer timer;

        /// <summary>
        /// 动画的存储
        /// </summary>
        private Storyboard storyboard;

        /// <summary>
        /// 第几秒
        /// </summary>
        private int nSecondCount = 1;

        /// <summary>
        /// 计数的时间间隔
        /// </summary>
        private int nTimeSpand = 15;

        /// <summary>
        /// 随机数生成
        /// </summary>
        private Random rand = new Random();

        /// <summary>
        /// 构造函数
        /// </summary>
        public MainWindowAdorn()
        {
            this.InitializeComponent();

            // 光动画
            storyboard = this.FindResource("logoStoryboard") as Storyboard;
            // FindResource throws if the key is missing, and the as-cast gives null for a resource
            // of another type, which would make this subscription throw.
            storyboard.Completed += (object taget, EventArgs arg) =>
            {
                pathLight.Opacity = 0;
            };

            // 创建计时器
            timer = new DispatcherTimer(TimeSpan.FromSeconds(1), DispatcherPriority.Normal, (sender, e) =>
            {
                // The format puts spaces around each colon in the time part.
                txtTime.Text = DateTime.Now.ToString("yyyy-MM-dd HH : mm : ss");

                // nSecondCount starts at 1, so the very first tick starts the animation. It
                // reaches 16 after the 15th tick, exceeds nTimeSpand and resets to 1, so the 16th
                // tick starts the animation again.
                if (nSecondCount == 1)
                {
                    storyboard.Begin(this);
                }

                nSecondCount++;
                if (nSecondCount > nTimeSpand)
                {
                    nSecondCount = 1;
                    // Random.Next excludes its upper bound, so each new cycle is 10 to 99 seconds
                    // long.
                    nTimeSpand = rand.Next(10, 100);
                }
            }, Application.Current.Dispatcher);
            // The clock stops while the control is out of the tree and runs again when it is back.
            Unloaded += (sender, e) => timer.Stop();
            // Loaded restarts the same timer object, and nSecondCount keeps the value it had when
            // the control was unloaded.
            Loaded += (sender, e) => timer.Start();
        }

        #region INotifyPropertyChanged成员

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        /// <summary>
        /// 引发属性值变化事件
        /// </summary>
        /// <param name="propertyName">属性名称</param>
        public void RaisePropertyChanged(string propertyName)
        {
            // If nothing has subscribed, raising a change does nothing.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
