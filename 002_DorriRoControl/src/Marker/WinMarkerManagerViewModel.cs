/*
 * View model for the marker manager window, which works in two modes: tag management when OptMode
 * is 1, and channel handling for any other value. Commands from the view arrive as
 * CommandDataContext or ChannelMarker objects. The handlers check rights through MarkertUtil and
 * ask for confirmation through DialogHelper. They then publish EventDataContext messages on
 * MarkerEvent, VideoModuleEvent or ContainerToModuleEvent for other modules to act on. Search
 * results come from ChannelCache and refill MarkerLst and ListMaskedChan, the collections the view
 * binds to.
 */
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DorriRo.Control.Dialog;
using DorriRo.Core.Commands;
using DorriRo.Core.Events;
using DorriRo.Core.ViewModels;
using DorriRo.DataCache;
using DorriRo.Log;
using DorriRo.Model.Common;
using DorriRo.Model.Marker;
using DorriRo.Model.Sys;
using DorriRo.Model.Video;

namespace DorriRo.Control.Marker
{
    public class WinMarkerManagerViewModel : ViewModelBase
    {
        /// <summary>
        /// Starts at 1, but the initializer bypasses the setter, so IsShowHiddenButton keeps its
        /// default false until OptMode is assigned.
        /// </summary>
        private int optMode = 1;

        /// <summary>
        /// 操作模式：1:标签管理，2:通道管理
        /// </summary>
        public int OptMode
        {
            get { return optMode; }
            set
            {
                SetProperty(ref optMode , value , nameof(OptMode));

                // The derived fields are set on every assignment, even when the value is
                // unchanged. Any value other than 1 hides the button and selects the channel mode
                // text.
                if (value == 1)
                {
                    IsShowHiddenButton = true;
                    OptTipName = "删除标签";
                }
                else
                {
                    IsShowHiddenButton = false;
                    OptTipName = "镜头标注";
                }
            }
        }

        /// <summary>
        /// Running row counter used while numbering search results; after numbering n markers it
        /// holds n + 1.
        /// </summary>
        public int Index = 1;

        private bool isShowSearchPanel;

        /// <summary>
        /// 是否显示查询面板
        /// </summary>
        public bool IsShowSearchPanel
        {
            get { return isShowSearchPanel; }
            set
            {
                SetProperty(ref isShowSearchPanel , value , nameof(IsShowSearchPanel));
            }
        }

        /// <summary>
        /// 查询标注的关键词
        /// </summary>
        private string searchText;

        /// <summary>
        /// 查询标注的关键词
        /// </summary>
        public string SearchText
        {
            get { return searchText; }
            set
            {
                SetProperty(ref searchText , value , nameof(SearchText));
            }
        }

        /// <summary>
        /// 查询通道的关键词
        /// </summary>
        private string searchChanText;

        /// <summary>
        /// 查询通道的关键词
        /// </summary>
        public string SearchChanText
        {
            get { return searchChanText; }
            set
            {
                SetProperty(ref searchChanText , value , nameof(SearchChanText));
            }
        }

        private bool isShowHiddenButton;

        /// <summary>
        /// 是否显示隐藏按钮
        /// </summary>
        public bool IsShowHiddenButton
        {
            get { return isShowHiddenButton; }
            set
            {
                SetProperty(ref isShowHiddenButton , value , nameof(IsShowHiddenButton));
            }
        }

        public ICommand ButtonCommand { get; }

        public ICommand DataGridCommand { get; }

        public ICommand HiddenCommand { get; }

        /// <summary>
        /// 右键菜单操作的命令
        /// </summary>
        public ICommand MenuItemCommand { get; }

        private string optTipName = "删除标签";

        public string OptTipName
        {
            get { return optTipName; }
            set
            {
                SetProperty(ref optTipName , value , nameof(OptTipName));
            }
        }

        /// <summary>
        /// Rows shown in the marker grid. The commands clear and refill this same instance rather
        /// than replacing it, and ListMaskedChan is handled the same way.
        /// </summary>
        private ObservableCollection<ChannelMarker> markerLst = new ObservableCollection<ChannelMarker>();

