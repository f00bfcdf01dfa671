/*
 * Declares Win32 entry points from shell32, user32 and kernel32, along with the structs and flag
 * values they take. The only managed logic is ToShortPathName, which wraps GetShortPathName with a
 * retry on a larger buffer and turns failure into an exception.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace CalroVex.ThermalDMCComponents
{
    [CLSCompliant(false)]
    public sealed class NativeMethods
    {
        /// <summary>
        /// Layout passed by reference to SHGetFileInfo. The two strings are marshalled as fixed
        /// inline character buffers of 260 and 80, so the struct size is fixed.
        /// </summary>
        public struct SHFILEINFO
        {
            public IntPtr hIcon;
            public IntPtr iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        };
        
        /// <summary>
        /// Receives a 64-bit file time split into low and high 32-bit halves.
        /// </summary>
        public struct UFILETIME
        {
            public uint dwLowDateTime;
            public uint dwHighDateTime;
        };
        
        public const uint SHGFI_ICON = 0x000000100;     // get icon
        /// <summary>
        /// Large icon is the zero value, so it applies whenever SHGFI_SMALLICON is not ORed into
        /// the flags.
        /// </summary>
        public const uint SHGFI_LARGEICON = 0x000000000;    // get large icon
        public const uint SHGFI_SMALLICON = 0x000000001;    // get small icon
        public const uint SHGFI_DISPLAYNAME = 0x000000200;
        public const uint SHGFI_TYPENAME = 0x000000400;
        
        [DllImport("shell32.dll")]
        public static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbSizeFileInfo, uint uFlags);
        
        [DllImport("user32.dll", CharSet=CharSet.Auto, CallingConvention=CallingConvention.StdCall)]
        public static extern void mouse_event(uint dwFlags, uint dx, uint dy, uint cButtons, int dwExtraInfo);
        
        [DllImport("kernel32.dll")]
        public static extern bool DosDateTimeToFileTime(ushort wFatDate, ushort wFatTime,out UFILETIME lpFileTime);
        
        [DllImport("kernel32",CharSet=CharSet.Unicode, SetLastError=true)]
        private static extern uint GetShortPathName([MarshalAs(UnmanagedType.LPTStr)] string lpszLongPath,
        [MarshalAs(UnmanagedType.LPTStr)] StringBuilder lpszShortPath,
        uint cchBuffer);
        /// <summary>
        /// The first call uses a 256-character buffer, borrowed from SHGFI_ICON's value. If the
        /// result is larger than that, it is the required size, and the call is repeated with a
        /// buffer of exactly that size. A result of 0 means failure and raises Win32Exception with
        /// the last error.
        /// </summary>
        public static string ToShortPathName(string longName)
        {
            uint len = NativeMethods.SHGFI_ICON;
            StringBuilder sb = new StringBuilder((int)len);
            uint x = GetShortPathName(longName, sb, len);
            if (x > len)
            {
                sb = new StringBuilder((int)x);
                x = GetShortPathName(longName, sb, x);
            }
            if (x == 0)
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
            return sb.ToString();
        }
        
        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, IntPtr lParam);
    }
}
