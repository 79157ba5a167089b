using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using DorriRo.Dal;
using DorriRo.DataCache;
using DorriRo.Model.Sys;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DorriRo.Tests
{
    /// <summary>
    /// Points the settings at a fresh copy of the shipped data file and loads the caches from it,
    /// as the host does at start.
    /// </summary>
    public static class TestData
    {
        public static string LoadCopy()
        {
            string copy = Path.Combine(Path.GetTempPath(), "dorriro-" + Guid.NewGuid().ToString("N") + ".json");
            File.Copy(Path.Combine(AppContext.BaseDirectory, "data", "platform.json"), copy);
            SysSettings.Current = new SysSettings { DataFile = copy, LogFile = Path.ChangeExtension(copy, ".log") };
            PlatformData data = ChannelDal.Instance.Read();
            ChannelCache.Load(data);
            UserCache.Load(data);
            ServerInfoCache.Load(data);
            return copy;
        }

        /// <summary>
        /// An HTTP prefix on a loopback port that is free now.
        /// </summary>
        public static string FreeLoopbackPrefix()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return "http://127.0.0.1:" + port + "/";
        }
    }
}