        public ObservableCollection<ChannelMarker> MarkerLst
        {
            get { return markerLst; }
            set
            {
                SetProperty(ref markerLst , value , nameof(MarkerLst));
            }
        }

        private ObservableCollection<ChannelInfo> lstMaskedChan = new ObservableCollection<ChannelInfo>();

        public ObservableCollection<ChannelInfo> ListMaskedChan
        {
            get { return lstMaskedChan; }
            set
            {
                SetProperty(ref lstMaskedChan , value , nameof(ListMaskedChan));
            }
        }

        /// <summary>
        /// Channel filter passed to the marker search; it stays -1 unless a caller sets it.
        /// </summary>
        public int BelongChanId { get; set; } = -1;

        public WinMarkerManagerViewModel()
        {
            // All four commands take an object and can always execute; what they do depends on the
            // argument's runtime type.
            ButtonCommand = new DelegateCommand<object>(ButtonExecute , (arg) => { return true; });
            DataGridCommand = new DelegateCommand<object>(DataGridHandler , (arg) => { return true; });
            HiddenCommand = new DelegateCommand<object>(HiddenHandler , (arg) => { return true; });
            MenuItemCommand = new DelegateCommand<object>(MenuItemExecute , (arg) => { return true; });
            // Goes through the setter, so the search panel is shown from the start.
            IsShowSearchPanel = true;
        }

        private void ButtonExecute(object target)
        {
            // Only CommandDataContext input is handled; any other argument is ignored.
            var targetResult = target as CommandDataContext;
            if (targetResult != null)
            {
                // Parameter must be non-null here, because ToString is called on it directly.
                var cmdParameter = targetResult.Parameter.ToString();
                var sourctControl = targetResult.SourceControl as FrameworkElement;

                // Every branch, including both searches, requires the source control to be a
                // FrameworkElement; otherwise the command does nothing.
                if (sourctControl != null)
                {
                    if (cmdParameter == "Point")
                    {
                        //检查添加标注的权限
                        if (!MarkertUtil.CheckMarkerAddRight())
                        {
                            return;
                        }
                        // Reached only after the add-right check passes, so a denied user triggers
                        // no messages and no log entry. Point publishes the tool selection and
                        // then the enter-drawing message; unlike Line and Poly, it sends nothing
                        // on VideoModuleEvent.
                        var eventCon = new EventDataContext();
                        eventCon.Code = MsgType.MarkerToolItemSelected;
                        eventCon.SourceModule = "MarkerModule";
                        eventCon.Parameter = "Point";
                        base.PublishMsg<MarkerEvent , EventDataContext>(eventCon);

                        var enterDrawCon = new EventDataContext();
                        enterDrawCon.Code = MsgType.EnterDrawMarkerModel;
                        enterDrawCon.SourceModule = "";
                        enterDrawCon.Parameter = "";
                        enterDrawCon.Parameter = "";
                        base.PublishMsg<ContainerToModuleEvent , EventDataContext>(enterDrawCon);

                        //日志
                        Logger.Add("标注点、镜头" , SubTypeEnum.AddPointLine);
                    }
                    else if (cmdParameter == "Line")
                    {
                        //检查添加标注的权限
                        if (!MarkertUtil.CheckMarkerAddRight())
                        {
                            return;
                        }
                        var eventCon = new EventDataContext();
                        eventCon.Code = MsgType.MarkerToolItemSelected;
                        eventCon.SourceModule = "MarkerModule";
                        eventCon.Parameter = "Line";
                        base.PublishMsg<MarkerEvent , EventDataContext>(eventCon);

                        // Line also asks the video module to add an arrow line marker before
                        // drawing mode is entered.
                        var addMarkerCon = new EventDataContext();
                        addMarkerCon.Code = MsgType.AddArrowlineMarker;
                        addMarkerCon.SourceModule = "MainModule";
                        base.PublishMsg<VideoModuleEvent , EventDataContext>(addMarkerCon);

                        var enterDrawCon = new EventDataContext();
                        enterDrawCon.Code = MsgType.EnterDrawMarkerModel;
                        enterDrawCon.SourceModule = "";
                        enterDrawCon.Parameter = "";
                        enterDrawCon.Parameter = "";
                        base.PublishMsg<ContainerToModuleEvent , EventDataContext>(enterDrawCon);

                        //日志
                        Logger.Add("标注线" , SubTypeEnum.AddLine);
                    }
                    else if (cmdParameter == "Poly")
                    {
                        //检查添加标注的权限
                        if (!MarkertUtil.CheckMarkerAddRight())
                        {
                            return;
                        }
                        var eventCon = new EventDataContext();
                        eventCon.Code = MsgType.MarkerToolItemSelected;
                        eventCon.SourceModule = "MarkerModule";
                        // The view's Poly parameter is forwarded as Polygon, so subscribers see a
                        // different name than the one the button sends.
                        eventCon.Parameter = "Polygon";
                        base.PublishMsg<MarkerEvent , EventDataContext>(eventCon);

                        var addMarkerCon = new EventDataContext();
                        addMarkerCon.Code = MsgType.AddPolylineMarker;
                        addMarkerCon.SourceModule = "MainModule";
                        base.PublishMsg<VideoModuleEvent , EventDataContext>(addMarkerCon);

                        var enterDrawCon = new EventDataContext();
                        enterDrawCon.Code = MsgType.EnterDrawMarkerModel;
                        enterDrawCon.SourceModule = "";
                        enterDrawCon.Parameter = "";
                        enterDrawCon.Parameter = "";
                        base.PublishMsg<ContainerToModuleEvent , EventDataContext>(enterDrawCon);

                        //日志
                        Logger.Add("标注面" , SubTypeEnum.AddSurface);
                    }
                    else if (cmdParameter == "SearchMarker")
                    {
                        // The list is cleared and Index reset before the query, so repeated
                        // searches number from 1. For example, three results get RowIndex 1, 2 and
                        // 3, leaving Index at 4.
                        MarkerLst.Clear();
                        Index = 1;
                        var lst = ChannelCache.FindChannelMarkerByKeyWord(SearchText , BelongChanId);
                        foreach (var item in lst)
                        {
                            item.RowIndex = Index++;
                            MarkerLst.Add(item);
                        }
                    }
                    else if (cmdParameter == "SearchChan")
                    {
                        // Uses the current field value; SearchMaskedChan turns a null key into an
                        // empty one.
                        SearchMaskedChan(searchChanText);
                    }
                }
            }
        }

