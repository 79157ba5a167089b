/*
 * Code-behind for a marker-management window that lists channel markers and switches between a
 * manual tool panel, an auto-search panel and a masked-camera list. Its view model is the data
 * context. Two event-aggregator subscriptions fill the marker list: a finished radar channel
 * search fills it in auto mode, and a marker load fills it in manual mode. The slider asks the
 * player for the playing channel, then publishes a start-search request, or a stop request at
 * zero. On close it publishes a leave message and removes both subscriptions.
 */
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using DorriRo.Control.Dialog;
using DorriRo.Control.Windows;
using DorriRo.Core.Events;
using DorriRo.Core.Module;
using DorriRo.DataCache;
using DorriRo.Log;
using DorriRo.Model.Common;
using DorriRo.Model.Map;
using DorriRo.Model.Marker;
using DorriRo.Model.Sys;
using DorriRo.Model.Video;
using DorriRo.Skin;

namespace DorriRo.Control.Marker
{
    /// <summary>
    /// WinMarkerManager.xaml 的交互逻辑
    /// </summary>
    public partial class WinMarkerManager : PrilenorWindow
    {
        /// <summary>
        /// Marker工具列表
        /// </summary>
        private List<ImageButton> lstModule;

        /// <summary>
        /// Shared by every handler here; it holds the marker list, the operating mode, the running
        /// row counter and the search-panel flag.
        /// </summary>
        WinMarkerManagerViewModel model;

        public WinMarkerManager()
        {
            InitializeComponent();

            model = new WinMarkerManagerViewModel();
            model.EventAggregator = SysStaticCache.EventAggregator;
            this.DataContext = model;
            // The Contains check stops the same handler from being subscribed twice. The final
            // true argument makes Prism keep a strong reference to this window, so the
            // subscriptions stay alive until Win_Closed removes them.
            if (!SysStaticCache.EventAggregator.GetEvent<MarkerEvent>().Contains(this.ToolItemEventHandler))
            {
                SysStaticCache.EventAggregator.GetEvent<MarkerEvent>().Subscribe(this.ToolItemEventHandler, Prism.Events.ThreadOption.UIThread, true);
            }

            if (!SysStaticCache.EventAggregator.GetEvent<AutoLableMarkerEvent>().Contains(this.AutoLableEvent))
            {
                SysStaticCache.EventAggregator.GetEvent<AutoLableMarkerEvent>().Subscribe(this.AutoLableEvent, Prism.Events.ThreadOption.UIThread, true);
            }

            this.InitModule();
        }

        /// <summary>
        /// Handles only CompleteRadarSearchChennl and ignores every other code. It replaces the
        /// marker list with the search result and switches the view model into mode 2.
        /// </summary>
        void AutoLableEvent(EventDataContext arg)
        {
            if (arg.Code == MsgType.CompleteRadarSearchChennl)
            {
                this.model.MarkerLst.Clear();

                this.model.OptMode = 2;
                this.model.Index = 1;
                List<LayerPoint> lstMarker = arg.ParameterData as List<LayerPoint>;
                for (int i = 0; i < lstMarker.Count; i++)
                {
                    LayerPoint layerPoint = lstMarker[i];
                    // Each point is inserted at the top, so the list ends up reversed against the
                    // input, while numbering still follows input order. For input A, B, C the list
                    // reads C(3), B(2), A(1).
                    this.model.MarkerLst.Insert(0, new ChannelMarker() { Name = layerPoint.pointName, ChanID = int.Parse(layerPoint.chanId), RowIndex = this.model.Index++ });
                }
            }
        }

        /// <summary>
        /// Starts at 1 to match the manual mode that InitModule selects, so a first click on the
        /// manual button changes nothing.
        /// </summary>
        private int nToolMode = 1;

        private void BtnManual_Click(object sender, RoutedEventArgs e)
        {
            this.ShowToolPanel(1);
        }

        private void BtnAuto_Click(object sender, RoutedEventArgs e)
        {
            this.ShowToolPanel(2);
        }

        private void btnMaskCameraList_Click(object sender, RoutedEventArgs e)
        {
            ShowToolPanel(3);
        }

