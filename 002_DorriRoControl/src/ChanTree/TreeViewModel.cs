/*
 * Backs a WPF channel tree and a turn-group tree as a Prism-style view model. It holds the
 * displayed group nodes and tracks what the user last selected. Double-clicks, right-clicks,
 * buttons, keys and context-menu choices become EventDataContext messages published to other
 * modules. InitData must run first, because searching, closing a search, the default view and
 * group-layer loading all read the lists it stores. Right-click and double-click write
 * SelectedItem and SelectedItemForTurn, which the context-menu handler then acts on. Theme and
 * layer methods rebuild Nodes from ChannelCache or the stored group list, while search sends its
 * results out in a message and leaves Nodes untouched.
 */
using Prism.Commands;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using DorriRo.Control.ChanTree.ViewModel;
using DorriRo.Control.Dialog;
using DorriRo.Control.Marker;
using DorriRo.Control.WpfForm;
using DorriRo.Control.WpfForm.View;
using DorriRo.Core.Commands;
using DorriRo.Core.DataModel;
using DorriRo.Core.Events;
using DorriRo.Core.UtilityMethod;
using DorriRo.Core.ViewModels;
using DorriRo.DataCache;
using DorriRo.Dal;
using DorriRo.Log;
using DorriRo.Model.Map;
using DorriRo.Model.Sys;
using DorriRo.Model.Video;

namespace DorriRo.Control.ChanTree
{
    /// <summary>
    /// One instance serves one tree. The flags IsMainTree, IsInMapWinOpenPlayer and IsSearchResult
    /// are read when each action runs, not at construction, and decide which messages that action
    /// sends.
    /// </summary>
    public class TreeViewModel : ViewModelBase
    {
        /// <summary>
        /// Full group list passed to InitData, used by CloseSearch, ChangeDefaultTheme,
        /// LoadGroupLayer and LoadGroupLayerCount to restore or look up groups. It stays null until
        /// InitData receives a non-null group list.
        /// </summary>
        private List<ChanGroupInfo> lstAllChanGroup;

        //初始化全量镜头信息
        public List<ChannelInfo> lstAllChanInfo { get; set; }

        /// <summary>
        /// Item the channel tree last selected, set by double-click, SelectComamnd and right-click
        /// and read by context-menu actions such as StartPlay, StopPlay, HisVideo and Marker. It is
        /// typed object because a double-click on a group stores a ChanGroupInfo here as well as
        /// channels.
        /// </summary>
        public object SelectedItem { get; set; }


        /// <summary>
        /// Non-channel item last right-clicked in a tree not named tvChanTree. The organ and turn
        /// menu actions cast it to GroupTurn, while StartTurn passes it on uncast.
        /// </summary>
        public object SelectedItemForTurn { get; set; }

        /// <summary>
        /// Lets the view report a plain selection; the handler only stores the argument in
        /// SelectedItem and publishes nothing.
        /// </summary>
        public ICommand SelectComamnd { get; }

        /// <summary>
        /// When true, SelectChanTreeItem publishes each selected node on ChanTreeEvent; when false
        /// that method does nothing.
        /// </summary>
        public bool IsSearchResult { get; set; }

        private bool closeSearchButtonVisibled;
        /// <summary>
        /// Set to true by SearchChanInfo after a non-blank search and back to false by CloseSearch,
        /// with SetProperty notifying the bound view.
        /// </summary>
        public bool CloseSearchButtonVisibled
        {
            get { return closeSearchButtonVisibled; }
            set { this.SetProperty(ref closeSearchButtonVisibled, value); }
        }

        private Visibility _layerVisable = Visibility.Visible;
        public Visibility LayerVisable
        {
            get { return _layerVisable; }
            set { this.SetProperty(ref _layerVisable, value); }
        }

        private string searchKeyWord;
        /// <summary>
        /// Text of the search box: the SearchChan button passes it to SearchChanInfo and
        /// CloseSearch resets it to an empty string.
        /// </summary>
        public string SearchKeyWord
        {
            get { return searchKeyWord; }
            set { this.SetProperty(ref searchKeyWord, value); }
        }

        private ObservableCollection<ChanGroupInfo> nodes;

        /// <summary>
        /// Root nodes bound to the tree. Most methods clear and refill this same collection, so the
        /// view sees item changes. LoadGroupLayer instead assigns a new collection, which goes
        /// through this setter and SetProperty.
        /// </summary>
        public ObservableCollection<ChanGroupInfo> Nodes
        {
            get { return nodes; }
            set
            {
               
                this.SetProperty(ref nodes, value);
            }
        }

        private List<GroupTurn> turnnodes;

        /// <summary>
        /// Turn-group nodes handed to the turn dialogs through SetTurnNodesInfo; InitData and
        /// ReloadTurnGroup replace the list only when given a non-null one.
        /// </summary>
        public List<GroupTurn> TurnNodes
        {
            get { return turnnodes; }
            set
            {
                this.SetProperty(ref turnnodes, value);
            }
        }


        private bool isLoading = true;

        public bool IsLoading
        {
            get { return isLoading; }
            set { this.SetProperty(ref isLoading, value); }
        }

        /// <summary>
        /// Chooses the routing of double-clicks and OpenMultiScreenWindow: true sends to the video
        /// module or the container, false sends to the popup player.
        /// </summary>
        public bool IsMainTree { get; set; } = true;

        /// <summary>
        /// 在地图界面打开镜头
        /// </summary>
        public bool IsInMapWinOpenPlayer { get; set; } = false;

        /// <summary>
        /// Cache for the tree LoadGroupLayer builds for layer 99999. Once built it is reused on
        /// later calls, so its node names keep the online counts from the first build.
        /// </summary>
        private ChanGroupInfo rodGroupInfo = null;

        /// <summary>
        /// Dispatches on the text in a CommandDataContext's Parameter to search, close-search,
        /// speech, theme and play-history actions.
        /// </summary>
        public ICommand ButtonCommand { get; }

        public ICommand NodeDoubleClickCommand { get; set; }
       
        /// <summary>
        /// Typed on RoutedEventArgs so the handler can walk from the clicked element to its
        /// TreeViewItem and mark the event handled.
        /// </summary>
        public ICommand NodeMouseRightButtonDownCommand { get; set; }

        /// <summary>
        /// Runs a search with the command argument's text.
        /// </summary>
        public ICommand KeyCommand { get; set; }

        /// <summary>
        /// Context-menu entry point; the menu item's text in Parameter picks the action.
        /// </summary>
        public ICommand MenuItemCommand { get; }


        /// <summary>
        /// Every command is created here with a can-execute of true, or none for the right-click
        /// command, so none is ever disabled. Nodes starts as an empty collection so bindings have
        /// something to read before InitData.
        /// </summary>
        public TreeViewModel()
        {
            Nodes = new ObservableCollection<ChanGroupInfo>();
            NodeDoubleClickCommand = new DelegateCommand<object>(NodeDoubleClick, arg => true);
            NodeMouseRightButtonDownCommand = new DelegateCommand<RoutedEventArgs>(NodeMouseRightButtonDown);
            ButtonCommand = new DelegateCommand<object>(ButtonExecute, arg => true);
            KeyCommand = new DelegateCommand<object>(KeyExecut, arg => true);
            MenuItemCommand = new DelegateCommand<object>(MenuItemExecute, arg => true);
            SelectComamnd = new DelegateCommand<object>(SelectComamndHandle, arg => true);
        }

