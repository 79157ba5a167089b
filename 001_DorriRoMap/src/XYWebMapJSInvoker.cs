/*
 * Bridges C# and the map page in both directions. Page script calls mapAction on this registered
 * object, and that raises WebMapJsCallBack with arguments tagged by display type. C# callers use
 * the wrapper methods, which go through CallFromCSharp to ExecuteScriptAsync. That method queues
 * the script call on the application dispatcher and drops it if InitWebBrower has not supplied a
 * browser or the browser is not yet initialised. Every call is fire-and-forget, and no script
 * result comes back through these methods.
 */
using CefSharp;
using CefSharp.Wpf;
using DorriRo.Control;
using DorriRo.Model.Map;
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Threading;
using DorriRo.DataCache;

namespace DorriRo.Map
{
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    [ComVisible(true)]
    public class XYWebMapJSInvoker
    {
        public delegate void WebMapJSCallBackDelegate(WebMapJSEventArgs e);
        /// <summary>
        /// mapAction invokes this event directly, so a handler must be attached before the page
        /// calls back.
        /// </summary>
        public event WebMapJSCallBackDelegate WebMapJsCallBack;

        private IWpfWebBrowser _webBrowser;
        internal bool bMapIsLoading = true;
        /// <summary>
        /// 当前地图显示风格
        /// </summary>
        public MapDisplayType DisplayType { get; set; } = MapDisplayType.None;
        public void InitWebBrower(IWpfWebBrowser webBrowser)
        {
            _webBrowser = webBrowser;          
        }

        /// <summary>
        /// actionType is cast without range checks, so any integer the page sends becomes a
        /// WebMapCallbackType, and the callback is tagged with this invoker's DisplayType.
        /// </summary>
        public void mapAction(int actionType, string ptID)
        {
            WebMapJSEventArgs args = new WebMapJSEventArgs(ptID, (WebMapCallbackType)actionType, DisplayType);
            args.bPointAction = true;
            if (args != null)
                WebMapJsCallBack(args);
        }

        /// <summary>
        /// One callback is raised per entry in MapTypes, and a null or empty array raises none. An
        /// entry equal to None falls back to DisplayType. For example, [Mini, None] with
        /// DisplayType Normal raises two callbacks, tagged Mini and Normal.
        /// </summary>
        public void mapAction(int actionType, string ptID, int[] MapTypes)
        {
            if (MapTypes != null && MapTypes.Length > 0)
            {
                foreach (var mapType in MapTypes)
                {
                    var dis = (MapDisplayType)mapType;
                    WebMapJSEventArgs args = new WebMapJSEventArgs(ptID, (WebMapCallbackType)actionType, dis == MapDisplayType.None ? DisplayType : dis);
                    args.bPointAction = true;
                    if (args != null)
                        WebMapJsCallBack(args);
                }
            }
        }


        /// <summary>
        /// This always returns an empty string, because the script runs asynchronously and its
        /// result is not awaited.
        /// </summary>
        public string CallFromCSharp(string jsFunction, string param)
        {
            ExecuteScriptAsync(jsFunction, new object[] { param });
            return string.Empty;
        }

        /// <summary>
        /// 当在客户端中需要传多个参数时用到
        /// </summary>
        public string CallFromCSharp(string jsFunction, params object[] param)
        {
            // Wrappers that pass an object[] bind it as the params array itself, so its elements
            // become separate script arguments.
            ExecuteScriptAsync(jsFunction, param);
            return string.Empty;
        }

        /// <summary>
        /// 调用无参数客户端方法
        /// </summary>
        public void CallFromCSharp(string jsFunction)
        {
            ExecuteScriptAsync(jsFunction, new object[]{});
        }

        #region 调用客户端(JS)方法

