/*
 * A WPF user control that shows a channel tree bound to a TreeViewModel handed in through Init,
 * and ties the tree's mouse, drag and context-menu input to that model. Dragging a node starts a
 * blocking DoDragDrop with the node's data item as payload, while an adorner gives visual
 * feedback. A Prism ChanTreeEvent published elsewhere can move the selection to a given channel,
 * and a static flag keeps that subscription to one loaded instance. Init must run before
 * right-click, context-menu, SetLoading or ChangeChanTreeTheme, since each of them dereferences
 * Model.
 */
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using DorriRo.Core;
using DorriRo.Core.Drag;
using DorriRo.Core.Events;
using DorriRo.Core.UtilityMethod;
using DorriRo.Model.Sys;
using DorriRo.Model.Video;
using DorriRo.Skin;

namespace DorriRo.Control.ChanTree
{
    public partial class ChanTreeView : UserControl
    {
        /// <summary>
        /// Static, so one loaded instance at a time holds the ChanTreeEvent subscription; the
        /// holder clears it when it unloads and drops the subscription.
        /// </summary>
        private static bool MainTreeInit = false;
        public TreeView MainTree
        {
            get { return tvChanTree; }
        }
        public TreeViewModel Model { get; set; }

        private bool isSearch = true;
        /// <summary>
        /// Setting false collapses grid rows 0 and 1 and hides the theme and history buttons;
        /// setting true restores neither. The model's IsSearchResult always holds the inverse, but
        /// only if Model is already set when this setter runs, because Init does not copy the value
        /// later.
        /// </summary>
        public bool IsSearch
        {
            get { return isSearch; }
            set
            {
                isSearch = value;
                if (!isSearch)
                {
                    gridChanTree.RowDefinitions[0].Height = new GridLength(0);
                    gridChanTree.RowDefinitions[1].Height = new GridLength(0);
                    SetCtrlState(false);
                }
                if (Model != null)
                {
                    Model.IsSearchResult = !value;
                }
            }
        }
        /// <summary>
        /// When true, a group node can be dragged only if it has no children; groups with children
        /// are never dragged.
        /// </summary>
        public bool IsCanDragChanGroupInfo { get; set; } = false;

        /// <summary>
        /// Non-null only while DoDragDrop is running in OnPreviewMouseMove, so OnQueryContinueDrag
        /// refreshes the layer only during this control's own drag.
        /// </summary>
        private AdornerLayer mAdornerLayer = null;

        public ChanTreeView()
        {
            InitializeComponent();
            AttachEvents();
            this.Loaded += new RoutedEventHandler((sender, e) =>
            {
                // Contains stops a second subscription of the same handler. UIThread delivery lets
                // EventHandle touch the selection behavior directly. The strong reference taken by
                // passing true is why Unloaded must unsubscribe.
                if (!MainTreeInit)
                {
                    if (!SysStaticCache.EventAggregator.GetEvent<ChanTreeEvent>().Contains(EventHandle))
                    {
                        SysStaticCache.EventAggregator.GetEvent<ChanTreeEvent>().Subscribe(EventHandle, ThreadOption.UIThread, true);
                    }
                    MainTreeInit = true;
                }
            });
            this.Unloaded += new RoutedEventHandler((sender, e) =>
            {
                // Contains matches only this instance's delegate, so an instance that never
                // subscribed leaves the static flag set for the instance that did.
                if (SysStaticCache.EventAggregator.GetEvent<ChanTreeEvent>().Contains(EventHandle))
                {
                    SysStaticCache.EventAggregator.GetEvent<ChanTreeEvent>().Unsubscribe(EventHandle);
                    MainTreeInit = false;
                }
            });

        }

        public void Init(TreeViewModel viewModel)
        {
            Model = viewModel;
            this.DataContext = Model;
        }

        /// <summary>
        /// For the main tree, every item is collapsed first. A non-channel selection then shows
        /// only updateCammer, and a channel selection shows all items. For any other source, Play
        /// and Stop are enabled as opposites based on whether the selected channel is playing.
        /// </summary>
        private void ContextMenu_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            TreeView source = sender as TreeView;
            if (source.Name == "tvChanTree")
            {
                foreach (FrameworkElement item in this.menu.Items)
                {
                    item.Visibility = Visibility.Collapsed;
                }
                if (!(this.Model.SelectedItem is ChannelInfo))
                {
                    updateCammer.Visibility = Visibility.Visible;
                }
                else
                {
                    foreach (FrameworkElement item in this.menu.Items)
                    {
                        item.Visibility = Visibility.Visible;
                    }
                }

            }
            else
            {
                ChannelInfo tmpChannelInfo = this.Model.SelectedItem as ChannelInfo;
                if (tmpChannelInfo.IsPlaying)
                {
                    mItemPlay.IsEnabled = false;
                    mItemStop.IsEnabled = true;
                }
                else
                {
                    mItemPlay.IsEnabled = true;
                    mItemStop.IsEnabled = false;
                }
            }
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Does nothing until borderText has been assigned.
            if (borderText == null)
                return;

