/*
 * Attached WPF behavior that gives a TreeView a bindable SelectedItem, which is two-way by
 * default. When the tree's selection changes, the new item is pushed into the property. When the
 * property is set to a non-null item, the item's ParentNode chain is read to build a path from
 * root to item. That path is then walked container by container: each ancestor is expanded and the
 * target is selected and scrolled into view. Containers that virtualization has not yet created
 * are forced into existence through non-public ItemsControl, Panel and VirtualizingPanel members,
 * reached by reflection handles resolved once per type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Reflection;
using DorriRo.Core.UtilityMethod;
using DorriRo.Log;

/// <summary>
/// 　TreeView绑定Behavior。
/// </summary>
namespace DorriRo.Control.ChanTree
{
    public class TreeViewItemSelectedBehavior : Behavior<TreeView>
    {
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object),
            typeof(TreeViewItemSelectedBehavior),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                new PropertyChangedCallback(OnSelectedItemChanged)));


        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// Also runs when the change came from the tree itself; the walk then reselects the already
        /// selected item.
        /// </summary>
        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = e.NewValue;

            // Bind SelectedItem to null won’t be useful!

            if (item == null)
            {
                // A null value leaves the tree's current selection untouched, so clearing the
                // bound source does not deselect anything.
                return;
            }

            // The cast holds because the property is registered with this behavior as its owner
            // type.
            var behavior = (TreeViewItemSelectedBehavior)d;
            var treeView = behavior.AssociatedObject;

            List<object> ancestorItems = new List<object>();

            // Put item in first, then sequentially add parent node item.
            ancestorItems.Add(item);

            // Reads the item's ParentNode by name through ObjectHelper, and the loop ends when
            // that lookup gives null. For example, item C under B under A produces the list [A, B,
            // C].
            var node = ObjectHelper.GetFieldValue("ParentNode", item);

            while (node != null)
            {
                ancestorItems.Insert(0, node);
                node  = ObjectHelper.GetFieldValue("ParentNode", node);
            }

            // Expand all the nodes for the queue.
            // If there are many nodes in treeView (infinite-scrolling), need to find the one being looking for.
            var itemsControl = (ItemsControl)treeView;
            // itemsControl starts as the TreeView and becomes each expanded TreeViewItem in turn,
            // so every ancestor is looked up only among its parent's items.
            foreach (var ancestorItem in ancestorItems)
            {
                // Returns null while the container has not been generated, for example under a
                // collapsed or virtualized parent.
                var currentItem = itemsControl.ItemContainerGenerator.ContainerFromItem(ancestorItem)
                    as TreeViewItem;

                if (currentItem == null)
                {
                    // Applying the templates makes the items presenter and its panel exist, so the
                    // items host can be fetched below.
                    itemsControl.ApplyTemplate();

                    var itemsPresenter = (ItemsPresenter)itemsControl.Template.FindName("ItemsHost", itemsControl);

                    if (itemsPresenter != null)
                    {
                        itemsPresenter.ApplyTemplate();
                    }
                    else
                    {
                        // The Tree template has not named the ItemsPresenter,
                        // so update the layout to create it.
                        itemsControl.UpdateLayout();
                    }

                    var itemsHostPanel = GetItemsHost(itemsControl) as VirtualizingPanel;

                    // The panel's generator must be set up before BringIndexIntoView can create
                    // containers; a panel that does not virtualize makes them all in layout.
                    if (itemsHostPanel != null)
                    {
                        CallEnsureGenerator(itemsHostPanel);
                    }
                    else
                    {
                        itemsControl.UpdateLayout();
                    }

                    var index = itemsControl.Items.IndexOf(ancestorItem);

                    // The ancestor is not an item at this level. It is skipped and itemsControl
                    // stays the same, so the next path entry is searched at this level too.
                    if (index < 0)
                    {
                        continue;
                    }

                    if (itemsHostPanel != null)
                    {
                        CallBringIndexIntoView(itemsHostPanel, index);
                    }

                    currentItem = itemsControl.ItemContainerGenerator.ContainerFromIndex(index) as TreeViewItem;
                }

                // Still no container, even after layout or BringIndexIntoView, so this ancestor is
                // skipped without expanding it.
                if (currentItem == null)
                {
                    continue;
                }

                // Reference comparison against the bound item marks the end of the path; the walk
                // stops after selecting it.
                if (ancestorItem == item)
                {
                    currentItem.IsSelected = true;
                    currentItem.BringIntoView();
                    break;
                }
 

                // Expanding the ancestor lets its children's containers be generated on the next
                // pass.
                currentItem.IsExpanded = true;
                itemsControl = currentItem;
            }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            // Paired with the removal in OnDetaching so the tree does not keep calling a detached
            // behavior.
            this.AssociatedObject.SelectedItemChanged += OnTreeViewSelectedItemChanged;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            this.AssociatedObject.SelectedItemChanged -= OnTreeViewSelectedItemChanged;
        }

        private void OnTreeViewSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Sets the dependency property, so the two-way binding carries the tree's selection to
            // the source.
            this.SelectedItem = e.NewValue;
        }
 

      

        #region Private Part

        /// <summary>
        /// Logic: _ensureGeneratorMethod.Invoke([ItemsHost]);
        /// </summary>
        private static void CallEnsureGenerator(Panel panel)
        {
            // Debug.Assert checks only in debug builds; release builds go straight to the
            // reflective call.
            Debug.Assert(panel != null);

            EnsureGeneratorMethodInfo.Invoke(panel, null);
        }

        /// <summary>
        /// Logic: _bringIndexIntoViewMethod.Invoke([ItemsHost], new object[] { index });
        /// </summary>
        private static void CallBringIndexIntoView(VirtualizingPanel virtualizingPanel, int index)
        {
            Debug.Assert(virtualizingPanel != null);

            try
            {
                // Dispatcher.Invoke runs the call synchronously on the panel's own thread. Any
                // exception, including one wrapped by reflection, is logged instead of thrown, so
                // the walk goes on with the ContainerFromIndex lookup.
                virtualizingPanel.Dispatcher.Invoke(() =>
                {
                    BringIndexIntoViewMethodInfo.Invoke(virtualizingPanel, new object[] { index });
                });
            }
            catch (Exception err)
            {
                // 　TreeView节点的IsSelected或ExpandProperty不能为null
                // 　因为该属性存在DataTrigger，可能绑定的数据库字段目前有空值，而该空值类型不是bool 
                Logger.Add("镜头树定位失败", err);
            }
           
        }

        /// <summary> _itemsHostPropertyInfo.GetValue([ItemsControl], null) as Panel </summary>
        private static Panel GetItemsHost(ItemsControl itemsControl)
        {
            Debug.Assert(itemsControl != null);

            // The as-cast gives null when the host is not a Panel, and the caller then falls back
            // to UpdateLayout.
            return ItemsHostPropertyInfo.GetValue(itemsControl, null) as Panel;
        }

        /// <summary>
        /// Resolved once when the type is initialized and shared by every behavior instance.
        /// </summary>
        private static readonly PropertyInfo ItemsHostPropertyInfo =
            typeof(ItemsControl).GetProperty("ItemsHost", BindingFlags.Instance | BindingFlags.NonPublic);

        private static readonly MethodInfo EnsureGeneratorMethodInfo =
            typeof(Panel).GetMethod("EnsureGenerator", BindingFlags.Instance | BindingFlags.NonPublic);

        private static readonly MethodInfo BringIndexIntoViewMethodInfo =
            typeof(VirtualizingPanel).GetMethod("BringIndexIntoView", BindingFlags.Instance | BindingFlags.NonPublic);

        #endregion Private Part
    }
}
