using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CalroVex.Common.General
{
    /// <summary>
    /// For bypassing the need for Command.Execute() calls to be Task.Run()'ed in commands to prevent UI thread dead locks
    /// </summary>
    public static class UIOperationQueue
    {
        /// <summary>
        /// All access to the queue goes through this lock, because producers run on any thread
        /// while the UI thread dequeues.
        /// </summary>
        private static readonly object s_lock = new object();
        private static readonly Queue<Action> s_queue = new Queue<Action>();

        /// <summary>
        /// Queues an action for executing on the UI thread
        /// </summary>
        /// <param name="actionToExecuteOnUIThread">The action to execute on the UI thread</param>
        public static void Enqueue(Action actionToExecuteOnUIThread)
        {
            lock (s_lock)
            {
                // Actions run in FIFO order, but only when the UI thread drains the queue through
                // TryDequeue.
                s_queue.Enqueue(actionToExecuteOnUIThread);
            }
        }

        /// <summary>
        /// Queues an action for executing on the UI thread and waits for it to complete - this method will block if called from the UI thread
        /// </summary>
        /// <remarks>
        /// Any uncaught exceptions that are thrown on the UI thread will be propagated back up
        /// </remarks>
        /// <param name="actionToExecuteOnUIThread">The action to execute on the UI thread</param>
        public static void EnqueueAndWait(Action actionToExecuteOnUIThread)
        {
            // EmptyType lets the void overload reuse the generic path, including exception
            // propagation.
            EnqueueAndWait<EmptyType>(() =>
            {
                actionToExecuteOnUIThread();
                return default;
            });
        }

        /// <summary>
        /// Queues a function for executing on the UI thread, returning a task which will complete when the function is done
        /// Note that the task could be constructed on either the UI or some other thread
        /// </summary>
        /// <typeparam name="T">The type to be returned by the function</typeparam>
        /// <param name="actionToExecuteOnUIThread">The function to execute on the UI thread</param>
        /// <returns>A task which will complete when the function is done</returns>
        public static Task<T> Enqueue<T>(Func<T> actionToExecuteOnUIThread)
        {
            // The task completes only once the UI side runs the wrapper; if the queue is never
            // drained, it never completes.
            var tcs = new TaskCompletionSource<T>();

            Action wrapper = () =>
            {
                try
                {
                    // Exceptions are captured into the task and never thrown on the UI thread, so
                    // they surface only through the returned task.
                    tcs.SetResult(actionToExecuteOnUIThread());
                }
                catch (Exception ex)
                {
                    tcs.SetException(ex);
                }
            };

            lock (s_lock)
            {
                s_queue.Enqueue(wrapper);
            }

            return tcs.Task;
        }

        /// <summary>
        /// Queues a function for executing on the UI thread and waits for it to complete - this method will block if called from the UI thread
        /// </summary>
        /// <remarks>
        /// Any uncaught exceptions that are thrown on the UI thread will be propagated back up
        /// </remarks>
        /// <param name="actionToExecuteOnUIThread">The function to execute on the UI thread</param>
        public static T EnqueueAndWait<T>(Func<T> actionToExecuteOnUIThread)
        {
            // Called on the UI thread, this waits for an action that only the UI thread can run,
            // so it never returns. GetResult rethrows the original exception, not an
            // AggregateException.
            return Enqueue(actionToExecuteOnUIThread).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Attempts to dequeue an action to be executed on the UI thread
        /// </summary>
        /// <param name="actionToExecuteOnUIThread">The retrieved action if return value is true, null if return value is false</param>
        /// <returns>true if an action was dequeued; false otherwise</returns>
        public static bool TryDequeue(out Action actionToExecuteOnUIThread)
        {
            lock (s_lock)
            {
                // An empty queue returns false with a null action instead of throwing.
                if (s_queue.Count == 0)
                {
                    actionToExecuteOnUIThread = null;
                    return false;
                }
                actionToExecuteOnUIThread = s_queue.Dequeue();
                return true;
            }
        }
    }
}
