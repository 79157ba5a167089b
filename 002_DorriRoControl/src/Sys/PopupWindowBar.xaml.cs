/*
 * Shows a bar listing open popup windows and keeps it in step with the shared MutilScreenEvent
 * from SysStaticCache.EventAggregator. On Loaded it finds the host window, hooks F2 to toggle the
 * bar and subscribes EventHandle if it is not already subscribed. OpenWindow messages add entries,
 * with the first message loading a whole list. CloseWindow messages remove entries and hide the
 * bar once it is empty. Showing and hiding run through two storyboards, and the Visibled flag
 * drops only when the hide animation completes. In multi-screen mode an item can be dragged onto a
 * screen grid, and the drop moves its window to the screen index held in that grid's Tag.
 */
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using DorriRo.Control.Sys;
using DorriRo.Core.Drag;
using DorriRo.Core.Events;
using DorriRo.Core.UtilityMethod;
using DorriRo.Core.ViewModels;
using DorriRo.Model.Sys;
using DorriRo.Skin;

namespace DorriRo.Control.Sys
{
    /// <summary>
    /// PopupWindowBar.xaml 的交互逻辑
    /// </summary>
    public partial class PopupWindowBar : UserControl
    {
        /// <summary>
        /// Host window, found on Loaded and null before that; OpenWindow filtering and
        /// ShowMutiScreenBar messages compare against it.
        /// </summary>
        Window parentWindow = null;

        /// <summary>
        /// 是否执行全部数据初始化
        /// 目前只了解到由第一个窗口执行全部数据初始化
        /// </summary>
        bool isDataInitialized = false;
        /// <summary>
        /// 用于处理拖放操作时的适应器
        /// </summary>
        AdornerLayer mAdornerLayer = null;
        /// <summary>
        /// Created in the constructor and used as the DataContext, so the bindings and this code
        /// share the same list and Visibled flag.
        /// </summary>
        PopupWindowBarViewModel Model = null;

        /// <summary>
        /// 显示动画
        /// </summary>
        Storyboard sbShow = null;
        /// <summary>
        /// 隐藏动画
        /// </summary>
        Storyboard sbHidden = null;

        /// <summary>
        /// InitializeComponent must run first, because FindResource and the named elements used by
        /// AttachEvents and InitScreen depend on it.
        /// </summary>
        public PopupWindowBar()
        {
            InitializeComponent();

            Model = new PopupWindowBarViewModel();
            DataContext = Model;

            // Loaded can fire more than once, so the KeyDown handler is removed before it is
            // added, and the subscription is guarded by Contains.
            Loaded += (target, arg) => {
                parentWindow = ControlHelper.FindWindow(this);
                if (parentWindow != null)
                {
                    parentWindow.Closing += (sender, e) =>
                    {
                        SysStaticCache.EventAggregator.GetEvent<MutilScreenEvent>().Unsubscribe(EventHandle);
                    }; ;
                    // Taken off first, so a second Loaded leaves one F2 handler.
                    parentWindow.KeyDown -= ParentWindow_KeyDown;
                    parentWindow.KeyDown += ParentWindow_KeyDown;
                }

                if (!SysStaticCache.EventAggregator.GetEvent<MutilScreenEvent>().Contains(EventHandle))
                {
                    // ThreadOption.UIThread delivers EventHandle on the UI thread. Passing true
                    // makes the event keep a strong reference, so the subscription lasts until the
                    // Closing handler unsubscribes it.
                    SysStaticCache.EventAggregator.GetEvent<MutilScreenEvent>().Subscribe(EventHandle, ThreadOption.UIThread, true);
                }
            };

            sbShow = FindResource("ShowStoryboard") as Storyboard;
            sbHidden = FindResource("HiddenStoryboard") as Storyboard;

            // Visibled turns false only when the hide animation has finished, so the bar stays
            // visible while the animation runs.
            sbHidden.Completed += (taget, arg) =>
            {
                Model.Visibled = false;
            };

            AttachEvents();
            // InitScreen removes and re-adds the drag handlers that AttachEvents attached, so each
            // one stays attached once.
            InitScreen();
        }

