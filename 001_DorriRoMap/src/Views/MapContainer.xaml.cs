/*
 * Hosts a CefSharp browser that shows the map page named in the settings and wires it to the map
 * view model. Init runs from the constructor. It hands the browser to the model, exposes the
 * model's JsInvoker to the page as csharpObj, and subscribes to map model changes. LoadMap must be
 * called afterwards to navigate once the browser has initialized. Each finished frame load flags
 * the model and tells it the map is ready. Tool button clicks reach the JsInvoker by button name,
 * and DisposeMap tears down the subscription, the browser and the model.
 */
using CefSharp;
using CefSharp.Wpf;
using Microsoft.Win32;
using Prism.Events;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DorriRo.Control.MapTools;
using DorriRo.Core.Events;
using DorriRo.Map.ViewModels;
using DorriRo.Model.Map;
using DorriRo.Model.Sys;

namespace DorriRo.Map.Views
{
    /// <summary>
    /// MapContainer.xaml 的交互逻辑
    /// </summary>
    public partial class MapContainer : UserControl
    {
        IEventAggregator eventAggregator;

        public MapContainerModel Model { get; private set; }

        public int DisplayModel { get; set; }

        public Action loadComplete = null;

        private CountdownEvent latch = new CountdownEvent(1);

        public MapContainer() : base()
        {
            InitializeComponent();

            Init();
        }

        public void LoadMap()
        {
            // A worker thread polls every 50 ms. It reads IsBrowserInitialized through the UI
            // dispatcher because the control belongs to that thread. Navigation starts only after
            // the loop sees the flag set to true.
            Task.Run(() =>
            {
                bool wait = true;
                while (wait)
                {
                    browser.Dispatcher.Invoke(new Action(() =>
                    {
                        if (browser.IsBrowserInitialized)
                        {
                            wait = false;
                        }
                    }));
                    Thread.Sleep(50);
                }
            }).ContinueWith(e =>
            {
                browser.Load(Model.Address);
            });
        }

        private void Init()
        {
            eventAggregator = SysStaticCache.EventAggregator;

            Model = new MapContainerModel(eventAggregator, this);
            this.DataContext = Model;

            Model.Address = SysSettings.Current.MapPageUrl;
            Model.WebBrowser = browser;

            browser.MenuHandler = new MenuHandler();

            browser.ConsoleMessage += OnWebBrowserConsoleMessage;
            browser.StatusMessage += OnWebBrowserStatusMessage;
            browser.LoadError += OnWebBrowserLoadError;

            // This must be set before RegisterAsyncJsObject, because the legacy binding mode
            // applies to objects registered after it.
            CefSharpSettings.LegacyJavascriptBindingEnabled = true;
            Model.JsInvoker.InitWebBrower(browser);
            browser.RegisterAsyncJsObject("csharpObj", Model.JsInvoker);

            // FrameLoadEnd fires for each frame that finishes, including the error page loaded by
            // OnWebBrowserLoadError, so AfterMaploaded can run more than once. Focus is marshalled
            // because the event does not arrive on the WPF thread.
            browser.FrameLoadEnd += ((source, args) =>
            {
                browser.Dispatcher.BeginInvoke(new Action(() => browser.Focus()));
                Console.WriteLine("Map loaded 3");
                Model.MapLoadEnd = true;
                Model.AfterMaploaded(null);
            });

            if (eventAggregator != null)
            {
                // The Contains check stops a repeated Init from subscribing twice. The handler
                // runs on the UI thread because it changes buttons, and the aggregator holds it by
                // strong reference until DisposeMap unsubscribes.
                if (!eventAggregator.GetEvent<MapModelEvent>().Contains(MapModelChangedHandler))
                {
                    eventAggregator.GetEvent<MapModelEvent>().Subscribe(MapModelChangedHandler, ThreadOption.UIThread, true);
                }
            }
        }

        /// <summary>
        /// Each mode hides its own switch button and shows the other two; for example, Map3D
        /// collapses btnMapModel2. Any other mode or message code leaves the buttons as they are.
        /// </summary>
        private void MapModelChangedHandler(EventDataContext context)
        {
            if (context.Code == MsgType.MapModelChanged)
            {
                var type = (MapModel)context.ParameterData;
                if (type == MapModel.Map2D)
                {
                    btnMapModel1.Visibility = Visibility.Collapsed;
                    btnMapModel2.Visibility = Visibility.Visible;
                    btnMapModel3.Visibility = Visibility.Visible;
                }
                else if (type == MapModel.Map3D)
                {
                    btnMapModel1.Visibility = Visibility.Visible;
                    btnMapModel2.Visibility = Visibility.Collapsed;
                    btnMapModel3.Visibility = Visibility.Visible;
                }
                else if (type == MapModel.MapSatellite)
                {
                    btnMapModel1.Visibility = Visibility.Visible;
                    btnMapModel2.Visibility = Visibility.Visible;
                    btnMapModel3.Visibility = Visibility.Collapsed;
                }
            }
        }

        private void OnWebBrowserConsoleMessage(object sender, ConsoleMessageEventArgs e)
        {
            Console.WriteLine(e.Message);
        }

        private void OnWebBrowserStatusMessage(object sender, StatusMessageEventArgs e)
        {
            Console.WriteLine(e.Value);
        }

        private void OnWebBrowserLoadError(object sender, LoadErrorEventArgs args)
        {
            // Aborted loads are skipped, so a navigation cancelled by another one does not replace
            // the page with an error.
            if (args.ErrorCode == CefErrorCode.Aborted)
            {
                return;
            }

            var errorHtml = "<html><body><h2>Failed to load URL " + args.FailedUrl +
                            " with error " + args.ErrorText + " (" + args.ErrorCode +
                            ").</h2></body></html>";
            // The error page is loaded under the failed URL, so the browser's address stays that
            // of the page that failed.
            browser.LoadHtml(errorHtml, args.FailedUrl);

            Console.WriteLine($"FailedUrl：{args.FailedUrl},ErrorCode：{args.ErrorCode},ErrorMessage：{args.ErrorText}");
        }

        public void DisposeMap()
        {
            // Unsubscribing first releases the strong reference the aggregator holds before the
            // browser and the model are disposed.
            eventAggregator?.GetEvent<MapModelEvent>().Unsubscribe(MapModelChangedHandler);
            browser.Dispose();
            Model.Dispose();
        }

        private void mapTools_ButtonClick(object sender, RoutedEventArgs e)
        {
            Button btn = e.OriginalSource as Button;
            if (btn != null)
            {
                // The button's Name doubles as the command. A name that matches a MapToolsCommand
                // member is forwarded to the JsInvoker, and any other button is ignored.
                string cmd = btn.Name;
                MapToolsCommand btnCmd = MapToolsCommand.Nomal;
                if (Enum.TryParse<MapToolsCommand>(cmd, out btnCmd))
                {
                    Model.JsInvoker.MapToolsMode(btnCmd);
                }
            }
        }
    }
}
