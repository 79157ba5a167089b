using System.Collections.Generic;
using System.Linq;
using DorriRo.Dal;
using DorriRo.Model.Dal;

namespace DorriRo.DataCache
{
    /// <summary>
    /// The platform's servers by type.
    /// </summary>
    public static class ServerInfoCache
    {
        private static List<ServerInfo> servers = new List<ServerInfo>();

        public static void Load(PlatformData data)
        {
            servers = data.Servers;
        }

        /// <summary>
        /// The first server of this type, or null.
        /// </summary>
        public static ServerInfo GetServerInfo(ushort serverType)
        {
            return servers.FirstOrDefault(s => s.ServerType == serverType);
        }
    }
}
