/*
 * Exposes the user32 SendMessage call so managed code can post window messages to a handle.
 */
using System;
using System.Runtime.InteropServices;

namespace CalroVex.UIComponents
{
    public class InterOp
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, IntPtr lParam);
    }

}
