using System;
using System.IO;

namespace DorriRo.Model.Sys
{
    public static class SysConsts
    {
        /// <summary>
        /// The logged-in user's name.
        /// </summary>
        public static string userName;

        /// <summary>
        /// Folder for saved pictures, ending in a separator.
        /// </summary>
        public static string DefaultImagePath = Path.Combine(AppContext.BaseDirectory, "Images") + Path.DirectorySeparatorChar;

        public static bool IsMultiScreenModel;

        public static int ScreenCount = 1;
    }
}
