/*
 * Holds the program's file paths and service addresses in one instance, built on the first use of
 * Current from the JSON file in the program's base directory.
 */
using System;
using System.IO;
using Newtonsoft.Json;

namespace DorriRo.Model.Sys
{
    /// <summary>
    /// The settings file "DorriRo.settings.json" beside the program; a missing file or key keeps the
    /// default, which points at this machine.
    /// </summary>
    public class SysSettings
    {
        /// <summary>
        /// This is filled on the first use of the type, so a malformed file makes that first use
        /// throw a TypeInitializationException.
        /// </summary>
        public static SysSettings Current { get; set; } = Load(Path.Combine(AppContext.BaseDirectory, "DorriRo.settings.json"));

        public string DataFile { get; set; } = Path.Combine(AppContext.BaseDirectory, "data", "platform.json");

        public string MapPageUrl { get; set; } = "http://127.0.0.1:6200/PrilenorMap.html";

        public string MiniMapPageUrl { get; set; } = "http://127.0.0.1:6200/WebMap.html";

        public string MessageUrl { get; set; } = "http://127.0.0.1:6300/api/message";

        public string LogFile { get; set; } = Path.Combine(AppContext.BaseDirectory, "log", "DorriRo.log");

        public static SysSettings Load(string path)
        {
            var settings = new SysSettings();
            // Only an absent file is skipped; a file that exists but can't be read makes
            // ReadAllText throw.
            if (File.Exists(path))
            {
                JsonConvert.PopulateObject(File.ReadAllText(path), settings);
            }
            return settings;
        }
    }
}