        private void ExecuteScriptAsync(string methodName, params object[] args)
        {
            // Queuing on the dispatcher lets any thread call in, and the browser checks happen
            // only when the queued work runs. Calls made too early are lost, not retried.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (_webBrowser == null) 
                    return;
                if (!_webBrowser.IsBrowserInitialized)
                {
                    return;
                }
                // CefSharp formats a call to the named function with each argument encoded as a
                // JavaScript value.
                _webBrowser.ExecuteScriptAsync(methodName,args);
            }));
        }

        public void GetCenter()
        {
            CallFromCSharp("getCenter");
        }

        /// <summary>
        /// areaType is passed to the page as a number.
        /// </summary>
        public void CreateCircleBlock(int areaType)
        {
            CallFromCSharp("createCircleBlock", new object[] { areaType });
        }
        public void RemoveCircleBlock(int areaType)
        {
            CallFromCSharp("removeCircleBlock", new object[] { areaType });
        }
        public void CreateAreaGrid()
        {
            CallFromCSharp("createAreaGrid");
        }
        public void RemoveAreaGrid()
        {
            CallFromCSharp("removeAreaGrid");
        }
        /// <summary>
        /// The building JSON string and the type are passed as two separate script arguments.
        /// </summary>
        public void CreateBuildingPoint(string buildingjson,int buildingType)
        {
            CallFromCSharp("drawBuildingOnMap", new object[] { buildingjson, buildingType} );
        }
        public void RemoveBuildingPoint(int buildingType)
        {
            CallFromCSharp("removeBuildingLayer", new object[] { buildingType } );
        }
        public void CreateBuildingLayer(string buildingjson, string buildingLineJson)
        {
            CallFromCSharp("createBuildingLayer", new object[] { buildingjson,buildingLineJson });
        }
        public void CreateBuildingLayer_lineFromWeb(string buildingjson)
        {
            CallFromCSharp("createBuildingLayer_lineFromWeb", new object[] { buildingjson });
        }

        public void openMoveCamera()
        {
            CallFromCSharp("openMoveCamera");
        }
        public void closeMoveCamera()
        {
            CallFromCSharp("closeMoveCamera");
        }

        public void putPointInMap(string json)
        {
            CallFromCSharp("drawPointOnMap", new object[] { json });
        }

        public void DrawLayerPointInMap(string layerName, string json)
        {
        }

        public void setCenterAndZoom(double x, double y, int level)
        {
            CallFromCSharp("setCenterAndZoom", new object[] { x, y, level });
        }

        public void setPointCenter(double dx, double dy, string uuid)
        {
            CallFromCSharp("setPointCenter", new object[] { dx, dy, uuid });
        }

        public void setBuildingCenter(double dx, double dy, string uuid)
        {
            CallFromCSharp("setBuildingCenter", new object[] { dx, dy, uuid });
        }

        public void drawCircleArea(double dx, double dy, double radius)
        {
            // The centre goes as one "dx,dy" string with '.' decimals, whatever the culture.
            CallFromCSharp("drawCircleArea", new object[] {string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1}",dx,dy), radius});
        }


        /// <summary>
        /// The layer index and the visibility flag reach the page as a number and a boolean.
        /// </summary>
        public void SetLayerVisable(int layerIndex, bool visable)
        {
            CallFromCSharp("setLayerVisable", new object[] {layerIndex, visable});
        }

        public void LoadLayer(int index, string json)
        {
            CallFromCSharp("loadCustomLayer", new object[] { index, json });
        }

        /// <summary>
        /// This maps toolbar commands to page functions. For example, Up calls zoomIn and Down
        /// calls zoomOut, and any command not listed does nothing.
        /// </summary>
        public void MapToolsMode(Control.MapTools.MapToolsCommand command)
        {
            switch (command)
            {
                case Control.MapTools.MapToolsCommand.Up:
                    CallFromCSharp("zoomIn");
                    break;
                case Control.MapTools.MapToolsCommand.Down:
                    CallFromCSharp("zoomOut");
                    break;
                case Control.MapTools.MapToolsCommand.Line:
                    CallFromCSharp("startDrawLine");
                    break;
                case Control.MapTools.MapToolsCommand.Region:
                    CallFromCSharp("drawPolygonChoose");
                    break;
                case Control.MapTools.MapToolsCommand.Rect:
                    CallFromCSharp("rectangleChoose");
                    break;
                case Control.MapTools.MapToolsCommand.Ellipse:
                    CallFromCSharp("drawCircleChoose");
                    break;
                default:
                    break;
            }
        }
        #endregion

    }
}
