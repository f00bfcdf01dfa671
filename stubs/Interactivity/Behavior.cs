// Stand-in for System.Windows.Interactivity (Blend SDK behaviours), which no registry serves:
// a behaviour attaches to one element, sees it as AssociatedObject and hooks it in OnAttached.
namespace System.Windows.Interactivity
{
    public abstract class Behavior<T> where T : DependencyObject
    {
        /// <summary>The element the behaviour is attached to, or null while detached.</summary>
        protected T AssociatedObject { get; private set; }

        /// <summary>Attaches the behaviour to an element of type T.</summary>
        public void Attach(DependencyObject dependencyObject)
        {
            if (ReferenceEquals(dependencyObject, AssociatedObject))
            {
                return;
            }
            if (AssociatedObject != null)
            {
                throw new InvalidOperationException("The behavior is already attached to another element.");
            }
            if (!(dependencyObject is T target))
            {
                throw new InvalidOperationException("The behavior cannot be attached to an element of type " + dependencyObject?.GetType().Name + ".");
            }
            AssociatedObject = target;
            OnAttached();
        }

        /// <summary>Detaches the behaviour from its element.</summary>
        public void Detach()
        {
            if (AssociatedObject == null)
            {
                return;
            }
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }
}
