/*
 * An X/Y integer pair with sequential layout, so it can cross into native code.
 */
using System.Runtime.InteropServices;

namespace QuadaRio
{
	[StructLayout(LayoutKind.Sequential)]
	internal struct POINT
	{
		public int X;

		public int Y;

		public POINT(int x, int y)
		{
			X = x;
			Y = y;
		}
	}
}