        /// <summary>
        /// 显示相应的工具
        /// </summary>
        /// <param name="toolMode">1手动  2自动  3屏蔽镜头列表</param>
        private void ShowToolPanel(int toolMode)
        {
            if (toolMode == 1)
            {
                if (nToolMode != toolMode)
                {
                    nToolMode = toolMode;
                    this.btnManualGrid.Background = SystemResources.GetImageBrush("MarkerModelBorder_Selected");
                    VisualStateManager.GoToElementState(this.manualPanel, "Expanded", true);

                    this.btnAutoGrid.Background = SystemResources.GetImageBrush("MarkerModelBorder");
                    VisualStateManager.GoToElementState(this.autoPanel, "Collapsed1", true);

                    this.gridMarkerContainer.Visibility = Visibility.Visible;

                    this.gridCameraContainer.Visibility = Visibility.Collapsed;
                    this.btnMaskCameraList.Background = SystemResources.GetImageBrush("MarkerModelBorder");
                }
            }
            else if (toolMode == 2)
            {
                if (nToolMode != toolMode)
                {
                    nToolMode = toolMode;
                    this.btnManualGrid.Background = SystemResources.GetImageBrush("MarkerModelBorder");
                    VisualStateManager.GoToElementState(this.manualPanel, "Collapsed", true);

                    this.btnAutoGrid.Background = SystemResources.GetImageBrush("MarkerModelBorder_Selected");
                    VisualStateManager.GoToElementState(this.autoPanel, "Expanded1", true);

                    this.gridMarkerContainer.Visibility = Visibility.Visible;

                    this.btnMaskCameraList.Background = SystemResources.GetImageBrush("MarkerModelBorder");
                    this.gridCameraContainer.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                if (nToolMode != toolMode)
                {
                    nToolMode = toolMode;
                    this.btnManualGrid.Background = SystemResources.GetImageBrush("MarkerModelBorder");
                    VisualStateManager.GoToElementState(this.manualPanel, "Collapsed", true);

                    this.btnAutoGrid.Background = SystemResources.GetImageBrush("MarkerModelBorder");
                    VisualStateManager.GoToElementState(this.autoPanel, "Collapsed1", true);

                    this.gridMarkerContainer.Visibility = Visibility.Collapsed;

                    this.btnMaskCameraList.Background = SystemResources.GetImageBrush("MarkerModelBorder_Selected");
                    this.gridCameraContainer.Visibility = Visibility.Visible;

                    // Masked-channel data is reloaded each time the window switches into this
                    // mode, not on repeated clicks while already in it.
                    this.model.LoadMaskedChanData();
                }
            }
        }

        /// <summary>
        /// 菜单点击事件
        /// </summary>
        private void ToolItemEventHandler(EventDataContext arg)
        {
            // The selected button is found by substring, so every button whose name contains the
            // parameter text is highlighted and all the others are reset.
            if (arg.Code == MsgType.MarkerToolItemSelected)
            {
                foreach (ImageButton iBtn in this.lstModule)
                {
                    if (iBtn.Name.IndexOf(arg.Parameter) >= 0)
                    {
                        iBtn.NormalBackgroundImage = "pack://application:,,,/DorriRo.Skin;component/VideoMarker/MarkerItemBorder_Selected.png";
                    }
                    else
                    {
                        iBtn.NormalBackgroundImage = "pack://application:,,,/DorriRo.Skin;component/VideoMarker/MarkerItemBorder.png";
                    }
                }
                #region hide search panel
                // An open search panel is closed after a tool is picked. The flag is cleared so
                // that a later selection does not replay the hide animation.
                if (this.model.IsShowSearchPanel)
                {
                    Storyboard sb = (Storyboard)this.FindResource("HiddenSearchPanel");
                    sb.Begin(this);
                    this.model.IsShowSearchPanel = false;
                }
                #endregion
            }
            else if (arg.Code == MsgType.LoadMarkerCompleted)
            {
                this.model.OptMode = 1;
                this.model.Index = 1;
                this.model.MarkerLst.Clear();
                // The sender puts the owning channel id in ParameterDataEx. Markers are then
                // numbered from 1 in their received order.
                this.model.BelongChanId = int.Parse(arg.ParameterDataEx.ToString());
                List<ChannelMarker> dataLst = arg.ParameterData as List<ChannelMarker>;
                if (dataLst != null)
                {
                    foreach (var item in dataLst)
                    {
                        item.RowIndex = this.model.Index++;
                        this.model.MarkerLst.Add(item);
                    }
                }
            }
            else if (arg.Code == MsgType.AfterCloseClearMarker)
            {
                this.model.MarkerLst.Clear();
                // -1 marks that the list belongs to no channel.
                this.model.BelongChanId = -1;
            }
        }

        /// <summary>
        /// 初始化模块
        /// </summary>
        private void InitModule()
        {
            this.model.OptMode = 1; //默认打开Marker菜单选类型为手动模式
            this.lstModule = new List<ImageButton>();
            foreach (object obj in this.manualPanel.Children)
            {
                if (obj is ImageButton btn)
                {
                    this.lstModule.Add(btn);
                }
            }
        }

        private void BtnShowSearch_Click(object sender, RoutedEventArgs e)
        {
            Storyboard sb = (Storyboard)this.FindResource("ShowSearchPanel");
            sb.Begin(this);
            this.model.IsShowSearchPanel = true;
        }

        private void SliderBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // A positive value starts or updates an auto search, and zero stops it.
            if (e.NewValue > 0)
            {
                EventDataContext edc = new EventDataContext();
                edc.Code = MsgType.GetPlayStateForAutoLable;
                edc.SourceModule = "MarkerModule";
                // The playing channel is read from CallbackResult once the publish call returns,
                // so the code relies on a subscriber filling it in during that call.
                this.model.PublishMsg<MarkerEvent, EventDataContext>(edc);

                ChannelInfo info = null;
                if (edc.CallbackResult != null && edc.CallbackResult is ChannelInfo)
                {
                    info = edc.CallbackResult as ChannelInfo;
                    if (info.PX <= 0 || info.PY <= 0)
                    {
                        // Resetting the slider to 0 raises ValueChanged again with 0, which takes
                        // the else branch and publishes a stop-search message.
                        this.sliderBar.Value = 0;
                        DialogHelper.ShowFullScreenDialog("所选镜头没有坐标。", DialogType.OK, SysStaticCache.WinVideoMarker, width: 300, height: 200);
                        return;
                    }
                }
                else
                {
                    //未播放镜头
                    this.sliderBar.Value = 0;
                    DialogHelper.ShowFullScreenDialog("请选择播放一个镜头", DialogType.OK, SysStaticCache.WinVideoMarker, width: 300, height: 200);
                    return;
                }


                EventDataContext sendData = new EventDataContext();
                sendData.Code = MsgType.MarkerStartAutoSearch;
                sendData.SourceModule = ModuleType.MarkerModule;
                // The raw slider value is sent as the search parameter, and the channel info goes
                // with it as the search centre.
                sendData.ParameterData = e.NewValue;
                sendData.ParameterDataEx = info;
                SysStaticCache.EventAggregator.GetEvent<ContainerToModuleEvent>().Publish(sendData);

                //记录日志
                Logger.Add(string.Format("自动标签检索:Center:{0}  raduis : {1}", info.ChanName, e.NewValue * 20), SubTypeEnum.MarkerMarker_AutoSearch);
            }
            else
            {
                //关闭搜索
                EventDataContext sendData = new EventDataContext();
                sendData.Code = MsgType.MarkerStopAutoSearch;
                sendData.SourceModule = ModuleType.MarkerModule;
                SysStaticCache.EventAggregator.GetEvent<ContainerToModuleEvent>().Publish(sendData);
            }
        }

