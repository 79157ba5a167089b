/*
 * Drives an embedded web map from WPF. Button commands, Prism MapEvent messages and online-status
 * updates become JavaScript calls through one shared XYWebMapJSInvoker. Callbacks from the page
 * become Prism messages for the player, the channel tree and the linkage modules. A MapLoadSuccess
 * callback runs AfterMaploaded and then sets MapLoadEnd; any other callback is routed by its
 * MapDisplayType to a per-mode handler, where ScenesMode picks the linkage event. The constructor
 * makes three subscriptions that Dispose removes, and the saved map center round-trips through
 * GisMap.dat.
 */
using CefSharp;
using CefSharp.Wpf;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DorriRo.Control.Dialog;
using DorriRo.Core.Commands;
using DorriRo.Core.Events;
using DorriRo.Core.UtilityMethod;
using DorriRo.Core.ViewModels;
using DorriRo.DataCache;
using DorriRo.Map.Views;
using DorriRo.Model.Common;
using DorriRo.Model.Map;
using DorriRo.Model.Scenes;
using DorriRo.Model.Sys;
using DorriRo.Model.Video;

namespace DorriRo.Map.ViewModels
{
    /// <summary>
    /// Messages raised here use SourceModule "MapModule", except the map-mode changes, which use
    /// "MapModel", and the AutoLable paths, which use "AutoLable".
    /// </summary>
    public class MapContainerModel : ViewModelBase
    {
        /// <summary>
        /// Cleared after the first Normal-display load has drawn the channel layer, and nothing
        /// sets it back to true. Later MapLoadSuccess callbacks, including those after a browser
        /// reload, therefore skip bigMapDrawPoint.
        /// </summary>
        private bool ifFistLoadChannelData = true;
        /// <summary>
        /// Created once in the constructor, which subscribes to its callback event. Its DisplayType
        /// decides the branches taken in AfterMaploaded and MapEventHandler.
        /// </summary>
        private XYWebMapJSInvoker jsInvoker;
        private IWpfWebBrowser webBrowser;
        private string title;
        private string address;
        private bool mapLoadEnd;
        /// <summary>
        /// Both tool visibilities start as Visibility.Visible, which is the enum default, while the
        /// grid tool starts collapsed.
        /// </summary>
        private Visibility mapModeToolVisile;
        private Visibility mapSizeToolVisile;
        private Visibility gridToolVisile = Visibility.Collapsed;
        private double width;
        private double height;
        /// <summary>
        /// Starting rotation and tooltip for the size button; nothing in this class changes them
        /// afterwards.
        /// </summary>
        private double sizeButtonAngle = -45;
        private string sizeButtonTip = "扩大地图";
        private MapContainer container;

        /// <summary>
        /// Callbacks are subscribed only on the instance created in the constructor, so an invoker
        /// assigned here receives calls but its callbacks are not routed by this class.
        /// </summary>
        public XYWebMapJSInvoker JsInvoker
        {
            get { return jsInvoker; }
            set { jsInvoker = value; }
        }

        /// <summary>
        /// 场景模式
        /// </summary>
        public BuildingScenesMode ScenesMode { get; set; } = BuildingScenesMode.Normal;

        /// <summary>
        /// Side length of the mini view, applied by both the constructor and Minimize.
        /// </summary>
        private double miniSize = 100;//小地图默认开启的大小
        private Thickness margin;
        private Thickness _deafultThickness = new Thickness(5);
        /// <summary>
        /// Bound margin: 10 in the mini view and 0 after a successful Maximize.
        /// </summary>
        public Thickness Margin
        {
            get { return margin; }
            set { SetProperty(ref margin, value); }
        }
        /// <summary>
        /// 网格开关样式
        /// </summary>
        public Visibility GridToolVisile
        {
            get { return gridToolVisile; }
            set { SetProperty(ref gridToolVisile, value); }
        }
        public Visibility MapModeToolVisile
        {
            get { return mapModeToolVisile; }
            set { SetProperty(ref mapModeToolVisile, value); }
        }
        public Visibility MapSizeToolVisile
        {
            get { return mapSizeToolVisile; }
            set { SetProperty(ref mapSizeToolVisile, value); }
        }
        public Thickness DefaultThickness
        {
            get { return _deafultThickness; }
            set { SetProperty(ref _deafultThickness, value); }
        }
        public double Width
        {
            get { return width; }
            set { SetProperty(ref width, value); }
        }

        public double SizeButtonAngle
        {
            get { return sizeButtonAngle; }
            set { SetProperty(ref sizeButtonAngle, value); }
        }

        public string SizeButtonTip
        {
            get { return sizeButtonTip; }
            set { SetProperty(ref sizeButtonTip, value); }
        }

        public double Height
        {
            get { return height; }
            set { SetProperty(ref height, value); }
        }
        /// <summary>
        /// Set only by a Maximize call that gets two size parts and cleared by Minimize; while it
        /// is true, Maximize does nothing.
        /// </summary>
        public bool Maximized
        {
            get;
            set;
        }
        /// <summary>
        /// Must be assigned before the "reload" button or Maximize runs, because both call Reload
        /// on it.
        /// </summary>
        public IWpfWebBrowser WebBrowser
        {
            get { return webBrowser; }
            set { webBrowser = value; }
        }
        /// <summary>
        /// Becomes true only after the page reports MapLoadSuccess and AfterMaploaded has finished;
        /// nothing here sets it back to false.
        /// </summary>
        public bool MapLoadEnd
        {
            get { return mapLoadEnd; }
            set { SetProperty(ref mapLoadEnd, value); }
        }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        /// <summary>
        /// 地址
        /// </summary>
        public string Address
        {
            get { return address; }
            set { SetProperty(ref address, value); }
        }
        /// <summary>
        /// One command serves every map button; the Parameter of the CommandDataContext picks the
        /// action in ButtonClick.
        /// </summary>
        public ICommand ButtonCommand
        {
            get;
            set;
        }
        /// <summary>
        /// 是否加载楼盘数据
        /// </summary>
        public bool IsLoadBuildingLayer { get; set; }

