using CalroVex.Utils;

namespace CalroVex.CommonComponents.Variables
{
	/// <summary>
	/// The IVariableHandler interface allows access to a VariableHandler object, 
	/// which manages global variable settings.
	/// </summary>
	public interface IVariablesHandler
	{
		/// <summary>
		/// Preferences used across all variables.
		/// </summary>
		IVariablePreferences VariablePreferences { get; set; }

		/// <summary>
		/// Variables are a component of the application, which can be overridden by the user. There is a set of variable
		/// overrides associated with the application itself. This allows things such as showing torque instead of force,
		/// which is useful for rotational instruments.
		/// </summary>
		VariableOverrideCollection SystemOverrides { get; }

		/// <summary>
		/// Variables can be overridden by the user. This is the user's personal set of overrides, which then override whatever
		/// overrides are set by the SystemOverrides.
		/// </summary>
		VariableOverrideCollection UserOverrides { get; }

		/// <summary>
		/// Gets an IVariableDisplay corresponding to the guid passed
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		IVariableDisplay GetVariable( System.Guid id );

		/// <summary>
		/// Finds a variable with a specific name (searches Name and SymbolicName), returns it with that units
		/// selection selected. An empty unit does not change the variable's units. 
		/// See MakeVariable if this is being done to generate overrides.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="unit"></param>
		/// <returns></returns>
		IVariableDisplay FindVariable( string name, string unit );

		/// <summary>
		/// Same as FindVariable, except that when a variable is found, a clone is stored in case changes are
		/// made, so those changes can be ignored.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="unit"></param>
		IVariableDisplay MakeVariable( string name, string unit );

		/// <summary>
		/// Has the same type as the containing interface, so a handler can point on to another
		/// handler.
		/// </summary>
		IVariablesHandler VariablesHandler { get; set; }

		void ResetPreferencesToDefault();

		/// <summary>
		/// Loads application settings (user overrides, system overrides, variable preferences) from the user preferences.
		/// </summary>
		/// <param name="whatToLoad"></param>
		/// <param name="userPreferences"></param>
		void LoadSettings( VariablesHandlerSettingsType whatToLoad, IPreferences userPreferences );

		/// <summary>
		/// Saves application settings (user overrides, system overrides, variable preferences) to the user preferences.
		/// </summary>
		/// <param name="whatToSave"></param>
		/// <param name="userPreferences"></param>
		void SaveSettings( VariablesHandlerSettingsType whatToSave, IPreferences userPreferences );
	}
}