        /// <summary>
        /// Replaces the tree contents. Nodes receives the given group objects themselves, each
        /// marked expanded. The group and channel lists are stored only when lstChanGroup is
        /// non-null, so a null group list empties the tree but keeps the lists from the previous
        /// call.
        /// </summary>
        public void InitData(List<ChanGroupInfo> lstChanGroup,List<ChannelInfo> lstChanInfo,List<GroupTurn> lstTurnGroup )
        {
            Nodes.Clear();
            if (lstChanGroup != null)
            {
                foreach (ChanGroupInfo groupInfo in lstChanGroup)
                {
                    Nodes.Add(groupInfo);
                    groupInfo.IsExpanded = true;
                }
                // lstChanInfo is stored only inside this branch, so a channel list passed with a
                // null group list is dropped and search keeps using the earlier one.
                lstAllChanGroup = lstChanGroup;
                lstAllChanInfo = lstChanInfo;
            }

            // A null turn list leaves TurnNodes as it was.
            if (lstTurnGroup != null)
            {
                TurnNodes = lstTurnGroup;
            }
        }


        /// <summary>
        /// Swaps in a new turn-group list for the turn dialogs; a null argument is ignored.
        /// </summary>
        public void ReloadTurnGroup(List<GroupTurn> lstTurnGroup)
        {
            
            if (lstTurnGroup != null)
            {
                TurnNodes = lstTurnGroup;
            }


        }

        /// <summary>
        /// Handles a node double-click. In the main tree, a channel is either sent to the video
        /// module to play, or, with IsInMapWinOpenPlayer set, opened in one player with the map
        /// recentred on it. Outside the main tree it goes to OpenMultiScreenWindow with a count of
        /// one. Any other argument type only updates SelectedItem, which is set last in every case.
        /// </summary>
        private void NodeDoubleClick(object sender)
        {
            if (sender is ChannelInfo)
            {
                if (IsMainTree)
                {
                    if (!IsInMapWinOpenPlayer)
                    {
                        EventDataContext eData = new EventDataContext();
                        eData.Code = MsgType.ChanNodeDoubleClick;
                        eData.ParameterData = sender;
                        eData.SourceModule = "MainModule";
                        PublishMsg<VideoModuleEvent, EventDataContext>(eData);
                    }
                    else
                    {
                        // Parameter carries the player count as text, here "1", while the channel
                        // itself travels in ParameterData.
                        EventDataContext dataContext = new EventDataContext();
                        dataContext.Code = MsgType.OpenOnePlayer;
                        dataContext.Parameter = "1";
                        dataContext.ParameterData = sender;
                        dataContext.SourceModule = "MapModule";
                        SysStaticCache.EventAggregator.GetEvent<ModuleToContainerEvent>().Publish(dataContext);

                        //变更地图中心点
                        ChannelInfo chan = sender as ChannelInfo;
                        if (chan != null)
                        {
                            EventDataContext mapData = new EventDataContext();
                            mapData.Code = MsgType.SetMapCenter;
                            // The map centre is sent as text "PX,PY,-1"; a channel with PX 100 and
                            // PY 200 gives "100,200,-1".
                            mapData.Parameter = string.Format("{0},{1},-1", chan.PX, chan.PY);
                            mapData.ParameterData = sender;
                            mapData.SourceModule = "MapModule";
                            PublishMsg<MapEvent, EventDataContext>(mapData);
                        }
                    }
                }
                else
                {
                    // Outside the main tree a channel double-click ignores IsInMapWinOpenPlayer
                    // and always goes through OpenMultiScreenWindow.
                    OpenMultiScreenWindow(sender, 1);
                }

                // Runs for channels in every branch above, but only has an effect when
                // IsSearchResult is true.
                SelectChanTreeItem(sender);
            }
            else if (sender is ChanGroupInfo)
            {
                ChanGroupInfo info = sender as ChanGroupInfo;
                // A group with nothing in ChannelNode is not opened. Otherwise the screen count is
                // the group's ChannelCount, which can differ from the number of items in
                // ChannelNode, since the theme code sums it from child groups.
                if (info.ChannelNode != null && info.ChannelNode.Count > 0)
                {
                    OpenMultiScreenWindow(info, info.ChannelCount);
                }
            }

            SelectedItem = sender;
        }


        private void SelectComamndHandle(object sender)
        {
            SelectedItem = sender;
        }

        /// <summary>
        /// Right-click handler. It selects the clicked node before its context menu opens, so
        /// MenuItemExecute acts on that node.
        /// </summary>
        private void NodeMouseRightButtonDown(RoutedEventArgs eventArgs)
        {
            TreeViewItem treeViewItem = CommonMethod.VisualUpwardSearch<TreeViewItem>(eventArgs.OriginalSource as DependencyObject) as TreeViewItem;
            // Clicking outside any TreeViewItem clears both selections, so menu actions that cast
            // them find nothing.
            if (treeViewItem == null)
            {
                SelectedItem = null;
                SelectedItemForTurn = null;
                return;
            }
            // Marking the event handled stops it from reaching later handlers on the route that do
            // not ask for handled events.
            treeViewItem.Focus();
            eventArgs.Handled = true;

            // The source is treated as a TreeView. The tree named tvChanTree stores any node in
            // SelectedItem and leaves SelectedItemForTurn alone. Any other tree puts channels in
            // SelectedItem and every other node type in SelectedItemForTurn, clearing the other
            // field each time.
            var tv= eventArgs.Source as TreeView;
            if(tv.Name== "tvChanTree")
            {
                SelectedItem = treeViewItem.DataContext;
                SelectChanTreeItem(treeViewItem.DataContext);
            }
            else
            {
                if (treeViewItem.DataContext is ChannelInfo)
                {
                    SelectedItem = treeViewItem.DataContext;
                    SelectedItemForTurn = null;
                    SelectChanTreeItem(treeViewItem.DataContext);
                }
                else
                {
                    SelectedItem = null;
                    SelectedItemForTurn = treeViewItem.DataContext;
                }
            }
           
        }

       



        /// <summary>
        /// Routes toolbar buttons by the text of Parameter; arguments that are not a
        /// CommandDataContext, and unknown texts, do nothing.
        /// </summary>
        private void ButtonExecute(object target)
        {
            CommandDataContext targetDataContext = target as CommandDataContext;
            if (targetDataContext != null)
            {
                string parameter = targetDataContext.Parameter.ToString();
                if (parameter == "SearchChan")
                {
                    // Searches with the bound SearchKeyWord, unlike KeyExecut, which uses the text
                    // handed to the command.
                    SearchChanInfo(SearchKeyWord);
                }
                else if (parameter == "CloseSearch")
                {
                    CloseSearch();
                }
                else if (parameter == "OpenSpeech")
                {
                    OpenSpeechWindow();
                }
                else if (parameter == "ThemeSchool")
                {
                    ChangeSchoolTheme();
                }
                else if (parameter == "ThemeDefault")
                {
                    ChangeDefaultTheme();
                }
                else if (parameter == "ThemePartGroup")
                {
                    ChangePartGroupTheme();
                }
                else if (parameter == "ThemePolice")
                {
                    ChangePoliceTheme();
                }
                else if (parameter == "ThemePark")
                {
                    ChangeParkTheme();
                }
                else if (parameter == "ThemeMarker")
                {
                    ChangeMarkerTheme();
                }
                else if (parameter == "ThemeGunBall")
                {
                    ChangeGunBallTheme();
                }
                else if (parameter == "OpenPlayHistoryList")
                {
                    OpenPlayHistoryList();
                }
                
            }
        }