        private void DataGridHandler(object obj)
        {
            // Only ChannelMarker rows are handled; other arguments are ignored.
            var targetResult = obj as ChannelMarker;
            if (targetResult != null)
            {
                // Mode 1 deletes the clicked marker, mode 2 selects its channel, and any other
                // mode does nothing.
                if (OptMode == 1)
                {
                    //检查编辑或者删除标注的权限
                    if (!MarkertUtil.CheckMarkerDeleteOrUpdateRight(targetResult.CreateUser))
                    {
                        return;
                    }

                    // Shown only after the delete-or-update right for the marker's creator passes.
                    // Cancelling leaves both the list and the other modules untouched.
                    var isClickOk = DialogHelper.ShowFullScreenDialog("确定删除标签吗？" ,
                      DialogType.OKCancelMessageBox , SysStaticCache.WinVideoMarker , 300 , 200);

                    if (!isClickOk)
                    {
                        return;
                    }

                    // The row leaves MarkerLst before DeleteSingleMarker is published with the
                    // marker as ParameterData.
                    MarkerLst.Remove(targetResult);

                    var eventCon = new EventDataContext();
                    eventCon.Code = MsgType.DeleteSingleMarker;
                    eventCon.SourceModule = "MarkerModule";
                    eventCon.ParameterData = targetResult;
                    base.PublishMsg<MarkerEvent , EventDataContext>(eventCon);

                }
                else if (OptMode == 2)
                {
                    // If the marker's ChanID has no cached channel, nothing is published and the
                    // click has no effect.
                    var targetChan = ChannelCache.FindChanInfoById(targetResult.ChanID);
                    if (targetChan != null)
                    {
                        var eventCon = new EventDataContext();
                        eventCon.Code = MsgType.MarkerToolItemSelected;
                        eventCon.SourceModule = "MarkerModule";
                        // Sent as a Camera tool selection carrying the full channel info instead
                        // of the marker.
                        eventCon.Parameter = "Camera";
                        eventCon.ParameterData = targetChan;
                        base.PublishMsg<MarkerEvent , EventDataContext>(eventCon);
                    }
                }
            }
        }

