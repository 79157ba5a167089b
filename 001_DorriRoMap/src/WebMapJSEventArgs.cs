/*
 * Carries one callback from the map page: the raw argument string, the callback type, and the
 * display type of the map that raised it. The invoker also sets a point-action flag.
 */
using DorriRo.Model.Map;
using System;

namespace DorriRo.Map
{
    public class WebMapJSEventArgs : EventArgs
    {
        public string Args;
        public WebMapCallbackType CmdType;
        public string valueType = string.Empty;
        public bool bPointAction = false;

        public MapDisplayType MapDisplayType;

        public WebMapJSEventArgs(string args, WebMapCallbackType cmdType,MapDisplayType displayType)
        {
            Args = args;
            CmdType = cmdType;
            MapDisplayType = displayType;
        }
    }


}
