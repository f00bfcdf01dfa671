using System;

namespace CalroVex.CommonComponents.Variables
{
	/// <summary>
	/// Lets a listener follow changes to preferences and overrides.
	/// </summary>
	public interface IVariablesHandlerEvents
	{
		/// <summary>
		/// Event fired on changed preferences.
		/// </summary>
		event EventHandler<VariablePreferenceEventArgs> PreferencesChanged;
		/// <summary>
		/// Event fired with changes in override settings.
		/// </summary>
		event EventHandler<VariableOverrideEventArgs> OverridesChanged;
	}
}
