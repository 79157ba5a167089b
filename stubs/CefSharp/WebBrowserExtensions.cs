// Stand-in for CefSharp (not served here): script, html and reload helpers on any IWebBrowser.
using System;

namespace CefSharp
{
    public static class WebBrowserExtensions
    {
        /// <summary>
        /// There is no page to run script in, so the call is written to the console as
        /// methodName(arg1, arg2).
        /// </summary>
        public static void ExecuteScriptAsync(this IWebBrowser browser, string methodName, params object[] args)
        {
            if (browser == null)
            {
                throw new ArgumentNullException(nameof(browser));
            }
            string argList = args == null ? string.Empty : string.Join(", ", args);
            Console.WriteLine(methodName + "(" + argList + ")");
        }

        /// <summary>
        /// There is no page to show the html in, so it is written to the console under the url.
        /// </summary>
        public static void LoadHtml(this IWebBrowser browser, string html, string url)
        {
            if (browser == null)
            {
                throw new ArgumentNullException(nameof(browser));
            }
            Console.WriteLine(url + ": " + html);
        }

        /// <summary>
        /// Loads the current address again; does nothing before the first Load.
        /// </summary>
        public static void Reload(this IWebBrowser browser)
        {
            Reload(browser, false);
        }

        /// <summary>
        /// Loads the current address again; there is no cache, so ignoreCache changes nothing.
        /// </summary>
        public static void Reload(this IWebBrowser browser, bool ignoreCache)
        {
            if (browser == null)
            {
                throw new ArgumentNullException(nameof(browser));
            }
            if (!string.IsNullOrEmpty(browser.Address))
            {
                browser.Load(browser.Address);
            }
        }
    }
}
