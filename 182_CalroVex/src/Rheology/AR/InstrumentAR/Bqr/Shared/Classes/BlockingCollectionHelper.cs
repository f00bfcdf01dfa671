using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes
{
    internal static class BlockingCollectionHelper
    {
        /// <summary>
        /// Timed wait for <see cref="BlockingCollection{T}.Take"/> method. If remainingTimeMS is less than <see cref="TimeSpan.Zero"/>, default is accepted with <see cref="BlockingCollection{T}.Take"/>.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="queue"></param>
        /// <param name="remainingTimeMS"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public static T TimedTake<T>(BlockingCollection<T> queue, int remainingTimeMS, System.Threading.CancellationToken cancellationToken)
        {
            // A negative time means wait without limit, limited only by the caller's token.
            if (remainingTimeMS < 0)
            {
                return queue.Take(cancellationToken);
            }

            T result = default(T);
            try
            {
                var taskTokenSource = new System.Threading.CancellationTokenSource();
                var taskToken = taskTokenSource.Token;

                //This cancellationTokenSource will be shared with Cancel invokation with the Task.Run so that when Take(or Take with timeout) succeeds,
                //it will release the CancellationToken, otherwise, the taskTokens will contain the Wait handles of the tokens.
                //This call effectively will be limited to remainingTimeMS.
                var takeTokenSource = new System.Threading.CancellationTokenSource();
                var takeToken = takeTokenSource.Token;

                var task = Task.Run(() =>
                {
                    // Index 0 is the caller's token, so either the caller cancelling or the time
                    // running out cancels the take.
                    int waitResult = System.Threading.WaitHandle.WaitAny(new[] { cancellationToken.WaitHandle, taskToken.WaitHandle }, remainingTimeMS);
                    if ((waitResult == System.Threading.WaitHandle.WaitTimeout || waitResult == 0))
                    {
                        // Cancelling takeTokenSource makes the pending Take throw, which the catch
                        // turns into default(T).
                        takeTokenSource.Cancel();
                    }
                });

                try
                {
                    result = queue.Take(takeTokenSource.Token);
                }
                finally
                {
                    //Whether a result is taken or the take throws, release the waiting task.
                    taskTokenSource.Cancel();
                    task.Wait();
                    taskTokenSource.Dispose();
                    takeTokenSource.Dispose();
                }
                return result;
            }
            catch
            {
                // Any failure, whether a timeout, a cancellation or a completed queue, returns
                // default(T), so callers cannot tell a timeout from a taken default value.
                return result;
            }
        }
    }
}
