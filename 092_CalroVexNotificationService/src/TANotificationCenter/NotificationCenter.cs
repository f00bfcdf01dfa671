using System;
using System.Collections.Generic;
using System.Threading;

namespace TANotificationCenter
{
    /// <summary>
    /// The application's notification centre (Manager). Observers register for a notification
    /// name ("*" for every name) and are called, on the posting thread and in the order they
    /// were added, for each notification posted under that name. Observers added within a
    /// session (startSession) are removed together by endSession. waitFor blocks until the next
    /// notification of a name is posted. postOnError offers an error notification to the
    /// registered error handlers, lowest key first, until one handles it; an error no handler
    /// handles is posted like any other notification.
    /// </summary>
    public class NotificationCenter
    {
        private const string AllNames = "*";
        private const int NoSession = 0;

        private sealed class Observer
        {
            public int Session;
            public string Name;
            public Action<INotification> Handler;
        }

        private sealed class Waiter
        {
            public string Name;
            public readonly ManualResetEvent Posted = new ManualResetEvent(false);
        }

        private static readonly NotificationCenter s_manager = new NotificationCenter();

        private readonly object _lock = new object();
        private readonly List<Observer> _observers = new List<Observer>();
        private readonly List<Waiter> _waiters = new List<Waiter>();
        private readonly SortedDictionary<int, Func<INotification, bool>> _errorHandlers = new SortedDictionary<int, Func<INotification, bool>>();
        private int _lastSession = NoSession;

        public static NotificationCenter Manager
        {
            get { return s_manager; }
        }

        /// <summary>
        /// Starts a session; observers added with its id are removed by endSession.
        /// </summary>
        public int startSession()
        {
            return Interlocked.Increment(ref _lastSession);
        }

        public void endSession(int sessionId)
        {
            lock (_lock)
            {
                _observers.RemoveAll(o => o.Session == sessionId);
            }
        }

        public void addObserver(string name, Action<INotification> handler)
        {
            addObserver(NoSession, name, handler);
        }

        public void addObserver(int sessionId, string name, Action<INotification> handler)
        {
            if (handler == null)
            {
                throw new ArgumentNullException("handler");
            }
            lock (_lock)
            {
                _observers.Add(new Observer { Session = sessionId, Name = name ?? AllNames, Handler = handler });
            }
        }

        /// <summary>
        /// Posts a notification under the given name; a null notification is posted as one that
        /// carries only the name.
        /// </summary>
        public void post(string name, INotification notification)
        {
            INotification note = notification ?? new Notification { name = name };

            List<Action<INotification>> handlers;
            List<Waiter> waiters;
            lock (_lock)
            {
                handlers = new List<Action<INotification>>();
                foreach (Observer observer in _observers)
                {
                    if (observer.Name == AllNames || observer.Name == name)
                    {
                        handlers.Add(observer.Handler);
                    }
                }
                waiters = _waiters.FindAll(w => w.Name == name);
                _waiters.RemoveAll(w => w.Name == name);
            }

            foreach (Action<INotification> handler in handlers)
            {
                handler(note);
            }
            foreach (Waiter waiter in waiters)
            {
                waiter.Posted.Set();
            }
        }

        /// <summary>
        /// Registers the error handler under the key, replacing one already there. A handler
        /// returns true when it has dealt with the error.
        /// </summary>
        public void registerOnErrorHandler(int key, Func<INotification, bool> handler)
        {
            lock (_lock)
            {
                if (handler == null)
                {
                    _errorHandlers.Remove(key);
                }
                else
                {
                    _errorHandlers[key] = handler;
                }
            }
        }

        public void postOnError(INotification notification)
        {
            List<Func<INotification, bool>> handlers;
            lock (_lock)
            {
                handlers = new List<Func<INotification, bool>>(_errorHandlers.Values);
            }

            foreach (Func<INotification, bool> handler in handlers)
            {
                if (handler(notification))
                {
                    return;
                }
            }

            post(notification != null ? notification.name : null, notification);
        }

        /// <summary>
        /// Blocks the calling thread until a notification of the name is posted.
        /// </summary>
        public void waitFor(string name)
        {
            var waiter = new Waiter { Name = name };
            lock (_lock)
            {
                _waiters.Add(waiter);
            }
            using (waiter.Posted)
            {
                waiter.Posted.WaitOne();
            }
        }
    }
}
