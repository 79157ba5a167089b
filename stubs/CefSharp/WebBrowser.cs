// Stand-in for CefSharp (not served here): the browser interfaces, event arguments and settings.
using System;

namespace CefSharp
{
    /// <summary>
    /// A browser that can be told to load an address.
    /// </summary>
    public interface IWebBrowser
    {
        /// <summary>
        /// True once the browser can take Load calls and scripts.
        /// </summary>
        bool IsBrowserInitialized { get; }

        /// <summary>
        /// The address most recently loaded, or null before the first Load.
        /// </summary>
        string Address { get; }

        /// <summary>
        /// Loads the address and raises FrameLoadEnd when done. Any thread may call this.
        /// </summary>
        void Load(string url);
    }

    /// <summary>
    /// Process-wide browser settings.
    /// </summary>
    public static class CefSharpSettings
    {
        /// <summary>
        /// Lets objects registered with RegisterAsyncJsObject be reached by page script under
        /// their name. Kept only as a flag here.
        /// </summary>
        public static bool LegacyJavascriptBindingEnabled { get; set; }
    }

    /// <summary>
    /// Network error codes reported by LoadError.
    /// </summary>
    public enum CefErrorCode
    {
        None = 0,
        Aborted = -3,
    }

    public class FrameLoadEndEventArgs : EventArgs
    {
    }

    public class LoadErrorEventArgs : EventArgs
    {
        public LoadErrorEventArgs(string failedUrl, CefErrorCode errorCode, string errorText)
        {
            FailedUrl = failedUrl;
            ErrorCode = errorCode;
            ErrorText = errorText;
        }

        public string FailedUrl { get; }

        public CefErrorCode ErrorCode { get; }

        public string ErrorText { get; }
    }

    public class ConsoleMessageEventArgs : EventArgs
    {
        public ConsoleMessageEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }

    public class StatusMessageEventArgs : EventArgs
    {
        public StatusMessageEventArgs(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
