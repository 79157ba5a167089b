/*
 * Checks the marker permission helpers, the marker manager view model's mode switch, its
 * masked-camera search and its hide command. LogIn reloads the data file as a given user and
 * routes NotificationEvent into lastTip, so each denial can be checked by the toast it publishes.
 * The tests expect user 1 to change any marker. They expect user 2 to pass for the creator
 * "operator" but not "admin", and user 99 to be refused everything.
 */
using System.Linq;
using DorriRo.Control.Marker;
using DorriRo.Core.Events;
using DorriRo.Dal;
using DorriRo.DataCache;
using DorriRo.Model.Marker;
using DorriRo.Model.Sys;
using Prism.Events;
using Xunit;

namespace DorriRo.Tests
{
    public class MarkerTests
    {
        /// <summary>
        /// This is static because LogIn is static; LogIn clears it so a toast from an earlier step
        /// is not mistaken for a new one.
        /// </summary>
        private static NotificationInfo lastTip;

        /// <summary>
        /// Loads the data file with the given logged-in user and catches the toasts.
        /// </summary>
        private static void LogIn(int userId)
        {
            TestData.LoadCopy();
            // The copy is read again so CurrentUserID can be set on the data before
            // UserCache.Load. LoadCopy already filled UserCache without a chosen user.
            PlatformData data = ChannelDal.Instance.Read();
            data.CurrentUserID = userId;
            UserCache.Load(data);
            lastTip = null;
            var aggregator = new EventAggregator();
            // The cast expects every NotificationEvent payload here to carry a NotificationInfo.
            aggregator.GetEvent<NotificationEvent>().Subscribe(arg => lastTip = (NotificationInfo)arg.ParameterData, ThreadOption.PublisherThread, true);
            // The aggregator is installed only after the subscription, so every toast raised by
            // the helpers reaches lastTip.
            SysStaticCache.EventAggregator = aggregator;
        }

        [Fact]
        public void ManagerChangesAnyMarkerAndEditorOnlyHisOwn()
        {
            LogIn(1);
            Assert.True(MarkertUtil.CheckMarkerAddRight());
            Assert.True(MarkertUtil.CheckMarkerDeleteOrUpdateRight("operator"));
            // Allowed checks publish no toast, so lastTip stays null.
            Assert.Null(lastTip);

            LogIn(2);
            Assert.True(MarkertUtil.CheckMarkerAddRight());
            Assert.True(MarkertUtil.CheckMarkerDeleteOrUpdateRight("operator"));
            Assert.Null(lastTip);
            // Denying a marker made by someone else publishes an Error toast carrying that
            // message.
            Assert.False(MarkertUtil.CheckMarkerDeleteOrUpdateRight("admin"));
            Assert.Equal("您不能更改其他用户创建的标签", lastTip.NotifiyMsg);
            Assert.Equal(NotificationType.Error, lastTip.NotifiyType);
        }

        [Fact]
        public void WithoutMarkerRightsNothingIsAllowed()
        {
            LogIn(99);
            Assert.False(MarkertUtil.CheckMarkerAddRight());
            Assert.Equal("您没有标签操作权限", lastTip.NotifiyMsg);
            // This reset proves the next toast comes from the second check and not the first.
            lastTip = null;
            // A null creator is still refused, and the refusal is for missing rights rather than
            // ownership.
            Assert.False(MarkertUtil.CheckMarkerDeleteOrUpdateRight(null));
            Assert.Equal("您没有标签操作权限", lastTip.NotifiyMsg);
        }

        [Fact]
        public void OptModeSwitchesTheHideButtonAndTheOperationName()
        {
            var model = new WinMarkerManagerViewModel();
            // Mode 2 hides the hide button and mode 1 shows it, each with its own operation name.
            model.OptMode = 2;
            Assert.False(model.IsShowHiddenButton);
            Assert.Equal("镜头标注", model.OptTipName);
            model.OptMode = 1;
            Assert.True(model.IsShowHiddenButton);
            Assert.Equal("删除标签", model.OptTipName);
        }

        [Fact]
        public void MaskedCamerasMatchNameOrNumberInPartAndAddressOrIdWhole()
        {
            TestData.LoadCopy();
            var model = new WinMarkerManagerViewModel();
            model.LoadMaskedChanData();
            // Channel 101 is the only masked camera in the shipped data.
            Assert.Equal(new[] { 101 }, model.ListMaskedChan.Select(c => c.ChanID));

            model.SearchMaskedChan("东门");
            Assert.Single(model.ListMaskedChan);
            // A partial address such as "127.0.0" finds nothing, while the whole address matches.
            // A null search restores the full list, which here holds one camera.
            model.SearchMaskedChan("127.0.0");
            Assert.Empty(model.ListMaskedChan);
            model.SearchMaskedChan("127.0.0.1");
            Assert.Single(model.ListMaskedChan);
            model.SearchMaskedChan(null);
            Assert.Single(model.ListMaskedChan);
        }

        [Fact]
        public void HideCommandPublishesTheRowsMarker()
        {
            var aggregator = new EventAggregator();
            EventDataContext received = null;
            aggregator.GetEvent<MarkerEvent>().Subscribe(arg => received = arg, ThreadOption.PublisherThread, true);
            // The aggregator is given through the property rather than SysStaticCache, so
            // publishes go to this instance.
            var model = new WinMarkerManagerViewModel { EventAggregator = aggregator };
            var marker = new ChannelMarker { Name = "东门入口", ChanID = 101 };

            // The command parameter is the marker row, and that same object is expected back as
            // ParameterData.
            model.HiddenCommand.Execute(marker);

            Assert.Equal(MsgType.HiddenSingleMarker, received.Code);
            Assert.Same(marker, received.ParameterData);
        }
    }
}
