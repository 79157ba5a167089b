/*
 * Holds several static lookup tables, one per icon set, each mapping action names such as "Edit"
 * or "Delete" to a short string of escaped code points that a caller renders as the icon text. The
 * tables do not share one key set, so a name found in one table may be missing from another, and
 * indexing a missing key throws KeyNotFoundException, while TryGetValue does not. Keys use the
 * default case-sensitive comparison, so "edit" matches nothing. The fields are public, static and
 * not readonly, so any reassignment or edit is seen by every later lookup in the process.
 */
using System.Collections.Generic;

namespace DorriRo.Control
{
    public partial class IconFactory
    {
        /// <summary>
        /// Fourteen keys, including Report and Compare. The Banned value is a code point above
        /// U+FFFF, so its string is a surrogate pair of two UTF-16 chars, which matters to any code
        /// that assumes one char per icon.
        /// </summary>
        public static Dictionary<string, string> MaterialLight = new Dictionary<string, string>
        {
            { "Edit", "\uEDB8" },
            { "Save", "\uEA35" },
            { "Left", "\uED90" },
            { "Copy", "\uEA04" },
            { "Right", "\uED93" },
            { "Sort", "\uEA36" },
            { "Empty", "\uEADF" },
            { "Filter", "\uEAE6" },
            { "Excel", "\uF184" },
            { "Export", "\uEA90" },
            { "Delete", "\uE8D9" },
            { "Banned", "\U000A04B2" },
            { "Report", "\uF09C" },
            { "Compare", "\uF1E6" }
        };

        /// <summary>
        /// Same fourteen keys as MaterialLight, each value here being a single UTF-16 char.
        /// </summary>
        public static Dictionary<string, string> Entypo = new Dictionary<string, string>
        {
            { "Edit", "\uE729" },
            { "Save", "\uE634" },
            { "Left", "\uE775" },
            { "Copy", "\uE70C" },
            { "Right", "\uE776" },
            { "Sort", "\uE778" },
            { "Empty", "\uE7C2" },
            { "Filter", "\uE7C6" },
            { "Excel", "\uE754" },
            { "Export", "\uE773" },
            { "Delete", "\uE74D" },
            { "Banned", "\uE784" },
            { "Report", "\uE901" },
            { "Compare", "\uE903" }
        };

        /// <summary>
        /// Thirteen keys: it lacks Report and Compare but adds Images, so looking up Report here
        /// throws unless TryGetValue is used.
        /// </summary>
        public static Dictionary<string, string> Awesome = new Dictionary<string, string>
        {
            { "Edit", "\uF044" },
            { "Save", "\uF0C7" },
            { "Copy", "\uF0C5" },
            { "Sort", "\uF0DC" },
            { "Right", "\uF107" },
            { "Left", "\uF104" },
            { "Empty", "\uF016" },
            { "Filter", "\uF0B0" },
            { "Excel", "\uF1C3" },
            { "Export", "\uF064" },
            { "Delete", "\uF014" },
            { "Banned", "\uF05D" },
            { "Images", "\uF03E" }
        };

        /// <summary>
        /// Twenty keys, the widest set alongside Modern, adding Images, BulletList, Fail, Pass,
        /// NotBlocked and Blocked to the fourteen shared names. A duplicate key in any of these
        /// initializers would make the type initializer throw, and every later access to
        /// IconFactory would then fail.
        /// </summary>
        public static Dictionary<string, string> Material = new Dictionary<string, string>
        {
            { "Edit", "\uE254" },
            { "Save", "\uE161" },
            { "Copy", "\uE146" },
            { "Left", "\uE314" },
            { "Right", "\uE315" },
            { "Sort", "\uE164" },
            { "Empty", "\uE150" },
            { "Filter", "\uE152" },
            { "Excel", "\uE664" },
            { "Export", "\uE256" },
            { "Delete", "\uE872" },
            { "Banned", "\uE926" },
            { "Report", "\uE871" },
            { "Compare", "\uE974" },
            { "Images", "\uE3B6" },
            { "BulletList", "\uE8FE" },
            { "Fail", "\uE5CD" },
            { "Pass", "\uE5CA" },
            { "NotBlocked", "\uE86C" },
            { "Blocked", "\uE5C9" }

        };


        /// <summary>
        /// Same twenty keys as Material; C# allows the trailing comma after the last entry.
        /// </summary>
        public static Dictionary<string, string> Modern = new Dictionary<string, string>
        {
            { "Edit", "\uE104" },
            { "Save", "\uE105" },
            { "Copy", "\uE16F" },
            { "Left", "\uE0C0" },
            { "Right", "\uE0C1" },
            { "Sort", "\uE14C" },
            { "Empty", "\uE114" },
            { "Filter", "\uE199" },
            { "Excel", "\uE1A5" },
            { "Export", "\uE164" },
            { "Delete", "\uE106" },
            { "Banned", "\uE10D" },
            { "Report", "\uE158" },
            { "Compare", "\uE193" },
            { "Images", "\uE155" },
            { "BulletList", "\uE130" },
            { "Fail", "\uE108" },
            { "Pass", "\uE10B" },
            { "NotBlocked", "\uE11B" },
            { "Blocked", "\uE169" },


        };

        /// <summary>
        /// Thirteen keys, without Compare or Images.
        /// </summary>
        public static Dictionary<string, string> Simple = new Dictionary<string, string>
        {
            { "Edit", "\uE070" },
            { "Save", "\uE0E2" },
            { "Copy", "\uE0E3" },
            { "Left", "\uE090" },
            { "Right", "\uE092" },
            { "Sort", "\uE0E6" },
            { "Empty", "\uE059" },
            { "Filter", "\uE0ED" },
            { "Excel", "\uE092" },
            { "Export", "\uE09E" },
            { "Delete", "\uE0B0" },
            { "Banned", "\uE039" },
            { "Report", "\uE061" }
        };

        /// <summary>
        /// Fourteen keys: it has Images but not Compare, the reverse of MaterialLight and Entypo.
        /// </summary>
        public static Dictionary<string, string> Octicons = new Dictionary<string, string>
        {
            { "Edit", "\uF431" },
            { "Save", "\uF032" },
            { "Copy", "\uF2BA" },
            { "Left", "\uF2EA" },
            { "Right", "\uF2D7" },
            { "Sort", "\uF0C8" },
            { "Empty", "\uF0E9" },
            { "Filter", "\uF0DB" },
            { "Excel", "\uF0CE" },
            { "Export", "\uF05E" },
            { "Delete", "\uF2A3" },
            { "Banned", "\uF1B0" },
            { "Report", "\uF275" },
            { "Images", "\uF228" }
        };

    }
}
