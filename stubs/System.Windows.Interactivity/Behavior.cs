// Stand-in for System.Windows.Interactivity (not served here): behaviors attached to an element.
using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// Something that adds logic to the element it is attached to. It is a Freezable so that, in
    /// an element's Interaction.Behaviors, it takes part in the element's inheritance context
    /// (bindings and ElementName lookups in XAML work on its properties).
    /// </summary>
    public abstract class Behavior : Animatable
    {
        private readonly Type associatedType;
        private DependencyObject associatedObject;

        internal Behavior(Type associatedType)
        {
            this.associatedType = associatedType;
        }

        internal DependencyObject AssociatedObjectCore
        {
            get { return associatedObject; }
        }

        /// <summary>
        /// Attaches to obj and calls OnAttached. A behavior belongs to one object at a time.
        /// </summary>
        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == associatedObject)
            {
                return;
            }
            if (associatedObject != null)
            {
                throw new InvalidOperationException("The behavior is already attached to another object.");
            }
            if (dependencyObject != null && !associatedType.IsInstanceOfType(dependencyObject))
            {
                throw new InvalidOperationException(GetType().Name + " can only be attached to a " + associatedType.Name + ".");
            }
            WritePreamble();
            associatedObject = dependencyObject;
            WritePostscript();
            OnAttached();
        }

        /// <summary>
        /// Calls OnDetaching and forgets the object.
        /// </summary>
        public void Detach()
        {
            if (associatedObject == null)
            {
                return;
            }
            OnDetaching();
            WritePreamble();
            associatedObject = null;
            WritePostscript();
        }

        /// <summary>
        /// Called after the behavior is attached; AssociatedObject is set.
        /// </summary>
        protected virtual void OnAttached()
        {
        }

        /// <summary>
        /// Called before the behavior is detached; AssociatedObject is still set.
        /// </summary>
        protected virtual void OnDetaching()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    /// <summary>
    /// A behavior for elements of type T.
    /// </summary>
    public abstract class Behavior<T> : Behavior
        where T : DependencyObject
    {
        protected Behavior()
            : base(typeof(T))
        {
        }

        /// <summary>
        /// The element the behavior is attached to, or null.
        /// </summary>
        protected T AssociatedObject
        {
            get { return (T)AssociatedObjectCore; }
        }
    }
}
