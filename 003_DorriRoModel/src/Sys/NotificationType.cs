/*
 * Toast kinds; NotificationInfo.NotifiyType holds one, numbered 0 to 4 in order.
 */
namespace DorriRo.Model.Sys
{
    public enum NotificationType
    {
        Info,
        Succes,
        Alarm,
        Question,
        Error
    }
}
