/*
 * Drives the text shown while speech input is on. The command toggles IsSpeeching when its
 * parameter reads Speech, and it starts or stops a one-second timer that grows SpeechingTip with
 * dots.
 */
using Prism.Mvvm;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using DorriRo.Core.Commands;
using Microsoft.Practices.Prism.Commands;

namespace DorriRo.Control.Speech
{
    public class SpeechViewModel : BindableBase
    {

        public ICommand ButtonClickCommand { get; private set; }


        private bool isSpeeching = false;

        public bool IsSpeeching
        {
            get { return isSpeeching; }
            set
            {
                SetProperty(ref isSpeeching, value);
            }
        }

        //计时器，每秒
        DispatcherTimer timer = null;
        private string speechingTip;
        /// <summary>
        /// Number of dots appended on the next tick; it grows by one each tick.
        /// </summary>
        private int speechingCount = 1;

        public string SpeechingTip
        {
            get { return speechingTip; }
            set { SetProperty(ref speechingTip, value); }
        }

        public SpeechViewModel()
        {
            ButtonClickCommand = new DelegateCommand<object>(ButtonClickExecute, (object arg) => { return true; });

            //用计时器做
            timer = new DispatcherTimer(TimeSpan.FromSeconds(1), DispatcherPriority.Normal, (object sender, EventArgs e) =>
            {
                // Each tick while speaking appends speechingCount dots. Starting from no tip, the
                // lengths run 1, 3, 6, 10, 15, 21. Then the count passes 6, the tip resets to one
                // dot and one more is appended, giving 2.
                if (IsSpeeching)
                {
                    if (speechingCount > 6)
                    {
                        speechingCount = 1;
                        SpeechingTip = ".";
                    }

                    for (int i = 0; i < speechingCount; i++)
                    {
                        SpeechingTip += ".";
                    }
                    speechingCount++;
                }

            }, Application.Current.Dispatcher);
            // The DispatcherTimer constructor that takes a handler starts the timer, so it is
            // stopped here and runs only after the first toggle on.
            timer.Stop();
        }

        private void ButtonClickExecute(object target)
        {
            // Only a CommandDataContext whose Parameter reads Speech toggles the state; any other
            // argument is ignored.
            if (target is CommandDataContext context)
            {
                var paraData = (context.Parameter).ToString();

                if (paraData == "Speech")
                {
                    IsSpeeching = !IsSpeeching;

                    if (IsSpeeching)
                    {
                        //start
                        timer.Start();
                    }
                    else
                    {
                        //stop
                        timer.Stop();
                        // Stopping clears the tip but keeps speechingCount, so the next start
                        // continues the dot count from where it stopped.
                        SpeechingTip = string.Empty;
                    }
                }
            }
        }
    }
}
