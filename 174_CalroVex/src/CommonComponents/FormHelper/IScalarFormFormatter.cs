/*
 * Declares the read-only settings a scalar form formatter exposes: preferences, a variables
 * handler, the overrides to use and two flags. Also declares the four-value FieldPatchMode enum.
 */
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.FormHelper
{
    public interface IScalarFormFormatter
    {
        IVariablePreferences Preferences { get; }
        IVariablesHandler VariablesHandler { get; }
        VariableOverrideCollection VariableOverridesToUse { get; }
        bool KeepTrailingZeroes { get; }
        bool UseSystemOverrides { get;}
    }

    public enum FieldPatchMode
    {
        None,
        ScalarName,
        VariableName,
        Localize
    }
}