        /// <summary>
        /// F2，显示带来工作条 2018-07-03
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ParentWindow_KeyDown(object sender, KeyEventArgs e)
        {
            // Any other key is ignored, and F2 toggles the bar.
            if(e.Key== Key.F2)
            {
                SetVisibleState();
            }
        }

        private void SetVisibleState()
        {
            // Runs through Dispatcher.Invoke so that callers on other threads are marshalled. With
            // an empty list nothing happens. For example, with two windows and Visibled false, F2
            // sets Visibled to true and starts sbShow. A second F2 starts sbHidden, and Visibled
            // becomes false when that animation completes.
            Dispatcher.Invoke(() => {
                if (Model.ListWindow.Count > 0)
                {
                    if (!Model.Visibled)
                    {
                        Model.Visibled = true;
                        sbShow.Begin(this);
                    }
                    else
                    {
                        sbHidden.Begin(this);
                    }
                }
            });
        }

        private void EventHandle(EventDataContext arg)
        {
            if (arg.Code == MsgType.OpenWindow)
            {
                // After the first OpenWindow, each message adds the single PopupWindowInfo carried
                // in ParameterData.
                if (isDataInitialized)
                {
                    if(arg.ParameterData is PopupWindowInfo info)
                    {
                        Dispatcher.Invoke(() =>
                        {
                            Model.Add(info);
                        });
                    }
                }
                else
                {
                    // The first OpenWindow message received sets the flag even if ParameterDataEx
                    // is not a list. It loads only that list and does not add the message's
                    // ParameterData.
                    isDataInitialized = true;
                    if (arg.ParameterDataEx is List<PopupWindowInfo> list)
                    {
                        foreach (PopupWindowInfo info in list)
                        {
                            // Entries whose Win is the host window are skipped, so the bar never
                            // lists its own window.
                            if (parentWindow != info.Win)
                            {
                                Dispatcher.Invoke(() =>
                                {
                                    Model.Add(info);
                                });
                            }
                        }
                    }
                }

            }
            else if (arg.Code == MsgType.CloseWindow)
            {
                if (arg.ParameterData is PopupWindowInfo info)
                {
                    Dispatcher.Invoke(() =>
                    {
                        // When the last entry is removed, the hide storyboard starts, and its
                        // Completed handler then clears Visibled.
                        Model.Remove(info);
                        if (Model.ListWindow.Count == 0)
                        {
                            // 黑块将自动隐藏
                            sbHidden.Begin(this);
                        }
                    });
                }
            }
            else if(arg.Code==MsgType.ShowMutiScreenBar)
            {
                // Messages aimed at another window are ignored. This branch only shows the bar and
                // never hides it, and SetVisibleState still needs at least one entry.
                if(arg.ParameterData !=parentWindow)
                {
                    return;
                }
                if (!Model.Visibled)
                {
                    SetVisibleState();
                }
            }
        }

        private void Item_Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // In multi-screen mode a press does nothing here, because dragging is started from
            // OnPreviewBorderMouseMove.
            if (SysConsts.IsMultiScreenModel)
            {
                // 多屏情况下，拖动管理小窗口
            }
            else
            {
                // 单屏情况下，激活窗口到屏幕的最前面
                if (sender is FrameworkElement element)
                {
                    if (element.DataContext != null)
                    {
                        if (element.DataContext is PopupWindowInfo info)
                        {
                            info.Win.Activate();
                        }
                    }
                }
            }
        }

        private void AttachEvents()
        {
            if (SysConsts.IsMultiScreenModel)
            {
                containerBoder.PreviewMouseMove += OnPreviewBorderMouseMove;
                containerBoder.QueryContinueDrag += OnQueryContinueDrag;
            }
        }

