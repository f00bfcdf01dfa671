/*
 * Native mouse hook callback: hook code, message id and data pointer in, result out.
 */
using System;

namespace CalroVex.CommonComponents.Graph.SciTech.WinInterop
{
	internal delegate IntPtr MouseProc(int nCode, IntPtr wParam, IntPtr lParam);
}
