/*
 * Mirrors the Win32 MSG structure, laid out sequentially so its field order and layout match the
 * native struct for interop.
 */
using System;
using System.Runtime.InteropServices;

namespace QuadaRio
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct MSG
    {
        public IntPtr hWnd;
        public uint message;
        public IntPtr wParam;
        public IntPtr lParam;
        public uint time;
        public POINT pt;
    }
}
