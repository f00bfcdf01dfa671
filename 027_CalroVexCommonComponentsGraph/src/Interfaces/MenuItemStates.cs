using System;

namespace CalroVex.CommonComponents.Graph.Interfaces
{
	/// <summary>
	///  Identifies states that are applicable to menu items.
	/// </summary>
	/// <remarks>
	///  Do not change the existing values of this enumeration.  The values must match other enumerations
	///  such as the tool panel state as used by SandRibbon.
	/// </remarks>
	[FlagsAttribute]
	public enum MenuItemStates
	{
		/// <summary>
		///  Denotes that the menu item is visible.
		/// </summary>
		Visible = 1,

		/// <summary>
		///  Denotes that the menu item is enabled.
		/// </summary>
		Enabled = 2,

		/// <summary>
		///  Denotes that the menu item is checked.
		/// </summary>
		Checked = 4
	}
}
