/*
 * Code-behind for a tree of turn groups and channels that binds to a TreeViewModel, shows a
 * context menu that fits the current selection, and lets channel nodes be dragged out. Init must
 * run before use: it stores the view model and makes it the DataContext, and both menu handlers
 * dereference it. When the menu opens, the items shown depend first on SelectedItem, then on
 * SelectedItemForTurn, and for a GroupTurn also on its owner and TreeType. Pressing the left
 * button and moving over a ChannelInfo node starts a copy drag. The shared mAdornerLayer field is
 * set only while that drag runs, which lets OnQueryContinueDrag keep the drag adorner redrawn.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using DorriRo.Core.Drag;
using DorriRo.Core.UtilityMethod;

namespace DorriRo.Control.ChanTree
{
    /// <summary>
    /// TurnTreeView.xaml 的交互逻辑
    /// </summary>
    public partial class TurnTreeView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Assigned only by Init, so it is null until Init is called.
        /// </summary>
        public TreeViewModel viewModel;

        public TurnTreeView()
        {
            InitializeComponent();
            // Wired after InitializeComponent because tvTurn exists only once the XAML has loaded.
            AttachEvents();
        }

        /// <summary>
        /// Non-null only while DoDragDrop is running, which is how OnQueryContinueDrag tells that a
        /// drag is in progress.
        /// </summary>
        private AdornerLayer mAdornerLayer = null;
        /// <summary>
        /// Calling it again swaps both the field and the DataContext, so the bindings follow the
        /// new model.
        /// </summary>
        public void Init(TreeViewModel model)
        {
            viewModel = model;
            this.DataContext = viewModel;
        }

        private void tvTurn_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            System.Windows.Controls.TreeView tv = sender as System.Windows.Controls.TreeView;
            // Only the menu of the tree named tvTurn is adjusted; opening from any other sender
            // leaves its items unchanged.
            if (tv.Name == "tvTurn")
            {
                // The branches are tested in order, so when both SelectedItem and
                // SelectedItemForTurn are set, only the play, stop, record and channel detail
                // items show.
                if (viewModel.SelectedItem != null)
                {
                    AddTurn.Visibility = Visibility.Collapsed;
                    UpdateTurn.Visibility = Visibility.Collapsed;
                    DeleteTurn.Visibility = Visibility.Collapsed;
                    StartTurn.Visibility = Visibility.Collapsed;
                    TurnPara.Visibility = Visibility.Collapsed;
                    AddOrgan.Visibility = Visibility.Collapsed;
                    UpdateOrgan.Visibility = Visibility.Collapsed;
                    DeleteOrgan.Visibility = Visibility.Collapsed;
                    ShareOrgan.Visibility = Visibility.Collapsed;
                    mItemPlay.Visibility = Visibility.Visible;
                    mItemPlayByContainer.Visibility = Visibility.Visible;
                    mItemStop.Visibility = Visibility.Visible;
                    mItemRecordPlay.Visibility = Visibility.Visible;
                    mItemChannelDetail.Visibility = Visibility.Visible;
                }
                else if (viewModel.SelectedItemForTurn != null)
                {
                    // Starts with every turn and organization item visible and the playback items
                    // hidden, then the GroupTurn checks below hide some of them; a selection that
                    // is not a GroupTurn keeps them all.
                    AddTurn.Visibility = Visibility.Visible;
                    UpdateTurn.Visibility = Visibility.Visible;
                    DeleteTurn.Visibility = Visibility.Visible;
                    StartTurn.Visibility = Visibility.Visible;
                    TurnPara.Visibility = Visibility.Visible;
                    AddOrgan.Visibility = Visibility.Visible;
                    UpdateOrgan.Visibility = Visibility.Visible;
                    DeleteOrgan.Visibility = Visibility.Visible;
                    ShareOrgan.Visibility = Visibility.Visible;
                    mItemPlay.Visibility = Visibility.Collapsed;
                    mItemPlayByContainer.Visibility = Visibility.Collapsed;
                    mItemStop.Visibility = Visibility.Collapsed;
                    mItemRecordPlay.Visibility = Visibility.Collapsed;
                    mItemChannelDetail.Visibility = Visibility.Collapsed;

                    Model.Video.GroupTurn turn = viewModel.SelectedItemForTurn as Model.Video.GroupTurn;
                    if (turn != null)
                    {
                        // For a turn owned by another user, only StartTurn and TurnPara remain
                        // visible.
                        if (turn.UserID != DataCache.UserCache.User.User_ID)
                        {
                            AddTurn.Visibility = Visibility.Collapsed;
                            UpdateTurn.Visibility = Visibility.Collapsed;
                            DeleteTurn.Visibility = Visibility.Collapsed;
                            AddOrgan.Visibility = Visibility.Collapsed;
                            UpdateOrgan.Visibility = Visibility.Collapsed;
                            DeleteOrgan.Visibility = Visibility.Collapsed;
                            ShareOrgan.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            // For the owner's own turn, TreeType 0 leaves AddTurn and the
                            // organization items, and any other value leaves UpdateTurn,
                            // DeleteTurn, StartTurn and TurnPara.
                            if (turn.TreeType == 0)
                            {
                                UpdateTurn.Visibility = Visibility.Collapsed;
                                DeleteTurn.Visibility = Visibility.Collapsed;
                                StartTurn.Visibility = Visibility.Collapsed;
                                TurnPara.Visibility = Visibility.Collapsed;
                            }
                            else
                            {
                                AddTurn.Visibility = Visibility.Collapsed;
                                AddOrgan.Visibility = Visibility.Collapsed;
                                UpdateOrgan.Visibility = Visibility.Collapsed;
                                DeleteOrgan.Visibility = Visibility.Collapsed;
                                ShareOrgan.Visibility = Visibility.Collapsed;
                            }
                        }
                    }
                }
                else
                {
                    // With nothing selected, AddOrgan is the only item shown.
                    AddTurn.Visibility = Visibility.Collapsed;
                    UpdateTurn.Visibility = Visibility.Collapsed;
                    DeleteTurn.Visibility = Visibility.Collapsed;
                    StartTurn.Visibility = Visibility.Collapsed;
                    TurnPara.Visibility = Visibility.Collapsed;
                    AddOrgan.Visibility = Visibility.Visible;
                    UpdateOrgan.Visibility = Visibility.Collapsed;
                    DeleteOrgan.Visibility = Visibility.Collapsed;
                    ShareOrgan.Visibility = Visibility.Collapsed;
                    mItemPlay.Visibility = Visibility.Collapsed;
                    mItemPlayByContainer.Visibility = Visibility.Collapsed;
                    mItemStop.Visibility = Visibility.Collapsed;
                    mItemRecordPlay.Visibility = Visibility.Collapsed;
                    mItemChannelDetail.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Hands the right-click to the view model, which selects the node under the cursor for
        /// the context menu.
        /// </summary>
        private void tvTurn_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            viewModel.NodeMouseRightButtonDownCommand.Execute(e);
        }

        #region 拖拽设置

        private void AttachEvents()
        {
            tvTurn.MouseMove += OnPreviewMouseMove;
            tvTurn.QueryContinueDrag += OnQueryContinueDrag;
        }
        /// <summary>
        /// Attached to the bubbling MouseMove event despite its name.
        /// </summary>
        private void OnPreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.LeftButton != MouseButtonState.Pressed)
                return;

            // Keeps a drag on a Thumb, such as a scroll bar's, from starting an item drag.
            if (e.OriginalSource is Thumb)
                return; // ignore thumb.

            // Hit-tests at the cursor and walks up to the enclosing TreeViewItem; empty space
            // yields no item and nothing happens.
            Point pos = e.GetPosition(tvTurn);
            HitTestResult hit = VisualTreeHelper.HitTest(tvTurn, pos);
            if (hit == null) return;

            TreeViewItem tItem = ControlHelper.FindVisualParent<TreeViewItem>(hit.VisualHit);

            if (tItem != null)
            {
                // Only ChannelInfo nodes can be dragged; any other node returns here.
                if (!(tItem.DataContext is Model.Video.ChannelInfo))
                {
                    return;
                }
                var adorner = new DragDropAdorner(tItem);
                mAdornerLayer = AdornerLayer.GetAdornerLayer(tvTurn);
                if (mAdornerLayer != null)
                {
                    mAdornerLayer.Add(adorner);
                    // DoDragDrop blocks until the drop or cancel, so the adorner is removed only
                    // after the drag ends; the dropped data is the ChannelInfo itself and only
                    // Copy is offered.
                    System.Windows.DragDrop.DoDragDrop(
                        tvTurn,
                        tItem.DataContext,
                        DragDropEffects.Copy);
                    mAdornerLayer.Remove(adorner);
                }
                // Cleared so that OnQueryContinueDrag stops updating once the drag is over.
                mAdornerLayer = null;
            }
        }

        private void OnQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            if (mAdornerLayer != null)
            {
                // Runs on every drag query and asks the layer to re-render its adorners while the
                // drag continues.
                mAdornerLayer.Update();
            }
        }

        #endregion
    }
}
