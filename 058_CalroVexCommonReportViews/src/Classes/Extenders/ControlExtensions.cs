/*
 * Turns painting of a Windows Forms control off and on by sending WM_SETREDRAW through user32, so
 * calls are paired around bulk changes.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CalroVex.Common.ReportViews.Classes.Extenders {
    public static class ControlExtensions {
        private const int WM_SETREDRAW = 11;

        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, Int32 wMsg, bool wParam, Int32 lParam);

        public static void SuspendRedraw(this Control control) {
            SendMessage(control.Handle, WM_SETREDRAW, false, 0);
        }

        public static void ResumeRedraw(this Control control) {
            SendMessage(control.Handle, WM_SETREDRAW, true, 0);
            // Turning redraw back on does not repaint by itself, so Refresh shows what changed
            // meanwhile.
            control.Refresh();
        }
    }
}
