/*
 * Internal lookup of preference names and descriptions, where value names, value descriptions and
 * the default index are requested per preference name.
 */
namespace CalroVex.CommonComponents.Variables
{
	internal interface IVariablePreferencesSetup
	{
		string[] GetPreferenceNames();

		string[] GetPreferenceDescriptions();

		string[] GetPreferenceValueNames( string preferenceName );

		string[] GetPreferenceValueDescriptions( string preferenceName );

		int GetPreferenceDefaultIndex( string preferenceName );
	}
}
