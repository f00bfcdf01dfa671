/*
 * Mirrors the GDI LOGFONT layout field for field; sequential layout keeps this order, and
 * CharSet.Auto picks ANSI or Unicode face-name text.
 */
using System.Runtime.InteropServices;

namespace CalroVex.CommonComponents.Graph.SciTech.WinInterop
{
	/// <summary>
	/// Defines the font to be used by the Windows GDI
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
	internal struct V_LOGFONT 
	{
		internal int lfHeight;
		internal int lfWidth;
		internal int lfEscapement;
		internal int lfOrientation;
		internal int lfWeight;
		internal byte    lfItalic;
		internal byte    lfUnderline;
		internal byte    lfStrikeOut;
		internal byte    lfCharSet;
		internal byte    lfOutPrecision;
		internal byte    lfClipPrecision;
		internal byte    lfQuality;
		internal byte    lfPitchAndFamily;
		/// <summary>
		/// Marshaled inline as a fixed 32-character buffer, so longer face names are truncated.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=32)]
		internal string lfFaceName;
	}
}
