/*
 * Code-behind for a draggable point-information marker. Dragging writes new X and Y values to the
 * bound PointInfoMarkerModel and flags it for saving. Context menu items set its icon type, colour
 * and text direction from their Tag strings, and hovering plays a bubble animation on ptIcon.
 * Changes to Canvas.Left or Canvas.Top are observed through property descriptors and trigger a
 * location-change storyboard while pRing is hidden. The flags IsLocationChanging and IsAniShowing
 * keep each animation from restarting until its completion handler clears the flag.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using DorriRo.Animation;
using DorriRo.Core.Module;
using DorriRo.DataCache;
using DorriRo.Model.Marker;

namespace DorriRo.Control.Marker
{
    public partial class PointInfoMarkerCtrl : UserControl
    {
        bool down = false;
        /// <summary>
        /// Mouse position in root-element coordinates at button-down, from which drag offsets are
        /// measured.
        /// </summary>
        Point ptMouse = new Point(0, 0);
        /// <summary>
        /// Model coordinates at button-down, to which the drag offset is added.
        /// </summary>
        double OriginalY = 0;
        double OriginalX = 0;
        PointInfoMarkerModel model;
        
        Storyboard sbLocationChange;
        bool IsLocationChanging;

        AirBubblesAnimation airAni;

        bool IsAniShowing = false;

        public PointInfoMarkerCtrl()
        {
            InitializeComponent();

            sbLocationChange = FindResource("sbLocationChange") as Storyboard;
            // Completion clears the guard and shows pRing again, ending the hidden phase started
            // in Location_Changed.
            sbLocationChange.Completed += (sender, e) =>
            {
                IsLocationChanging = false;
                pRing.Visibility = Visibility.Visible;
            };

            // The descriptors let the control watch its own Canvas.Left and Canvas.Top attached
            // properties, which raise no change event of their own.
            DependencyPropertyDescriptor dpd1 = DependencyPropertyDescriptor.FromProperty(Canvas.LeftProperty, typeof(PointInfoMarkerCtrl));
            DependencyPropertyDescriptor dpd2 = DependencyPropertyDescriptor.FromProperty(Canvas.TopProperty, typeof(PointInfoMarkerCtrl));
            dpd1.AddValueChanged(this, Location_Changed);
            dpd2.AddValueChanged(this, Location_Changed);
            // The descriptors hold the control strongly, so it lets go of them while it is out of
            // the tree and takes them again (once) when it comes back.
            Unloaded += (sender, e) =>
            {
                dpd1.RemoveValueChanged(this, Location_Changed);
                dpd2.RemoveValueChanged(this, Location_Changed);
            };
            Loaded += (sender, e) =>
            {
                // On the first Loaded the constructor's subscriptions are already present, so
                // removing first keeps a second handler from being added.
                dpd1.RemoveValueChanged(this, Location_Changed);
                dpd2.RemoveValueChanged(this, Location_Changed);
                dpd1.AddValueChanged(this, Location_Changed);
                dpd2.AddValueChanged(this, Location_Changed);
            };

            airAni = new AirBubblesAnimation(ptIcon);
            airAni.ShowAnimationCompleted += (sender, e) =>
            {
                IsAniShowing = false;
            };
        }

        public void Location_Changed(object sender, EventArgs e)
        {
            // Moves that arrive while the storyboard runs are ignored and do not restart it.
            if(IsLocationChanging)
            {
                return;
            }
            pRing.Visibility = Visibility.Collapsed;
            sbLocationChange.Begin(this);
            IsLocationChanging = true;            
        }

        #region 交互逻辑
        private void Path_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Presses with a ClickCount above one do not start a drag.
            if (e.ClickCount > 1) //收到双击时返回
            {
                return;
            }

            model = this.DataContext as PointInfoMarkerModel;
            if (model != null)
            {
                // Dragging is allowed only while the model is in edit mode.
                if(!model.IsEdit)
                {
                    return;
                }
            }

            FrameworkElement frameworkElement = sender as FrameworkElement;

            ptMouse = e.GetPosition(null);

            OriginalY = model.Y;//获取矩形上边距离  
            OriginalX = model.X;//获取矩形左边距离  

            down = true;
            // Capturing keeps MouseMove and MouseLeftButtonUp coming to this element even when the
            // pointer leaves it during the drag.
            frameworkElement.CaptureMouse(); //限制焦点为当前对象  
            frameworkElement.Cursor = Cursors.SizeAll;
        }

        private void Path_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

            if (!down)
            {
                return;
            }

            Point ptEnd = e.GetPosition(null);

            // Example: a press at (100, 50) with the model at (20, 30), followed by a move to
            // (110, 45), gives offsets (10, -5) and sets X = 30 and Y = 25.
            double movedy = ptEnd.Y - ptMouse.Y;
            double movedx = ptEnd.X - ptMouse.X;

            //下面以同样的方式计算出坐标  
            double Y = movedy + OriginalY;
            double X = movedx + OriginalX;

            model.X = X;
            model.Y = Y;

            // Marks the model as changed after each drag step.
            model.IsNeedSave = true;
        }

        private void Path_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement frameworkElement = sender as FrameworkElement;
            // Ending the drag clears the flag, releases capture and restores the default cursor.
            down = false;
            frameworkElement.ReleaseMouseCapture();
            frameworkElement.Cursor = null;
        }
        #endregion

        private void TypeMenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = sender as MenuItem;
            if (item != null)
            {
                PointInfoMarkerModel model = this.DataContext as PointInfoMarkerModel;
                // The current value is compared as text with the item's Tag and assigned only when
                // the two differ. Here the Tag must parse as an integer.
                if (model.ImgType.ToString() != item.Tag.ToString())
                {
                    model.ImgType = int.Parse(item.Tag.ToString());
                }
            }
        }

        private void ColorMenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = sender as MenuItem;
            if (item != null)
            {
                PointInfoMarkerModel model = this.DataContext as PointInfoMarkerModel;
                if (model.PointInfoColor.ToString() != item.Tag.ToString())
                {
                    // The colour is stored as the Tag string itself, without parsing.
                    model.PointInfoColor = item.Tag.ToString();
                }
            }
        }

        private void DirectionMenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = sender as MenuItem;
            if (item != null)
            {
                PointInfoMarkerModel model = this.DataContext as PointInfoMarkerModel;
                if (model.TextDirection.ToString() != item.Tag.ToString())
                {
                    // Like the type handler, this parses the Tag as an integer and assigns it only
                    // when it differs from the current direction.
                    model.TextDirection = int.Parse(item.Tag.ToString());
                }
            }
        }

        private void UserControl_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Edit and delete entries are visible only while the marker module is active.
            if (ModuleManager.ActivedModule.ModuleType == ModuleType.MarkerModule)
            {
                mItemEdit.Visibility = Visibility.Visible;
                mItemDelete.Visibility = Visibility.Visible;
            }
            else
            {
                mItemEdit.Visibility = Visibility.Collapsed;
                mItemDelete.Visibility = Visibility.Collapsed;
            }
        }

        #region 动画变化

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);           
            UpdateState();
        }

        private void UpdateState() //鼠标进入时的变化
        {
            if(IsAniShowing)
            {
                return;
            }
            // Set before Show so that further hovers are ignored until the completion handler
            // registered in the constructor clears it.
            IsAniShowing = true;
            airAni.Show();
        }
        #endregion
    }
}
