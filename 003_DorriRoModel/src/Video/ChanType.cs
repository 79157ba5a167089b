using System.Collections.Generic;

namespace DorriRo.Model.Video
{
    /// <summary>
    /// Display names of the channel type keys.
    /// </summary>
    public static class ChanType
    {
        public static Dictionary<int, string> dicChanType = new Dictionary<int, string>
        {
            { 1, "球机" },
            { 2, "枪机" },
            { 3, "半球" },
            { 4, "车载" }
        };
    }
}
