/*
 * Holds a variable's names and switch text entries, read by an int index that
 * IsValidSwitchTextIndex can check.
 */
namespace CalroVex.CommonComponents.Variables
{
	public interface IVariableText
	{
		string Name { get; set; }

		string SymbolicName { get; set; }

		bool HasSwitchText { get; }

		int SwitchTextCount { get; }

		string GetCurrentNameForSorting();

		string GetSwitchText( int index );

		bool IsValidSwitchTextIndex( int index );
	}
}
