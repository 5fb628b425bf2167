/*
 * Base for behaviors that keeps a reference to the host element and copies the host's
 * BindingContext. Bindings declared on the behavior then resolve against the same object as the
 * host's.
 */
using System;
using Xamarin.Forms;

namespace Frame
{
    public class BehaviorBase<T> : Behavior<T>
           where T : BindableObject
    {
        protected override void OnAttachedTo(T bindable)
        {
            base.OnAttachedTo(bindable);
            AssociatedObject = bindable;
            if (bindable.BindingContext != null)
            {
                BindingContext = bindable.BindingContext;
            }
            // This subscription keeps the copy current when the host's context changes later.
            // OnDetachingFrom removes it again.
            bindable.BindingContextChanged += OnBindingContextChanged;
        }

        protected override void OnDetachingFrom(T bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.BindingContextChanged -= OnBindingContextChanged;
            AssociatedObject = null;
        }

        void OnBindingContextChanged(object sender, EventArgs e)
        {
            OnBindingContextChanged();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            BindingContext = AssociatedObject.BindingContext;
        }

        public T AssociatedObject { get; private set;}
    }
}
