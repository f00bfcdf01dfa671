/*
 * Holds Win32 interop declarations: message constants, structures for rich edit range formatting,
 * and user32 imports for sending messages and joining the clipboard viewer chain.
 */
using System.Windows.Forms;
using System;
using System.Runtime.InteropServices;

namespace CalroVex.CommonComponents.GeneralUI
{
    class NativeMethods
    {
        public struct CHARRANGE
        {
            public Int32 cpMin;
            public Int32 cpMax;
        }

        public struct RECT
        {
            public Int32 Left;
            public Int32 Top;
            public Int32 Right;
            public Int32 Bottom;
        }

        /// <summary>
        /// Mirrors the Win32 FORMATRANGE layout field for field, so the field order must not change
        /// if it is marshaled as the lParam of EM_FORMATRANGE.
        /// </summary>
        public struct FORMATRANGE
        {
            public IntPtr hdc;
            public IntPtr hdcTarget;
            public RECT rc;
            public RECT rcPage;
            public CHARRANGE chrg;
        }

        public const int WM_DESTROY = 0x0002;
        public const int WM_DRAWCLIPBOARD = 0x0308;
        public const int WM_CHANGECBCHAIN = 0x030D;
        /// <summary>
        /// Added to a message number to mark it as reflected back to the control that sent it, as
        /// in WM_REFLECT + WM_COMMAND for combo box notifications.
        /// </summary>
        public const int WM_REFLECT = 0x2000;
        public const int WM_COMMAND = 0x0111;
        public const int CBN_DROPDOWN = 7;
        public const int LVM_FIRST = 0x1000;
        public const int LVM_GETCOLUMNORDERARRAY = LVM_FIRST + 59;
        public const int WM_PAINT = 0x000F;
        public const int WM_VSCROLL = 0x0115;
        public const int WM_LBUTTONDOWN = 0x0201;
        public const int WM_LBUTTONUP = 0x0202;
        public const int WM_USER = 0x400;
        public const int EM_FORMATRANGE = WM_USER + 57;
        public const int WM_SETREDRAW = 0x0B;//'How can I suspend painting for a control and its children?
        public const int EM_GETEVENTMASK = WM_USER + 59;
        public const int EM_SETEVENTMASK = WM_USER + 69;

        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32")]
        public static extern IntPtr SetClipboardViewer(IntPtr hWnd);

        [DllImport("user32")]
        public static extern int ChangeClipboardChain(IntPtr hWnd, IntPtr hWndNext);

        /// <summary>
        /// Extracts the upper 16 bits, such as the notification code in a WM_COMMAND wParam:
        /// 0x00070001 gives 7, which is CBN_DROPDOWN. The mask drops sign-extended bits when n is
        /// negative.
        /// </summary>
        public static Int32 HIWORD(Int32 n)
        {
            return (n >> 16) & 0xffff;
        }
    }
}
