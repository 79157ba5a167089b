// Stand-in for CefSharp (not served here): script and reload helpers on any IWebBrowser.
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace CefSharp
{
    public static class WebBrowserExtensions
    {
        /// <summary>
        /// There is no page to run script in, so the call is written to the console as
        /// methodName(arg1, arg2), with strings quoted.
        /// </summary>
        public static void ExecuteScriptAsync(this IWebBrowser browser, string methodName, params object[] args)
        {
            if (browser == null)
            {
                throw new ArgumentNullException(nameof(browser));
            }
            string argList = args == null ? string.Empty : string.Join(", ", args.Select(FormatArgument));
            Console.WriteLine(methodName + "(" + argList + ")");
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

        private static string FormatArgument(object value)
        {
            if (value == null)
            {
                return "null";
            }
            if (value is string text)
            {
                var sb = new StringBuilder("\"");
                foreach (char c in text)
                {
                    switch (c)
                    {
                        case '"':
                            sb.Append("\\\"");
                            break;
                        case '\\':
                            sb.Append("\\\\");
                            break;
                        case '\n':
                            sb.Append("\\n");
                            break;
                        case '\r':
                            sb.Append("\\r");
                            break;
                        default:
                            sb.Append(c);
                            break;
                    }
                }
                return sb.Append('"').ToString();
            }
            if (value is bool flag)
            {
                return flag ? "true" : "false";
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
