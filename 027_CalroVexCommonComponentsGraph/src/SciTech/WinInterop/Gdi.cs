using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace CalroVex.CommonComponents.Graph.SciTech.WinInterop
{
	/// <summary>
	/// The GDI calls (gdi32) the graph paints with through a raw device context.
	/// </summary>
	public static class Gdi
	{
		[DllImport("gdi32.dll")]
		public static extern IntPtr CreateSolidBrush(int color);

		[DllImport("gdi32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool DeleteObject(IntPtr gdiObject);

		[DllImport("gdi32.dll")]
		public static extern IntPtr SelectObject(IntPtr hdc, IntPtr gdiObject);

		[DllImport("gdi32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool PatBlt(IntPtr hdc, int x, int y, int width, int height, int rasterOperation);

		/// <summary>
		/// The colour as a GDI COLORREF (0x00BBGGRR).
		/// </summary>
		public static int RGB(Color color)
		{
			return color.R | (color.G << 8) | (color.B << 16);
		}
	}
}
