/*
 * Turns a Win32 error code into the system's message text by calling kernel32 FormatMessage with
 * system lookup and inserts ignored; the private constructor keeps the class from being
 * instantiated elsewhere.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace CalroVex.CommonComponents.General
{
    public class Win32Error
    {
        private const int FORMAT_MESSAGE_FROM_SYSTEM = 0x00001000;
        private const int FORMAT_MESSAGE_IGNORE_INSERTS = 0x00000200;

        [DllImport("kernel32", CharSet=CharSet.Auto)]
        static extern int FormatMessage(
            int dwFlags, IntPtr lpSource, int dwMessageId, int dwLanguageId,
            [MarshalAs(UnmanagedType.LPTStr)] StringBuilder lpBuffer, 
            int nSize, IntPtr Arguments);
        
        static public string ErrorMessage(int lastWin32Error)
        {
            // Capacity and maximum are both 256, and that maximum is passed as nSize, so
            // FormatMessage writes no more than the builder can hold.
            StringBuilder buffer = new StringBuilder(256,256);

            FormatMessage(FORMAT_MESSAGE_FROM_SYSTEM | FORMAT_MESSAGE_IGNORE_INSERTS,
                IntPtr.Zero, lastWin32Error,
                0, // Default language
                buffer,
                buffer.MaxCapacity,
                IntPtr.Zero);
            return buffer.ToString();
        }

        private Win32Error()
        {
        }
    }
}
