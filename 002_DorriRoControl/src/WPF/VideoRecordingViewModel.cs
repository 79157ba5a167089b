/*
 * A view model that tracks elapsed recording time as "hh:mm:ss" text. Setting IsRunning to true
 * records a start time and launches a thread that recomputes RecordingTimes every second while the
 * flag stays true. Setting it to false waits for that thread to end. The button command clears the
 * display and publishes a stop-recording event carrying PlayerViewModel. A DispatcherTimer is also
 * set up whose tick handler performs the same elapsed-time computation.
 */
using Microsoft.Practices.Prism.Commands;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using DorriRo.Core.Events;
using DorriRo.Core.ViewModels;
using DorriRo.Model.Sys;

namespace DorriRo.Control.WPF
{
    public class VideoRecordingViewModel: ViewModelBase
    {
        /// <summary>
        /// This initial value matches what ParseTimeSeconds returns for zero seconds.
        /// </summary>
        private string recordingTimes = "00:00:00";
        private bool isRunning = false;
        /// <summary>
        /// The worker thread is replaced each time Start runs.
        /// </summary>
        private Thread th;
        private DispatcherTimer timer;
        /// <summary>
        /// This is the start timestamp set by Start; elapsed time is always measured against
        /// DateTime.Now.
        /// </summary>
        private DateTime RunningTime;

        public ICommand ButtonCommand { get; set; }

        /// <summary>
        /// This value is sent unchanged as the event payload by ButtonExecute.
        /// </summary>
        public object PlayerViewModel { get; set; }

        public string RecordingTimes
        {
            get { return recordingTimes; }
            set
            {
                SetProperty(ref recordingTimes, value, nameof(RecordingTimes));
            }
        }

        public bool IsRunning
        {
            get { return isRunning; }
            set
            {
                // The field is updated before Start or Stop runs, and the thread loop depends on
                // that. On false, the loop sees the change after its current sleep.
                SetProperty(ref isRunning, value, nameof(IsRunning));
                if (value)
                    Start();
                else
                    Stop();
            }
        }

        public VideoRecordingViewModel()
        {
            ButtonCommand = new DelegateCommand<object>(ButtonExecute, arg => true);
            timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromSeconds(1);
            timer.Tick += Timer_Tick;
            // The aggregator defaults to the static cache; Load can replace it later.
            this.EventAggregator = SysStaticCache.EventAggregator;
        }

        public void Load(Prism.Events.IEventAggregator eventAggregator)
        {
            this.EventAggregator = eventAggregator;
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            TimeSpan runningTime = DateTime.Now - RunningTime;
            RecordingTimes = ParseTimeSeconds(runningTime.TotalSeconds);
        }

        private void CreateNewThread()
        {
            th = new Thread(() =>
            {
                // The loop reads the backing field directly, so it ends after Stop clears the
                // flag.
                while (isRunning)
                {
                    TimeSpan runningTime = DateTime.Now - RunningTime;
                    RecordingTimes = ParseTimeSeconds(runningTime.TotalSeconds);
                    // This one-second sleep sets the display refresh rate and the longest wait
                    // before a stop is noticed.
                    Thread.Sleep(1000);
                }
            });
            th.Priority = ThreadPriority.Highest;
            // A background thread, so a recording left running does not keep the process alive.
            th.IsBackground = true;
            th.Start();
        }

        private void Start()
        {
            RunningTime = DateTime.Now;
            CreateNewThread();
        }

        private void Stop()
        {
            // th is null when Start has never run. Otherwise the caller blocks until the loop
            // exits, up to about one sleep period.
            th?.Join();
        }

        private void ButtonExecute(object obj)
        {
            // The display is reset before the event is published.
            RecordingTimes = "00:00:00";
            EventDataContext eventDataContext = new EventDataContext();
            eventDataContext.Code = MsgType.StopVedioRecording;
            eventDataContext.SourceModule = "VideoModule";
            eventDataContext.ParameterData = PlayerViewModel;
            PublishMsg<VideoModuleEvent, EventDataContext>(eventDataContext);
        }

        private static string ParseTimeSeconds(double second)
        {
            // For 3725.4 seconds the parts are 1 h, 2 min and 5 s, giving "01:02:05"; the
            // fractional second is dropped. Hours only covers 0–23, so 90000 seconds (25 h) yields
            // "01:00:00".
            TimeSpan timeSpan = System.TimeSpan.FromSeconds(second);

            string result = "";
            // Each part is left-padded to two digits, and a zero part becomes "00".
            if (timeSpan.Hours > 0)
                result += (timeSpan.Hours.ToString().Length == 1 ? "0" + timeSpan.Hours.ToString() : timeSpan.Hours.ToString()) + ":";
            else
                result += "00:";
            if (timeSpan.Minutes > 0)
                result += (timeSpan.Minutes.ToString().Length == 1 ? "0" + timeSpan.Minutes.ToString() : timeSpan.Minutes.ToString()) + ":";
            else
                result += "00:";
            if (timeSpan.Seconds > 0)
                result += timeSpan.Seconds.ToString().Length == 1 ? "0" + timeSpan.Seconds.ToString() : timeSpan.Seconds.ToString();
            else
                result += "00";
            return result;
        }
    }
}
