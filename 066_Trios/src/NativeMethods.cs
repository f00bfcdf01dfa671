using System;
using System.Runtime.InteropServices;

namespace Trios
{
    /// <summary>
    /// Declarations of Windows API functions
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// Values for ShowWindow's nCmdShow argument.
        /// </summary>
        public const int SW_HIDE = 0;
        public const int SW_SHOW = 5;
        public const int SW_RESTORE = 9;

        /// <summary>
        /// Window messages the main window handles.
        /// </summary>
        public const int WM_DESTROY = 0x0002;
        public const int WM_CLOSE = 0x0010;
        public const int WM_COPYDATA = 0x004A;
        public const int WM_DEVICECHANGE = 0x0219;

        /// <summary>
        /// Application message posted to the main window when the instrument connection is lost,
        /// regained or ended by the user; WParam holds an inst_conn_lost_type.
        /// </summary>
        public const int WM_INST_CONN_LOST = 0x8000 + 1;

        /// <summary>
        /// The WParam of WM_INST_CONN_LOST.
        /// </summary>
        public enum inst_conn_lost_type
        {
            INST_CONN_LOST = 0,
            INST_CONN_LOST_RESUMED = 1,
            INST_CONN_USER_TERMINATED = 2,
        }

        /// <summary>
        /// Ansi layout matches the LPStr field; CbData should count the string's bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi)]
        public struct COPYDATASTRUCT
        {
            public IntPtr DwData;
            public int CbData;
            [MarshalAs(UnmanagedType.LPStr)]
            public string  LpString;
        }

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hwnd, uint msg, int wParam, ref COPYDATASTRUCT lParam) ;

        [DllImport("user32.dll")]
        public static extern int ShowWindow(IntPtr hWnd, int nCmdShow) ;

        [DllImport("user32.dll")]
        public static extern int SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern int IsIconic(IntPtr hWnd);

        /// <summary>
        /// Trims this process's working set.
        /// </summary>
        [DllImport("psapi.dll")]
        public static extern int EmptyWorkingSet(IntPtr hwProc);

        [DllImport("kernel32.dll")]
        public static extern IntPtr GetConsoleWindow();
    }
}
