namespace DorriRo.Model.Sys
{
    /// <summary>
    /// A notification toast: its text, kind, whether it is read aloud, and the data handed back
    /// when it is clicked.
    /// </summary>
    public class NotificationInfo
    {
        public string NotifiyMsg { get; set; }

        public NotificationType NotifiyType { get; set; }

        public bool IsPlaySound { get; set; }

        public object NotifiyData { get; set; }
    }
}
