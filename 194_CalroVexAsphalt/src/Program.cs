using CalroVex.Asphalt.Panels;

namespace CalroVex.Asphalt
{
	/// <summary>
	/// Application-wide references of the asphalt application.
	/// </summary>
	internal static class Program
	{
		/// <summary>
		/// The main panel currently shown, or null.
		/// </summary>
		public static MainPanel _MainPanel;
	}
}