        /// <summary>
        /// ScreenCount 2, 3 and 4 show that many screen grids. Any other value, including 1 or 0,
        /// shows all five. For example, ScreenCount 1 makes gridScreen1 to gridScreen5 visible.
        /// </summary>
        private void InitScreen()
        {
            if (SysConsts.IsMultiScreenModel)
            {
                // These handlers are also attached in AttachEvents, so they are taken off first
                // and each stays attached once.
                containerBoder.PreviewMouseMove -= OnPreviewBorderMouseMove;
                containerBoder.QueryContinueDrag -= OnQueryContinueDrag;
                containerBoder.PreviewMouseMove += OnPreviewBorderMouseMove;
                containerBoder.QueryContinueDrag += OnQueryContinueDrag;
                screenContainer.Visibility = Visibility.Visible;

                if (SysConsts.ScreenCount == 2)
                {
                    gridScreen1.Visibility = Visibility.Visible;
                    gridScreen2.Visibility = Visibility.Visible;
                }
                else if (SysConsts.ScreenCount == 3)
                {
                    gridScreen1.Visibility = Visibility.Visible;
                    gridScreen2.Visibility = Visibility.Visible;
                    gridScreen3.Visibility = Visibility.Visible;
                }
                else if(SysConsts.ScreenCount == 4)
                {
                    gridScreen1.Visibility = Visibility.Visible;
                    gridScreen2.Visibility = Visibility.Visible;
                    gridScreen3.Visibility = Visibility.Visible;
                    gridScreen4.Visibility = Visibility.Visible;
                }
                else
                {
                    gridScreen1.Visibility = Visibility.Visible;
                    gridScreen2.Visibility = Visibility.Visible;
                    gridScreen3.Visibility = Visibility.Visible;
                    gridScreen4.Visibility = Visibility.Visible;
                    gridScreen5.Visibility = Visibility.Visible;
                }
            }
            else
            {
                screenContainer.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Starts a drag while the left button is held. A hit under a Button returns early so the
        /// close button still gets its press. Otherwise the Border found above the hit becomes the
        /// drag data.
        /// </summary>
        private void OnPreviewBorderMouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                Point pt = e.GetPosition(containerBoder);
                HitTestResult result = VisualTreeHelper.HitTest(containerBoder, pt);

                if (result == null) return;

                // 单击关闭按钮
                Button btnParent = ControlHelper.FindVisualParent<Button>(result.VisualHit);

                if (btnParent != null) return;
                
                Border ItemBorder = ControlHelper.FindVisualParent<Border>(result.VisualHit);

                if (ItemBorder != null)
                {
                    DragDropAdorner adorner = new DragDropAdorner(ItemBorder);
                    // With no adorner layer above topLevelGrid, no drag starts.
                    mAdornerLayer = AdornerLayer.GetAdornerLayer(topLevelGrid);
                    if (mAdornerLayer != null)
                    {
                        mAdornerLayer.Add(adorner);

                        // DoDragDrop blocks until the drag ends, so the adorner is removed only
                        // after the drop or cancel. While the drag runs, mAdornerLayer is non-null
                        // for OnQueryContinueDrag.
                        DragDrop.DoDragDrop(containerBoder, ItemBorder, DragDropEffects.Copy);

                        mAdornerLayer.Remove(adorner);
                    }
                }
                mAdornerLayer = null;
            }
        }

