// Stand-in for System.Windows.Interactivity (not served here): the attached Interaction.Behaviors collection.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// The behaviors of one element. Behaviors added are attached to the element and behaviors
    /// removed are detached.
    /// </summary>
    public sealed class BehaviorCollection : FreezableCollection<Behavior>
    {
        private readonly List<Behavior> attached = new List<Behavior>();
        private DependencyObject owner;

        public BehaviorCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
        }

        internal void AttachTo(DependencyObject dependencyObject)
        {
            owner = dependencyObject;
            Sync();
        }

        protected override Freezable CreateInstanceCore()
        {
            return new BehaviorCollection();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Sync();
        }

        /// <summary>
        /// Detaches behaviors no longer in the collection and attaches the new ones.
        /// </summary>
        private void Sync()
        {
            foreach (Behavior behavior in attached.ToArray())
            {
                if (!Contains(behavior))
                {
                    attached.Remove(behavior);
                    behavior.Detach();
                }
            }
            if (owner == null)
            {
                return;
            }
            foreach (Behavior behavior in this)
            {
                if (!attached.Contains(behavior))
                {
                    attached.Add(behavior);
                    behavior.Attach(owner);
                }
            }
        }
    }

    public static class Interaction
    {
        // Registered under a name unlike "Behaviors" so that XAML uses GetBehaviors (which creates
        // the collection) rather than looking for a settable property.
        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction),
                new FrameworkPropertyMetadata(null));

        /// <summary>
        /// The behaviors of obj, created and tied to obj on first access.
        /// </summary>
        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }
            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection();
                obj.SetValue(BehaviorsProperty, behaviors);
                behaviors.AttachTo(obj);
            }
            return behaviors;
        }
    }
}
