namespace CalroVex.CommonComponents.Graph.SciTech.WinInterop
{
	/// <summary>
	/// Defines the translation needed between the Windows GDI and the matrix shape that is 
	/// returned by the .NET Framework
	/// </summary>
	internal struct V_XFORM
	{
		/// <summary>
		/// Mirrors Win32 XFORM: eM11, eM12, eM21, eM22 are the 2x2 part and eDx, eDy the
		/// translation, in the same order as the elements of a .NET Matrix.
		/// </summary>
		internal float eM11;
		internal float eM12;
		internal float eM21;
		internal float eM22;
		internal float eDx;
		internal float eDy;
	}
}