        private void OnQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            if (mAdornerLayer != null)
            {
                // QueryContinueDrag fires repeatedly during a drag, and each call re-lays out the
                // adorners in the layer.
                mAdornerLayer.Update();
            }
        }

        private void OnDragEnter(object sender, DragEventArgs e)
        {
            Grid grid = sender as Grid;
            if (grid == null) return;

            // The entered grid is highlighted and every other Grid in screenContainer is reset, so
            // at most one screen grid shows the hover brush.
            SetScreenBrush(grid, true);

            foreach (object item in screenContainer.Children)
            {
                if (item is Grid otherGrid && grid != otherGrid)
                {
                    SetScreenBrush(otherGrid, false);
                }
            }
        }

        private void OnDragLeave(object sender, DragEventArgs e)
        {
            Grid grid = sender as Grid;
            if (grid == null) return;

            SetScreenBrush(grid, false);
        }

        private void SetScreenBrush(Grid grid,bool isHover)
        {
            ImageBrush imgBrush = null;
            if (isHover)
            {
                imgBrush = SystemResources.GetImageBrush("ScreenHoverBrush");
                // If the brush lookup returns null, the grid keeps its current background.
                if (imgBrush != null)
                {
                    grid.Background = imgBrush;
                }
            }
            else
            {
                imgBrush = SystemResources.GetImageBrush("ScreenBrush");
                if (imgBrush != null)
                {
                    grid.Background = imgBrush;
                }
            }
        }
          
        private void OnDragOver(object sender, DragEventArgs e)
        {
            // Copy matches the effect that DoDragDrop allows, so the drop is accepted whatever the
            // data is.
            e.Effects = DragDropEffects.Copy;
        }

        private void OnDrop(object sender, DragEventArgs e)
        {
            // 设置在哪个屏幕。
            // 验证窗口后，调出，并移到相应的屏幕
            Border border = e.Data.GetData(typeof(Border)) as Border;
            FrameworkElement g = sender as FrameworkElement;

            if (border != null && g != null)
            {
                PopupWindowInfo info = border.DataContext as PopupWindowInfo;
                int index = 0;
                if (g.Tag != null)
                {
                    // A missing or non-numeric Tag leaves index at 0, because TryParse writes 0 on
                    // failure. For example, Tag "2" gives index 2.
                    int.TryParse(g.Tag.ToString(), out index);
                }
                if (info != null)
                {
                    DisplayHelper.Display(index, info.Win, info.FullScreen);
                    // The stored ScreenIndex is also the screen that TitleBar uses when it
                    // restores or maximises this window.
                    info.ScreenIndex = index;
                }
            }
        }

        /// <summary>
        /// 关闭工作项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnClose_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the preview event handled stops the bubbling mouse-down from reaching
            // handlers above the button, so the window closes on press.
            e.Handled = true;
            if (sender is Button btn)
            {
                if (btn.DataContext is PopupWindowInfo info)
                {
                    info.Win.Close();
                }
            }
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button btn)
            {
                if (btn.DataContext is PopupWindowInfo info)
                {
                    info.Win.Close();
                }
            }
        }
    }

    /// <summary>
    /// Holds the list that the bar binds to and the Visibled flag that the storyboards and F2
    /// toggle read and write.
    /// </summary>
    public class PopupWindowBarViewModel : ViewModelBase
    {
        private ObservableCollection<PopupWindowInfo> listWindow = new ObservableCollection<PopupWindowInfo>();

        public ObservableCollection<PopupWindowInfo> ListWindow
        {
            get { return listWindow; }
            set { SetProperty(ref listWindow, value); }
        }

        private bool visibled = false;
        public bool Visibled
        {
            get { return visibled; }
            set { SetProperty(ref visibled, value); }
        }

        public PopupWindowBarViewModel()
        {
            // Replaces the collection from the field initializer through the setter.
            ListWindow = new ObservableCollection<PopupWindowInfo>();
        }

        /// <summary>
        /// 添加窗口
        /// </summary>
        /// <param name="info"></param>
        public void Add(PopupWindowInfo info)
        {
            // A linear scan using == skips an entry that is already listed, so a repeated
            // OpenWindow for the same info adds nothing.
            foreach (PopupWindowInfo item in listWindow)
            {
                if (item == info)
                {
                    return;
                }
            }
            ListWindow.Add(info);
        }

        /// <summary>
        /// 移除窗口
        /// </summary>
        /// <param name="info"></param>
        public void Remove(PopupWindowInfo info)
        {
            // Removing an info that is not in the list leaves the list unchanged.
            ListWindow.Remove(info);
        }
    }
}
