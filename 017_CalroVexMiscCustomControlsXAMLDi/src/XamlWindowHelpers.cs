/*
 * Removes the maximize and minimize buttons from a WPF window. It reads the window's Win32 style
 * with user32 GetWindowLong, clears the two button bits and writes the style back with
 * SetWindowLong.
 */
using System;
using System.Windows;
using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
    static class XamlWindowHelpers
    {
        private const int GWL_STYLE = -16;
        private const int WS_MAXIMIZEBOX = 0x00010000; //maximize button
        private const int WS_MINIMIZEBOX = 0x00020000; //minimize button

        [DllImport("user32.dll")]
        extern private static int GetWindowLong(IntPtr hwnd, int index);

        [DllImport("user32.dll")]
        extern private static int SetWindowLong(IntPtr hwnd, int index, int value);

        internal static void HideMaxMinButtons(Window window)
        {
            // The handle is zero until the window's native window has been created, so this only
            // has an effect once it exists.
            var hwnd = new WindowInteropHelper(window).Handle;
            var value = GetWindowLong(hwnd, GWL_STYLE);
            // AND-ing with each flag's complement leaves every other style bit unchanged.
            SetWindowLong(hwnd, GWL_STYLE, (value & ~WS_MAXIMIZEBOX & ~WS_MINIMIZEBOX));
        }
    }
}
