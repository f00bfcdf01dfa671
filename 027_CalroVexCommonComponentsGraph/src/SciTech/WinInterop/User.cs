using System.Runtime.InteropServices;

namespace CalroVex.CommonComponents.Graph.SciTech.WinInterop
{
	/// <summary>
	/// The user32 cursor calls the graph uses.
	/// </summary>
	internal static class User
	{
		/// <summary>
		/// Fills point with the cursor position in screen coordinates.
		/// </summary>
		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool GetCursorPos([In, Out] POINT point);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool SetCursorPos(int x, int y);
	}
}