            CheckBox chk = sender as CheckBox;
            // The two check boxes act as an exclusive pair: checking one unchecks the other. Row 1
            // is set to 32 for text search and 55 for the rod-number panel.
            if (chk.Name == "SearchText")
            {
                borderText.Visibility = Visibility.Visible;
                borderRodNumber.Visibility = Visibility.Hidden;

                SearchRod.IsChecked = false;
                gridChanTree.RowDefinitions[1].Height = new GridLength(32.0);
            }
            else  //SearchRod
            {
                borderText.Visibility = Visibility.Hidden;
                borderRodNumber.Visibility = Visibility.Visible;

                SearchText.IsChecked = false;
                gridChanTree.RowDefinitions[1].Height = new GridLength(55.0);
            }
        }

        #region 拖拽

        private void AttachEvents()
        {
            // Despite its name, OnPreviewMouseMove is attached to the bubbling MouseMove event.
            this.tvChanTree.MouseMove += new MouseEventHandler(OnPreviewMouseMove);
            this.tvChanTree.QueryContinueDrag += new QueryContinueDragEventHandler(OnQueryContinueDrag);
        }

        private void OnPreviewMouseMove(object sender, MouseEventArgs e)
        {
            // A drag starts on the first move with the left button held; there is no minimum
            // distance.
            if (Mouse.LeftButton != MouseButtonState.Pressed)
                return;
            // Moves on a Thumb, such as a scroll bar thumb, are scrolling and must not start a
            // drag.
            if (e.OriginalSource is System.Windows.Controls.Primitives.Thumb)
            {
                return;
            }

            Point point = e.GetPosition(this.tvChanTree);
            HitTestResult result = VisualTreeHelper.HitTest(this.tvChanTree, point);
            if (result == null)
                return;
            // The hit can be any visual inside the item template, so the search walks up to the
            // owning TreeViewItem.
            TreeViewItem treeViewItem = ControlHelper.FindVisualParent<TreeViewItem>(result.VisualHit);
            if (treeViewItem != null)
            {
                if (treeViewItem.DataContext is ChanGroupInfo)
                {
                    ChanGroupInfo Gp = treeViewItem.DataContext as ChanGroupInfo;
                    if (Gp != null && (Gp.ChildNode.Count > 0 || !IsCanDragChanGroupInfo))
                    {
                        return;
                    }
                }
                DragDropAdorner adorner = new DragDropAdorner(treeViewItem);
                this.mAdornerLayer = AdornerLayer.GetAdornerLayer(this.tvChanTree);
                if (this.mAdornerLayer != null)
                {
                    this.mAdornerLayer.Add(adorner);
                    // DoDragDrop blocks until the drop finishes or is cancelled, which is why the
                    // adorner can be removed right after it returns.
                    DragDrop.DoDragDrop(this.tvChanTree, treeViewItem.DataContext, DragDropEffects.Copy);
                    this.mAdornerLayer.Remove(adorner);
                }
                else
                {
                    DragDrop.DoDragDrop(this.tvChanTree, treeViewItem.DataContext, DragDropEffects.Copy);
                }
                this.mAdornerLayer = null;
            }
        }

