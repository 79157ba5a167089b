/*
 * Declares two public event-handler types, one for downloads and one for setting progress.
 */
using System;
using System.Windows;

namespace DorriRo.Control.TimeBar
{
    public delegate void DownloadEventHandler(Object sender, DownloadEventArgs e);

    public delegate void SetProgressEventHandler(object sender, RoutedEventArgs e);
}
