/*
 * Per-window callback for thread window enumeration; returning false stops the enumeration early.
 */
using System;

namespace CalroVex.CommonComponents.Graph.SciTech.WinInterop
{
	internal delegate bool EnumThreadWndProc(IntPtr hwnd, IntPtr lParam);
}
