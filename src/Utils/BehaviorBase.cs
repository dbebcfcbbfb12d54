/*
 * Lets a behavior follow the binding context of the element it is attached to. Attaching stores
 * the element, copies its current context and subscribes to its context changes, and each later
 * change is copied again. Detaching unsubscribes and then clears the element.
 */
namespace PrideTro.Utils
{
    class BehaviorBase<T> : Behavior<T> where T : BindableObject
    {
        private T _object;
        public T AssociatedObject
        {
            get => _object;
            private set
            {
                if (Equals(_object, value))
                {
                    return;
                }

                _object = value;
                OnPropertyChanged(nameof(AssociatedObject));
            }
        }

        protected override void OnAttachedTo(T bindable)
        {
            base.OnAttachedTo(bindable);
            // Stored before the context is copied because the OnBindingContextChanged override
            // below reads AssociatedObject.
            AssociatedObject = bindable;

            if (bindable.BindingContext != null)
            {
                BindingContext = bindable.BindingContext;
            }

            bindable.BindingContextChanged += OnBindingContextChanged;
        }

        protected override void OnDetachingFrom(T bindable)
        {
            base.OnDetachingFrom(bindable);
            // Unsubscribing before clearing keeps the handler, which reads
            // AssociatedObject.BindingContext, from running against a null element.
            bindable.BindingContextChanged -= OnBindingContextChanged;
            AssociatedObject = null;
        }

        void OnBindingContextChanged(object? sender, EventArgs e)
        {
            OnBindingContextChanged();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            BindingContext = AssociatedObject.BindingContext;
        }
    }
}
