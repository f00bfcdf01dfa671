using System;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler;
using System.Threading;
using CalroVex.CommonComponents.General;


namespace Trios.Reports.Classes.ViewSupport
{
    /// <summary>
    /// Ensures the active view is correct for ex. Graph Visications Output
    /// </summary>
    /// 
    // Note: activating a view may be a faster way to complete ResultsDoc:IsViewInitialized or similar...but it stopped this error:
    // In AddView internal System.NullReferenceException: Object reference not set to an instance of an object.
    // at ReflectionPopup.<>c__DisplayClass28_0.<Create>b__0(Object x) in ReflectionPopup.cs:line 92
    // at System.Windows.Threading.DispatcherOperation.InvokeInSecurityContext(Object state)
    // at System.Threading.ExecutionContext.RunInternal(ExecutionContext executionContext, ContextCallback callback, Object state, Boolean preserveSyncCtx)
    // at System.Threading.ExecutionContext.Run(ExecutionContext executionContext, ContextCallback callback, Object state, Boolean preserveSyncCtx)
    // at System.Threading.ExecutionContext.Run(ExecutionContext executionContext, ContextCallback callback, Object state)
    // at System.Windows.Threading.DispatcherOperation.Invoke()
    // at System.Windows.Threading.Dispatcher.ProcessQueue()
    // at System.Windows.Threading.Dispatcher.WndProcHook(IntPtr hwnd, Int32 msg, IntPtr wParam, IntPtr lParam, Boolean& handled)
    // at System.Windows.Interop.HwndSource.WndProc(IntPtr hwnd, Int32 msg, IntPtr wParam, IntPtr lParam, Boolean& handled)
    // at MS.Win32.HwndSubclass.DispatcherCallbackOperation(Object o)
    // at System.Windows.Threading.ExceptionWrapper.InternalRealCall(Delegate callback, Object args, Int32 numArgs)
    // at MS.Win32.HwndSubclass.SubclassWndProc(IntPtr hwnd, Int32 msg, IntPtr wParam, IntPtr lParam)
    // at MS.Win32.UnsafeNativeMethods.DispatchMessage(MSG& msg)
    // at System.Windows.Threading.Dispatcher.PushFrameImpl(DispatcherFrame frame)
    // at System.Windows.Threading.Dispatcher.PushFrame(DispatcherFrame frame)
    // at System.Windows.Application.RunDispatcher(Object ignore)
    // at System.Windows.Application.RunInternal(Window window)
    // at System.Windows.Application.Run(Window window)
    // at XYZApp.App.Main()
    internal static class ViewActivator
    {
        /// <summary>
        /// Polls once a second until the document's active view matches, and returns false after
        /// about 30 seconds. This blocks the calling thread, so it must not run on the thread that
        /// activates the view.
        /// </summary>
        public static bool WaitForActiveView(IAppView view, IResultsDoc resultsDoc)
        {
            // Only resultsDoc is checked; a null view throws when its Settings are read.
            CheckParameter.ForNull(resultsDoc, "The resultsDoc cannot be null.");

            bool active = true;
            var viewSettings = view.Settings;
           
            DateTime dateTime = DateTime.Now;
            while (resultsDoc.ActiveView != viewSettings)
            {
                Thread.Sleep(1000);

                // A timeout is checked only after each one-second sleep, so the real wait can run
                // to about 31 seconds.
                if (dateTime.AddSeconds(30) < DateTime.Now)
                {
                    active = false;
                    break;
                }

            }

            return active;
        }
    }
}