        private void OnQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            // QueryContinueDrag fires repeatedly during the drag, so the adorner layer is redrawn
            // while the drag runs.
            if (this.mAdornerLayer != null)
            {
                this.mAdornerLayer.Update();
            }
        }

        private void OnDrop(object sender, DragEventArgs e)
        {
            // Marking the drop handled keeps enclosing elements from processing it again.
            e.Handled = true;
        }

        private void OnDragEnter(object sender, DragEventArgs e)
        {
        }

        private void OnDragOver(object sender, DragEventArgs e)
        {
            // Always Copy, the only effect DoDragDrop in this control allows.
            e.Effects = DragDropEffects.Copy;
        }
        #endregion

        #region 选中或取消通道外观

        /// <summary>
        /// 选中节点时展开或收起
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TvChanTree_Selected(object sender, RoutedEventArgs e)
        {
            // Selected bubbles up from nested items, so OriginalSource is the item actually
            // selected and not the tree.
            if (e.OriginalSource is TreeViewItem)
            {
                TreeViewItem item = e.OriginalSource as TreeViewItem;
                item.IsExpanded = !item.IsExpanded;
            }
        }

        #endregion 

        #region [ListView事件]
        /// <summary>
        /// A click toggles expansion on release.
        /// </summary>
        private void TvChanTree_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A ToggleButton, such as an item's expander, already flips expansion itself; handling
            // it here would flip it twice.
            if (e.OriginalSource is System.Windows.Controls.Primitives.ToggleButton)
            {
                return;
            }
            TreeViewItem item = CommonMethod.VisualUpwardSearch<TreeViewItem>(e.OriginalSource as DependencyObject) as TreeViewItem;
            if (item == null)
            {
                return;
            }
            // SetCurrentValue changes the value without replacing any binding on IsExpanded.
            item.SetCurrentValue(TreeViewItem.IsExpandedProperty, !item.IsExpanded);
            // Channel clicks reach the model only when IsSearch is false, which is the
            // search-result mode.
            if (!IsSearch)
            {
                if (item.DataContext is ChannelInfo)
                {
                    Model.SelectChanTreeItem(item.DataContext);
                }
            }
        }

        /// <summary>
        /// Hands the right-click to the view model, which selects the node under the cursor for
        /// the context menu.
        /// </summary>
        private void tvChanTree_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The raw mouse arguments go to the command, so the view model works out which node
            // was hit.
            Model.NodeMouseRightButtonDownCommand.Execute(e);
        }

        private void TreeViewItem_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
        }
        #endregion

        #region 通道树事件

        private void EventHandle(Core.Events.EventDataContext arg)
        {
            // Other message codes, and payloads that are not a ChannelInfo, are ignored.
            if (arg.Code == DorriRo.Model.Sys.MsgType.SelectChanNode)
            {
                ChannelInfo findChanInfo = arg.ParameterData as ChannelInfo;
                if (findChanInfo != null)
                {
                    // Setting the behavior's SelectedItem selects the matching node in the tree
                    // without a click.
                    selectBehavior.SelectedItem = findChanInfo;
                }
            }
        }
        #endregion

        /// <summary>
        /// 切换左侧树的主题样式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnChangeChanTheme_Click(object sender, RoutedEventArgs e)
        {
            // Index 0 or 2 shows the selector and moves it to 1; any other index hides it and
            // resets it to 0. For example, pressing at index 1 gives a hidden selector at index 0.
            if (tranChanTheme.SelectedIndex == 0 || tranChanTheme.SelectedIndex == 2)
            {
                tranChanTheme.Visibility = Visibility.Visible;
                tranChanTheme.SelectedIndex = 1;
            }
            else
            {
                tranChanTheme.Visibility = Visibility.Collapsed;
                tranChanTheme.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// 设置相关显示状态
        /// </summary>
        public void SetCtrlState(bool visible)
        {
            if (visible)
            {
                btnChangeChanTheme.Visibility = Visibility.Visible;
                tranChanTheme.Visibility = Visibility.Visible;
                btnHistoryPlay.Visibility = Visibility.Visible;
            }
            else
            {
                btnChangeChanTheme.Visibility = Visibility.Collapsed;
                tranChanTheme.Visibility = Visibility.Collapsed;
                btnHistoryPlay.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 根据名称切换左侧树的主题样式
        /// </summary>
        /// <param name="themeName"></param>
        public void ChangeChanTreeTheme(string themeName)
        {
            // Names other than "Traffic" and "Default" change nothing. The check box is set before
            // the model switches theme, so both stay in step.
            if (themeName == "Traffic")
            {
                this.chbThemeGunBall.IsChecked = true;
                Model.ChangeGunBallTheme();
            }
            else if (themeName == "Default")
            {
                this.chbThemeDefault.IsChecked = true;
                Model.ChangeDefaultTheme();
            }
        }

        /// <summary>
        /// 设置树下面改变程序换肤是树区域loading重画
        /// </summary>
        public void SetLoading(bool isShowLoading)
        {
            // Only forwards the flag; the model decides how the loading state is shown.
            Model.IsLoading = isShowLoading;
        }

        public void InitCtrlState(bool isMain)
        {
            // False leaves btnSpeech at whatever visibility it already has.
            if (isMain)
            {
                btnSpeech.Visibility = Visibility.Visible;
            }
        }
    
        /// <summary>
        /// 动态设置通道树ScrollViewer属性，在鼠标进入时显示滚动条，离开时隐藏滚动条
        /// 解决相关滚动条显示问题
        /// </summary>
        private void tvChanTree_MouseEnter(object sender, MouseEventArgs e)
        {
            // Auto shows the bars only while the content overflows and the pointer is over the
            // tree.
            tvChanTree.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Auto);
            tvChanTree.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Auto);
        }
        private void tvChanTree_MouseLeave(object sender, MouseEventArgs e)
        {
            // Hidden removes the bars from view but still lets the tree scroll, for example with
            // the wheel.
            tvChanTree.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Hidden);
            tvChanTree.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Hidden);
        }
    }

}
