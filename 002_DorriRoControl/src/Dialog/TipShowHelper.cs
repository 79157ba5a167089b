/*
 * Raises a non-blocking notification by wrapping the text and type in a NotificationInfo, packing
 * it as ShowNotificationInfo event data and publishing it on the shared Prism event aggregator,
 * which must already be assigned in SysStaticCache; subscribers to NotificationEvent display it.
 */
using Prism.Events;
using DorriRo.Core.Events;
using DorriRo.Model.Sys;

namespace DorriRo.Control.Dialog
{
    public class TipShowHelper
    {
        public static void ShowTip(string tip, NotificationType tipType = NotificationType.Info)
        {
            NotificationInfo notifiyInfo = new NotificationInfo();
            notifiyInfo.NotifiyMsg = tip;
            notifiyInfo.NotifiyType = tipType;
            EventDataContext eventModel = new EventDataContext();
            eventModel.Code = MsgType.ShowNotificationInfo;
            eventModel.ParameterData = notifiyInfo;
            SysStaticCache.EventAggregator.GetEvent<NotificationEvent>().Publish(eventModel);
        }
    }
}
