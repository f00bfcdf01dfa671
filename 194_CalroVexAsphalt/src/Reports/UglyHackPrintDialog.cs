/*
 * Shows the WPF print dialog while a background thread raises it above other windows. After a
 * one-second wait, the thread repeatedly lists the windows of every thread in this process. It
 * then makes the first window whose title contains "print" (any case) topmost and stops.
 * ShowDialog starts that thread before the modal dialog and aborts it if it is still running once
 * the dialog returns.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Controls;

namespace CalroVex.Asphalt.Reports
{
    public class UglyHackPrintDialog : PrintDialog
    {
        private static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);
        /// <summary>
        /// With these flags, SetWindowPos only changes z-order and shows the window, keeping its
        /// size and position.
        /// </summary>
        const UInt32 SWP_NOSIZE = 0x0001;
        const UInt32 SWP_NOMOVE = 0x0002;
        const UInt32 SWP_SHOWWINDOW = 0x0040;
        private delegate bool EnumThreadDelegate(IntPtr hWnd, IntPtr lParam);
        [DllImport("user32.dll")]
        private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);
        [DllImport("user32", SetLastError = true, CharSet = CharSet.Auto)]
        internal static extern int GetWindowText(IntPtr hWnd, [Out, MarshalAs(UnmanagedType.LPTStr)] StringBuilder lpString, int nMaxCount);
        [DllImport("user32.dll")]
        private static extern bool EnumThreadWindows(int dwThreadId, EnumThreadDelegate lpfn, IntPtr lParam);

        [System.Security.SecurityCritical]
        public new bool? ShowDialog()
        {
            Thread thrFindByPartialTitle = new Thread(ThreadProc);
            thrFindByPartialTitle.Start();
            bool? result = base.ShowDialog();
            if (thrFindByPartialTitle.IsAlive)
            {
                thrFindByPartialTitle.Abort();
            }
            return result;
        }

        public static void ThreadProc()
        {
            System.Threading.Thread.Sleep(1000);
            // Scans with no pause between passes and ends only on a match or when aborted.
            while (true)
            {
                foreach (IntPtr IP in EnumerateProcessWindowHandles(Process.GetCurrentProcess().Id))
                {
                    try
                    {
                        StringBuilder sbTitle = new StringBuilder(256);
                        GetWindowText(IP, sbTitle, 255);
                        // Any window of the process whose title holds "print" matches, not only
                        // the dialog.
                        if (sbTitle.ToString().ToLower().Contains("print"))
                        {
                            SetWindowPos(IP, HWND_TOPMOST, 0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE | SWP_SHOWWINDOW);
                            return;
                        }
                    }
                    catch { }
                }
            }
        }
        private static IEnumerable<IntPtr>
        EnumerateProcessWindowHandles(int processId)
        {
            var handles = new List<IntPtr>();

            // The callback collects each window of the thread and returns true so enumeration
            // continues.
            foreach (ProcessThread thread in Process.GetProcessById(processId).Threads)
                EnumThreadWindows(thread.Id,
                    (hWnd, lParam) => { handles.Add(hWnd); return true; }, IntPtr.Zero);
            return handles;
        }
    }
}
