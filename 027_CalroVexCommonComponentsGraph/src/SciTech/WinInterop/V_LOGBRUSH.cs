namespace CalroVex.CommonComponents.Graph.SciTech.WinInterop
{
	/// <summary>
	/// Defines the brush to be used by the Windows GDI
	/// </summary>
	internal struct V_LOGBRUSH 
	{
		/// <summary>
		/// Mirrors Win32 LOGBRUSH: style, COLORREF color and hatch, in this order.
		/// </summary>
		internal int lbStyle;
		internal int lbColor;
		internal int lbHatch;
	}
}
