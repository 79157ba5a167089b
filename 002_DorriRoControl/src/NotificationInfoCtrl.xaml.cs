/*
 * A toast notification slides in from the right, shows an icon chosen by notification type, and
 * closes itself after a period with the mouse outside it. The static Show method builds each toast
 * on the UI thread and inserts it at the top of a shared panel that SetMsgPanel must register
 * first. When a toast loads, it starts its slide-in, its close timer and its text layout, and it
 * speaks the message if asked. Text too wide for the toast scrolls as an endless marquee. Clicking
 * a toast that carries data publishes a Prism event.
 */
using HandyControl.Tools;
using Prism.Events;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using DorriRo.Core;
using DorriRo.Core.Events;
using DorriRo.Model.Sys;

namespace DorriRo.Control
{
    public partial class NotificationInfoCtrl : UserControl
    {
        public static readonly DependencyProperty AlarmMsgProperty = DependencyProperty.Register(
            "AlarmMsg", typeof(string), typeof(NotificationInfoCtrl));

        private DispatcherTimer _timerClose;
        private int _tickCount;
        public string AlarmMsg
        {
            get => (string)GetValue(AlarmMsgProperty);
            set => SetValue(AlarmMsgProperty, value);
        }

        /// <summary>
        /// Shared by all instances; it stays null until SetMsgPanel is called.
        /// </summary>
        private static Panel AlarmMsgPanel { get; set; }

        public NotificationInfo Notifiy { get; set; }
       
        /// <summary>
        /// Measured in ticks of the one-second close timer, so a toast that is not hovered closes
        /// after 15 seconds.
        /// </summary>
        private int _waitTime = 15;

        public NotificationInfoCtrl()
        {
            InitializeComponent();
            Loaded += SingleAlarmCtrl_Loaded;
        }

        /// <summary>
        /// Relies on Notifiy being set before loading, as Show does. The grid starts offset by its
        /// MaxWidth and animates back to 0 to slide in.
        /// </summary>
        private void SingleAlarmCtrl_Loaded(object sender, RoutedEventArgs e)
        {
            var tt = new TranslateTransform { X = PART_GridMain.MaxWidth };
            PART_GridMain.RenderTransform = tt;
            tt.BeginAnimation(TranslateTransform.XProperty, AnimationHelper.CreateAnimation(0, 200));
            StartTimer();
            StartStoryboard();
            if (Notifiy.IsPlaySound)
            {
                PlaySpeechSound.PlayAsync(AlarmMsg);
            }
        }

        public static void Info(NotificationInfo info)
        {
            Show(info);
        }

