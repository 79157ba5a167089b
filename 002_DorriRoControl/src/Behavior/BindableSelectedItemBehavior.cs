/*
 * Makes a TreeView's selection bindable. The tree's SelectedItemChanged event copies the new item
 * into the SelectedItem dependency property. A value assigned from outside marks that item
 * selected, but only when it is a TreeViewItem. The event is wired only between OnAttached and
 * OnDetaching.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace DorriRo.Control.Behavior
{
    public class BindableSelectedItemBehavior : Behavior<TreeView>
    {
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object),
            typeof(BindableSelectedItemBehavior), new UIPropertyMetadata(null, OnSelectedItemChanged));


        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { base.SetValue(SelectedItemProperty, value); }
        }

        private static void OnSelectedItemChanged(DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            // Only a TreeViewItem container can be selected this way; a plain data item set
            // through a binding is stored but selects nothing in the tree.
            var item = e.NewValue as TreeViewItem;
            if (item != null)
            {
                item.SetValue(TreeViewItem.IsSelectedProperty, true);
            }
        }


        protected override void OnAttached()
        {
            base.OnAttached();
            // From here on, every selection change in the tree is pushed into SelectedItem, and
            // through it into any binding.
            this.AssociatedObject.SelectedItemChanged += OnTreeViewSelectedItemChanged;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            if (this.AssociatedObject != null)
            {
                this.AssociatedObject.SelectedItemChanged -= OnTreeViewSelectedItemChanged;
            }
        }

        private void OnTreeViewSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            this.SelectedItem = e.NewValue;
        }
    }
}
