/*
 * Shows a sliding window of camera labels from ItemValues as an ItemsControl. It re-raises label
 * closes as a bubbling CloseItem event. Assigning ItemValues runs Init, which resets the window to
 * the start and rebuilds ShowItemValues. SetNext and SetUp shift the window by one and rebuild it.
 * Closes arrive through the static CloseItemAction on SenceLableImageItemButton, subscribed in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DorriRo.Control.SenceLableCammer
{
    public class SenceLableImageControl : ItemsControl
    {

        public static readonly RoutedEvent CloseItemEvent = EventManager.RegisterRoutedEvent("CloseItem", RoutingStrategy.Bubble, typeof(EventHandler<SenceItemCloseEventArgs>), typeof(SenceLableImageControl));

        public event RoutedEventHandler CloseItem
        {
            add
            {
                AddHandler(CloseItemEvent, value);
            }

            remove
            {
                RemoveHandler(CloseItemEvent, value);
            }
        }

        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation), typeof(SenceLableImageControl), new PropertyMetadata(Orientation.Horizontal));
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }


        public static readonly DependencyProperty ColumnCountProperty =
            DependencyProperty.Register("ColumnCount", typeof(int), typeof(SenceLableImageControl), new PropertyMetadata(3));
        public int ColumnCount
        {
            get { return (int)GetValue(ColumnCountProperty); }
            set { SetValue(ColumnCountProperty, value); }
        }

        public static readonly DependencyProperty RowCountProperty =
            DependencyProperty.Register("RowCount", typeof(int), typeof(SenceLableImageControl), new PropertyMetadata(1));
        public int RowCount
        {
            get { return (int)GetValue(RowCountProperty); }
            set { SetValue(RowCountProperty, value); }
        }

        /// <summary>
        /// Replacing the list runs Init; adding or removing items in the same list does not. Such
        /// changes show only on the next rebuild, and the count used as the SetNext bound changes
        /// only in Init.
        /// </summary>
        public static readonly DependencyProperty ItemValuesProperty =
            DependencyProperty.Register("ItemValues", typeof(List<CammerNoValue>), typeof(SenceLableImageControl), new PropertyMetadata(new List<CammerNoValue>(), (DependencyObject o, DependencyPropertyChangedEventArgs e) =>
            {
                SenceLableImageControl control = o as SenceLableImageControl;
                if (control != null)
                {
                    control.Init();
                }
            }));

        public List<CammerNoValue> ItemValues
        {
            get { return (List<CammerNoValue>)GetValue(ItemValuesProperty); }
            set { SetValue(ItemValuesProperty, value); }
        }

        /// <summary>
        /// Holds the filtered copy that is bound to ItemsSource; each rebuild replaces it.
        /// </summary>
        public static readonly DependencyProperty ShowItemValuesProperty =
         DependencyProperty.Register("ShowItemValues", typeof(List<CammerNoValue>), typeof(SenceLableImageControl), new PropertyMetadata(new List<CammerNoValue>()));

        public List<CammerNoValue> ShowItemValues
        {
            get { return (List<CammerNoValue>)GetValue(ShowItemValuesProperty); }
            set { SetValue(ShowItemValuesProperty, value); }
        }

        public SenceLableImageControl()
        {
            ResourceDictionary dictionary = new ResourceDictionary();
            dictionary.Source = new Uri("pack://application:,,,/DorriRo.Control;component/SenceLableCammer/SenceLableImageButton.xaml");
            this.Style = dictionary["labeCammerParentControl"] as Style;
            // Each control gets its own list, so items added in place stay with it.
            SetCurrentValue(ItemValuesProperty, new List<CammerNoValue>());

            // Runs before any items are given, so with the empty list it only clears ItemsSource.
            SetItemSource();

            //设置按钮关闭事件
            SenceLableImageItemButton.CloseItemAction += ShowCloseValue;
        }

        /// <summary>
        /// The constructor adds this control to a static action shared by all buttons. Every
        /// subscribed control therefore raises CloseItem for a close on any button, and the action
        /// keeps the control referenced until this method is called.
        /// </summary>
        public void UnShowCloseValue()
        {
            SenceLableImageItemButton.CloseItemAction -= ShowCloseValue;
        }

        /// <summary>
        /// Bubbles CloseItem from this control with the label in Info. Info is null when the
        /// button's DataContext is not a CammerNoValue.
        /// </summary>
        private void ShowCloseValue(CammerNoValue value)
        {
            SenceItemCloseEventArgs eventArgs = new SenceItemCloseEventArgs(CloseItemEvent, this);
            eventArgs.Info = value;
            RaiseEvent(eventArgs);
        }
        /// <summary>
        /// The item count is taken at Init and serves as the bound for SetNext. LeftIndex is the
        /// lowest Index shown.
        /// </summary>
        int TotalCount = 0;
        int LeftIndex = 0;
        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            TotalCount = ItemValues == null ? 0 : ItemValues.Count;
            LeftIndex = 0;
            ShowItemValues.Clear();
            SetItemSource();
        }

        internal void SetItemSource()
        {
            // Cleared first, so a null or empty ItemValues leaves nothing shown.
            ItemsSource = null;
            if (ItemValues != null && ItemValues.Count > 0)
            {
                // With at least ColumnCount items, only those with Index in [LeftIndex, LeftIndex
                // + ColumnCount) are shown; ColumnCount 3 and LeftIndex 2 select Index 2, 3 and 4.
                // The filter goes by Index, not list position, so gaps or duplicate indexes change
                // how many appear. With fewer items, all are shown.
                if (TotalCount >= ColumnCount)
                {
                    ShowItemValues = ItemValues.Where(o =>
                    {
                        if (o.Index >= LeftIndex && o.Index < LeftIndex + ColumnCount)
                        {
                            return true;
                        }
                        return false;
                    }).ToList<CammerNoValue>();

                    ItemsSource = ShowItemValues;
                }
                else
                {
                    ShowItemValues = ItemValues.ToList<CammerNoValue>();
                    ItemsSource = ShowItemValues;
                }
            }
        }

        /// <summary>
        /// Moves the window one step forward unless its end would pass TotalCount. With 5 items and
        /// ColumnCount 3, LeftIndex stops at 2, and a refused step leaves the view unchanged.
        /// </summary>
        public void SetNext()
        {
            LeftIndex++;
            if (LeftIndex + ColumnCount > TotalCount)
            {
                LeftIndex--;
            }
            else
            {
                SetItemSource();
            }
        }

        /// <summary>
        /// Moves the window one step back, stopping at 0 without a rebuild.
        /// </summary>
        public void SetUp()
        {
            LeftIndex--;
            if (LeftIndex < 0)
            {
                LeftIndex = 0;
            }
            else
            {
                SetItemSource();
            }
        }
    }
}
