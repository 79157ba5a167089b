/*
 * A WPF user control that counts down once a second on a DispatcherTimer and reports CurrentCount
 * and IsPlaying through PropertyChanged so bindings can follow them. Start loads CountDownTime
 * into the count and starts the timer. Pause, Resume and the play button stop or restart the timer
 * without resetting the count. The host's TurnAction callback gets 1 when the count reaches 1, and
 * gets 0 from StopEx or the pause button. Resume, StopEx and both buttons do nothing while
 * TurnAction is null.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace DorriRo.Control.Common
{
    /// <summary>
    /// 倒计时器
    /// </summary>
    public partial class CountDown : UserControl, INotifyPropertyChanged
    {
        public Action<int> TurnAction;

        private bool isPlaying = false;
        private int currentCount = 0;
        private System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();

        public bool IsPlaying
        {
            get { return isPlaying; }
            // Notifies on every set, even when the value is unchanged.
            set { isPlaying = value; RaisePropertyChanged("IsPlaying"); }
        }

        public int CountDownTime { get; set; }

        public int CurrentCount { get { return currentCount; } set { currentCount = value; RaisePropertyChanged("CurrentCount"); } }

        public CountDown()
        {
            InitializeComponent();
            timer.Tick += Timer_Tick;
            timer.Interval = new TimeSpan(0, 0, 1);
        }

        public void Start()
        {
            // A CountDownTime of zero or less leaves the timer, count and IsPlaying untouched.
            if (CountDownTime > 0)
            {
                this.CurrentCount = CountDownTime;
                timer.Start();
                IsPlaying = true;
            }
        }

        public void Stop()
        {
            timer.Stop();
            IsPlaying = false;
        }

        public void Pause()
        {
            // Unlike Stop, this acts only while playing.
            if (IsPlaying)
            {
                timer.Stop();
                IsPlaying = false;
            }
        }

        public void Resume()
        {
            if (TurnAction != null)
            {
                timer.Start();
                IsPlaying = true;
            }
        }

        public void StopEx()
        {
            if (TurnAction != null)
            {
                TurnAction(0);
            }
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // With CountDownTime 3, ticks go 3→2, then 2→1. After that, the count stays at 1 and
            // each later tick calls TurnAction(1) until the timer is stopped or the count is
            // changed.
            if (CurrentCount > 1)
            {
                CurrentCount--;
            }
            else if (CurrentCount == 1)
            {
                TurnAction?.Invoke(1);
            }
            else
            {
                // Reached only when the count is already 0 or below.
                timer.Stop();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void btnPlay_Click(object sender, RoutedEventArgs e)
        {
            if (TurnAction != null)
            {
                // Toggles the timer, continuing from the current count instead of reloading
                // CountDownTime.
                if (IsPlaying)
                {
                    timer.Stop();
                    IsPlaying = false;
                }
                else
                {
                    timer.Start();
                    IsPlaying = true;
                }
            }
        }

        private void btnPause_Click(object sender, RoutedEventArgs e)
        {
            if (TurnAction != null)
            {
                TurnAction(0);
            }
        }

    }
}
