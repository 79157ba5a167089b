/*
 * Drives a small embedded web map: commands go to the page through an XYWebMapJSInvoker, and the
 * page's callbacks and event-aggregator messages become map actions. Page callbacks are handled
 * only for the Mini display type. A load-success callback draws the cached layer points, and a
 * center-point callback is republished as a MapEvent. Init must be called before any aggregator
 * traffic can reach this class, since it stores the aggregator and subscribes both handlers. The
 * three toolbar buttons hide or show one point type on the map and notify the video module through
 * a VideoModuleEvent.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Prism.Commands;
using Prism.Events;
using CefSharp.Wpf;
using DorriRo.Core.Commands;
using DorriRo.Core.Events;
using DorriRo.Core.ViewModels;
using DorriRo.DataCache;
using DorriRo.Model.Map;
using DorriRo.Model.Sys;
using DorriRo.Model.Video;
using Prism.Mvvm;

namespace DorriRo.Map.ViewModels
{
    public class EllipseMapViewModel : ViewModelBase
    {
        /// <summary>
        /// Bound by the view and wired in the constructor to ButtonClick, which can always execute.
        /// </summary>
        public ICommand ButtonClickCommand { get; set; }

        private ChannelInfo centerChannel;

        /// <summary>
        /// A plain property with no change notification, unlike Address and the tooltip properties,
        /// which go through SetProperty.
        /// </summary>
        public ChannelInfo CenterChannel
        {
            get { return centerChannel; }
            set { centerChannel = value; }
        }

        private XYWebMapJSInvoker jsInvoker;

        /// <summary>
        /// Assigning a different invoker here does not attach the callback handler to it; only the
        /// instance created in the constructor is wired.
        /// </summary>
        public XYWebMapJSInvoker JsInvoker
        {
            get { return jsInvoker; }
            set { jsInvoker = value; }
        }

        private IWpfWebBrowser webBrowser;

        public IWpfWebBrowser WebBrowser
        {
            get { return webBrowser; }
            set { webBrowser = value; }
        }

        private string address;

        public string Address
        {
            get { return address; }
            set { SetProperty(ref address, value); }
        }

        private bool mapLoadEnd;

        /// <summary>
        /// 地图是否加载完成
        /// </summary>
        public bool MapLoadEnd
        {
            get { return mapLoadEnd; }
            set { SetProperty(ref mapLoadEnd, value); }
        }
        /// <summary>
        /// The tooltip names the action the next click will take. It starts as the hide text while
        /// the points are shown, and ButtonClick flips it on every click.
        /// </summary>
        private string btnGunToolTip = "隐藏枪机";

        public string BtnGunToolTip
        {
            get { return btnGunToolTip; }
            set { SetProperty(ref btnGunToolTip, value); }
        }

        private string btnBallToolTip = "隐藏球机";

        public string BtnBallToolTip
        {
            get { return btnBallToolTip; }
            set { SetProperty(ref btnBallToolTip, value); }
        }
        private string btnCarToolTip = "隐藏车辆";

        public string BtnCarToolTip
        {
            get { return btnCarToolTip; }
            set { SetProperty(ref btnCarToolTip, value); }
        }

        /// <summary>
        /// Holds the last center set by MapEventHandler, or 0,0 after a channel without a usable
        /// position. No change notification is raised.
        /// </summary>
        public double Lon { get; private set; }
        public double Lat { get; private set; }

        public EllipseMapViewModel()
        {
            ButtonClickCommand = new DelegateCommand<object>(ButtonClick, arg => true);
            jsInvoker = new XYWebMapJSInvoker();
            // Subscribing in the constructor means callbacks raised as soon as the page loads are
            // already handled.
            jsInvoker.WebMapJsCallBack += XYWebMapJSInvoker_WebMapJsCallBack;
        }

        public void Init(IEventAggregator eventAggregator)
        {
            this.EventAggregator = eventAggregator;

            // Both subscriptions deliver on the UI thread and keep a strong reference to the
            // handlers, so the aggregator keeps this view model reachable while it is subscribed.
            EventAggregator.GetEvent<MapEvent>().Subscribe(MapEventHandler, ThreadOption.UIThread, true);
            EventAggregator.GetEvent<EllipseMapEvent>().Subscribe(EllipseMapEventHandler, ThreadOption.UIThread, true);
        }

        private void XYWebMapJSInvoker_WebMapJsCallBack(WebMapJSEventArgs e)
        {
            // Callbacks for any other display type are ignored.
            if (e.MapDisplayType == Model.Map.MapDisplayType.Mini)
            {
                if (e.CmdType == WebMapCallbackType.MapLoadSuccess)
                {
                    // MapLoadEnd is raised before the points are drawn.
                    MapLoadEnd = true;
                    AfterMaploaded();
                }
                else if (e.CmdType == WebMapCallbackType.GetMapLevelAndCenterPoint)
                {
                    // The page's raw arguments are passed on unchanged as Parameter, for whoever
                    // asked for the center through EllipseMapEvent.
                    var eventArg = new EventDataContext();
                    eventArg.Code = MsgType.GetMapCenter;
                    eventArg.Parameter = e.Args;
                    eventArg.SourceModule = "MapModule";
                    PublishMsg<MapEvent, EventDataContext>(eventArg);
                }
            }

        }
        public void AfterMaploaded()
        {
            var json = MapCache.GetLayerJson();

            // The mini module is set first, and then the cached layer JSON from MapCache is handed
            // to the point-drawing function in one call.
            jsInvoker.CallFromCSharp("setMapMinModule");
            jsInvoker.CallFromCSharp("smallMapDrawPoint", json);
        }

        #region CommandHandler

        /// <summary>
        /// Toggles one point type according to the button clicked and its TextBlock content. A
        /// visible TextBlock means the points are showing, so they get hidden, and the reverse.
        /// Point types are 1 for btnBall, 2 for btnGun and 3 for btnCar. Both branches send the
        /// same message code for a given button, so the new state travels only in the script call's
        /// boolean and in the original command passed as ParameterData.
        /// </summary>
        private void ButtonClick(object sender)
        {
            var cmd = sender as CommandDataContext;
            if (cmd.SourceControl is Button btn)
            {
                EventDataContext args = new EventDataContext();
                args.ParameterData = sender;
                args.SourceModule = "MapModule";

                int pointType = 1;
                // If the content is not a TextBlock, no script call is made, but the message is
                // still published below.
                var tb = btn.Content as TextBlock;
                if (tb != null)
                {
                    if (tb.Visibility == Visibility.Visible)
                    {

                        if (btn.Name == "btnGun")
                        {
                            args.Code = Model.Sys.MsgType.MapShowGunCamera;
                            pointType = 2;
                            BtnGunToolTip = "显示枪机";
                        }
                        else if (btn.Name == "btnBall")
                        {
                            args.Code = Model.Sys.MsgType.MapShowBallCamera;
                            pointType = 1;
                            BtnBallToolTip = "显示球机";
                        }
                        else if (btn.Name == "btnCar")
                        {
                            args.Code = Model.Sys.MsgType.MapShowCar;
                            pointType = 3;
                            BtnCarToolTip = "显示车辆";
                        }
                        // The TextBlock's visibility is the only record of the current state, so
                        // it must be flipped together with the script call.
                        tb.Visibility = Visibility.Hidden;
                        jsInvoker.CallFromCSharp("showPointByPontType", pointType, false);
                    }
                    else
                    {

                        if (btn.Name == "btnGun")
                        {
                            args.Code = Model.Sys.MsgType.MapShowGunCamera;
                            pointType = 2;
                            BtnGunToolTip = "隐藏枪机";
                        }
                        else if (btn.Name == "btnBall")
                        {
                            args.Code = Model.Sys.MsgType.MapShowBallCamera;
                            pointType = 1;
                            BtnBallToolTip = "隐藏球机";
                        }
                        else if (btn.Name == "btnCar")
                        {
                            args.Code = Model.Sys.MsgType.MapShowCar;
                            pointType = 3;
                            BtnCarToolTip = "隐藏车辆";
                        }
                        tb.Visibility = Visibility.Visible;
                        jsInvoker.CallFromCSharp("showPointByPontType", pointType, true);
                    }
                }
                // Published on every click of a Button source, whichever branch ran.
                PublishMsg<VideoModuleEvent, EventDataContext>(args);
            }
        }

        #endregion

        #region InterCommunicationHandler

        void MapEventHandler(EventDataContext arg)
        {
            // A channel with positive PX and PY becomes the center, and those values are recorded
            // as Lon/Lat. Any other channel, or a parameter that is not a ChannelInfo, resets the
            // center to 0,0 with id "0". A zero or negative coordinate counts as unplaced.
            if (arg.Code == MsgType.ChanNodeDoubleClick)
            {
                var chan = arg.ParameterData as ChannelInfo;
                if (chan != null && chan.PX > 0 && chan.PY > 0)
                {
                    jsInvoker.setPointCenter(chan.PX, chan.PY, chan.ChanID.ToString());
                    Lon = chan.PX;
                    Lat = chan.PY;
                }
                else
                {
                    Lon = 0;
                    Lat = 0;
                    jsInvoker.setPointCenter(0, 0, "0");
                }
            }
            else if (arg.Code == MsgType.SetMapCenter)
            {
                // Parameter must be "lon,lat,id"; for example, "120.15,30.28,1024" centers on
                // 120.15, 30.28 with id "1024". Any other part count, or a failed parse, leaves
                // the map and Lon/Lat untouched. Parsing follows the current culture.
                if (!string.IsNullOrEmpty(arg.Parameter))
                {
                    var data = arg.Parameter.Split(',');
                    double lon = 0;
                    double lat = 0;
                    if (data.Length == 3)
                    {
                        if (double.TryParse(data[0], out lon) && double.TryParse(data[1], out lat))
                        {
                            jsInvoker.setPointCenter(lon, lat, data[2]);
                            Lon = lon;
                            Lat = lat;
                        }
                    }
                }
            }

        }

        #endregion

        private void EllipseMapEventHandler(EventDataContext arg)
        {
            // This only sends the request to the page. A reply that arrives as a
            // GetMapLevelAndCenterPoint callback is republished on MapEvent by the callback
            // handler.
            if (arg.Code == MsgType.GetMapCenter)
            {
                jsInvoker.GetCenter();
            }
        }

    }
}
