using System.Runtime.InteropServices;

namespace CalroVex.CommonComponents.Graph.SciTech.WinInterop
{
	/// <summary>
	/// Win32 POINT, as a class so a call can fill it in through the reference.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal class POINT
	{
		public int x;
		public int y;
	}
}