        /// <summary>
        /// Asks the marker module for the markers of the video that is currently playing. The reply
        /// is handled by ToolItemEventHandler.
        /// </summary>
        private void Win_Loaded(object sender, RoutedEventArgs e)
        {
            // 请求加载当前video播放对应的marker数据
            EventDataContext eDataContext = new EventDataContext();
            eDataContext.Code = MsgType.RequestLoadCurrentChannelMarker;
            eDataContext.SourceModule = ModuleType.MarkerModule;
            SysStaticCache.EventAggregator.GetEvent<MarkerEvent>().Publish(eDataContext);
        }

        /// <summary>
        /// Unsubscribing here is required because the strong-reference subscriptions from the
        /// constructor would otherwise keep this window reachable and still handling events.
        /// </summary>
        private void Win_Closed(object sender, EventArgs e)
        {
            EventDataContext sendData = new EventDataContext();
            sendData.Code = MsgType.LeaveDrawMarkerModel;
            SysStaticCache.EventAggregator.GetEvent<ContainerToModuleEvent>().Publish(sendData);

            SysStaticCache.EventAggregator.GetEvent<AutoLableMarkerEvent>().Unsubscribe(this.AutoLableEvent);
            SysStaticCache.EventAggregator.GetEvent<MarkerEvent>().Unsubscribe(this.ToolItemEventHandler);
        }

        private void GridData_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            EventDataContext sendData = new EventDataContext();
            sendData.Code = MsgType.JumpToMarker;
            // The selected grid row, a ChannelMarker, is sent as the jump target.
            sendData.ParameterData = this.gridData.SelectedItem;
            SysStaticCache.EventAggregator.GetEvent<MarkerEvent>().Publish(sendData);
        }

        private void dgCamera_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so the first row is headed 1.
            e.Row.Header = e.Row.GetIndex() + 1;
        }

        private void dgCamera_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            EventDataContext edc = new EventDataContext();
            edc.Code = MsgType.StartPlayChan;
            // The selected masked-camera row is sent to the video module to start playing that
            // channel.
            edc.ParameterData = this.dgCamera.SelectedItem;
            edc.SourceModule = "MarkerModule";
            SysStaticCache.EventAggregator.GetEvent<VideoModuleEvent>().Publish(edc);
        }

        private void gridData_MouseEnter(object sender, MouseEventArgs e)
        {
            // Scroll bars are shown only while the mouse is over the marker grid and are hidden
            // again when it leaves.
            this.gridData.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Auto);
            this.gridData.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Auto);
        }

        private void gridData_MouseLeave(object sender, MouseEventArgs e)
        {
            this.gridData.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Hidden);
            this.gridData.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Hidden);
        }
    }
}
