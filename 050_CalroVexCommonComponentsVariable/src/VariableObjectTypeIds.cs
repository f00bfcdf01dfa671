/*
 * Assigns short-typed ids to variable-related object kinds, and each value is distinct. Most of
 * them run consecutively from 10240 to 10266. GraphAxisDefaultsCollection and GraphAxisDefaults
 * sit apart at 8693 and 8694.
 */
namespace CalroVex.CommonComponents.Variables
{
    public enum VariableObjectTypeIds:short
    {
        None = 0,
        VariableOverride = 10240,
        VariableOverrideCollection = 10241,
        VariableSettingOverride = 10242,
        VariableSettingOverrideCollection = 10243,
        VariablePreferences = 10244,
        FullVariablesHandler = 10245,
        Variable = 10246,
        UnitType = 10247,
        DisplaySettingsCollection = 10248,
        DisplaySettings = 10249,
        VariableTextDictionary = 10250,
        VariableText = 10251,
        UnitCollection = 10252,
        FactorCollection = 10253,
        Factor = 10254,
        Unit = 10255,
        UnitMultiplier = 10256,
        VariableAttributeObject = 10257,
        MultiplierDefinition = 10258,
        UnitSeparators = 10259,
        VariableAttributeObjectList = 10260,
        VariablesManager = 10261,
        VariableCollection = 10262,
        UnitTypesCollection = 10263,
        UserDefinedVariable = 10264,
        GraphAxisTickDefinition = 10265, // 0x2979 GraphAxisTickDefinition
        GraphAxisOverrides = 10266, // 0x297A GraphAxisOverrides
        /// <summary>
        /// Lies outside the consecutive block, so any new id must be checked against these two
        /// values as well as against the block.
        /// </summary>
        GraphAxisDefaultsCollection = 8693, // 0x21F5 GraphAxisDefaultsCollection
        GraphAxisDefaults = 8694, // 0x21F6 GraphAxisDefaults
    }
}
