using System;

namespace CalroVex.CommonComponents.Variables
{
	/// <summary>
	/// controls what gets saved and loaded
	/// </summary>
	[Flags]
	public enum VariablesHandlerSettingsType
	{
		None = 0,
		UserOverrides = 1,
		SystemOverrides = 2,
		VariablePreferences = 4,
		/// <summary>
		/// All is 7, that is 1 | 2 | 4. A new flag has to be added to All as well.
		/// </summary>
		All = 7,
		AllDefaults = All,
		UserVariables = UserOverrides,
		FigureOfMeritVariables = SystemOverrides,
		UserVariableFormats = VariablePreferences,
		// What the options' units page changes: its precision overrides and its unit choices.
		VariablePrefs = UserOverrides | VariablePreferences,
	}
}