        /// <summary>
        /// 隐藏和显示单个标注
        /// </summary>
        /// <param name="obj"></param>
        private void HiddenHandler(object obj)
        {
            var targetResult = obj as ChannelMarker;
            if (targetResult != null)
            {
                // Only publishes the marker; MarkerLst is not changed, so the row stays listed
                // whether the marker is hidden or shown.
                var eventCon = new EventDataContext();
                eventCon.Code = MsgType.HiddenSingleMarker;
                eventCon.SourceModule = "MarkerModule";
                eventCon.ParameterData = targetResult;
                base.PublishMsg<MarkerEvent , EventDataContext>(eventCon);
            }
        }

        /// <summary>
        /// 加载已加入了黑名单的通道
        /// </summary>
        public void LoadMaskedChanData()
        {
            // Rebuilds from scratch: clears the list, then adds every cached channel with IsMasked
            // set, in the dictionary's enumeration order.
            ListMaskedChan.Clear();
            foreach (var chan in ChannelCache.ChannelDic.Values)
            {
                if (chan.IsMasked)
                {
                    ListMaskedChan.Add(chan);
                }
            }
        }

        /// <summary>
        /// 查询满足条件的通道
        /// </summary>
        /// <param name="key"></param>
        public void SearchMaskedChan(string key)
        {
            // A null key becomes empty; because IndexOf with an empty string returns 0, an empty
            // key lists every masked channel.
            key = key ?? string.Empty;
            ListMaskedChan.Clear();
            foreach (var chan in ChannelCache.ChannelDic.Values)
            {
                if (chan.IsMasked)
                {
                    // Name and number match on a substring, while IP and ID match only on exact
                    // equality. For example, key 12 lists the channel with ID 12, but lists the
                    // channel with ID 112 only if its name or number contains 12.
                    if (chan.ChanName.IndexOf(key) >= 0 ||
                       chan.ChanNo.IndexOf(key) >= 0 ||
                       chan.ChanIP.Equals(key) ||
                       chan.ChanID.ToString().Equals(key)
                       )
                    {
                        ListMaskedChan.Add(chan);
                    }
                }
            }
        }

        private void MenuItemExecute(object target)
        {
            var targetResult = target as CommandDataContext;
            if (targetResult != null)
            {
                // Parameter must be non-null here as well, because ToString is called on it
                // directly.
                var cmdParameter = targetResult.Parameter.ToString();

                // Only DeleteAllMarker is recognised; any other menu parameter does nothing.
                if (cmdParameter == "DeleteAllMarker")
                {
                    // With an empty list, no dialog appears and nothing is published.
                    if (MarkerLst.Count > 0)
                    {
                        var isClickOk = DialogHelper.ShowFullScreenDialog("确定删除所有标签吗？" ,
                              DialogType.OKCancelMessageBox , SysStaticCache.WinVideoMarker , 300 , 200);

                        if (!isClickOk)
                        {
                            return;
                        }

                        var eventCon = new EventDataContext();
                        eventCon.Code = MsgType.DeleteMultiMarker;
                        eventCon.SourceModule = "MarkerModule";
                        // ToList copies the markers into a separate list, so the Clear below does
                        // not empty the payload sent to subscribers.
                        eventCon.ParameterData = MarkerLst.ToList();
                        base.PublishMsg<MarkerEvent , EventDataContext>(eventCon);

                        //清除集合
                        MarkerLst.Clear();

                    }
                }
            }
        }
    }
}
