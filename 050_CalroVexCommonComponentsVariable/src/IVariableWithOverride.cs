/*
 * Gets, sets or clears a variable's override per VariableOverrideType. Clearing targets one
 * OverrideSetting rather than the whole override.
 */
namespace CalroVex.CommonComponents.Variables
{
	public interface IVariableWithOverride
	{
		VariableOverride GetOverride( VariableOverrideType overrideType );

		void SetOverride( VariableOverrideType overrideType, VariableOverride variableOverride );

		void ClearOverride( VariableOverrideType overrideType, OverrideSetting setting );
	}
}
