using System;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.CommonComponents.General;

namespace CalroVex.Common.General
{
    /// <summary>
    /// Helper methods for working with async methods
    /// </summary>
    public static class AsyncHelper
    {
        /// <summary>
        /// Runs an async method that returns a task of type T on a background task, 
        /// raising a timeout exception if the method does not complete within a specified timeout
        /// </summary>
        /// <typeparam name="T">The return type of the lambda</typeparam>
        /// <param name="function">A lambda to be run</param>
        /// <param name="timeoutMs">The timeout value in milliseconds (via CancellationTokenSource.CancelAfter)</param>
        /// <param name="callerCancellationToken">Additional token for cancellation requests from the caller</param>
        /// <returns>A task that will be completed when either the lambda completes running, or the timeout/cancel happens</returns>
        public static Task<T> RunWithTimeoutAsync<T>(Func<CancellationToken, Task<T>> function, int timeoutMs, CancellationToken callerCancellationToken)
        {
            return Task.Run(() =>
            {
                // Create a linked but independent token source so that cancel requests can come from the internal timeout mechanism and the callerCancellationToken passed in
                using var internalCancellationTokenSource = new CancellationTokenSource();

                // Requires the timeout be after the run. This way, it's impossible to win the race condition and have the timeout happen before being cancelled
                internalCancellationTokenSource.CancelAfter(timeoutMs);
                // Set up the deadline before the linked source below, so the timer is already
                // running by the time the caller's work starts.
                var internalCancellationToken = internalCancellationTokenSource.Token;

                // Cancelling this linked source does not cancel the caller's token. Whichever
                // fires first, the caller or the deadline, the lambda sees one token.
                using var timeoutAndCancelCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(internalCancellationToken, callerCancellationToken);
                // This task stands for "timeout or cancel happened". It only completes through the
                // token registration below, so it competes with the lambda in WaitAny.
                var taskCompletionSource = new TaskCompletionSource<EmptyType>();
                // The lambda is invoked on this pool thread, so any synchronous part of it also
                // runs here, before the wait starts.
                var lambdaTask = function(timeoutAndCancelCancellationTokenSource.Token);
                var tasks = new Task[] { taskCompletionSource.Task, lambdaTask };

                // There can be a race condition here, but we fall back to checking for exceptions after the awaited task wins.
                using var cancelRegistration = timeoutAndCancelCancellationTokenSource.Token.Register(() => Task.Run(() => taskCompletionSource.SetResult(default(EmptyType))));

                // This blocks a pool thread until either the lambda or the cancel signal
                // completes. It does not stop the lambda; the lambda only stops if it observes the
                // token.
                var finishedTaskIndex = Task.WaitAny(tasks);

                // If no task finished by timeout or by the abort token, then the lambda would have won and completed successfully unless something else happened such as a cancel or some internal exception
                if (finishedTaskIndex != 0 && lambdaTask.IsCompleted && !lambdaTask.IsCanceled && !lambdaTask.IsFaulted)
                {
                    // The lambda completed successfully, so Result does not block here.
                    return lambdaTask.Result;
                }
                else
                {
                    // When the deadline and a caller cancel both fired, the timeout takes
                    // precedence. A lambda that faulted on its own, with no timeout or cancel,
                    // is reported with its own exception.
                    if (finishedTaskIndex != 0 && lambdaTask.IsFaulted && !timeoutAndCancelCancellationTokenSource.IsCancellationRequested)
                    {
                        lambdaTask.GetAwaiter().GetResult();
                    }
                    if (internalCancellationToken.IsCancellationRequested)
                    {
                        throw new TimeoutException();
                    }
                    else
                    {
                        throw new OperationCanceledException();
                    }
                }
            }, callerCancellationToken);
        }

        /// <summary>
        /// Runs an async method that returns void on a background task, 
        /// raising a timeout exception if the method does not complete within a specified timeout
        /// </summary>
        /// <param name="function">A lambda to be run</param>
        /// <param name="timeoutMs">The timeout value in milliseconds (via CancellationTokenSource.CancelAfter)</param>
        /// <param name="callerCancellationToken">Additional token for cancellation requests from the caller</param>
        /// <returns>A task that will be completed when either the lambda completes running, or the timeout/cancel happens</returns>
        public static Task RunWithTimeoutAsync(Func<CancellationToken, Task> function, int timeoutMs, CancellationToken callerCancellationToken)
        {
            // This adapts a non-generic task to the generic overload by returning a dummy 0, so
            // that one code path handles every overload.
            return RunWithTimeoutAsync(async ct =>
            {
                await function(ct);
                return 0;
            }, timeoutMs, callerCancellationToken);
        }

        /// <summary>
        /// Runs a function on a background task, raising a timeout exception if the method does not complete within a specified timeout
        /// </summary>
        /// <typeparam name="T">The return type of the lambda</typeparam>
        /// <param name="function">A lambda to be run</param>
        /// <param name="timeoutMs">The timeout value in milliseconds (via CancellationTokenSource.CancelAfter)</param>
        /// <param name="callerCancellationToken">Additional token for cancellation requests from the caller</param>
        /// <returns>A task that will be completed when either the lambda completes running, or the timeout/cancel happens</returns>
        public static Task<T> RunWithTimeoutAsync<T>(Func<CancellationToken, T> function, int timeoutMs, CancellationToken callerCancellationToken)
        {
            // The synchronous function is moved onto another pool thread, so a function that
            // ignores the token can still be abandoned when the deadline passes.
            return RunWithTimeoutAsync<T>(ct => Task.Run(() => function(ct)), timeoutMs, callerCancellationToken);
        }

        /// <summary>
        /// Runs a function on a background task, raising a timeout exception if the method does not complete within a specified timeout
        /// </summary>
        /// <param name="action">A lambda to be run</param>
        /// <param name="timeoutMs">The timeout value in milliseconds (via CancellationTokenSource.CancelAfter)</param>
        /// <param name="callerCancellationToken">Additional token for cancellation requests from the caller</param>
        /// <returns>A task that will be completed when either the lambda completes running, or the timeout/cancel happens</returns>
        public static Task RunWithTimeoutAsync(Action<CancellationToken> action, int timeoutMs, CancellationToken callerCancellationToken)
        {
            return RunWithTimeoutAsync(ct => Task.Run(() => action(ct)), timeoutMs, callerCancellationToken);
        }

        /// <summary>
        /// Checks if the TimeoutHelper's time has expired and if so, throws a TimeoutException + checks if the cancellationToken has been cancelled to see if a OperationCancelledException should be thrown
        /// </summary>
        /// <param name="timeoutHelper">A TimeoutHelper that is checked to see if its time has expired</param>
        /// <param name="cancellationToken">A cancellation token that is checked to see if ThrowIfCancellationRequested should be called to throw an OperationCancelledException</param>
        public static void CheckTimeAndCancel(ITimeoutHelper timeoutHelper, CancellationToken cancellationToken)
        {
            // Expiry is checked before cancellation, so when both apply a TimeoutException wins.
            if (timeoutHelper.TimeHasExpired())
                throw new TimeoutException();
            cancellationToken.ThrowIfCancellationRequested();
        }
    }
}