        /// <summary>
        /// 是否加载网格数据
        /// </summary>
        public bool IsLoadGridLayer { get; set; }

        /// <summary>
        /// Starts in the mini view and wires the invoker callback and the MapCache online-status
        /// action. When an aggregator is given, it also subscribes MapEventHandler on a background
        /// thread with keepSubscriberReferenceAlive set to true, so the handler stays reachable
        /// until Dispose unsubscribes it.
        /// </summary>
        public MapContainerModel(IEventAggregator eventAggregator, MapContainer container)
        {
            Width = miniSize;
            Height = miniSize;
            Margin = new Thickness(10);
            EventAggregator = eventAggregator;
            jsInvoker = new XYWebMapJSInvoker();
            jsInvoker.WebMapJsCallBack += XYWebMapJSInvoker_WebMapJsCallBack;
            // The can-execute delegate always returns true, so this command never disables its
            // buttons.
            ButtonCommand = new DelegateCommand<object>(ButtonClick, (arg) => { return true; });
            this.container = container;
            MapCache.actionUpdateOnline += UpdateOnline;
            if (eventAggregator != null)//订阅播放器消息
            {
                eventAggregator.GetEvent<MapEvent>().Subscribe(MapEventHandler, ThreadOption.BackgroundThread, true);
            }
        }

