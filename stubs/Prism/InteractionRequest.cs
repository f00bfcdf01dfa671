// Stands in for Prism (Prism.Wpf, namespace Prism.Interactivity.InteractionRequest), which no
// package registry serves: a view model's request to its view to show something to the user.
// Written from the calls the parts make.
using System;

namespace Prism.Interactivity.InteractionRequest
{
    public interface INotification
    {
        string Title { get; set; }

        object Content { get; set; }
    }

    /// <summary>What the view is asked to show: a title and some content.</summary>
    public class Notification : INotification
    {
        public string Title { get; set; }

        public object Content { get; set; }
    }

    public class InteractionRequestedEventArgs : EventArgs
    {
        public InteractionRequestedEventArgs(INotification context, Action callback)
        {
            Context = context;
            Callback = callback;
        }

        public INotification Context { get; }

        /// <summary>The view calls this when the interaction is over.</summary>
        public Action Callback { get; }
    }

    public interface IInteractionRequest
    {
        event EventHandler<InteractionRequestedEventArgs> Raised;
    }

    /// <summary>
    /// Raising it tells whoever listens (the view) to show the context; the callback gets the
    /// context back once the view calls the event's Callback.
    /// </summary>
    public class InteractionRequest<T> : IInteractionRequest where T : INotification
    {
        public event EventHandler<InteractionRequestedEventArgs> Raised;

        public void Raise(T context)
        {
            Raise(context, _ => { });
        }

        public void Raise(T context, Action<T> callback)
        {
            Raised?.Invoke(this, new InteractionRequestedEventArgs(context, () => callback?.Invoke(context)));
        }
    }
}
