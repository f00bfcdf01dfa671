/*
 * Brings a running copy of an executable to the front, or starts it with the given arguments if no
 * copy with a main window is found. Copies are matched by process name only.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace CalroVex.Utils
{
    /// <summary>
    /// This class handles switching to an existing instance, if one is already running.
    /// </summary>
    public class SingleInstanceLaunch
    {
        #region DllImports
        /// <summary>
        /// ShowWindow command that restores a minimized window to its previous size and position.
        /// </summary>
        private const int SW_RESTORE = 9;

        [DllImport("user32.dll", EntryPoint = "ShowWindow")]
        private static extern int ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        private static extern int SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "IsIconic")]
        private static extern int IsIconic(IntPtr hWnd);

        #endregion
        
        public static void ShowApplication(string applicationPath, string arguments)
        {
            if (File.Exists(applicationPath))
            {
                if (!SwitchToInstanceIfRunning(applicationPath))
                {
                    Process TA = new Process();

                    TA.StartInfo.FileName = applicationPath;
                    TA.StartInfo.Arguments = arguments;

                    TA.Start();
                    // Disposing the Process object releases its handle; the started program keeps
                    // running.
                    TA.Dispose();
                }
            }
        }

        public static bool SwitchToInstanceIfRunning(string processFileName)
        {
            bool bProcessFound = false;

            // The process name is the text after the last backslash, with ".exe" removed in any
            // case, so C:\Apps\Tool.EXE becomes Tool; with no backslash, the whole string is used.
            IntPtr hWnd = IntPtr.Zero;

            //Get the name of the process since we need to eliminate the path and extension.
            var processes = System.Diagnostics.Process.GetProcessesByName(
                System.Text.RegularExpressions.Regex.Replace(
                    processFileName.Substring(processFileName.LastIndexOf("\\", StringComparison.Ordinal) + 1),
                    "\\.exe", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase));
            // Only the first matching process is checked; if it has no main window, the method
            // returns false and a new copy is started.
            if (processes.Length > 0)
                hWnd = processes[0].MainWindowHandle;
            //Switch to that process.
            if (IntPtr.Zero != hWnd)
            {
                bProcessFound = true;
                // A nonzero result means the window is minimized, so it is restored first.
                if (IsIconic(hWnd) != 0)
                {
                    ShowWindow(hWnd, SW_RESTORE);
                }
                SetForegroundWindow(hWnd);
            }
            return bProcessFound;
        }
    }
}