        /// <summary>
        /// Expects a CommandDataContext whose Parameter string selects the action; an unrecognised
        /// string does nothing. Each of the three map-mode cases calls the page first and then
        /// publishes MapModelChanged with the matching MapModel value.
        /// </summary>
        private void ButtonClick(object sender)
        {
            CommandDataContext cmd = sender as CommandDataContext;
            string clickType = cmd.Parameter.ToString();
            switch (clickType)
            {
                case "load2DMap":
                    {
                        jsInvoker.CallFromCSharp("switchNormal");
                        EventDataContext eventArg = new EventDataContext();
                        eventArg.Code = MsgType.MapModelChanged;
                        eventArg.ParameterData = MapModel.Map2D;
                        eventArg.SourceModule = "MapModel";
                        PublishMsg<MapModelEvent, EventDataContext>(eventArg);
                    }
                    break;
                case "loadLDMap":
                    {
                        jsInvoker.CallFromCSharp("switchLD");
                        EventDataContext eventArg = new EventDataContext();
                        eventArg.Code = MsgType.MapModelChanged;
                        eventArg.ParameterData = MapModel.MapSatellite;
                        eventArg.SourceModule = "MapModel";
                        PublishMsg<MapModelEvent, EventDataContext>(eventArg);
                    }
                    break;
                case "load2_5Map":
                    {
                        jsInvoker.CallFromCSharp("switch3DMap");
                        EventDataContext eventArg = new EventDataContext();
                        eventArg.Code = MsgType.MapModelChanged;
                        eventArg.ParameterData = MapModel.Map3D;
                        eventArg.SourceModule = "MapModel";
                        PublishMsg<MapModelEvent, EventDataContext>(eventArg);
                    }
                    break;
                case "zoomin":
                    jsInvoker.CallFromCSharp("zoomIn");
                    break;
                case "zoomout":
                    jsInvoker.CallFromCSharp("zoomOut");
                    break;
                case "rectchoose":
                    jsInvoker.CallFromCSharp("rectangleChoose");
                    break;
                case "polygonchoose":
                    jsInvoker.CallFromCSharp("drawPolygonChoose");
                    break;
                case "saveImg":
                    SaveImage();
                    break;
                case "savelocation":
                    {
                        // This only asks the page for its center. The reply comes back as a
                        // GetMapLevelAndCenterPoint callback, and DoDefault passes it to
                        // SaveMapLocation, so the save happens only on the default display path.
                        jsInvoker.CallFromCSharp("getCenter");
                    }
                    break;
                case "backlocation":
                    {
                        // Reads the location that "savelocation" stored and recenters the map on
                        // it.
                        OnReturnLocation();
                    }
                    break;
                case "clear":
                    jsInvoker.CallFromCSharp("clearMap");
                    break;
                case "reload":
                    // Passing true reloads the page while ignoring cached content.
                    webBrowser.Reload(true);
                    break;
                case "closeWin":
                    {
                        // Closing applies only when the container has a parent. The window to
                        // close comes from the Tag of the button that raised the command, and
                        // nothing happens when that Tag is not a Window.
                        if (container.Parent != null)        //在弹出的窗体中 点击关闭
                        {
                            Button btn = cmd.SourceControl as Button;
                            if (btn != null)
                            {
                                Window win = btn.Tag as Window;
                                if (win != null)
                                {
                                    win.Close();
                                }
                            }
                        }
                    }
                    break;
                case "LinkageMapAddSize":
                    {
                        EventDataContext eventArg = new EventDataContext();
                        eventArg.Code = MsgType.MapLinkageAddSize;
                        eventArg.SourceModule = "MapModule";
                        eventArg.ParameterDataEx = ScenesMode;
                        // ScenesMode picks the target: HighBL goes to HHLinkageEvent, Building to
                        // HLLinkageEvent and LowBL to LLLinkageEvent. Any other mode, Normal
                        // included, publishes nothing.
                        if (ScenesMode == BuildingScenesMode.HighBL)
                        {
                            PublishMsg<HHLinkageEvent, EventDataContext>(eventArg);
                        }
                        else if (ScenesMode == BuildingScenesMode.Building)
                        {
                            PublishMsg<HLLinkageEvent, EventDataContext>(eventArg);
                        }
                        else if (ScenesMode == BuildingScenesMode.LowBL)
                        {
                            PublishMsg<LLLinkageEvent, EventDataContext>(eventArg);
                        }
                    }
                    break;
                case "LinkageMapReturnHome":
                    {
                        EventDataContext eventArg = new EventDataContext();
                        eventArg.Code = MsgType.MapLinkageReturnHome;
                        eventArg.SourceModule = "MapModule";
                        eventArg.ParameterDataEx = ScenesMode;
                        // Uses the same mode-to-event mapping as the size case, with
                        // MapLinkageReturnHome as the code.
                        if (ScenesMode == BuildingScenesMode.HighBL)
                        {
                            PublishMsg<HHLinkageEvent, EventDataContext>(eventArg);
                        }
                        else if (ScenesMode == BuildingScenesMode.Building)
                        {
                            PublishMsg<HLLinkageEvent, EventDataContext>(eventArg);
                        }
                        else if (ScenesMode == BuildingScenesMode.LowBL)
                        {
                            PublishMsg<LLLinkageEvent, EventDataContext>(eventArg);
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// 截取地图
        /// </summary>
        public void SaveImage()
        {
            // The capture rectangle is the browser's screen position and its actual size in whole
            // pixels.
            Window win = Window.GetWindow(container);
            // TranslatePoint gives the container's top-left corner in window coordinates, and
            // PointToScreen turns it into screen pixels. The capture therefore starts at the
            // container, while its size comes from the inner browser control.
            Point point = win.PointToScreen(container.TranslatePoint(new Point(0, 0), win));
            var rect = new System.Windows.Int32Rect((int)point.X, (int)point.Y, (int)container.browser.ActualWidth, (int)container.browser.ActualHeight);
            Directory.CreateDirectory(SysConsts.DefaultImagePath);
            // CreateDirectory does nothing when the folder already exists. Every capture is
            // written to MapCapture.jpg, replacing the previous one.
            ScreenHelper.cutScreen(rect).Save(SysConsts.DefaultImagePath + "MapCapture.jpg");
        }
        /// <summary>
        /// 普通模式下处理web地图回调
        /// </summary>
        /// <param name="e"></param>
        private void DoDefault(WebMapJSEventArgs e)
        {
            // PlayVideo Args carries a channel id. A non-numeric id shows an error dialog, an id
            // that ChannelCache cannot find is dropped silently, and a found channel opens a
            // player and then selects its node in the channel tree.
            if (e.CmdType == WebMapCallbackType.PlayVideo)
            {
                int chanId = -1;
                if (!int.TryParse(e.Args, out chanId))
                {
                    DialogHelper.ShowFullScreenDialog("镜头ID异常", DialogType.Error);
                    return;
                }
                ChannelInfo chanInfo = ChannelCache.FindChanInfoById(chanId);
                if (chanInfo == null)
                    return;
                EventDataContext eventArg = new EventDataContext();
                eventArg.Code = MsgType.OpenOnePlayer;
                eventArg.Parameter = "1";
                eventArg.ParameterData = chanInfo;
                eventArg.SourceModule = "MapModule";
                ///先打开视频播放器，所选通道数据就会被加载进去

                SysStaticCache.EventAggregator.GetEvent<ModuleToContainerEvent>().Publish(eventArg);

                // The player request goes out first through the global SysStaticCache aggregator.
                // This tree selection follows on ChanTreeEvent for the same channel.
                EventDataContext eventArchor = new EventDataContext();

                eventArchor.Code = MsgType.SelectChanNode;
                eventArchor.ParameterData = chanInfo;
                eventArchor.SourceModule = "MapModule";

                PublishMsg<ChanTreeEvent, EventDataContext>(eventArchor);
            }
            else if (e.CmdType == WebMapCallbackType.PlayVideo || e.CmdType == WebMapCallbackType.BuildingClick)
            {
                // PlayVideo is taken by the first branch, so only BuildingClick reaches this one,
                // and it starts the channel through PlayChan.
                PlayChan(e.Args);
            }
            else if (e.CmdType == WebMapCallbackType.LineChoose)
            {
            }
            else if (e.CmdType == WebMapCallbackType.PolygonChoose)
            {
                // MapCache turns the polygon text from the page into the points inside it, and
                // those points are sent back to be redrawn.
                jsInvoker.CallFromCSharp("RefreshPoint", MapCache.GetLayerForPolygon(e.Args));
            }
            else if (e.CmdType == WebMapCallbackType.RectangleChoose)
            {
                // Args is expected as "lon1,lat1|lon2,lat2"; a value with no '|' is skipped.
                string[] locArry = e.Args.Split('|');
                if (locArry.Length == 2)
                {
                    string[] loc1 = locArry[0].Split(',');
                    string[] loc2 = locArry[1].Split(',');
                    double longitude1 = double.Parse(loc1[0]);
                    double longitude2 = double.Parse(loc2[0]);
                    double latitude2 = double.Parse(loc2[1]);
                    double latitude1 = double.Parse(loc1[1]);
                    // For Args "116.3,39.9|116.5,40.1", loc1 is 116.3,39.9 and loc2 is 116.5,40.1.
                    // The call then receives 116.5, 116.3, 39.9, 40.1, which is the second
                    // longitude, the first longitude, the first latitude and the second latitude.
                    // A part that is not a number or has no comma throws.
                    jsInvoker.CallFromCSharp("RefreshPoint", MapCache.GetLayerForRectangle(longitude2, longitude1, latitude1, latitude2));
                }
            }
            else if (e.CmdType == WebMapCallbackType.GetMapLevelAndCenterPoint)
            {
                // OnReturnLocation later reads this text back and accepts it only as three
                // comma-separated positive values.
                SaveMapLocation(e.Args);
            }
        }

        private void DoSmallMap(WebMapJSEventArgs e)
        {
        }
        /// <summary>
        /// 楼盘模式下地图回调
        /// </summary>
        /// <param name="e"></param>
        private void DoScenesMap(WebMapJSEventArgs e)
        {
            // In the Scenes display, a building click goes to MainLinkageEvent. A camera click
            // goes through MapCameraClick, which always uses HHLinkageEvent.
            if (e.CmdType == WebMapCallbackType.BuildingClick)
            {
                EventDataContext eventArg = new EventDataContext();
                eventArg.Code = MsgType.MapEnterBuildingVideoModel;
                eventArg.Parameter = e.Args;
                eventArg.SourceModule = "MapModule";
                eventArg.ParameterDataEx = ScenesMode;
                PublishMsg<MainLinkageEvent, EventDataContext>(eventArg);
            }
            else if (e.CmdType == WebMapCallbackType.PlayVideo)
            {
                MapCameraClick(e.Args);
            }
        }

        /// <summary>
        /// 楼盘模式下地图回调
        /// </summary>
        /// <param name="e"></param>
        private void DoSenesHHMap(WebMapJSEventArgs e)
        {
            // A building click sends the camera-click message first and the enter-building message
            // second, both on HHLinkageEvent, so subscribers see them in that order.
            if (e.CmdType == WebMapCallbackType.BuildingClick)//双击楼盘
            {
                //通知视频播放器去播放楼盘图
                MapCameraClick(e.Args);

                //通知主窗体进入楼内
                EventDataContext eventArg = new EventDataContext();
                eventArg.Code = MsgType.MapEnterBuildingVideoModel;
                eventArg.Parameter = e.Args;
                eventArg.SourceModule = "MapModule";
                eventArg.ParameterDataEx = ScenesMode;
                PublishMsg<HHLinkageEvent, EventDataContext>(eventArg);
            }
            else if (e.CmdType == WebMapCallbackType.PlayVideo)
            {
                MapCameraClick(e.Args);
            }
            else if (e.CmdType == WebMapCallbackType.SelectedBuildingPlan)//有楼盘方案
            {
                // Forwards the building-plan text from the page unchanged in Parameter, tagged
                // with the current ScenesMode.
                EventDataContext eventArg = new EventDataContext();

                eventArg.Code = MsgType.ReceviceMapBuildingPlan;

                eventArg.Parameter = e.Args;

                eventArg.SourceModule = "MapModule";
                eventArg.ParameterDataEx = ScenesMode;

                PublishMsg<HHLinkageEvent, EventDataContext>(eventArg);
            }
        }
        /// <summary>
        /// 楼层模式下处理回调
        /// </summary>
        /// <param name="e"></param>
        private void DoSenesHLMap(WebMapJSEventArgs e)
        {
            // Unlike the HH handler, a building click here publishes enter-building first and
            // camera-click second, and both go on HLLinkageEvent.
            if (e.CmdType == WebMapCallbackType.BuildingClick)
            {
                //通知视频播放器去播放楼梯正视图
                EventDataContext eventArg = new EventDataContext();
                eventArg.Code = MsgType.MapEnterBuildingVideoModel;
                eventArg.Parameter = e.Args;
                eventArg.SourceModule = "MapModule";
                eventArg.ParameterDataEx = ScenesMode;
                PublishMsg<HLLinkageEvent, EventDataContext>(eventArg);

                //此消息不再围绕主联动播放器传递，发布到地图模式
                EventDataContext eventMap = new EventDataContext();
                eventMap.Code = MsgType.MapScenesCameraClick;
                eventMap.Parameter = e.Args;
                eventMap.SourceModule = "MapModule";
                eventMap.ParameterDataEx = ScenesMode;
                PublishMsg<HLLinkageEvent, EventDataContext>(eventMap);
            }
            else if (e.CmdType == WebMapCallbackType.PlayVideo)
            {
                //此消息不再围绕主联动播放器传递，发布到楼盘层
                EventDataContext eventMap = new EventDataContext();
                eventMap.Code = MsgType.MapScenesCameraClick;
                eventMap.Parameter = e.Args;
                eventMap.SourceModule = "MapModule";
                eventMap.ParameterDataEx = ScenesMode;
                PublishMsg<HLLinkageEvent, EventDataContext>(eventMap);
            }
            else if (e.CmdType == WebMapCallbackType.SelectedBuildingPlan)//有楼盘方案
            {
                EventDataContext eventMap = new EventDataContext();
                eventMap.Code = MsgType.ReceviceMapBuildingPlan;
                eventMap.Parameter = e.Args;
                eventMap.SourceModule = "MapModule";
                eventMap.ParameterDataEx = ScenesMode;
                PublishMsg<HLLinkageEvent, EventDataContext>(eventMap);
            }
        }
        /// <summary>
        /// 低层模式下处理回调
        /// </summary>
        /// <param name="e"></param>
        private void DoSenesLLMap(WebMapJSEventArgs e)
        {
            // The SceneLowL display reacts only to PlayVideo and ignores every other callback
            // type.
            if (e.CmdType == WebMapCallbackType.PlayVideo)
            {
                //通知视频播放器去播放楼梯正视图
                EventDataContext eventArg = new EventDataContext();
                eventArg.Code = MsgType.MapScenesCameraClick;
                eventArg.Parameter = e.Args;
                eventArg.SourceModule = "MapModule";
                eventArg.ParameterDataEx = ScenesMode;
                PublishMsg<LLLinkageEvent, EventDataContext>(eventArg);
            }
        }

        private void DoAutoLable(WebMapJSEventArgs e)
        {
            // PlayVideo starts the channel. RadarSearchPoints with non-empty Args is published
            // with both the raw text and the parsed list.
            if (e.CmdType == WebMapCallbackType.PlayVideo)
            {
                PlayChan(e.Args);
            }
            else if (e.CmdType == WebMapCallbackType.RadarSearchPoints)
            {
                if (!string.IsNullOrEmpty(e.Args))
                {
                    // Checks the invoker's own DisplayType as well as the callback's, so the
                    // result is dropped if the invoker is no longer in AutoLable.
                    if (jsInvoker.DisplayType == MapDisplayType.AutoLable)
                    {
                        // Args must be a JSON array of LayerPoint; malformed JSON makes
                        // JsonConvert throw, and nothing here catches it.
                        List<LayerPoint> listPoint = JsonConvert.DeserializeObject<List<LayerPoint>>(e.Args);

                        EventDataContext eventArg = new EventDataContext();
                        eventArg.Code = MsgType.CompleteRadarSearchChennl;
                        eventArg.Parameter = e.Args;
                        eventArg.SourceModule = "AutoLable";
                        eventArg.ParameterData = listPoint;
                        PublishMsg<AutoLableMarkerEvent, EventDataContext>(eventArg);
                    }
                }
            }
        }

        /// <summary>
        /// Load success is handled before the display-type switch, so it never reaches the per-mode
        /// handlers. Display types not listed below fall back to DoDefault.
        /// </summary>
        private void XYWebMapJSInvoker_WebMapJsCallBack(WebMapJSEventArgs e)
        {
            if (e.CmdType == WebMapCallbackType.MapLoadSuccess)
            {
                AfterMaploaded(e);

                MapLoadEnd = true;
                return;
            }
            switch (e.MapDisplayType)
            {
                case MapDisplayType.SmallMap:
                    DoSmallMap(e);
                    break;
                case MapDisplayType.Scenes:
                    DoScenesMap(e);
                    break;
                case MapDisplayType.SceneSecondLevel:
                    DoSenesHHMap(e);
                    break;
                case MapDisplayType.ScenesHL:
                    DoSenesHLMap(e);
                    break;
                case MapDisplayType.SceneLowL:
                    DoSenesLLMap(e);
                    break;
                case MapDisplayType.AutoLable:
                    DoAutoLable(e);
                    break;
                case MapDisplayType.Normal:
                default:
                    DoDefault(e);
                    break;
            }
        }
        /// <summary>
        /// 地图加载完之后第一显示
        /// </summary>
        public void AfterMaploaded(WebMapJSEventArgs e = null)
        {
            // Can be called without arguments, in which case the AutoLable success message is
            // skipped. Non-Normal displays load layers according to IsLoadBuildingLayer,
            // ScenesMode and DisplayType, while the Normal display draws the channel layer once.
            if (jsInvoker.DisplayType != MapDisplayType.Normal)
            {
                jsInvoker.openMoveCamera();
                if (IsLoadBuildingLayer)
                {
                    // The building outline layer loads in HighBL, Normal and Building modes, and
                    // LowBL gets none.
                    if (ScenesMode == BuildingScenesMode.HighBL
                        || ScenesMode == BuildingScenesMode.Normal
                        || ScenesMode == BuildingScenesMode.Building)
                    {
                        jsInvoker.CreateBuildingLayer_lineFromWeb(MapCache.GetBuildingJson()); //楼盘加载           
                    }
                    // Points without a building are added only in the Scenes and SceneLowL
                    // displays, and there only in Normal, LowBL and Building modes. For example,
                    // Scenes with HighBL gets the building layer but not these points.
                    if (jsInvoker.DisplayType == MapDisplayType.Scenes
                        || jsInvoker.DisplayType == MapDisplayType.SceneLowL)
                    {
                        if (ScenesMode == BuildingScenesMode.Normal
                           || ScenesMode == BuildingScenesMode.LowBL
                           || ScenesMode == BuildingScenesMode.Building)
                        {
                            jsInvoker.putPointInMap(MapCache.GetNobuildingJson()); // 无楼盘加载
                        }
                    }
                }
                else
                {
                    //完全不需要楼盘信息的模式

                    if (ScenesMode == BuildingScenesMode.Normal)
                    {
                        // Without the building layer, only Normal mode shows the points without a
                        // building.
                        jsInvoker.putPointInMap(MapCache.GetNobuildingJson()); // 无楼盘加载
                    }
                }

                if (IsLoadGridLayer)
                {
                    // Block id 1 is loaded here when IsLoadGridLayer is set; MapEventHandler
                    // toggles ids 2 and 3 separately.
                    jsInvoker.CreateCircleBlock(1);
                }
                if (JsInvoker.DisplayType == MapDisplayType.AutoLable)
                {
                    // e is null when this method is called directly, so the load-success message
                    // is sent only for a real page callback.
                    if (e != null)
                    {
                        EventDataContext eventMap = new EventDataContext();
                        eventMap.Code = MsgType.LoadLableMapSucess;
                        eventMap.Parameter = e.Args;
                        eventMap.SourceModule = "AutoLable";
                        eventMap.ParameterDataEx = ScenesMode;
                        PublishMsg<AutoLableEvent, EventDataContext>(eventMap);
                    }
                }
            }

            if (jsInvoker.DisplayType == MapDisplayType.Normal)
            {
                jsInvoker.openMoveCamera();
                if (ifFistLoadChannelData)
                {
                    string jsonData = MapCache.GetLayerJson();
                    // Draws the full channel layer JSON from MapCache through bigMapDrawPoint.
                    jsInvoker.CallFromCSharp("bigMapDrawPoint", jsonData);
                    ifFistLoadChannelData = false;
                }
            }
        }

        /// <summary>
        /// Checks every node on the current level first, then recurses into each node's ChildNode
        /// list in order, and returns the first match or null. For [A(id 1, child C id 3), B(id
        /// 2)], searching for 2 returns B before descending into A. ChildNode must be non-null on
        /// every node visited.
        /// </summary>
        public ChanGroupInfo FindGroupForGroupID(List<ChanGroupInfo> infoList, int layerID)
        {
            ChanGroupInfo findedInfo = null;
            if (infoList.Count > 0)
            {
                for (int i = 0; i < infoList.Count; i++)
                {
                    if (infoList[i].ID == layerID)
                    {
                        findedInfo = infoList[i];
                        break;
                    }
                }
                if (findedInfo != null)
                {
                    return findedInfo;
                }
                for (int i = 0; i < infoList.Count; i++)
                {
                    if (infoList[i].ChildNode.Count > 0)
                    {
                        findedInfo = FindGroupForGroupID(infoList[i].ChildNode, layerID);
                        if (findedInfo != null)
                        {
                            break;
                        }
                    }
                }
            }

            return findedInfo;
        }
        /// <summary>
        /// 保存jsondata到本地
        /// </summary>
        /// <param name="location"></param>
        private void SaveMapLocation(string location)
        {
            // GisMap.dat is resolved against the process's current directory, and FileMode.Create
            // replaces any earlier content. Any I/O error is swallowed, so a failed save leaves no
            // trace.
            try
            {
                using (FileStream fs = new FileStream("GisMap.dat", FileMode.Create, FileAccess.Write))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        sw.Write(location);
                    }
                }
            }
            catch (Exception)
            {

            }

        }
        public void OnReturnLocation()
        {
            if (File.Exists("GisMap.dat"))
            {
                string location = string.Empty;
                using (FileStream fs = new FileStream("GisMap.dat", FileMode.Open, FileAccess.Read))
                {
                    using (StreamReader sr = new StreamReader(fs))
                    {
                        location = sr.ReadToEnd();
                    }
                }
                if (location.Length > 0)
                {
                    string[] loc = location.Split(',');
                    double lon = 0;
                    double lat = 0;
                    int level = 0;
                    // File text "116.39,39.91,12" leads to OnSetCenterAndZoom(116.39, 39.91, 12).
                    // A part that fails to parse stays 0, and any zero or negative value skips the
                    // move, so coordinates west of or south of zero are never restored.
                    if (loc.Length == 3)
                    {
                        double.TryParse(loc[0], out lon);
                        double.TryParse(loc[1], out lat);
                        int.TryParse(loc[2], out level);
                        if (lon > 0 && lat > 0 && level > 0)
                        {
                            OnSetCenterAndZoom(lon, lat, level);
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Passes longitude, latitude and zoom level to the page's setCenterAndZoom function.
        /// </summary>
        public void OnSetCenterAndZoom(double lon, double lat, int level)
        {
            //居中和设置地图显示级别
            jsInvoker.CallFromCSharp("setCenterAndZoom", lon, lat, level);
        }

        #region 消息处理
        /// <summary>
        /// 播放器消息处理
        /// </summary>
        /// <param name="arg"></param>
        private void MapEventHandler(EventDataContext arg)
        {
            // Runs on a Prism background thread, not the UI thread. The NSPoly pair is an if
            // separate from the chain below, so its codes are also tested against that chain;
            // every other code matches at most one branch.
            if (arg.Code == MsgType.MapShowNSPoly)
            {
                jsInvoker.CreateCircleBlock(2);
                // After block 2 is drawn, the page is also asked for its center.
                jsInvoker.GetCenter();
            }
            else if (arg.Code == MsgType.MapHiddenNSPoly)
            {
                jsInvoker.RemoveCircleBlock(2);
            }
            if (arg.Code == MsgType.MapShowNSBlock)
            {
                jsInvoker.CreateCircleBlock(3);
            }
            else if (arg.Code == MsgType.MapHiddenNSBlock)
            {
                jsInvoker.RemoveCircleBlock(3);
            }
            else if (arg.Code == MsgType.MapShowNSGrid)
            {
                jsInvoker.CreateAreaGrid();

            }
            else if (arg.Code == MsgType.MapHiddenNSGrid)
            {
                jsInvoker.RemoveAreaGrid();
            }
            else if (arg.Code == MsgType.MapShowHighBuilding)
            {
                jsInvoker.CreateBuildingPoint(MapCache.GetBuildingJson(), 2);
            }
            else if (arg.Code == MsgType.MapHiddenHighBuilding)
            {
                jsInvoker.RemoveBuildingPoint(2);
            }
            else if (arg.Code == MsgType.MapShowLowBuilding)
            {
                jsInvoker.CreateBuildingPoint(MapCache.GetBuildingJson(), 3);
            }
            else if (arg.Code == MsgType.MapHiddenLowBuilding)
            {
                jsInvoker.RemoveBuildingPoint(3);
            }
            else if (arg.Code == MsgType.MapScenesHLshowRadar)
            {
                // Only the ScenesHL display reacts. ParameterData is the clicked LayerPoint and
                // ParameterDataEx the surrounding points, and both are sent to the page as JSON.
                if (jsInvoker.DisplayType == MapDisplayType.ScenesHL)
                {
                    if (arg.ParameterData != null && arg.ParameterDataEx != null)//点击了通道点查询周边
                    {
                        LayerPoint centerPoint = arg.ParameterData as LayerPoint;
                        ObservableCollection<LayerPoint> aroundPoints = arg.ParameterDataEx as ObservableCollection<LayerPoint>;
                        string center = UtilJson.ConvertToJson(centerPoint);
                        string radious = UtilJson.ConvertToJson(aroundPoints);
                        jsInvoker.CallFromCSharp("showRadar", center, radious);
                    }
                }
            }
            else if (arg.Code == MsgType.SetRadarSearchRaduisAndCenter)
            {
                if (jsInvoker.DisplayType == MapDisplayType.AutoLable)
                {
                    // The text of ParameterData is wrapped in brackets to form a JSON array, so a
                    // null value becomes []. The points without a building and ParameterDataEx are
                    // sent with it.
                    JsInvoker.CallFromCSharp("showRadarByClickPoint"
                        , "[" + arg.ParameterData?.ToString() + "]"
                        , MapCache.GetNobuildingJson()
                        , arg.ParameterDataEx);
                }
            }
            else if (arg.Code == MsgType.SetMapCenterGroup)
            {
                if (arg.ParameterData != null)
                {
                    List<ChannelInfo> vlist = arg.ParameterData as List<ChannelInfo>;
                    // Channels without a positive PX and PY are left out. For (116,40), (118,42)
                    // and (0,0), the map centers on (117,41) with id "-1", and an empty result
                    // moves nothing.
                    var locatedList = vlist.Where(o => {
                        if (o.PX > 0 && o.PY > 0)
                            return true;
                        return false;
                    }).ToList();
                    if (locatedList != null && locatedList.Count > 0)
                    {
                        double lng = locatedList.Average(o => o.PX);
                        double lat = locatedList.Average(o => o.PY);

                        jsInvoker.setPointCenter(lng, lat, "-1");
                    }
                }
            }
            else if (arg.Code == MsgType.ChanNodeDoubleClick || arg.Code == MsgType.MapCameraCenter)
                // 镜头摄像头地图定位点击
            {
                // Centers on a channel only in the Normal display and only when its coordinates
                // are positive, using its ChanID as the point id.
                if (jsInvoker.DisplayType == MapDisplayType.Normal)
                {
                    ChannelInfo chan = arg.ParameterData as ChannelInfo;
                    if (chan != null && chan.PX > 0 && chan.PY > 0)
                    {
                        jsInvoker.setPointCenter(chan.PX, chan.PY, chan.ChanID.ToString());
                    }
                }
            }
            else if (arg.Code == MsgType.SetMapCenter)
            {
                if (jsInvoker.DisplayType == MapDisplayType.Normal)
                {
                    if (!string.IsNullOrEmpty(arg.Parameter))
                    {
                        // Parameter must have exactly three parts, lon,lat,id. The third part is
                        // passed through unparsed, and no sign check is made on the coordinates.
                        string[] loc = arg.Parameter.Split(',');
                        double lon = 0;
                        double lat = 0;
                        if (loc.Length == 3)
                        {
                            if (double.TryParse(loc[0], out lon) && double.TryParse(loc[1], out lat))
                            {
                                jsInvoker.setPointCenter(lon, lat, loc[2]);
                            }
                        }
                    }
                }
            }
            else if (arg.Code == MsgType.GetMapCenter)
            {
                if (jsInvoker.DisplayType == MapDisplayType.Normal)
                {
                    if (!string.IsNullOrEmpty(arg.Parameter))
                    {
                        string[] loc = arg.Parameter.Split(',');
                        double lon = 0;
                        double lat = 0;
                        int level = 0;
                        // Here the third part is a zoom level, parts beyond the third are ignored,
                        // and the center must be positive. For example, "116.4,39.9,15,x" centers
                        // at 116.4,39.9 with level 15.
                        if (loc.Length >= 3 && double.TryParse(loc[0], out lon) && double.TryParse(loc[1], out lat) && int.TryParse(loc[2], out level))
                        {
                            if (lon > 0 && lat > 0)
                            {
                                jsInvoker.setCenterAndZoom(lon, lat, level);
                            }
                        }
                    }
                }
            }
        }
        #endregion
        #region 通道在线状态更新
        /// <summary>
        /// 通道在线状态更新
        /// </summary>
        /// <param name="jsonObj"></param>
        public void UpdateOnline(string jsonObj)
        {
            // Called through MapCache.actionUpdateOnline with a JSON status payload, which is
            // forwarded unchanged to the page.
            jsInvoker.CallFromCSharp("updateChannelOnline", jsonObj);
        }
        #endregion

        /// <summary>
        /// 最大化地图，参数格式为 宽,高
        /// </summary>
        /// <param name="paramters"></param>

        public void Maximize(string paramters)
        {
            // "1920,1080" sets Width to 1920, Height to 1080 and Margin to 0, and marks the map
            // maximized. With other than two parts, the size stays and Maximized stays false, but
            // the browser still reloads. A part that fails to parse becomes 0.
            if (!Maximized)
            {
                string[] wh = paramters.Split(',');

                if (wh.Length == 2)
                {
                    double w = 0;
                    double h = 0;

                    double.TryParse(wh[0], out w);
                    double.TryParse(wh[1], out h);

                    Width = w;
                    Height = h;
                    Margin = new Thickness(0);
                    Maximized = true;
                }
                WebBrowser.Reload();
            }
        }
        /// <summary>
        /// Restores the mini size and the 10-unit margin without reloading the browser.
        /// </summary>
        public void Minimize()
        {
            Width = miniSize;
            Height = miniSize;
            Margin = new Thickness(10);
            Maximized = false;
        }

        /// <summary>
        /// Undoes the three hookups made in the constructor. Without this, the invoker callback,
        /// the online-status action and the strongly held MapEvent subscription keep calling into
        /// this instance.
        /// </summary>
        public void Dispose()
        {
            EventAggregator.GetEvent<MapEvent>().Unsubscribe(MapEventHandler);
            jsInvoker.WebMapJsCallBack -= XYWebMapJSInvoker_WebMapJsCallBack;
            MapCache.actionUpdateOnline -= UpdateOnline;
        }

        /// <summary>
        /// A missing, non-numeric or non-positive id is ignored. For a positive id, whatever
        /// ChannelCache returns is published as ParameterData.
        /// </summary>
        private void PlayChan(string chanId)//弹出闪烁视频
        {
            int id = 0;
            int.TryParse(chanId, out id);
            if (id > 0)
            {
                ChannelInfo chanInfo = ChannelCache.FindChanInfoById(id);
                EventDataContext eventArg = new EventDataContext();
                eventArg.Code = MsgType.StartPlayChan;
                eventArg.ParameterData = chanInfo;
                eventArg.SourceModule = "MapModule";
                PublishMsg<VideoModuleEvent, EventDataContext>(eventArg);
            }
        }
        /// <summary>
        /// 双击通知主窗体进入楼内
        /// </summary>
        /// <param name="chanId"></param>
        private void EntentBuildingVideo(string chanId)
        {
            // Sends the same message as the HH building-click branch, published on HHLinkageEvent
            // whatever ScenesMode is.
            EventDataContext eventArg = new EventDataContext();
            eventArg.Code = MsgType.MapEnterBuildingVideoModel;
            eventArg.Parameter = chanId;
            eventArg.SourceModule = "MapModule";
            eventArg.ParameterDataEx = ScenesMode;

            PublishMsg<HHLinkageEvent, EventDataContext>(eventArg);
        }

        public void SetPointCenter(LayerPoint pt)
        {
            // Centering needs both coordinates to be positive; the point's uuid identifies it to
            // the page.
            if (pt.PX > 0 && pt.PY > 0)
            {
                jsInvoker.setPointCenter(pt.PX, pt.PY, pt.uuid);
            }
        }
        /// <summary>
        /// 地图镜头定位到楼盘
        /// </summary>
        /// <param name="pt"></param>
        public void SetBuildingCenter(LayerPoint pt)
        {
            // A null point, or one whose coordinates are not both positive, is ignored.
            if (pt != null)
            {
                if (pt.PX > 0 && pt.PY > 0)
                {
                    jsInvoker.setBuildingCenter(pt.PX, pt.PY, pt.uuid);
                }
            }
        }

        /// <summary>
        /// Passes the layer id and the visibility flag straight to the invoker.
        /// </summary>
        public void SetLayerVisable(int id, bool visable)
        {
            jsInvoker.SetLayerVisable(id, visable);
        }
        /// <summary>
        /// Always publishes on HHLinkageEvent, whatever ScenesMode is, although the mode travels in
        /// ParameterDataEx.
        /// </summary>
        private void MapCameraClick(string chanId)
        {
            EventDataContext eventArg = new EventDataContext();
            eventArg.Code = MsgType.MapScenesCameraClick;
            eventArg.Parameter = chanId;
            eventArg.SourceModule = "MapModule";
            eventArg.ParameterDataEx = ScenesMode;
            PublishMsg<HHLinkageEvent, EventDataContext>(eventArg);
        }
    }
}