        private static void Show(NotificationInfo info)
        {
            // Invoke runs the construction synchronously on the UI thread, so Info may be called
            // from any thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                var singlealarm = new NotificationInfoCtrl();

                singlealarm.AlarmMsg = info.NotifiyMsg;
                singlealarm.Width = 228;
                singlealarm.Height = 45;
                singlealarm.Margin = new Thickness(0, 0, 0, 10);
                singlealarm.Notifiy = info;

                string uri = "";
                // Error and Alarm share one icon.
                switch (info.NotifiyType)
                {
                    case NotificationType.Error:
                    case NotificationType.Alarm:
                        uri = "pack://application:,,,/DorriRo.Skin;component/Window/NotifiyAlarm.png";
                        break;
                    case NotificationType.Info:
                        uri = "pack://application:,,,/DorriRo.Skin;component/Window/NotifiyInfo.png";
                        break;
                    case NotificationType.Question:
                        uri = "pack://application:,,,/DorriRo.Skin;component/Window/NotifiyQuestion.png";
                        break;
                    case NotificationType.Succes:
                        uri = "pack://application:,,,/DorriRo.Skin;component/Window/NotifiySuccess.png";
                        break;
                }
                singlealarm.PART_GridMain.Background = new ImageBrush((ImageSource)new ImageSourceConverter().ConvertFromString(uri));
                // Inserting at index 0 puts the newest toast first in the panel.
                AlarmMsgPanel.Children.Insert(0, singlealarm);
            });
        }

        
        public static void SetMsgPanel(Panel panel)
        {
            AlarmMsgPanel = panel;
        }

        private void StartTimer()
        {
            _timerClose = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            // Hovering resets the count to zero, so the close countdown starts again once the
            // mouse leaves.
            _timerClose.Tick += (a, b) =>
            {
                if (IsMouseOver)
                {
                    _tickCount = 0;
                }
                else
                {
                    _tickCount++;
                    if (_tickCount >= _waitTime)
                        Close();
                }
            };

            _timerClose.Start();
        }

        /// <summary>
        /// Slides the grid from 0 back out to MaxWidth, and only after the animation ends does it
        /// remove the toast from its parent panel.
        /// </summary>
        private void Close()
        {
            _timerClose?.Stop();
            var tt = new TranslateTransform();
            PART_GridMain.RenderTransform = tt;
            var ani = AnimationHelper.CreateAnimation(PART_GridMain.MaxWidth, 200);
            ani.Completed += (s, e) =>
            {
                if (Parent is Panel panel)
                {
                    panel.Children.Remove(this);
                }
            };
            tt.BeginAnimation(TranslateTransform.XProperty, ani);
        }

        //动画
        private Storyboard stb = new Storyboard();
        void StartStoryboard()
        {
            // The 180 threshold and the 45 height match the text area and the height that Show
            // sets.
            Size size = GetTextDisplayWidth(AlarmText);
            if (size.Width > 180)
            {
                this.Dispatcher.Invoke(() =>
                {
                    ThicknessAnimation ani = new ThicknessAnimation();
                    ani.RepeatBehavior = RepeatBehavior.Forever;
                    // The top margin centres the text vertically: a 20-high line gives (45 - 20) /
                    // 2 = 12.5. The text travels from 180 to minus its own width every 5 seconds,
                    // so it fully leaves the area before repeating.
                    ani.From = new Thickness(180, (45 - size.Height) / 2, 0, 0);
                    ani.To = new Thickness(-size.Width, (45 - size.Height) / 2, 0, 0);
                    ani.Duration = new Duration(new TimeSpan(0, 0, 5));
                    Storyboard.SetTarget(ani, AlarmText);
                    Storyboard.SetTargetProperty(ani, new PropertyPath(MarginProperty));
                    stb.Children.Add(ani);
                    stb.Begin(AlarmText);
                });
            }
            else
            {
                AlarmText.Margin = new Thickness(0, (45 - size.Height) / 2, 0, 0);
            }
        }


        /// <summary>
        /// 获取Text显示的宽度
        /// </summary>
        public static Size GetTextDisplayWidth(TextBlock tbk)
        {
            return GetTextDisplayWidth(tbk.Text.ToString(), tbk.FontFamily, tbk.FontStyle, tbk.FontWeight, tbk.FontStretch, tbk.FontSize);
        }

        /// <summary>
        /// 获取Text显示的宽度
        /// </summary>
        public static Size GetTextDisplayWidth(string str, FontFamily fontFamily, FontStyle fontStyle, FontWeight fontWeight, FontStretch fontStretch, double FontSize)
        {
            // Measures the text unwrapped, in the current UI culture and the given typeface, so
            // the width is that of a single line.
            FormattedText formattedText = new FormattedText(str, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight,
                new Typeface(fontFamily, fontStyle, fontWeight, fontStretch), FontSize, Brushes.Black);

            Size size = new Size(formattedText.Width, formattedText.Height);
            return size;
        }

        private void AlarmText_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void alarmctrl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicks on a toast without data do nothing. Otherwise ClickCount is sent as text,
            // which lets a subscriber tell a single click from a double click.
            if (Notifiy.NotifiyData != null)
            {
                EventDataContext data = new EventDataContext();
                data.Code = MsgType.ClickNotification;
                data.ParameterData = Notifiy.NotifiyData;
                data.SourceModule = "AlarmModule";
                data.Parameter = e.ClickCount.ToString();
                SysStaticCache.EventAggregator.GetEvent<NotificationEvent>().Publish(data);
            }
        }
    }
}
