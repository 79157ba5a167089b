/*
 * A ComboBox that shows a CheckBox for each item, keeps the checked items in SelectedItems and
 * shows them as one semicolon-joined DisplayText, which it announces through
 * INotifyPropertyChanged. OnApplyTemplate finds the template's item host and listens for container
 * generation. When generation finishes, DelayedAction finds the first CheckBox in each container,
 * binds its content and hooks its Checked and Unchecked events. It then listens again for later
 * passes. The check handlers edit SelectedItems in place and rebuild DisplayText; MultiSelect
 * decides whether checking one item clears the others.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace DorriRo.Control
{
    // Interaction logic for MultiComboBox.xaml
    public partial class MultiComboBox : ComboBox, INotifyPropertyChanged
    {
        #region 依赖属性
        /// <summary>
        /// Registered with no default value and no change callback. The constructor gives each
        /// instance its own list, so the handlers can add and remove items without a null check.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.Register(
                "SelectedItems",
                typeof(List<object>),
                typeof(MultiComboBox),
                new PropertyMetadata((PropertyChangedCallback)null));
        #endregion

        #region 属性
        /// <summary>
        /// The handlers change this list with Add, Remove and Clear, so no property-change
        /// notification is raised for those changes.
        /// </summary>
        public List<object> SelectedItems
        {
            get { return (List<object>)this.GetValue(SelectedItemsProperty); }
            set
            {
                // In single-select mode, the ComboBox SelectedItem follows the first entry, or
                // becomes null for a null or empty list. This runs only when this CLR setter is
                // called, not when WPF sets the dependency property directly.
                this.SetValue(SelectedItemsProperty, value);
                if (!this.MultiSelect)
                    this.SelectedItem = value?.FirstOrDefault();
            }
        }

        /// <summary>
        /// PropertyChanged is raised on every assignment, even when the text is unchanged.
        /// </summary>
        public string DisplayText
        {
            get { return displayText; }
            set
            {
                displayText = value;
                this.RaisePropertyChanged("DisplayText");
            }
        }

        /// <summary>
        /// True:多选，False:单选
        /// </summary>
        public bool MultiSelect { get; set; }

        /// <summary>
        /// Holds every CheckBox that has been wired. DelayedAction uses it to avoid attaching
        /// handlers twice, and single-select mode uses it to uncheck the other boxes.
        /// </summary>
        private List<CheckBox> CheckBoxList { get; set; }
        #endregion
        #region 字段
        private double itemMaxWidth = 0;    // 子项的最大的宽度
        private string displayText;
        private ItemsControl itemsControl;

        #endregion

        /// <summary>
        /// The list and the registry exist before any template or check event can reach them.
        /// </summary>
        public MultiComboBox()
        {
            InitializeComponent();
            this.SelectedItems = new List<object>();
            this.CheckBoxList = new List<CheckBox>();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The template must supply an ItemsControl named SourceItemControl; the checkboxes are
            // looked for in its generated containers.
            itemsControl = this.Template.FindName("SourceItemControl", this) as ItemsControl;
            itemsControl.ItemContainerGenerator.StatusChanged += ItemContainerGenerator_StatusChanged;
        }

        private void ItemContainerGenerator_StatusChanged(object sender, EventArgs e)
        {
            // Only ContainersGenerated starts the wiring; other generator statuses are ignored.
            if (itemsControl.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
            {
                // Unsubscribing first keeps one wiring pending at a time; DelayedAction subscribes
                // again, so containers generated later get their checkboxes hooked up too.
                itemsControl.ItemContainerGenerator.StatusChanged -= ItemContainerGenerator_StatusChanged;
                // Queued on the dispatcher, so the walk runs after this event handler returns
                // instead of inside the generator's notification.
                this.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new Action(this.DelayedAction));
            }
        }

        private void DelayedAction()
        {
            // ContainerFromIndex returns null for items that have no container yet. The search
            // then finds nothing, and the null check below skips that index.
            for (int i = 0; i < itemsControl.Items.Count; i++)
            {
                DependencyObject checkItem = itemsControl.ItemContainerGenerator.ContainerFromIndex(i);
                CheckBox childCheckbox = this.FindSingleVisualChildren<CheckBox>(checkItem);

                // The width is measured only once, on the first pass, using the font of this
                // index's checkbox.
                if (itemMaxWidth == 0)
                {
                    itemMaxWidth = this.GetMaxWidth(childCheckbox);
                }

                if (childCheckbox != null && !this.CheckBoxList.Contains(childCheckbox))
                {
                    this.CheckBoxList.Add(childCheckbox);
                    // The path is resolved against the checkbox's DataContext, which is the item
                    // its container holds.
                    childCheckbox.SetBinding(ContentControl.ContentProperty, new System.Windows.Data.Binding(this.DisplayMemberPath));
                    childCheckbox.Checked += ItemObj_Checked;
                    childCheckbox.Unchecked += ItemObj_Unchecked;
                    childCheckbox.Width = 110;
                }
            }
            itemsControl.ItemContainerGenerator.StatusChanged += ItemContainerGenerator_StatusChanged;
        }

        private void ItemObj_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            // Remove drops the first equal entry and does nothing if the item is absent.
            this.SelectedItems.Remove(checkBox.DataContext);
            this.ShowSelectedItem();
        }

        private void ItemObj_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox current = sender as CheckBox;
            if (MultiSelect)
            {
                if (!SelectedItems.Contains(current.DataContext))
                    SelectedItems.Add(current.DataContext);
            }
            else
            {
                // With A checked, checking B leaves the list as [B]. A is then unchecked, and its
                // Unchecked handler finds nothing to remove and redraws the text.
                this.SelectedItems.Clear();
                this.SelectedItems.Add(current.DataContext);

                foreach (CheckBox checkbox in this.CheckBoxList)
                {
                    if (checkbox == current)
                        continue;

                    checkbox.IsChecked = false;
                }
            }

            this.ShowSelectedItem();
        }

        private void ShowSelectedItem()
        {
            // Selected items whose display values are "Red" and "Blue" give "Red; Blue". Null
            // values are skipped, and an empty selection gives an empty string.
            StringBuilder sb = new StringBuilder();
            foreach (object item in this.SelectedItems)
            {
                // DisplayMemberPath names a single public property on each item's runtime type;
                // an empty or dotted path gives no property here, and the item itself is shown.
                PropertyInfo info = item.GetType().GetProperty(this.DisplayMemberPath);
                object value = info == null ? item : info.GetValue(item);
                if (value != null)
                    sb.Append(value).Append("; ");
            }
            // TrimEnd removes the last separator, and also any semicolons or spaces that end the
            // last value.
            this.DisplayText = sb.ToString().TrimEnd(';', ' ');
        }

        /// <summary>
        /// 通过递归,查找第一个子项(深度优先)
        /// </summary>
        private T FindSingleVisualChildren<T>(DependencyObject parentObj) where T : DependencyObject
        {
            // Children are tested in order, and each non-matching child is searched fully before
            // its next sibling. parentObj itself is never tested, and the result is null if
            // nothing matches.
            T result = null;
            if (parentObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parentObj); i++)
                {
                    DependencyObject childObj = VisualTreeHelper.GetChild(parentObj, i);
                    if (childObj is T child)
                    {
                        result = child;
                        break;
                    }
                    else
                    {
                        result = this.FindSingleVisualChildren<T>(childObj);
                        if (result != null)
                            break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 获取所有绑定项里面的最大宽度
        /// </summary>
        private double GetMaxWidth(CheckBox checkItem)
        {
            // Looks up each value the same way ShowSelectedItem does. The result is 0 when
            // ItemsSource is null or empty, and items added directly to Items are not measured.
            double maxWidth = 0;

            if (this.ItemsSource != null)
            {
                foreach (object item in this.ItemsSource)
                {
                    PropertyInfo info = item.GetType().GetProperty(this.DisplayMemberPath);
                    object value = info == null ? item : info.GetValue(item);
                    if (value != null)
                    {
                        string itemStr = value.ToString();
                        double width = this.GetTextPixel(checkItem, itemStr);
                        if (width > maxWidth)
                            maxWidth = width;
                    }
                }
            }
            return maxWidth;
        }

        /// <summary>
        /// 计算某个文本在空间里面的像素
        /// </summary>
        private double GetTextPixel(CheckBox checkItem, string text)
        {
            // The text is measured at a fixed size of 15 with the checkbox's typeface, but not its
            // FontSize.
            FormattedText f = new FormattedText(
                text,
                System.Globalization.CultureInfo.CurrentUICulture,
                System.Windows.FlowDirection.LeftToRight,
                new Typeface(checkItem.FontFamily, checkItem.FontStyle, checkItem.FontWeight, checkItem.FontStretch),
                15,
                Brushes.Black);

            return f.Width;
        }


        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Passes this control as the sender, and does nothing when no handler is attached.
        /// </summary>
        public void RaisePropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