        /// <summary>
        /// Searches with the command argument's own text, not SearchKeyWord, so whatever the view
        /// binds as the parameter is what gets searched.
        /// </summary>
        private void KeyExecut(object target)
        {
            SearchChanInfo(target.ToString());
        }

        /// <summary>
        /// Context-menu dispatcher. It needs a CommandDataContext whose SourceControl is a
        /// MenuItem, otherwise it returns without acting. It is async void so the delete cases can
        /// await the confirmation dialog without blocking the UI thread; the code after that await
        /// runs once the user answers.
        /// </summary>
        private async void MenuItemExecute(object target)
        {
            CommandDataContext commandData = target as CommandDataContext;
            if (commandData != null)
            {
                string menuName = commandData.Parameter.ToString();
                MenuItem item = commandData.SourceControl as MenuItem;

                if (item != null)
                {
                    // Null whenever SelectedItem is not a ChannelInfo.
                    ChannelInfo selectedChanInfo = SelectedItem as ChannelInfo;
                    // Shared by the turn cases and the local closing handler below. The handler
                    // reads this variable when the window closes, so it re-sends the same object
                    // that the case published, with its code changed.
                    EventDataContext argTurn = null;

                    #region 函数局部定义
                    // Local function attached to the TurnGroupSort windows. On closing it switches
                    // argTurn's code to CancelTurnToChanel and publishes it on TurnTreeEvent,
                    // pairing with the TurnToChanel message sent when the window opened.
                    void CtrlShow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
                    {
                        argTurn.Code = MsgType.CancelTurnToChanel;
                        PublishMsg<TurnTreeEvent, EventDataContext>(argTurn);
                    }
                    
                    #endregion


                    switch (menuName)
                    {


                        case "AddOrgan":
                            // 显示配置子窗体并传值
                            TurnGroupInfoViewModel turnGroupInfoViewModel = new TurnGroupInfoViewModel();
                            // For adding, the selected group's own ID is preselected in the
                            // dialog. UpdateOrgan instead preselects the group's ParentID, sets
                            // GroupName and passes the group to the window constructor.
                            turnGroupInfoViewModel.SetTurnNodesInfo(turnnodes);
                            if (SelectedItemForTurn != null)
                            {
                                GroupTurn selectedGroupInfo = SelectedItemForTurn as GroupTurn;
                                if (selectedGroupInfo != null)
                                {
                                    turnGroupInfoViewModel.SetSelectItem(selectedGroupInfo.ID);
                                }
                            }

                            TurnGroupInfo turnGroupInfo = new TurnGroupInfo();
                            turnGroupInfo.Init(turnGroupInfoViewModel);
                            turnGroupInfo.Topmost = true;
                            turnGroupInfo.WindowStartupLocation = WindowStartupLocation.Manual;
                            // Fixed screen position; the organ, share and turn-sort dialogs all
                            // open at this same 285,160 spot.
                            turnGroupInfo.Left = 285;
                            turnGroupInfo.Top = 160;

                            turnGroupInfo.Show();
                            break;
                        case "UpdateOrgan":
                           
                            if (SelectedItemForTurn != null)
                            {
                                GroupTurn selectedGroupInfo = SelectedItemForTurn as GroupTurn;
                                if (selectedGroupInfo != null)
                                {
                                    TurnGroupInfoViewModel viewModel = new TurnGroupInfoViewModel();
                                    viewModel.GroupName = selectedGroupInfo.Name;
                                    viewModel.SetTurnNodesInfo(turnnodes);
                                    viewModel.SetSelectItem(selectedGroupInfo.ParentID);

                                    TurnGroupInfo info = new TurnGroupInfo(selectedGroupInfo);
                                    info.Init(viewModel);
                                    info.Topmost = true;
                                    info.WindowStartupLocation = WindowStartupLocation.Manual;
                                    info.Left = 285;
                                    info.Top = 160;

                                    info.Show();
                                }
                            }
                            
                            break;
                        case "DeleteOrgan":
                            if (SelectedItemForTurn != null)
                            {
                                GroupTurn selectedGroupInfo = SelectedItemForTurn as GroupTurn;
                                if (selectedGroupInfo != null)
                                {
                                    // Deletion waits for a yes from ShowQuestionAsync. Only when
                                    // DelGroupTurn returns true is success shown and
                                    // ReloadChanTurn published on ContainerToModuleEvent; on false
                                    // nothing is shown.
                                    bool IsDelete = await DialogHelper.ShowQuestionAsync($"确定删除目录 {selectedGroupInfo.Name} 吗？");
                                    if (IsDelete)
                                    {
                                        if (ChannelDal.Instance.DelGroupTurn(selectedGroupInfo.ID))
                                        {
                                            DialogHelper.ShowInfo($"删除目录 {selectedGroupInfo.Name} 成功！");
                                            argTurn = new EventDataContext();
                                            argTurn.Code = MsgType.ReloadChanTurn;
                                            argTurn.SourceModule = "MainModule";
                                            SysStaticCache.EventAggregator.GetEvent<ContainerToModuleEvent>().Publish(argTurn);
                                        }



                                    }
                                }

                            }
                            
                            break;
                        case "ShareOrgan":

                            if (SelectedItemForTurn != null)
                            {
                                GroupTurn selectedGroupInfo = SelectedItemForTurn as GroupTurn;
                                if (selectedGroupInfo != null)
                                {                                    

                                    TurnGroupShare share = new TurnGroupShare();
                                    share.Init(selectedGroupInfo);
                                    share.Topmost = true;
                                    share.WindowStartupLocation = WindowStartupLocation.Manual;
                                    share.Left = 285;
                                    share.Top = 160;
                                    share.Show();
                                }
                                
                            }
                            break;
                        case "HisVideo":
                            // Without the permission checked here the method shows an error and
                            // returns before any message is sent.
                            if (!UserRightCache.CheckPermission(emUserRight.手机客户端_历史回放))
                            {
                                DialogHelper.ShowError("当前用户没有【历史回放】操作权限！");
                                return;
                            }
                            //跳转至回放界面
                            EventDataContext argHisVideo = new EventDataContext();
                            argHisVideo.Code = MsgType.GoToRecordModule;
                            // The selection is passed as it stands, channel or group.
                            argHisVideo.ParameterData = SelectedItem;
                            argHisVideo.SourceModule = "RecordModule";
                            PublishMsg<ContainerToModuleEvent, EventDataContext>(argHisVideo);
                            break;
                        // Warning has no action, and StartTalk and StopTalk only show a tip.
                        case "Warning":
                            break;
                        case "StartTalk":
                            TipShowHelper.ShowTip("设备暂不支持");
                            break;
                        case "StopTalk":
                            TipShowHelper.ShowTip("设备暂不支持");
                            break;
                        case "StopAll":
                            EventDataContext argStopAll = new EventDataContext();
                            argStopAll.Code = MsgType.StopAllTalk;
                            // Sends selectedChanInfo, so a group selection arrives as null.
                            argStopAll.ParameterData = selectedChanInfo;
                            argStopAll.SourceModule = "VideoModule";
                            PublishMsg<VideoModuleEvent, EventDataContext>(argStopAll);
                            break;
                        case "StartPlay":
                            EventDataContext argStartPlay = new EventDataContext();
                            argStartPlay.Code = MsgType.StartPlayChan;
                            argStartPlay.ParameterData = SelectedItem;
                            argStartPlay.SourceModule = "MainModule";
                            PublishMsg<VideoModuleEvent, EventDataContext>(argStartPlay);
                            break;
                        case "StopPlay":
                            EventDataContext argStopPlay = new EventDataContext();
                            argStopPlay.Code = MsgType.StopPlayChan;
                            argStopPlay.ParameterData = SelectedItem;
                            argStopPlay.SourceModule = "MainModule";
                            PublishMsg<VideoModuleEvent, EventDataContext>(argStopPlay);
                            break;
                        case "StartPlayContainer":
                            // Opens the selection with a count of one, whether it is a channel or
                            // a group.
                            OpenMultiScreenWindow(SelectedItem, 1);
                            break;
                        case "StartPlan":
                            StartTurn();
                            break;
                        case "TurnParam":
                            // Parameters are only edited for a GroupTurn whose IsRunning is false;
                            // a running group gets an info message instead.
                            var groupinfo = SelectedItemForTurn as GroupTurn;
                            if (groupinfo == null)
                            {
                                break;
                            }
                            if (!groupinfo.IsRunning)
                            {
                                //参数配置
                                var winParam = new DorriRo.Control.WpfForm.View.WinTurnparam(groupinfo);
                                winParam.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                                winParam.Show();
                            }
                            else
                            {
                                DialogHelper.ShowInfo("当前轮巡组正在轮巡，不能修改轮巡参数");
                            }
                            break;
                        case "ShowSencesManager":
                            EventDataContext argSence = new EventDataContext();
                            argSence.Code = MsgType.ShowSencesManager;
                            argSence.ParameterData = selectedChanInfo;
                            argSence.SourceModule = "MainModule";
                            PublishMsg<ContainerToModuleEvent, EventDataContext>(argSence);
                            break;
                        case "reloadChanList":
                            //重载redis镜头
                            EventDataContext argUpdate = new EventDataContext();
                            // Asks the container to reload channels with UpdateCammerForRedis,
                            // then shows a tip and writes a log line.
                            argUpdate.Code = MsgType.UpdateCammerForRedis;
                            argUpdate.SourceModule = "MainModule";
                            PublishMsg<ContainerToModuleEvent, EventDataContext>(argUpdate);
                            TipShowHelper.ShowTip("系统正在重新加载镜头列表...");

                            Logger.Add("开始重新加载镜头列表...");
                            break;
                        case "CollectChanGroup":
                            // Collapses the parent group of the selected channel; nothing happens
                            // for a group selection or for a channel without ParentNode.
                            if (selectedChanInfo != null && selectedChanInfo.ParentNode != null)
                            {
                                selectedChanInfo.ParentNode.IsExpanded = false;
                            }
                            break;
                        case "Marker":
                            // The marker message is sent only when CheckMarkerAddRight returns
                            // true, with Parameter "Camera" and the selection in ParameterData.
                            if (MarkertUtil.CheckMarkerAddRight())
                            {
                                EventDataContext argMarker = new EventDataContext();
                                argMarker.Code = MsgType.MarkerToolItemSelected;
                                argMarker.SourceModule = "MarkerModule";
                                argMarker.Parameter = "Camera";
                                argMarker.ParameterData = SelectedItem;
                                PublishMsg<MarkerEvent, EventDataContext>(argMarker);
                            }
                            break;
                        case "Detail":
                            WinChanDetail winDetail = new WinChanDetail(selectedChanInfo);
                            winDetail.Topmost = true;


                            POINT point2 = new POINT();
                            CommonMethod.GetCursorPos(ref point2);

                            winDetail.WindowStartupLocation = WindowStartupLocation.Manual;
                            winDetail.Left = 285;
                            // Places the detail window 350 units above the cursor Y reported by
                            // GetCursorPos: a cursor at Y 800 gives a Top of 450.
                            winDetail.Top = point2.Y - 350;

                            winDetail.Show();
                            break;
                        case "CheckNet":
                            WinPing win = new WinPing(selectedChanInfo);
                            win.Topmost = true;


                            POINT point = new POINT();
                            CommonMethod.GetCursorPos(ref point);

                            win.WindowStartupLocation = WindowStartupLocation.Manual;
                            win.Left = 285;
                            // Same cursor-based placement as Detail, but 130 units above: a cursor
                            // at Y 500 gives a Top of 370.
                            win.Top = point.Y - 130;

                            win.Show();
                            break;
                        case "AddTurn":
                            // Both turn-edit cases require a GroupTurn in SelectedItemForTurn, so
                            // the check comes before publishing and no TurnToChanel message goes
                            // out without a window.
                            if (!(SelectedItemForTurn is GroupTurn))
                            {
                                break;
                            }

                            // TurnToChanel is published before the window opens; when it closes,
                            // CtrlShow_Closing re-sends this same object as CancelTurnToChanel.
                            argTurn = new EventDataContext();
                            argTurn.Code = MsgType.TurnToChanel;
                            PublishMsg<TurnTreeEvent, EventDataContext>(argTurn);

                            // 显示配置子窗体并传值
                            if (SelectedItemForTurn != null)
                            {
                                GroupTurn selectedGroupInfo = SelectedItemForTurn as GroupTurn;
                                if (selectedGroupInfo != null)
                                {
                                    TurnGroupSortViewModel argModel = new TurnGroupSortViewModel();
                                    argModel.SetTurnNodesInfo(turnnodes);
                                    argModel.SetSelectItem(selectedGroupInfo.ID);

                                    TurnGroupSort ctrlShow = new TurnGroupSort();
                                    ctrlShow.Init(argModel);
                                    ctrlShow.Topmost = true;
                                    ctrlShow.WindowStartupLocation = WindowStartupLocation.Manual;
                                    ctrlShow.Left = 285;
                                    ctrlShow.Top = 160;


                                    ctrlShow.Show();
                                    // The handler is attached after Show. Its argTurn is the
                                    // object created earlier in this same call.
                                    ctrlShow.Closing += CtrlShow_Closing;
                                }
                            }

                            break;
                        case "UpdateTurn":
                            if (!(SelectedItemForTurn is GroupTurn))
                            {
                                break;
                            }

                            argTurn = new EventDataContext();
                            argTurn.Code = MsgType.TurnToChanel;
                            PublishMsg<TurnTreeEvent, EventDataContext>(argTurn);

                            // 显示配置子窗体并传值
                            if (SelectedItemForTurn != null)
                            {
                                GroupTurn selectedGroupInfo = SelectedItemForTurn as GroupTurn;
                                if (selectedGroupInfo != null)
                                {
                                    TurnGroupSortViewModel argModel = new TurnGroupSortViewModel();
                                    // For an update, the sort dialog gets the group's name and its
                                    // ParentID preselected, and the window constructor receives
                                    // the group itself. AddTurn instead preselects the group's own
                                    // ID.
                                    argModel.GroupName = selectedGroupInfo.Name;
                                    argModel.SetTurnNodesInfo(turnnodes);
                                    argModel.SetSelectItem(selectedGroupInfo.ParentID);

                                    TurnGroupSort ctrlShow = new TurnGroupSort(selectedGroupInfo);
                                    ctrlShow.Init(argModel);
                                    ctrlShow.Topmost = true;
                                    ctrlShow.WindowStartupLocation = WindowStartupLocation.Manual;
                                    ctrlShow.Left = 285;
                                    ctrlShow.Top = 160;


                                    ctrlShow.Show();
                                    ctrlShow.Closing += CtrlShow_Closing;
                                }

                            }
                            

                            break;
                        case "DeleteTurn":
                            if (SelectedItemForTurn != null)
                            {
                                GroupTurn selectedGroupInfo = SelectedItemForTurn as GroupTurn;
                                if (selectedGroupInfo != null)
                                {
                                    // Same flow as DeleteOrgan, only with different prompt and
                                    // confirmation text.
                                    bool IsDelete = await DialogHelper.ShowQuestionAsync($"确定删除预案 {selectedGroupInfo.Name} 吗？");
                                    if (IsDelete)
                                    {
                                        if (ChannelDal.Instance.DelGroupTurn(selectedGroupInfo.ID))
                                        {
                                            DialogHelper.ShowInfo($"删除预案 {selectedGroupInfo.Name} 成功！");
                                            argTurn = new EventDataContext();
                                            argTurn.Code = MsgType.ReloadChanTurn;
                                            argTurn.SourceModule = "MainModule";
                                            SysStaticCache.EventAggregator.GetEvent<ContainerToModuleEvent>().Publish(argTurn);
                                        }



                                    }
                                }

                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Sends a node to a player with a screen count as text in Parameter. The main tree sends
        /// OpenMultiScreenWin to the container; any other tree sends PlayInPopupPlayer to the popup
        /// player. A group with ChannelCount 9 gives "9".
        /// </summary>
        private void OpenMultiScreenWindow(object param, int chanCount)
        {
            if (IsMainTree)
            {
                EventDataContext dataContext = new EventDataContext();
                dataContext.Code = MsgType.OpenMultiScreenWin;
                dataContext.Parameter = chanCount.ToString();
                dataContext.ParameterData = param;
                dataContext.SourceModule = "MainModule";
                PublishMsg<ModuleToContainerEvent, EventDataContext>(dataContext);

            }
            else
            {
                var dataContext = new EventDataContext();
                dataContext.Code = MsgType.PlayInPopupPlayer;
                dataContext.Parameter = chanCount.ToString();
                dataContext.ParameterData = param;
                dataContext.SourceModule = "MainModule";
                PublishMsg<PopupPlayerEvent, EventDataContext>(dataContext);
            }

        }

        /// <summary>
        /// Asks the container to open the play-history list; no selection or parameter is attached.
        /// </summary>
        private void OpenPlayHistoryList()
        {
            EventDataContext dataContext = new EventDataContext();
            dataContext.Code = MsgType.OpenPlayHistoryList;
            dataContext.SourceModule = "MainModel";
            SysStaticCache.EventAggregator.GetEvent<ModuleToContainerEvent>().Publish(dataContext);
        }

        //轮巡
        private void StartTurn()
        {
            
            // Sends SelectedItemForTurn to the container as StartTurnGroup, passed as it stands,
            // including null or a non-GroupTurn value.
            EventDataContext data = new EventDataContext();
            data.Code = MsgType.StartTurnGroup;
            data.ParameterData = SelectedItemForTurn;
            data.SourceModule = "MainModule";
            PublishMsg<ModuleToContainerEvent, EventDataContext>(data);
		}
        /// <summary>
        /// Filters lstAllChanInfo by a keyword and sends the matches to the container as a single
        /// new group node; Nodes is not changed. A blank or whitespace key does nothing. A prefix
        /// of name:, no:, tag:, ip: or id:, in any letter case, limits the match to one field, and
        /// the text after the colon is used as typed, spaces included. "NO:0101" becomes type 2
        /// with value "0101".
        /// </summary>
        public void SearchChanInfo(string key)
        {
            if (!string.IsNullOrWhiteSpace(key))
            {
                List<ChanGroupInfo> groupInfos = new List<ChanGroupInfo>();
                ChanGroupInfo groupInfo = new ChanGroupInfo();
                groupInfo.NodeName = "镜头搜索结果";
                groupInfo.IsExpanded = true;
                groupInfos.Add(groupInfo);

                // 0 means no recognised prefix; each prefix sets 1 to 5 together with the captured
                // text.
                int type = 0;
                string value = "";
                if (key.ToLower().StartsWith("name:"))
                {
                    Match match = Regex.Match(key, "name:(.*)", RegexOptions.IgnoreCase);
                    if (match.Success)
                    {
                        value = match.Groups[1].Value;
                        type = 1;
                    }
                }
                else if (key.ToLower().StartsWith("no:"))
                {
                    Match match = Regex.Match(key, "no:(.*)", RegexOptions.IgnoreCase);
                    if (match.Success)
                    {
                        value = match.Groups[1].Value;
                        type = 2;
                    }
                }
                else if (key.ToLower().StartsWith("tag:"))
                {
                    Match match = Regex.Match(key, "tag:(.*)", RegexOptions.IgnoreCase);
                    if (match.Success)
                    {
                        value = match.Groups[1].Value;
                        type = 3;
                    }
                }
                else if (key.ToLower().StartsWith("ip:"))
                {
                    Match match = Regex.Match(key, "ip:(.*)", RegexOptions.IgnoreCase);
                    if (match.Success)
                    {
                        value = match.Groups[1].Value;
                        type = 4;
                    }
                }
                else if (key.ToLower().StartsWith("id:"))
                {
                    Match match = Regex.Match(key, "id:(.*)", RegexOptions.IgnoreCase);
                    if (match.Success)
                    {
                        value = match.Groups[1].Value;
                        type = 5;
                    }
                }

                // Without a channel list the search falls through to the last branch, which
                // matches nothing.
                if (type == 1 && lstAllChanInfo != null)
                {
                    // Substring matches use string.IndexOf, which is case-sensitive. An empty
                    // value, as from the key "name:", matches every channel because IndexOf of an
                    // empty string returns 0.
                    foreach (ChannelInfo chanInfo in lstAllChanInfo)
                    {
                        if (chanInfo.ChanName.IndexOf(value) >= 0)
                        {
                            groupInfo.ChannelNode.Add(chanInfo);
                        }
                    }
                }
                else if (type == 2 && lstAllChanInfo != null)
                {
                    foreach (ChannelInfo chanInfo in lstAllChanInfo)
                    {
                        if (chanInfo.ChanNo.IndexOf(value) >= 0)
                        {
                            groupInfo.ChannelNode.Add(chanInfo);
                        }
                    }
                }
                else if (type == 3 && lstAllChanInfo != null)
                {
                    foreach (ChannelInfo chanInfo in lstAllChanInfo)
                    {
                        // TagName may be null; the null-conditional makes the comparison false for
                        // such channels instead of throwing.
                        if (chanInfo.TagName?.IndexOf(value) >= 0)
                        {
                            groupInfo.ChannelNode.Add(chanInfo);
                        }
                    }
                }
                else if (type == 4 && lstAllChanInfo != null)
                {
                    foreach (ChannelInfo chanInfo in lstAllChanInfo)
                    {
                        if (chanInfo.ChanIP.IndexOf(value) >= 0)
                        {
                            groupInfo.ChannelNode.Add(chanInfo);
                        }
                    }
                }
                else if (type == 5 && lstAllChanInfo != null)
                {
                    foreach (ChannelInfo chanInfo in lstAllChanInfo)
                    {
                        // ID search compares the full decimal text, so "id:12" keeps channel 12
                        // but not 123.
                        if (chanInfo.ChanID.ToString().Equals(value))
                        {
                            groupInfo.ChannelNode.Add(chanInfo);
                        }
                    }
                }
                else
                {
                    if (lstAllChanInfo != null)
                    {
                        // Without a prefix the whole key is tried against several fields: name,
                        // number and tag by substring, IP and ID by exact equality. The key "12"
                        // keeps channels whose name or number contains 12, plus channel ID 12, but
                        // not IP 10.0.0.12.
                        foreach (ChannelInfo chanInfo in lstAllChanInfo)
                        {
                            if (chanInfo.ChanName.IndexOf(key) >= 0 || chanInfo.ChanNo.IndexOf(key) >= 0 || chanInfo.ChanIP.Equals(key) || chanInfo.TagName?.IndexOf(key) >= 0 || chanInfo.ChanID.ToString().Equals(key))
                            {
                                groupInfo.ChannelNode.Add(chanInfo);
                            }
                        }
                    }
                }

                // The root label carries the match count in parentheses; three matches append (3).
                groupInfo.NodeName = $"镜头搜索结果({groupInfo.ChannelNode.Count})";
                CloseSearchButtonVisibled = true;

                EventDataContext dataContext = new EventDataContext();
                dataContext.Code = MsgType.ShowWinChannelSearch;
                // The result travels as a one-element list so the receiver gets a tree root rather
                // than a bare channel list.
                dataContext.ParameterData = groupInfos;
                dataContext.SourceModule = "MainModule";
                SysStaticCache.EventAggregator.GetEvent<ModuleToContainerEvent>().Publish(dataContext);

            }

            
        }

        

        /// <summary>
        /// Undoes a search by putting the stored group list back in Nodes and clearing the close
        /// button and keyword. It needs InitData to have stored a group list first.
        /// </summary>
        private void CloseSearch()
        {
            Nodes.Clear();
            foreach (ChanGroupInfo item in lstAllChanGroup)
            {
                Nodes.Add(item);
            }
            CloseSearchButtonVisibled = false;
            SearchKeyWord = string.Empty;
        }

        /// <summary>
        /// Asks the speech module, through SpeechEvents, to show its window; ParameterData repeats
        /// the request name.
        /// </summary>
        private void OpenSpeechWindow()
        {

            EventDataContext dataContext = new EventDataContext();
            dataContext.Code = MsgType.ShowSpeechWindow;
            dataContext.SourceModule = "SpeechModel";
            dataContext.ParameterData = "ShowSpeechWindow";
            SysStaticCache.EventAggregator.GetEvent<SpeechEvents>().Publish(dataContext);

        }

        /// <summary>
        /// Shows one layer in the tree. For 99999 it builds, or reuses from rodGroupInfo, a tree of
        /// regions, poles and channels from ChannelCache. If that cache has no groups it returns
        /// with Nodes unchanged and rodGroupInfo still null, so a later call tries again. Any other
        /// ID is looked up in lstAllChanGroup and becomes the only root, expanded; an unknown ID
        /// leaves Nodes unchanged.
        /// </summary>
        public void LoadGroupLayer(int layerID)
        {
            if (layerID == 99999)
            {
                if (rodGroupInfo == null)
                {
                    if (ChannelCache.DictGroup != null && ChannelCache.DictGroup.Count > 0)
                    {
                        rodGroupInfo = new ChanGroupInfo();
                        rodGroupInfo.IsExpanded = true;
                        List<LayerPoint> temp = ChannelCache.DicChannelRod.Values.ToList();

                        rodGroupInfo.ChildNode = new List<ChanGroupInfo>();

                        int allCount = 0;
                        int allOnlineCount = 0;

                        // Region numbers 50 to 60 are tried in order. Enum.TryParse accepts a
                        // numeric string even when the enum has no member for it, and the region
                        // node is then named by the number itself.
                        for (int i = 50; i < 61; i++)
                        {
                            string val = i.ToString();
                            RodRegionEnum region = RodRegionEnum.南头所;
                            if (Enum.TryParse(val, out region))
                            {
                                ChanGroupInfo regionInfo = new ChanGroupInfo();
                                regionInfo.NodeName = region.ToString();

                                // A pole belongs to the region whose number equals its parentUid
                                // as text, and poles are sorted by pointId.
                                List<LayerPoint> childTemp = temp.Where(o => o.parentUid == i.ToString()).ToList().OrderBy(order => order.pointId).ToList();

                                // regionCount and regionOnlineCount are declared in the loop header, so they
                                // accumulate across all poles of one region and reset for the next region.
                                // The region name is rewritten after each pole and ends with the
                                // totals. For example, poles with 2/3 and 1/2 give "region(3/5)".
                                for (int regionCount = 0, regionOnlineCount = 0, count = 0; count < childTemp.Count; count++)
                                {
                                    LayerPoint pole = childTemp[count];
                                    ChanGroupInfo child = new ChanGroupInfo();

                                    // A pole with no items still gets a child node, but one
                                    // without a NodeName. Item IDs that fail int.TryParse or are
                                    // not found in the cache are skipped and counted nowhere.
                                    if (pole.Items.Count > 0)
                                    {
                                        int poleOnlineCount = 0;
                                        int poleCount = 0;
                                        for (int m = 0; m < pole.Items.Count; m++)
                                        {
                                            int chanID = -1;
                                            if (int.TryParse(pole.Items[m].chanId, out chanID))
                                            {
                                                ChannelInfo chInfo = ChannelCache.FindChanInfoById(chanID);
                                                if (chInfo != null)
                                                {
                                                    if (chInfo.IsOnline)
                                                    {
                                                        regionOnlineCount++;
                                                        allOnlineCount++;
                                                        poleOnlineCount++;
                                                    }
                                                    regionCount++;
                                                    allCount++;
                                                    poleCount++;
                                                    child.ChannelNode.Add(chInfo);
                                                }
                                            }
                                        }
                                        // Pole label is name(online/total). Three items, one ID
                                        // unparseable and one of the two found channels online,
                                        // give "pointName(1/2)".
                                        child.NodeName = pole.pointName + "(" + poleOnlineCount.ToString() + "/" + poleCount.ToString() + ")";
                                    }
                                    regionInfo.ChildNode.Add(child);
                                    regionInfo.NodeName = region.ToString() + "(" + regionOnlineCount.ToString() + "/" + regionCount.ToString() + ")";
                                }
                                rodGroupInfo.ChildNode.Add(regionInfo);
                            }
                        }
                        // The root label totals every counted channel across all regions in the
                        // same online/total form.
                        rodGroupInfo.NodeName = "立杆信息(" + allOnlineCount.ToString() + "/" + allCount.ToString() + ")";
                    }
                    else
                    {
                        return;
                    }
                }
                Nodes = new ObservableCollection<ChanGroupInfo>() { rodGroupInfo };
            }
            else
            {
                // The node shown is what the found group's Clone returns; a null result leaves
                // Nodes as it was.
                ChanGroupInfo groupInfo = ChannelTreeCommandMethod.FindGroupForGroupID(lstAllChanGroup, layerID);
                if (groupInfo != null)
                {
                    object obj = groupInfo.Clone();
                    if (obj == null)
                    {
                        return;
                    }

                    ChanGroupInfo info = obj as ChanGroupInfo;
                    if (info != null)
                    {
                        info.IsExpanded = true;
                    }

                    Nodes = new ObservableCollection<ChanGroupInfo>() { info };
                }
            }
        }

        /// <summary>
        /// Returns a camera count for a layer without touching Nodes or rodGroupInfo. A null or
        /// empty group cache gives 0. For other IDs it returns the found group's ChannelCount, or 0
        /// when lstAllChanGroup has no such group.
        /// </summary>
        public int LoadGroupLayerCount(int layerID)
        {
            int cameraCount = -1;
            if (ChannelCache.DictGroup != null && ChannelCache.DictGroup.Count > 0)
            {
                ChanGroupInfo groupInfo = null;

                if (layerID == 99999)
                {
                    if (groupInfo == null)
                    {
                        groupInfo = new ChanGroupInfo();
                        groupInfo.IsExpanded = true;
                        List<LayerPoint> temp = ChannelCache.DicChannelRod.Values.ToList();

                        groupInfo.ChildNode = new List<ChanGroupInfo>();

                        int allCount = 0;
                        int allOnlineCount = 0;

                        for (int i = 50; i < 61; i++)
                        {
                            string val = i.ToString();
                            RodRegionEnum region = RodRegionEnum.南头所;
                            if (Enum.TryParse(val, out region))
                            {
                                ChanGroupInfo regionInfo = new ChanGroupInfo();
                                regionInfo.NodeName = region.ToString();

                                List<LayerPoint> childTemp = temp.Where(o => o.parentUid == i.ToString()).ToList().OrderBy(order => order.pointId).ToList();

                                for (int regionCount = 0, regionOnlineCount = 0, count = 0; count < childTemp.Count; count++)
                                {
                                    LayerPoint pole = childTemp[count];
                                    ChanGroupInfo child = new ChanGroupInfo();

                                    if (pole.Items.Count > 0)
                                    {
                                        int poleOnlineCount = 0;
                                        int poleCount = 0;
                                        for (int m = 0; m < pole.Items.Count; m++)
                                        {
                                            int chanID = -1;
                                            if (int.TryParse(pole.Items[m].chanId, out chanID))
                                            {
                                                ChannelInfo chInfo = ChannelCache.FindChanInfoById(chanID);
                                                if (chInfo != null)
                                                {
                                                    if (chInfo.IsOnline)
                                                    {
                                                        regionOnlineCount++;
                                                        allOnlineCount++;
                                                        poleOnlineCount++;
                                                    }
                                                    regionCount++;
                                                    allCount++;
                                                    poleCount++;
                                                    child.ChannelNode.Add(chInfo);
                                                }
                                            }
                                        }
                                        child.NodeName = pole.pointName + "(" + poleOnlineCount.ToString() + "/" + poleCount.ToString() + ")";
                                    }
                                    regionInfo.ChildNode.Add(child);
                                    regionInfo.NodeName = region.ToString() + "(" + regionOnlineCount.ToString() + "/" + regionCount.ToString() + ")";
                                }
                                groupInfo.ChildNode.Add(regionInfo);
                            }
                        }
                        groupInfo.NodeName = "立杆信息(" + allOnlineCount.ToString() + "/" + allCount.ToString() + ")";
                        // For this layer the result is the number of entries taken from
                        // DicChannelRod, not the channel total gathered in allCount.
                        cameraCount = temp.Count;
                    }
                }
                else
                {
                    groupInfo = ChannelTreeCommandMethod.FindGroupForGroupID(lstAllChanGroup, layerID);
                    cameraCount = (groupInfo == null) ? 0 : groupInfo.ChannelCount;
                }


            }
            else
            {
                cameraCount = 0;
            }
            return cameraCount;
        }

        /// <summary>
        /// Reports the selection to listeners only for a search-result tree; the argument is sent
        /// as given, channel or group.
        /// </summary>
        public void SelectChanTreeItem(object chanInfo)
        {
            // 只有搜索窗体需要回写选定镜头
            if(this.IsSearchResult)
            {
                EventDataContext data = new EventDataContext();
                data.Code = MsgType.SelectChanNode;
                data.ParameterData = chanInfo;
                data.SourceModule = "VideoModule";
                PublishMsg<ChanTreeEvent, EventDataContext>(data);
            }
        }

        /// <summary>
        /// Replaces the tree with a fixed school tree: one root with four stage nodes whose
        /// children are cached groups looked up by fixed IDs. Each node's ChannelCount and
        /// OnLineCount sum its children's, and the root adds the four stages. Stages of 10/8,
        /// 20/15, 5/5 and 0/0 (channels/online) give a root of 35 channels, 28 online.
        /// </summary>
        public void ChangeSchoolTheme()
        {
            Nodes.Clear();
            //校园
            ChanGroupInfo info = new ChanGroupInfo() { ID = 1, ParentID = -1, NodeName = "示范校园" ,IsExpanded=true};
            //幼儿园
            ChanGroupInfo info1 = new ChanGroupInfo() { ID = 2, ParentID = 1, ParentNode = info, NodeName = "幼儿园" };
            //小学
            ChanGroupInfo info2 = new ChanGroupInfo() { ID = 3, ParentID = 1, ParentNode = info, NodeName = "小学" };
            //中学
            ChanGroupInfo info3 = new ChanGroupInfo() { ID = 4, ParentID = 1, ParentNode = info, NodeName = "中学" };
            //大学
            ChanGroupInfo info4 = new ChanGroupInfo() { ID = 5, ParentID = 1, ParentNode = info, NodeName = "大学" };

            List<int> camearaIDs = new List<int>();
            // IDs here and in the next two lists are group IDs passed to FindChanGroupByGroupId.
            // IDs not found are skipped.
            camearaIDs.AddRange(new int[] { 25616, 25627, 25628, 25618, 25617 });
            foreach (int id in camearaIDs)
            {
                ChanGroupInfo temp = ChannelCache.FindChanGroupByGroupId(id);
                if (temp != null)
                {
                    info1.ChildNode.Add(temp);
                    info1.ChannelCount += temp.ChannelCount;
                    info1.OnLineCount += temp.OnLineCount;
                }
            }

            camearaIDs.Clear();
            camearaIDs.AddRange(new int[] { 24334, 24336, 24343, 24347, 24348, 24350, 24352, 24366, 24367, 24368, 24369, 24371, 24403, 24575 });
            foreach (int id in camearaIDs)
            {
                ChanGroupInfo temp = ChannelCache.FindChanGroupByGroupId(id);
                if (temp != null)
                {
                    info2.ChildNode.Add(temp);
                    info2.ChannelCount += temp.ChannelCount;
                    info2.OnLineCount += temp.OnLineCount;
                    
                }
            }

            camearaIDs.Clear();
            camearaIDs.AddRange(new int[] { 24333, 24337, 24338, 24355, 24361, 24372, 24402, 1024961 });
            foreach (int id in camearaIDs)
            {
                ChanGroupInfo temp = ChannelCache.FindChanGroupByGroupId(id);
                if (temp != null)
                {
                    info3.ChildNode.Add(temp);
                    info3.ChannelCount += temp.ChannelCount;
                    info3.OnLineCount += temp.OnLineCount;
                }
            }
            camearaIDs.Clear();
            camearaIDs.AddRange(new int[] { });
            // University nodes look their IDs up as channels with FindChanInfoById, counting one
            // per channel and one online per channel whose IsOnline is set.
            ChanGroupInfo infoUniversity1 = new ChanGroupInfo() { ID = 6, ParentID = 5, NodeName = "高校一" };
            foreach (int id in camearaIDs)
            {
                ChannelInfo temp = ChannelCache.FindChanInfoById(id);
                if (temp != null)
                {
                    infoUniversity1.ChannelNode.Add(temp);
                    infoUniversity1.ChannelCount += 1;
                    infoUniversity1.OnLineCount += temp.IsOnline ? 1 : 0;
                }
            }

            camearaIDs.Clear();
            camearaIDs.AddRange(new int[] { });
            ChanGroupInfo infoUniversity2 = new ChanGroupInfo() { ID = 7, ParentID = 5, NodeName = "高校二" };
            foreach (int id in camearaIDs)
            {
                ChannelInfo temp = ChannelCache.FindChanInfoById(id);
                if (temp != null)
                {
                    infoUniversity2.ChannelNode.Add(temp);
                    infoUniversity2.ChannelCount += 1;
                    infoUniversity2.OnLineCount += temp.IsOnline ? 1 : 0;
                }
            }

            camearaIDs.Clear();
            camearaIDs.AddRange(new int[] { });
            ChanGroupInfo infoUniversity3 = new ChanGroupInfo() { ID = 8, ParentID = 5, NodeName = "高校三" };
            foreach (int id in camearaIDs)
            {
                ChannelInfo temp = ChannelCache.FindChanInfoById(id);
                if (temp != null)
                {
                    infoUniversity3.ChannelNode.Add(temp);
                    infoUniversity3.ChannelCount += 1;
                    infoUniversity3.OnLineCount += temp.IsOnline ? 1 : 0;
                }
            }
            // info4's totals are the sums of the three university nodes.
            info4.ChannelCount += infoUniversity1.ChannelCount;
            info4.OnLineCount += infoUniversity1.OnLineCount;
            info4.ChannelCount += infoUniversity2.ChannelCount;
            info4.OnLineCount += infoUniversity2.OnLineCount;
            info4.ChannelCount += infoUniversity3.ChannelCount;
            info4.OnLineCount += infoUniversity3.OnLineCount;


            info.ChildNode.Add(info1);
            info.ChildNode.Add(info2);
            info.ChildNode.Add(info3);
            info.ChildNode.Add(info4);
            info.ChannelCount += info1.ChannelCount;
            info.ChannelCount += info2.ChannelCount;
            info.ChannelCount += info3.ChannelCount;
            info.ChannelCount += info4.ChannelCount;
            info.OnLineCount += info1.OnLineCount;
            info.OnLineCount += info2.OnLineCount;
            info.OnLineCount += info3.OnLineCount;
            info.OnLineCount += info4.OnLineCount;

            // Only the root is added; the stage nodes hang from its ChildNode.
            Nodes.Add(info);
        }

        /// <summary>
        /// Restores the stored full group list as the roots and expands each one, as InitData does.
        /// Unlike CloseSearch it leaves the keyword and close button as they are.
        /// </summary>
        public void ChangeDefaultTheme()
        {
            Nodes.Clear();
            foreach (ChanGroupInfo groupInfo in lstAllChanGroup)
            {
                Nodes.Add(groupInfo);
                groupInfo.IsExpanded = true;
            }
        }

        /// <summary>
        /// Shows a single cached group chosen by a fixed ID, expanded; if the cache lacks it the
        /// tree stays empty after the Clear.
        /// </summary>
        public void ChangePartGroupTheme()
        {
            Nodes.Clear();
            ChanGroupInfo groupInfo = ChannelCache.FindChanGroupByGroupId(23555);
            if (groupInfo != null)
            {
                groupInfo.IsExpanded = true;
                Nodes.Add(groupInfo);
            }
        }

        /// <summary>
        /// Same as ChangePartGroupTheme, with a different fixed group ID.
        /// </summary>
        public void ChangePoliceTheme()
        {
            Nodes.Clear();
            ChanGroupInfo groupInfo = ChannelCache.FindChanGroupByGroupId(23873);
            if (groupInfo != null)
            {
                groupInfo.IsExpanded = true;
                Nodes.Add(groupInfo);
            }
        }

        /// <summary>
        /// Builds one new root over a fixed list of cached groups, summing their channel and online
        /// counts; IDs not found are skipped.
        /// </summary>
        public void ChangeParkTheme()
        {
            Nodes.Clear();
            ChanGroupInfo info = new ChanGroupInfo() { ID = 1, ParentID = -1, NodeName = "示范公园", IsExpanded = true};
            List<int> camearaIDs = new List<int>();
            camearaIDs.AddRange(new int[] { 24583, 24591, 24592, 24596, 26016, 26017, 26019, 24867, 24900, 26035,24339,24356,24364 });
            foreach (int id in camearaIDs)
            {
                ChanGroupInfo temp = ChannelCache.FindChanGroupByGroupId(id);
                if (temp != null)
                {
                    info.ChildNode.Add(temp);
                    info.ChannelCount += temp.ChannelCount;
                    info.OnLineCount += temp.OnLineCount;
                }
            }
            Nodes.Add(info);
        }

        /// <summary>
        /// Collects every cached channel whose IsMasked is true under one root, counting one per
        /// channel and one online per channel with IsOnline set.
        /// </summary>
        public void ChangeMarkerTheme()
        {
            Nodes.Clear();
            ChanGroupInfo info = new ChanGroupInfo() { ID = 1, ParentID = -1, NodeName = "视频标签", IsExpanded = true };
           
            foreach (ChannelInfo chanInfo in ChannelCache.ChannelDic.Values)
            {
                if (chanInfo.IsMasked)
                {
                    info.ChannelNode.Add(chanInfo);
                    info.ChannelCount += 1;
                    info.OnLineCount += chanInfo.IsOnline ? 1 : 0;
                }
            }
            Nodes.Add(info);
        }

        public void ChangeGunBallTheme()
        {
            Nodes.Clear();
            ChanGroupInfo info = new ChanGroupInfo() { ID = 1, ParentID = -1, NodeName = "交通应用", IsExpanded = true };

            // Keys of DictGunBallMapping are treated as channel numbers and resolved with
            // FindChanInfoByChanNo; keys with no matching channel are skipped.
            foreach (var item in ChannelCache.DictGunBallMapping.Keys)
            {
                ChannelInfo chanInfo = ChannelCache.FindChanInfoByChanNo(item);
                if(chanInfo!=null)
                {
                    info.ChannelNode.Add(chanInfo);
                    info.ChannelCount += 1;
                    info.OnLineCount += chanInfo.IsOnline ? 1 : 0;
                }           
            }
            Nodes.Add(info);
        }
    }
}
