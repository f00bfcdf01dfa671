/*
 * Watches an already started verification process on a thread-pool task, kills it if the timeout
 * passes, and reports the outcome to a completion callback. A RestApiVerificationStatusBarSession
 * is created on the calling thread before the task starts, so the status-bar indicator shows for
 * the whole wait. It is disposed just before the callback runs, on the UI thread when a
 * marshalling delegate is given. From this call on, the method owns the process object: the task
 * disposes it whether the wait succeeded, timed out or threw.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace CalroVex.Common.MvvmApp.AppCommonPublicInterfaces.RestApi
{
    public static class RestApiVerificationProcessRunner
    {
        /// <summary>
        /// Waits for process exit in the background, shows a status-bar spinner via <paramref name="marshalToUiThread"/>,
        /// then invokes <paramref name="onCompletedOnUiThread"/> through <paramref name="marshalToUiThread"/> (or directly
        /// when it is null). Fire-and-forget.
        /// </summary>
        public static void StartWaitAndNotify(
            Process process,
            TimeSpan timeout,
            string statusBarInstrumentHint,
            Action<Action> marshalToUiThread,
            Action<bool, int> onCompletedOnUiThread)
        {
            RestApiVerificationStatusBarSession session = new RestApiVerificationStatusBarSession(
                statusBarInstrumentHint,
                marshalToUiThread);

            Task.Run(delegate
            {
                bool timedOut = false;
                // Stays -1 on timeout or when ExitCode cannot be read, so a timeout reaches the
                // callback as (true, -1).
                int exitCode = -1;
                try
                {
                    int timeoutMs;
                    // WaitForExit takes int milliseconds, so spans longer than int.MaxValue ms
                    // (about 24.8 days) are clamped instead of overflowing the cast.
                    if (timeout.TotalMilliseconds > int.MaxValue)
                    {
                        timeoutMs = int.MaxValue;
                    }
                    else
                    {
                        timeoutMs = (int)Math.Min(int.MaxValue, timeout.TotalMilliseconds);
                    }

                    timedOut = !process.WaitForExit(timeoutMs);
                    if (timedOut)
                    {
                        try
                        {
                            process.Kill();
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        try
                        {
                            exitCode = process.ExitCode;
                        }
                        catch
                        {
                            exitCode = -1;
                        }
                    }
                }
                finally
                {
                    try
                    {
                        process.Dispose();
                    }
                    catch
                    {
                    }
                }

                // Set inside the delegate just before the callback runs, so the catch can tell
                // whether the callback was already reached and avoid invoking it a second time.
                bool notified = false;
                try
                {
                    if (marshalToUiThread != null)
                    {
                        marshalToUiThread(delegate
                        {
                            session.Dispose();
                            notified = true;
                            onCompletedOnUiThread(timedOut, exitCode);
                        });
                    }
                    else
                    {
                        session.Dispose();
                        notified = true;
                        onCompletedOnUiThread(timedOut, exitCode);
                    }
                }
                catch
                {
                    if (notified)
                    {
                        return;
                    }

                    // Reached when the marshaller threw before running the delegate. Cleanup and
                    // the callback then run here on the worker thread, and any further exception
                    // is swallowed.
                    try
                    {
                        session.Dispose();
                    }
                    catch
                    {
                    }

                    try
                    {
                        onCompletedOnUiThread(timedOut, exitCode);
                    }
                    catch
                    {
                    }
                }
            });
        }
    }
}
