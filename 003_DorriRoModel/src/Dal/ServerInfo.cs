namespace DorriRo.Model.Dal
{
    /// <summary>
    /// A platform server; Descrip carries e.g. the topic of a message server.
    /// </summary>
    public class ServerInfo
    {
        public ushort ServerType { get; set; }

        public string IP { get; set; }

        public int Port { get; set; }

        public string Descrip { get; set; }
    }
}
