/*
 * Scrolls its first child along one axis with a shared TranslateTransform, driven by mouse drags
 * and the wheel. Loaded attaches the transform and centres the child across the other axis. A
 * mouse press records the start point and the current offset, and each move makes the child follow
 * the pointer. A release or a wheel step then picks a target and animates there. Targets snap back
 * to the start when the child is pulled past it, and to the end when it is pulled beyond it.
 * Otherwise the motion carries on a third further. Orientation chooses whether X or Y of the
 * transform is used.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace DorriRo.Control.RollControl
{
    /// <summary>
    /// 滚动Panel
    /// </summary>
    public class ItemPanel : Canvas
    {
        /// <summary>
        /// Only the first child is moved and positioned; any other children are left alone.
        /// </summary>
        private FrameworkElement element;
        //是否拖拽
        private bool _isDrag = false;
        //位移控件
        private TranslateTransform _translate = null;
        //统计拖动时间
        private System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        //拖动时鼠标起始坐标点
        private Point startPoint = new Point();
        //左侧拖动距离
        private double _offset = 0;
        //是否动画运行之中
        private bool _isRunning = false;


        public ItemPanel()
        {
            // Setup waits for Loaded because it needs the child and the panel's
            // ActualWidth/ActualHeight.
            Loaded += ItemPanel_Loaded;

        }



        private void ItemPanel_Loaded(object sender, RoutedEventArgs e)
        {
            // A fresh transform is created on each load, so a panel loaded again puts the child
            // back at offset 0.
            _translate = new TranslateTransform(0, 0);
            element = Children[0] as FrameworkElement;
            if (element != null)
            {
                //居中显示
                element.RenderTransformOrigin = new Point(0.5, 0.5);
                element.RenderTransform = _translate;
            }

            // Centres the child across the axis that does not scroll. In Horizontal mode, top =
            // (ActualHeight - ItemHeight) / 2, so a 300-high panel with the default ItemHeight of
            // 200 gives 50. A zero ItemHeight pins the child to the top edge.
            if (Orientation == Orientation.Horizontal)
            {
                if (ItemHeight != 0)
                {
                    //居中
                    SetTop(element, (this.ActualHeight - ItemHeight) / 2);
                }
                else
                {
                    SetTop(element, 0);
                }
            }
            else
            {
                if (ItemWidth != 0)
                {
                    SetLeft(element, (this.ActualWidth - ItemWidth) / 2);
                }
                else
                {
                    SetLeft(element, 0);
                }
            }
        }


        /// <summary>
        /// The mouse is not captured, so moves are seen only while the pointer stays over the
        /// panel. _offset keeps the press-time translate so each move adds the total pointer
        /// distance to it instead of accumulating steps.
        /// </summary>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            //记录下拖动时的偏移量
            if (Orientation == Orientation.Horizontal)
            {
                _offset = _translate.X;
            }
            else
            {
                _offset = _translate.Y;
            }
            _isDrag = true;
            //判断点击时的时间
            stopwatch = new System.Diagnostics.Stopwatch();
            stopwatch.Start();
            //开始拖拽点记录
            startPoint = e.GetPosition(this);

            base.OnMouseDown(e);
        }



        protected override void OnMouseMove(MouseEventArgs e)
        {
            // The child follows the pointer one to one: offset = press-time offset + distance
            // moved. For example, _offset -100, start X 50 and current X 20 give -130. No bounds
            // are applied here; they are applied on release.
            if (_isDrag && element != null)
            {
                Point point = e.GetPosition(this);
                if (Orientation == Orientation.Horizontal)
                {
                    _translate.X = _offset + point.X - startPoint.X;
                }
                else
                {
                    _translate.Y = _offset + point.Y - startPoint.Y;
                }

                Console.WriteLine(string.Format("偏移量： X  = {0}   Y  =  {1}", _translate.X, _translate.Y));
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            if (element != null)
            {
                Console.WriteLine(string.Format("偏移量： X  = {0}   Y  =  {1}", _translate.X, _translate.Y));
            }

            _isDrag = false;
            //判断拖动时间
            var times = stopwatch.ElapsedMilliseconds;
            Console.WriteLine(string.Format("本次消耗拖拽总时间 {0}", times));
            stopwatch.Stop();

            Point point = e.GetPosition(this);
            double mouseOffset = 0;
            //计算偏移量
            if (Orientation == Orientation.Horizontal)
            {
                mouseOffset = point.X - startPoint.X;
            }
            else
            {
                mouseOffset = point.Y - startPoint.Y;
            }

            // The release decides where the child settles. Each branch asks for an animation, but
            // while an earlier one still runs the request is dropped, because the helpers ignore
            // calls while _isRunning is set. In that case the earlier animation's target wins.
            if (element != null)
            {
                //校正偏移量
                if (Orientation == Orientation.Horizontal)
                {
                    // If t >= 0, the child snaps back to 0 over 1000 ms. If t - ActualWidth <=
                    // -element.ActualWidth, the child's right edge is at or left of the panel's
                    // right edge. Panel 400, child 1000 and t = -700 give -1100 <= -1000, so the
                    // child animates to -600 and the right edges line up. If the child is no wider
                    // than the panel, it goes to 0 instead. Otherwise it carries on a third
                    // further, capped at 0: _offset -100 and a -60 drag animate to -180.
                    _translate.X = _offset + mouseOffset;

                    //校正值
                    if (_translate.X >= 0)
                    {
                        HorizontalOffsetInternalAnimation(0, 1000);
                    }
                    else if ((_translate.X - this.ActualWidth) <= (-1.0 * element.ActualWidth))
                    {
                        if (element.ActualWidth <= this.ActualWidth)
                        {
                            HorizontalOffsetInternalAnimation(0, 1000);
                        }
                        else
                        {
                            HorizontalOffsetInternalAnimation((-1 * element.ActualWidth) + this.ActualWidth, 500);
                        }
                    }
                    else
                    {
                        //有惯性
                        HorizontalOffsetInternalAnimation(Math.Min(0, _offset + mouseOffset + (mouseOffset / 3)), 500);
                    }

                }
                else
                {
                    // Uses the same rules as the horizontal branch, applied to heights and Y.
                    _translate.Y = _offset + mouseOffset;
                    //校正值
                    if (_translate.Y >= 0)
                    {
                        VecticalOffsetInternalAnimation(0, 1000);
                    }
                    else if ((_translate.Y - this.ActualHeight) <= (-1) * element.ActualHeight)
                    {
                        if (element.ActualHeight <= this.ActualHeight)
                        {
                            VecticalOffsetInternalAnimation(0, 1000);
                        }
                        else
                        {
                            VecticalOffsetInternalAnimation((-1 * element.ActualHeight) + this.ActualHeight, 500);
                        }

                    }
                    else
                    {
                        //有惯性
                        VecticalOffsetInternalAnimation(Math.Min(0, _offset + mouseOffset + (mouseOffset / 3)), 500);
                    }
                }
            }

            base.OnMouseUp(e);
        }

        /// <summary>
        /// Leaving the panel ends the drag with no snap animation, so the child stays where the
        /// last move put it, even past the bounds.
        /// </summary>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            _isDrag = false;
            //判断拖动时间
            var time = stopwatch.ElapsedMilliseconds;
            Console.WriteLine(string.Format("本次消耗拖拽总时间 {0}", time));
            stopwatch.Stop();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            if (CanMouseWheel)
            {
                // A wheel step moves the offset by e.Delta at once, then picks a target with the
                // same bounds as a release. In the inertia case Delta has already been added, so
                // the target is X + Delta + Delta / 3 using integer division. For example, X -200
                // with Delta -120 steps to -320 and animates to -480. A positive Delta scrolls
                // toward the start.
                if (Orientation == Orientation.Horizontal)
                {
                    //左右方向滚动
                    _translate.X = _translate.X + e.Delta;

                    //限制边界值
                    //左边
                    if (_translate.X >= 0)
                    {
                        HorizontalOffsetInternalAnimation(0, 1000);
                    }
                    else if ((_translate.X - this.ActualWidth) <= (-1.0 * element.ActualWidth))
                    {
                        if (element.ActualWidth <= this.ActualWidth)
                        {
                            HorizontalOffsetInternalAnimation(0, 1000);
                        }
                        else
                        {
                            HorizontalOffsetInternalAnimation((-1 * element.ActualWidth) + this.ActualWidth, 500);
                        }
                    }
                    else
                    {
                        //最后没有到临界值时，由于线性变化，此时有惯性动画
                        HorizontalOffsetInternalAnimation(Math.Min(0, (_translate.X) + e.Delta + (e.Delta / 3)), 500);
                    }
                }
                else
                {
                    // Vertical wheel steps follow the horizontal rules, applied to Y and heights.
                    _translate.Y = _translate.Y + e.Delta;

                    //限制边界值
                    //上边
                    if (_translate.Y >= 0)
                    {
                        VecticalOffsetInternalAnimation(0, 1000);
                    }
                    else if ((_translate.Y - this.ActualHeight) <= (-1.0 * element.ActualHeight))
                    {
                        if (element.ActualHeight <= this.ActualHeight)
                        {
                            VecticalOffsetInternalAnimation(0, 1000);
                        }
                        else
                        {
                            VecticalOffsetInternalAnimation((-1 * element.ActualHeight) + this.ActualHeight, 500);
                        }
                    }
                    else
                    {
                        //最后没有到临界值时，由于线性变化，此时有惯性动画
                        VecticalOffsetInternalAnimation(Math.Min(0, (_translate.Y) + e.Delta + (e.Delta / 3)), 500);
                    }

                    VecticalOffsetInternalAnimation(0, 1000);
                }
            }

            base.OnMouseWheel(e);
        }

        /// <summary>
        /// Animates the Y offset to the target unless an animation is already running. _isRunning
        /// is shared with the X helper and is cleared only by Completed, so these helpers run one
        /// animation at a time across both axes. FillBehavior.Stop releases the property when the
        /// animation ends, so Completed writes the target as the base value; this keeps the child
        /// there instead of jumping back.
        /// </summary>
        private void VecticalOffsetInternalAnimation(double offset, double milliseconds = 500)
        {
            if (!_isRunning)
            {
                //生成动画
                var animation = CreateAnimation(offset, milliseconds);
                // Replaces the PowerEase that CreateAnimation sets.
                animation.EasingFunction = new CubicEase() { EasingMode = EasingMode.EaseOut };
                animation.FillBehavior = FillBehavior.Stop;
                animation.Completed += (s, e1) =>
                {
                    _translate.Y = offset;
                    _isRunning = false;
                };
                _isRunning = true;
                _translate.BeginAnimation(TranslateTransform.YProperty, animation);
            }
        }

        /// <summary>
        /// Same as the vertical helper, applied to X.
        /// </summary>
        private void HorizontalOffsetInternalAnimation(double offset, double milliseconds = 500)
        {
            if (!_isRunning)
            {
                //生成动画
                var animation = CreateAnimation(offset, milliseconds);
                animation.EasingFunction = new CubicEase() { EasingMode = EasingMode.EaseOut };
                animation.FillBehavior = FillBehavior.Stop;
                animation.Completed += (s, e1) =>
                {
                    _translate.X = offset;
                    _isRunning = false;
                };

                _isRunning = true;

                _translate.BeginAnimation(TranslateTransform.XProperty, animation);
            }
        }

        /// <summary>
        /// Builds a DoubleAnimation from the current value to toValue over the given time. The
        /// panel's helpers then replace its ease with CubicEase.
        /// </summary>
        public DoubleAnimation CreateAnimation(double toValue, double milliseconds = 200)
        {
            var animation = new DoubleAnimation(toValue, new Duration(TimeSpan.FromMilliseconds(milliseconds)))
            {
                EasingFunction = new PowerEase() { EasingMode = EasingMode.EaseInOut }
            };

            return animation;
        }
        /// <summary>
        /// 是否支持鼠标滚轮滚动
        /// </summary>
        public bool CanMouseWheel
        {
            get { return (bool)GetValue(CanMouseWheelProperty); }
            set { SetValue(CanMouseWheelProperty, value); }
        }

        /// <summary>
        /// Defaults to true. When false, wheel events pass on without moving the child.
        /// </summary>
        public static readonly DependencyProperty CanMouseWheelProperty =
            DependencyProperty.Register("CanMouseWheel", typeof(bool), typeof(ItemPanel), new PropertyMetadata(true));


        /// <summary>
        /// 设置方向
        /// </summary>
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Defaults to Horizontal. It is read at Loaded for centring and on every mouse event to
        /// pick the axis.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation), typeof(ItemPanel), new PropertyMetadata(Orientation.Horizontal));

        /// <summary>
        /// 子项宽度配置
        /// </summary>
        public double ItemWidth
        {
            get { return (double)GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }

        /// <summary>
        /// Read only at Loaded in Vertical mode to centre the child horizontally; 0 pins it to the
        /// left.
        /// </summary>
        public static readonly DependencyProperty ItemWidthProperty =
            DependencyProperty.Register("ItemWidth", typeof(double), typeof(ItemPanel), new PropertyMetadata(200.0));


        /// <summary>
        /// 子项高度
        /// </summary>
        public double ItemHeight
        {
            get { return (double)GetValue(ItemHeightProperty); }
            set { SetValue(ItemHeightProperty, value); }
        }


        /// <summary>
        /// Read only at Loaded in Horizontal mode to centre the child vertically; 0 pins it to the
        /// top.
        /// </summary>
        public static readonly DependencyProperty ItemHeightProperty =
            DependencyProperty.Register("ItemHeight", typeof(double), typeof(ItemPanel), new PropertyMetadata(200.0));

        /// <summary>
        /// 设置子项所在父容器可用高度 用于计数垂直方向子项显示的个数
        /// </summary>
        public double ParentActiveHeight
        {
            get { return (double)GetValue(ParentActiveHeightProperty); }
            set { SetValue(ParentActiveHeightProperty, value); }
        }


        public static readonly DependencyProperty ParentActiveHeightProperty =
            DependencyProperty.Register("ParentActiveHeight", typeof(double), typeof(ItemPanel), new PropertyMetadata(0.0));



        /// <summary>
        /// 设置子项所在父容器的可用宽度，用于计算水平方向子项显示的个数
        /// </summary>
        public double ParentActiveWidth
        {
            get { return (double)GetValue(ParentActiveWidthProperty); }
            set { SetValue(ParentActiveWidthProperty, value); }
        }


        public static readonly DependencyProperty ParentActiveWidthProperty =
            DependencyProperty.Register("ParentActiveWidth", typeof(double), typeof(ItemPanel), new PropertyMetadata(0.0));

    }
}
