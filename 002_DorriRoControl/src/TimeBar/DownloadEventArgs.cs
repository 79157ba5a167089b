using System;
using System.Windows;

namespace DorriRo.Control.TimeBar
{
    /// <summary>
    /// The time span chosen on the time ruler for a clip download.
    /// </summary>
    public class DownloadEventArgs : RoutedEventArgs
    {
        public DownloadEventArgs(DateTime start, DateTime end)
        {
            StartTime = start;
            EndTime = end;
        }

        public DateTime StartTime { get; }

        public DateTime EndTime { get; }
    }
}
