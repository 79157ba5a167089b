/*
 * Covers smaller pieces: the notification helper, the PTZ button filter, dialog closing, the popup
 * bar list, random codes, settings loading and the message HTTP call. Each test builds its own
 * aggregator or view model, but the toast and message tests set shared static state through
 * SysStaticCache.EventAggregator and SysSettings.Current. The message test runs a real
 * HttpListener on a free loopback port and reads the posted body on a background task.
 */
using System.IO;
using System.Net;
using System.Threading.Tasks;
using DorriRo.Control.Dialog;
using DorriRo.Control.Sys;
using DorriRo.Control.Video;
using DorriRo.Control.WPF;
using DorriRo.Core.Commands;
using DorriRo.Core.Events;
using DorriRo.Core.UtilityMethod;
using DorriRo.Dal;
using DorriRo.Model.Sys;
using Prism.Events;
using Xunit;

namespace DorriRo.Tests
{
    public class RestTests
    {
        [Fact]
        public void ShowTipPublishesAnInfoNotificationByDefault()
        {
            var aggregator = new EventAggregator();
            // ShowTip publishes through the shared SysStaticCache aggregator, so it must be set
            // before the call.
            SysStaticCache.EventAggregator = aggregator;
            EventDataContext received = null;
            aggregator.GetEvent<NotificationEvent>().Subscribe(arg => received = arg, ThreadOption.PublisherThread, true);

            // With no type given, the test expects the notification to be Info with code
            // ShowNotificationInfo.
            TipShowHelper.ShowTip("设备暂不支持");

            Assert.Equal(MsgType.ShowNotificationInfo, received.Code);
            var info = Assert.IsType<NotificationInfo>(received.ParameterData);
            Assert.Equal("设备暂不支持", info.NotifiyMsg);
            Assert.Equal(NotificationType.Info, info.NotifiyType);
        }

        [Fact]
        public void PtzButtonsPublishOnlyPtzNamesAndOnlyFromTheMainPanel()
        {
            var aggregator = new EventAggregator();
            EventDataContext received = null;
            aggregator.GetEvent<VideoModuleEvent>().Subscribe(arg => received = arg, ThreadOption.PublisherThread, true);
            var model = new PTZControlViewModel { EventAggregator = aggregator };

            // IsMainPTZ starts false, so even a PTZ name publishes nothing.
            model.ButtonCommand.Execute(new CommandDataContext { Parameter = "PTZUp" });
            Assert.Null(received);

            model.IsMainPTZ = true;
            // A name outside the PTZ set is ignored on the main panel too.
            model.ButtonCommand.Execute(new CommandDataContext { Parameter = "Speech" });
            Assert.Null(received);
            model.ButtonCommand.Execute(new CommandDataContext { Parameter = "PTZUp" });
            Assert.Equal(MsgType.PTZControl, received.Code);
            Assert.Equal("PTZUp", received.Parameter);
            // The message is tagged with VideoModule as its source.
            Assert.Equal("VideoModule", received.SourceModule);
        }

        [Fact]
        public void BaseWindowCloseCommandSetsDialogResult()
        {
            var model = new BaseWindowViewModel();
            string changed = null;
            // This records only the last changed property name, which must be DialogResult.
            model.PropertyChanged += (s, e) => changed = e.PropertyName;

            model.CloseCommand.Execute(null);

            Assert.True(model.DialogResult);
            Assert.Equal("DialogResult", changed);
        }

        [Fact]
        public void PopupWindowBarListsEachWindowOnce()
        {
            var model = new PopupWindowBarViewModel();
            var info = new PopupWindowInfo();

            model.Add(info);
            // Adding the same instance twice keeps a single entry, and Remove takes it out by that
            // instance.
            model.Add(info);
            Assert.Single(model.ListWindow);

            model.Remove(info);
            Assert.Empty(model.ListWindow);
        }

        [Fact]
        public void RandomCodeIsDigitsOfTheGivenLength()
        {
            // The code is expected to have exactly six characters, each a decimal digit.
            string code = EncodeHelper.GetRandomCode(6);
            Assert.Matches("^[0-9]{6}$", code);
        }

        [Fact]
        public void SettingsFileKeysWinAndMissingKeysKeepTheirDefaults()
        {
            // GetTempFileName creates the file, and the finally block deletes it even when an
            // assert fails.
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, "{\"MapPageUrl\":\"http://127.0.0.1:7200/map.html\"}");

                SysSettings settings = SysSettings.Load(path);

                Assert.Equal("http://127.0.0.1:7200/map.html", settings.MapPageUrl);
                // MiniMapPageUrl is absent from the file, so the default value is kept.
                Assert.Equal("http://127.0.0.1:6200/WebMap.html", settings.MiniMapPageUrl);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void SendMessagePostsPhoneAndTextToTheMessageUrl()
        {
            // The port is found free just before use, so the listener does not clash with other
            // services. HttpListener prefixes must end in a slash.
            string url = TestData.FreeLoopbackPrefix() + "api/message/";
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(url);
                listener.Start();
                string body = null;
                Task server = Task.Run(() =>
                {
                    // GetContext blocks for exactly one request, so the call below is made while
                    // this task waits.
                    HttpListenerContext context = listener.GetContext();
                    body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    // The body is read before the response is closed, and closing it completes the
                    // request the client is waiting on.
                    context.Response.Close();
                });
                // Replacing SysSettings.Current points the DAL's message URL at this listener.
                SysSettings.Current = new SysSettings { MessageUrl = url };

                WebAPIDal.Instance.SendMessageCallToAlaramUser("13800000000", "动态密码：123456");

                // Waiting ensures body has been assigned before the asserts read it.
                server.Wait();
                Assert.Contains("13800000000", body);
                Assert.Contains("动态密码：123456", body);
            }
        }
    }
}
