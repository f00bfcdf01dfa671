using System;
using System.Threading.Tasks;

namespace CalroVex.Common.General
{
    /// <summary>
    /// Contains extension methods related to Tasks
    /// </summary>
    public static class TaskExtensions
    {
        /// <summary>
        /// Disables the exception in a task being thrown if the task is cancelled. This is useful if you just want to stop the task but
        /// still be able to continue in the program
        /// </summary>
        /// <remarks>
        /// Returns a task that will return a bool, which will be true if the task was cancelled and false otherwise
        /// </remarks>
        /// <param name="task">Already created task</param>
        public static Task<bool> DisableCancellationThrow(this Task task)
        {
            // Tasks got sad with only this method here. Required a T version and a non-T version.
            return task.ContinueWith(t =>
            {
                // Cancelled reports true; a success reports false; any other fault is rethrown
                // below.
                if (t.IsCanceled)
                {
                    return Task.FromResult(true);
                }
                else if (t.IsFaulted)
                {
                    // GetBaseException unwraps the AggregateException, so an
                    // OperationCanceledException thrown inside the task also counts as a cancel.
                    var firstException = t.Exception.GetBaseException();
                    if (firstException is OperationCanceledException)
                    {
                        return Task.FromResult(true);
                    }
                    else
                    {
                        // Only the innermost exception is kept; sibling exceptions in the
                        // aggregate are dropped.
                        return Task.FromException<bool>(firstException);
                    }
                }
                else
                {
                    return Task.FromResult(false);
                }
            }, TaskContinuationOptions.ExecuteSynchronously).Unwrap();
        }

        /// <summary>
        /// Disables the exception in a task being thrown if the task is cancelled. This is useful if you just want to stop the task but
        /// still be able to continue in the program
        /// </summary>
        /// <remarks>
        /// Returns a task that will return a ValueTuple&lt;bool, TResult&gt;, where the first field of the returned ValueTuple will contain the value of the
        /// task being canceled if the task is cancelled. If the task is not cancelled, return value will be task result
        /// </remarks>
        /// <param name="task">Already created task</param>
        public static Task<(bool wasCancelled, T result)> DisableCancellationThrow<T>(this Task<T> task)
        {
            // ExecuteSynchronously runs this short check inline on the completing thread, with no
            // extra scheduling.
            return task.ContinueWith(t =>
            {
                var isCancelled = t.IsCanceled;
                if (isCancelled)
                {
                    // On a cancel the result field is default(T), so callers must check
                    // wasCancelled before using it.
                    return Task.FromResult((true, default(T)));
                }
                else if (t.IsFaulted)
                {
                    var firstException = t.Exception.GetBaseException();
                    if (firstException is OperationCanceledException)
                    {
                        return Task.FromResult((true, default(T)));
                    }
                    else
                    {
                        return Task.FromException<(bool, T)>(firstException);
                    }
                }
                else
                {
                    // The task has already completed successfully, so Result does not block here.
                    return Task.FromResult((false, t.Result));
                }
            }, TaskContinuationOptions.ExecuteSynchronously).Unwrap();
        }

        /// <summary>
        /// Disables the exception in a ValueTask being thrown if the task is cancelled. This is useful if you just want to stop the task but
        /// still be able to continue in the program
        /// </summary>
        /// <remarks>
        /// Returns a ValueTask &lt;bool&gt;, which will be true if the task was cancelled and false otherwise
        /// </remarks>
        /// <param name="task">Already created ValueTask</param>
        public static ValueTask<bool> DisableCancellationThrow(this ValueTask task)
        {
            // These fast paths avoid allocating a Task when the ValueTask has already finished. A
            // faulted ValueTask falls through to the Task path.
            if (task.IsCanceled)
            {
                return new ValueTask<bool>(true);
            }
            else if (task.IsCompletedSuccessfully)
            {
                return new ValueTask<bool>(false);
            }
            else
            {
                // AsTask must be called only once on this ValueTask; after that the ValueTask must
                // not be consumed again.
                return new ValueTask<bool>(DisableCancellationThrow(task.AsTask()));
            }
        }

        /// <summary>
        /// Disables the exception in a ValueTask being thrown if the task is cancelled. This is useful if you just want to stop the task but
        /// still be able to continue in the program
        /// </summary>
        /// <remarks>
        /// Returns a ValueTask of ValueTuple&lt;bool, TResult&gt;, where the first field of the returned ValueTuple will contain the value of the
        /// task being canceled if the task is cancelled. If the task is not cancelled, return value will be task result
        /// </remarks>
        /// <param name="task">Already created ValueTask</param>
        public static ValueTask<(bool wasCancelled, T result)> DisableCancellationThrow<T>(this ValueTask<T> task)
        {
            if (task.IsCanceled)
            {
                return new ValueTask<(bool wasCancelled, T result)>((true, default(T)));
            }
            else if (task.IsCompletedSuccessfully)
            {
                return new ValueTask<(bool wasCancelled, T result)>((false, task.Result));
            }else
            {
                // This is the same single-consumption rule as the non-generic overload, and it is
                // needed to reuse the Task-based logic.
                return new ValueTask<(bool wasCancelled, T result)>(DisableCancellationThrow(task.AsTask()));
            }
        }
    }
}
