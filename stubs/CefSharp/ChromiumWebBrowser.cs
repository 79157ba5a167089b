// Stand-in for CefSharp.Wpf (not served here): the WPF browser control, a placeholder with no renderer.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CefSharp;

namespace CefSharp.Wpf
{
    /// <summary>
    /// A browser that lives in a WPF element tree.
    /// </summary>
    public interface IWpfWebBrowser : IWebBrowser
    {
    }

    /// <summary>
    /// Keeps the address, the handlers and the objects bound for script, and raises FrameLoadEnd
    /// for each Load. It shows a plain panel with the address instead of a page.
    /// </summary>
    public class ChromiumWebBrowser : Control, IWpfWebBrowser, IDisposable
    {
        private readonly object sync = new object();
        private readonly Dictionary<string, object> boundObjects = new Dictionary<string, object>();
        private string address;
        private volatile bool isBrowserInitialized;

        public ChromiumWebBrowser()
        {
            BoundObjects = new ReadOnlyDictionary<string, object>(boundObjects);
            isBrowserInitialized = true;
        }

        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;

        // The next three are declared for the callers but never raised: nothing is fetched, so
        // nothing fails, and there is no page script to write console or status messages.
#pragma warning disable CS0067
        public event EventHandler<LoadErrorEventArgs> LoadError;

        public event EventHandler<ConsoleMessageEventArgs> ConsoleMessage;

        public event EventHandler<StatusMessageEventArgs> StatusMessage;
#pragma warning restore CS0067

        /// <summary>
        /// True from construction until Dispose. Safe to read from any thread.
        /// </summary>
        public bool IsBrowserInitialized
        {
            get { return isBrowserInitialized; }
        }

        /// <summary>
        /// The address most recently loaded. Safe to read from any thread.
        /// </summary>
        public string Address
        {
            get
            {
                lock (sync)
                {
                    return address;
                }
            }
        }

        public IContextMenuHandler MenuHandler { get; set; }

        public IDragHandler DragHandler { get; set; }

        /// <summary>
        /// The objects registered with RegisterAsyncJsObject, by name.
        /// </summary>
        public IReadOnlyDictionary<string, object> BoundObjects { get; }

        /// <summary>
        /// Keeps the address and raises FrameLoadEnd for it on the calling thread, which may be
        /// any thread (as with a real browser, handlers must marshal UI work themselves). After
        /// Dispose it does nothing.
        /// </summary>
        public void Load(string url)
        {
            if (!isBrowserInitialized)
            {
                return;
            }
            lock (sync)
            {
                address = url;
            }
            Dispatcher.BeginInvoke(new Action(InvalidateVisual));
            FrameLoadEnd?.Invoke(this, new FrameLoadEndEventArgs(url));
        }

        /// <summary>
        /// Keeps obj under name, replacing any object already registered under it.
        /// </summary>
        public void RegisterAsyncJsObject(string name, object objectToBind)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("A bound object needs a name.", nameof(name));
            }
            lock (sync)
            {
                boundObjects[name] = objectToBind;
            }
        }

        /// <summary>
        /// Drops the handlers, bound objects and FrameLoadEnd subscribers; IsBrowserInitialized
        /// turns false.
        /// </summary>
        public void Dispose()
        {
            isBrowserInitialized = false;
            lock (sync)
            {
                boundObjects.Clear();
            }
            MenuHandler = null;
            DragHandler = null;
            FrameLoadEnd = null;
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Fills the area (so it takes mouse input, e.g. MouseDoubleClick) and writes the address.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            drawingContext.DrawRectangle(Background ?? Brushes.Transparent, null, new Rect(RenderSize));
            string current = Address;
            if (!string.IsNullOrEmpty(current))
            {
                var text = new FormattedText(current, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight,
                    new Typeface("Segoe UI"), 12, Foreground ?? Brushes.Gray, VisualTreeHelper.GetDpi(this).PixelsPerDip);
                drawingContext.DrawText(text, new Point(4, 4));
            }
        }
    }
}
