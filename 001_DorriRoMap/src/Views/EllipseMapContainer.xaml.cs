/*
 * Hosts a small Chromium-based map inside a WPF control. The constructor creates and binds the
 * view model, reads the page address from settings and wires the browser handlers. It also
 * registers the view model's JsInvoker as "csharpObj" so that page script can call back into C#.
 * The page is loaded only when MainWindowLoaded arrives, and that subscription exists only after
 * InitEventAggregator has been called. After each frame load the view model is flagged and
 * AfterMaploaded runs. A double-click asks the shell to show the full map and, when coordinates
 * are known, publishes a centre request a second later.
 */
using CefSharp;
using DorriRo.Control;
using DorriRo.Map.ViewModels;
using DorriRo.DataCache;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CefSharp.Wpf;
using DorriRo.Core.Commands;
using DorriRo.Core.Events;
using DorriRo.Model.Map;
using DorriRo.Model.Sys;
using DorriRo.Map.Views;
using System.Threading;
using System.Threading.Tasks;

namespace DorriRo.Map.Views
{
    /// <summary>
    /// EllipseMapContainer.xaml 的交互逻辑
    /// </summary>
    public partial class EllipseMapContainer : UserControl
    {
        public EllipseMapViewModel Model { get; set; }

        public EllipseMapContainer()
        {
            InitializeComponent();
            // The view model tells the buttons apart by the sending button's name.
            btnGun.CommandParameter = new CommandDataContext { SourceControl = btnGun };
            btnBall.CommandParameter = new CommandDataContext { SourceControl = btnBall };
            btnCar.CommandParameter = new CommandDataContext { SourceControl = btnCar };

            Model = new EllipseMapViewModel();

            DataContext = Model;

            Model.Address = SysSettings.Current.MiniMapPageUrl;
            Model.WebBrowser = browser;//把地图传给界面

            // InitMap must follow the view model's creation because it uses Model.JsInvoker.
            InitMap();

        }

        /// <summary>
        /// This handler is the only place that calls browser.Load, so the page stays blank until
        /// MainWindowLoaded is published.
        /// </summary>
        private void ModuleEventHandler(EventDataContext arg)
        {
            if (arg.Code == MsgType.MainWindowLoaded)
            {
                //地图加载
                browser.Load(Model.Address);
            }
        }

        //重新更新地图
        private void InitMap()
        {
            browser.DragHandler = new DragHandler();
            browser.MenuHandler = new MenuHandler();
            browser.ConsoleMessage += OnWebBrowserConsoleMessage;
            browser.StatusMessage += OnWebBrowserStatusMessage;
            browser.LoadError += OnWebBrowserLoadError;

            Model.JsInvoker.InitWebBrower(browser);//地图JS交互对象
            // This overview map reports Mini as its display type in callbacks.
            Model.JsInvoker.DisplayType = MapDisplayType.Mini;
            // Registration happens here, before ModuleEventHandler loads the page, so the page's
            // script can reach csharpObj once the page is running.
            browser.RegisterAsyncJsObject("csharpObj", Model.JsInvoker); 
            // CefSharp raises FrameLoadEnd off the WPF UI thread and once per frame, so focus is
            // marshalled through the dispatcher and AfterMaploaded can run more than once.
            browser.FrameLoadEnd += (s,args) => 
            {
                browser.Dispatcher.BeginInvoke(new Action(() => browser.Focus()));
                Model.MapLoadEnd = true;
                Model.AfterMaploaded();
            };
        }

        /// <summary>
        /// This must be called for the map ever to load, because the MainWindowLoaded subscription
        /// is made here.
        /// </summary>
        public void InitEventAggregator(IEventAggregator eventAggregator)
        {
            Model.Init(eventAggregator);

            Model.EventAggregator.GetEvent<ContainerToModuleEvent>().Subscribe(ModuleEventHandler, ThreadOption.UIThread, true);
        }

        private void browser_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            //通知 桌面 切换页面
            var eventArgs = new EventDataContext();
            eventArgs.Code = MsgType.ShowMap;
            eventArgs.Parameter = string.Empty;
            eventArgs.SourceModule = "MapModule";
            Model.PublishMsg<ModuleToContainerEvent, EventDataContext>(eventArgs); 

            // Coordinates of zero or below count as unknown. For example, Lon 120.5 and Lat 30.2
            // produce the parameter "120.5,30.2,-1", while Lon 0 skips centring.
            if (Model.Lon > 0 && Model.Lat > 0)
            {
                // The one-second wait runs on a background task, so the UI thread is not blocked,
                // and the centre request is published after the ShowMap request.
                Task.Factory.StartNew(new Action(() => { 
                    Thread.Sleep(1000);

                    var eventMapCenter = new EventDataContext();
                    eventMapCenter.Code = MsgType.SetMapCenter;
                    eventMapCenter.Parameter = string.Format("{0},{1},-1", Model.Lon, Model.Lat);
                    eventMapCenter.SourceModule = "MapModule";
                    Model.PublishMsg<MapEvent, EventDataContext>(eventMapCenter);
                }));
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
            // Aborted loads are ignored, and every other load error is only written to the
            // console.
            if (args.ErrorCode == CefErrorCode.Aborted)
            {
                return;
            }
            var errorHtml = "<html><body><h2>Failed to load URL " + args.FailedUrl +
                                " with error " + args.ErrorText + " (" + args.ErrorCode +
                                ").</h2></body></html>";
           
            Console.WriteLine(string.Format("FailedUrl：{0},ErrorCode：{1},ErrorMessage：{2}",
                args.FailedUrl, args.ErrorCode, args.ErrorText));
        }
    }

    /// <summary>
    /// In CefSharp, returning true from OnDragEnter cancels the drag, so nothing can be dragged
    /// into this browser.
    /// </summary>
    public class DragHandler : IDragHandler
    {
        public bool OnDragEnter(IWebBrowser browserControl, IBrowser browser, IDragData dragData, CefSharp.Enums.DragOperationsMask mask)
        {
            return true;
        }

        public void OnDraggableRegionsChanged(IWebBrowser chromiumWebBrowser, IBrowser browser, IList<DraggableRegion> regions)
        {
           
        }
    }
}
