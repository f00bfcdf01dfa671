using System.Runtime.InteropServices;

namespace CalroVex.CommonComponents.Graph.SciTech.WinInterop
{
	/// <remarks>
	///		This structure controls blending by specifying the blending functions for source and destination bitmaps.
	/// </remarks>
	[StructLayout(LayoutKind.Sequential)]
	internal struct BLENDFUNCTION
	{
		/// <summary>
		/// Mirrors the Win32 BLENDFUNCTION: four bytes in this order, passed by value to alpha
		/// blending. Field order and sizes must not change.
		/// </summary>
		internal byte BlendOp;
		internal byte BlendFlags;
		internal byte SourceConstantAlpha;
		internal byte AlphaFormat;
	}
}
