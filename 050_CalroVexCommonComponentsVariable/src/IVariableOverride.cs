using System.Collections.Generic;

namespace CalroVex.CommonComponents.Variables
{
	/// <summary>
	/// One variable's override settings. Each setting can be generic or tied to a set of preference
	/// attributes and an index.
	/// </summary>
	public interface IVariableOverride
	{
		void AddSetting( OverrideSetting variableSetting, object value );

		/// <summary>
		/// Adding with attributes makes the setting apply only when those attributes match.
		/// </summary>
		void AddSetting( OverrideSetting variableSetting, IVariablePreferences attributes, object value );

		void Clear();

		void RemoveSetting( OverrideSetting variableSetting, IVariablePreferences attributes );

		/// <summary>
		/// Removes by attribute index. Per the GetOverrideSetting docs, -1 stands for the generic
		/// setting.
		/// </summary>
		void RemoveSetting( OverrideSetting variableSetting, int index );

		List<VariableSettingOverride> ListSettings();

		/// <summary>
		/// Returns object, so the caller has to cast to the type stored for that setting.
		/// </summary>
		object FindSetting( OverrideSetting variableSetting );

		object FindSetting( OverrideSetting variableSetting, IVariablePreferences attributes, int index );

		/// <summary>
		/// Returns a separate copy, so changing it leaves this instance as it was.
		/// </summary>
		IVariableOverride Clone();

		/// <summary>
		/// Get an int override setting.
		/// </summary>
		/// <param name="setting">one of the override setting types</param>
		/// <param name="attributes">set of attributes used to match an override</param>
		/// <param name="index">attribute index used to create the override, or -1 for generic</param>
		/// <param name="value">the returned value</param>
		/// <returns>false if the override setting wasn't found</returns>
		bool GetOverrideSetting( OverrideSetting setting, IVariablePreferences attributes, int index, out int value );

		/// <summary>
		/// Get a double override setting.
		/// </summary>
		/// <param name="setting">one of the override setting types</param>
		/// <param name="attributes">set of attributes used to match an override</param>
		/// <param name="index">attribute index used to create the override, or -1 for generic</param>
		/// <param name="value">the returned value</param>
		/// <returns>false if the override setting wasn't found</returns>
		bool GetOverrideSetting( OverrideSetting setting, IVariablePreferences attributes, int index, out double value );

		/// <summary>
		/// Get a string override setting.
		/// </summary>
		/// <param name="setting">one of the override setting types</param>
		/// <param name="attributes">set of attributes used to match an override</param>
		/// <param name="index">attribute index used to create the override, or -1 for generic</param>
		/// <param name="value">the returned value</param>
		/// <returns>false if the override setting wasn't found</returns>
		bool GetOverrideSetting( OverrideSetting setting, IVariablePreferences attributes, int index, out string value );

	}
}
