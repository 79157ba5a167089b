// Stand-in for CefSharp.Wpf (not served here): the WPF browser control, a placeholder with no renderer.
using System;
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
    /// Keeps the address and the handlers, and raises FrameLoadEnd for each Load. It shows a plain panel instead of a page.
    /// </summary>
    public class ChromiumWebBrowser : Control, IWpfWebBrowser, IDisposable
    {
        private readonly object sync = new object();
        private string address;
        private volatile bool isBrowserInitialized;

        public ChromiumWebBrowser()
        {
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
            FrameLoadEnd?.Invoke(this, new FrameLoadEndEventArgs());
        }

        /// <summary>
        /// There is no page script to reach the object, so nothing is kept.
        /// </summary>
        public void RegisterAsyncJsObject(string name, object objectToBind)
        {
        }

        /// <summary>
        /// Drops the handlers and FrameLoadEnd subscribers; IsBrowserInitialized turns false.
        /// </summary>
        public void Dispose()
        {
            isBrowserInitialized = false;
            MenuHandler = null;
            DragHandler = null;
            FrameLoadEnd = null;
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Fills the area, so it takes mouse input (the mini map's MouseDoubleClick).
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(Background ?? Brushes.Transparent, null, new Rect(RenderSize));
        }
    }
}
