/*
 * Each Add overload builds one line and passes it to Write, which puts a local timestamp with
 * milliseconds in front and appends it to the file that SysSettings.Current.LogFile names,
 * creating the folder first. The lock keeps appends from concurrent threads from overlapping. IO
 * and access failures are dropped silently, so a logging call never throws those to its caller.
 */
using System;
using System.IO;
using DorriRo.Model.Sys;

namespace DorriRo.Log
{
    /// <summary>
    /// Appends lines to the log file named in the settings.
    /// </summary>
    public static class Logger
    {
        private static readonly object sync = new object();

        public static void Add(string message)
        {
            Write(message);
        }

        public static void Add(string message, Exception ex)
        {
            Write(message + " " + ex);
        }

        public static void Add(string message, string detail)
        {
            Write(message + " " + detail);
        }

        /// <summary>
        /// Example: subType AddLine with message "x" gives "[AddLine] x".
        /// </summary>
        public static void Add(string message, SubTypeEnum subType)
        {
            Write("[" + subType + "] " + message);
        }

        private static void Write(string line)
        {
            try
            {
                string file = SysSettings.Current.LogFile;
                lock (sync)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
                    File.AppendAllText(file, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + line + Environment.NewLine);
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
