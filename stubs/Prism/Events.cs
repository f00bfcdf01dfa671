// Stands in for Prism (Prism.Core, namespace Prism.Events), which no package registry serves:
// the event aggregator, which hands each published payload to the subscribers of that event type.
// Written from what the parts need of it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

namespace Prism.Events
{
    /// <summary>Where a subscriber's action runs.</summary>
    public enum ThreadOption
    {
        PublisherThread,
        UIThread,
        BackgroundThread
    }

    /// <summary>Names one subscription, for unsubscribing it.</summary>
    public sealed class SubscriptionToken : IEquatable<SubscriptionToken>
    {
        /// <summary>
        /// Prism's token also implements IDisposable and unsubscribes on Dispose. This one does
        /// not, so a subscriber has to call Unsubscribe with the token to end its subscription.
        /// </summary>
        private readonly Guid _id = Guid.NewGuid();

        public bool Equals(SubscriptionToken other)
        {
            return other != null && other._id == _id;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SubscriptionToken);
        }

        public override int GetHashCode()
        {
            return _id.GetHashCode();
        }
    }

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    /// <summary>Keeps one instance of each event type; the first call for a type makes it.</summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();
        private readonly SynchronizationContext _uiContext = SynchronizationContext.Current;

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                EventBase existing;
                if (!_events.TryGetValue(typeof(TEventType), out existing))
                {
                    existing = new TEventType { SynchronizationContext = _uiContext };
                    _events[typeof(TEventType)] = existing;
                }
                return (TEventType)existing;
            }
        }
    }

    /// <summary>
    /// The subscriber list of one event. A subscriber is held weakly unless it asked to be kept
    /// alive, so a collected subscriber drops out at the next publish.
    /// </summary>
    public abstract class EventBase
    {
        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        public SynchronizationContext SynchronizationContext { get; set; }

        protected SubscriptionToken InternalSubscribe(Delegate action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Delegate filter)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }
            var subscription = new Subscription(action, filter, threadOption, keepSubscriberReferenceAlive);
            lock (_subscriptions)
            {
                _subscriptions.Add(subscription);
            }
            return subscription.Token;
        }

        protected void InternalPublish(params object[] arguments)
        {
            List<Subscription> current;
            lock (_subscriptions)
            {
                _subscriptions.RemoveAll(s => !s.IsAlive);
                current = _subscriptions.ToList();
            }
            foreach (Subscription subscription in current)
            {
                Delegate action = subscription.GetAction();
                if (action == null)
                {
                    continue;
                }
                Delegate filter = subscription.GetFilter();
                if (filter != null && !(bool)Invoke(filter, arguments))
                {
                    continue;
                }
                Dispatch(subscription.ThreadOption, action, arguments);
            }
        }

        private void Dispatch(ThreadOption option, Delegate action, object[] arguments)
        {
            switch (option)
            {
                // Here a UIThread action runs at once on the publisher thread when there is no
                // synchronization context, or when the publisher already runs on it. Prism instead
                // throws on subscribing for UIThread without a context, and otherwise always posts
                // the action to the context.
                case ThreadOption.UIThread when SynchronizationContext != null && SynchronizationContext != SynchronizationContext.Current:
                    SynchronizationContext.Post(_ => Invoke(action, arguments), null);
                    break;
                case ThreadOption.BackgroundThread:
                    Task.Run(() => Invoke(action, arguments));
                    break;
                default:
                    Invoke(action, arguments);
                    break;
            }
        }

        /// <summary>Calls the delegate and lets its own exception through, not a reflection wrapper.</summary>
        private static object Invoke(Delegate action, object[] arguments)
        {
            try
            {
                return action.DynamicInvoke(arguments);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        public virtual void Unsubscribe(SubscriptionToken token)
        {
            lock (_subscriptions)
            {
                _subscriptions.RemoveAll(s => s.Token.Equals(token));
            }
        }

        public virtual bool Contains(SubscriptionToken token)
        {
            lock (_subscriptions)
            {
                return _subscriptions.Any(s => s.Token.Equals(token));
            }
        }

        protected void InternalUnsubscribe(Delegate action)
        {
            lock (_subscriptions)
            {
                // Every subscription whose action equals the given one is removed. Prism's
                // PubSubEvent removes only the first match.
                _subscriptions.RemoveAll(s => Equals(s.GetAction(), action));
            }
        }

        protected bool InternalContains(Delegate action)
        {
            lock (_subscriptions)
            {
                return _subscriptions.Any(s => Equals(s.GetAction(), action));
            }
        }

        private sealed class Subscription
        {
            private readonly DelegateReference _action;
            private readonly DelegateReference _filter;

            public Subscription(Delegate action, Delegate filter, ThreadOption threadOption, bool keepAlive)
            {
                _action = new DelegateReference(action, keepAlive);
                _filter = filter == null ? null : new DelegateReference(filter, keepAlive);
                ThreadOption = threadOption;
                Token = new SubscriptionToken();
            }

            public SubscriptionToken Token { get; }

            public ThreadOption ThreadOption { get; }

            public bool IsAlive
            {
                get { return _action.IsAlive && (_filter == null || _filter.IsAlive); }
            }

            public Delegate GetAction()
            {
                return _action.Get();
            }

            public Delegate GetFilter()
            {
                return _filter?.Get();
            }
        }

        /// <summary>A delegate held strongly, or through a weak reference to its target.</summary>
        private sealed class DelegateReference
        {
            private readonly Delegate _strong;
            private readonly WeakReference _target;
            private readonly MethodInfo _method;
            private readonly Type _delegateType;

            public DelegateReference(Delegate action, bool keepAlive)
            {
                if (keepAlive || action.Target == null)
                {
                    _strong = action;
                }
                else
                {
                    _target = new WeakReference(action.Target);
                    _method = action.Method;
                    _delegateType = action.GetType();
                }
            }

            public bool IsAlive
            {
                get { return _strong != null || _target.IsAlive; }
            }

            public Delegate Get()
            {
                if (_strong != null)
                {
                    return _strong;
                }
                object target = _target.Target;
                return target == null ? null : Delegate.CreateDelegate(_delegateType, target, _method);
            }
        }
    }

    /// <summary>An event with no payload.</summary>
    public class PubSubEvent : EventBase
    {
        public SubscriptionToken Subscribe(Action action)
        {
            return Subscribe(action, ThreadOption.PublisherThread, false);
        }

        public SubscriptionToken Subscribe(Action action, ThreadOption threadOption)
        {
            return Subscribe(action, threadOption, false);
        }

        public SubscriptionToken Subscribe(Action action, bool keepSubscriberReferenceAlive)
        {
            return Subscribe(action, ThreadOption.PublisherThread, keepSubscriberReferenceAlive);
        }

        public virtual SubscriptionToken Subscribe(Action action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
        {
            return InternalSubscribe(action, threadOption, keepSubscriberReferenceAlive, null);
        }

        public virtual void Publish()
        {
            InternalPublish();
        }

        public virtual void Unsubscribe(Action subscriber)
        {
            InternalUnsubscribe(subscriber);
        }

        public virtual bool Contains(Action subscriber)
        {
            return InternalContains(subscriber);
        }
    }

    /// <summary>An event whose publishers hand a <typeparamref name="TPayload"/> to every subscriber.</summary>
    public class PubSubEvent<TPayload> : EventBase
    {
        public SubscriptionToken Subscribe(Action<TPayload> action)
        {
            return Subscribe(action, ThreadOption.PublisherThread, false, null);
        }

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption)
        {
            return Subscribe(action, threadOption, false, null);
        }

        public SubscriptionToken Subscribe(Action<TPayload> action, bool keepSubscriberReferenceAlive)
        {
            return Subscribe(action, ThreadOption.PublisherThread, keepSubscriberReferenceAlive, null);
        }

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
        {
            return Subscribe(action, threadOption, keepSubscriberReferenceAlive, null);
        }

        public virtual SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Predicate<TPayload> filter)
        {
            return InternalSubscribe(action, threadOption, keepSubscriberReferenceAlive, filter);
        }

        public virtual void Publish(TPayload payload)
        {
            InternalPublish(new object[] { payload });
        }

        public virtual void Unsubscribe(Action<TPayload> subscriber)
        {
            InternalUnsubscribe(subscriber);
        }

        public virtual bool Contains(Action<TPayload> subscriber)
        {
            return InternalContains(subscriber);
        }
    }
}
