/*
 * Shows a channel's ping results in a window titled with its name and address; the loop starts on
 * ContentRendered so the window is on screen first, and each reply is awaited before the next
 * request, so lines appear in order.
 */
using System;
using System.Net.NetworkInformation;
using System.Windows;
using DorriRo.Model.Video;

namespace DorriRo.Control.ChanTree
{
    /// <summary>
    /// Pings the channel's IP four times once shown and lists each reply.
    /// </summary>
    public partial class WinPing : Window
    {
        public WinPing(ChannelInfo chanInfo)
        {
            InitializeComponent();
            Title = "Ping " + chanInfo.ChanName + " (" + chanInfo.ChanIP + ")";
            ContentRendered += async (sender, e) =>
            {
                using (Ping ping = new Ping())
                {
                    for (int i = 0; i < 4; i++)
                    {
                        string line;
                        try
                        {
                            // Each attempt waits at most 1000 ms; a timeout comes back as a
                            // non-Success status rather than an exception.
                            PingReply reply = await ping.SendPingAsync(chanInfo.ChanIP, 1000);
                            line = reply.Status == IPStatus.Success
                                ? string.Format("Reply from {0}: time={1}ms", reply.Address, reply.RoundtripTime)
                                : reply.Status.ToString();
                        }
                        catch (PingException ex)
                        {
                            // The inner exception's message is preferred because it holds the
                            // underlying error.
                            line = ex.InnerException != null ? ex.InnerException.Message : ex.Message;
                        }
                        txtResult.AppendText(line + Environment.NewLine);
                    }
                }
            };
        }
    }
}
