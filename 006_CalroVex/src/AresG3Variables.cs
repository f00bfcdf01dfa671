/*
 * Maps instrument table-of-contents entries (TocDef) and ARES G3 variable indexes to variable
 * Guids held by the shared VariablesManager and VariableDict singletons. GetTartVariable first
 * reuses any user-defined variable whose ShortName matches the entry's name. Otherwise it builds a
 * new one, registers it in the manager, and returns its Id. IsActiveAresVariable narrows which
 * indexes count as active for DETA tests.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.Variables;
using static CalroVex.Rheology.ARES.TartDBWrapperG3.TartWrap;
using static CalroVex.Rheology.ARES.TartDBWrapperG3.TartScalar;
using static CalroVex.Rheology.ARES.TartDBWrapperG3.AresG3ID;

using static CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef;
using static CalroVex.CommonComponents.InstrumentAresG3.AresG3VariableIndex;
using CalroVex.Rheology.ARES.TartDBWrapperG3;

public class AresG3Variables
{
    public static Guid GetVariable(AresG3VariableIndex variableIndex)
    {
        return VariableDict.Instance.GetVariable(variableIndex);
    }

    public static bool IsAresVariable(int id)
    {
        return VariableDict.Instance.IsAresVariable(id);
    }

    /// <summary>
    /// Storage type comes from the TartCast. The returned Guid is the Id of an existing or newly
    /// registered user-defined variable, so later calls for the same name get the same Id.
    /// </summary>
    public static Guid GetTartVariable(TocDef td, TartCast tc)
    {
        ValueStorageType valueStorageType = GetValueStorageType((TartCast)tc);
        // Variables created here never use UInt storage; a UInt cast is recorded as Int.
        if (valueStorageType == ValueStorageType.UInt)
            valueStorageType = ValueStorageType.Int;
        string tocName = TartWrap.GetName((TocDef)td);
        string shortName = tocName;
        // For an enum member named X with value 42, this gives "X[42]".
        string symbolicName = string.Format("{0}[{1}]", td, (int)td);

        VariableCollection vc = VariablesManager.Instance.GetVariables(VariableType.UserDefined);

        // Matching is by ShortName, which is set to tocName below. A variable added by an earlier
        // call is therefore found here and not created twice.
        foreach (Variable v in vc)
        {
            if (v.ShortName == tocName)
                return v.Id;
        }

        UserDefinedVariable variable;
        //undefined variable, lets find it
        if (VariableDict.Instance.IsAresVariable(td))
        {
            Guid gid = VariableDict.Instance.GetVariable((TocDef)td);
            variable = new UserDefinedVariable(shortName, "", false, valueStorageType, true, gid)
            {
                ShortName = tocName,
                SymbolicName = symbolicName,
            };
        }
        else
        {
            // Non-ARES entries take their Guid from AresG3GuidFromTocDef. If that yields
            // Guid.Empty, a random Guid is used, which stays stable only because the variable is
            // registered below and found by name afterwards.
            Guid gid = AresG3GuidFromTocDef(td);
            if (gid == Guid.Empty)
                gid = Guid.NewGuid();

            variable = new UserDefinedVariable(shortName, "", false, valueStorageType, false, gid)
            {
                ShortName = tocName,
                SymbolicName = symbolicName,
            };
        }

        // The variable is added only when no variable with this Id exists yet; either way its Id
        // is returned.
        Variable v2 = VariablesManager.Instance.FindVariable(variable.Id);
        if (v2 == null)
            VariablesManager.Instance.AddVariable(variable);
        return variable.Id;
    }

    /// <summary>
    /// For DETA tests only the members of detaOnlySet count as active. Every other test type defers
    /// to IsAresVariable.
    /// </summary>
    public static bool IsActiveAresVariable(AresG3VariableIndex varInd, AresTestID testType)
    {
        switch (testType)
        {
            case AresTestID.DETA:
                return inTocDefList(detaOnlySet, varInd);
            default:
                return IsAresVariable((int)varInd);
        }
    }

    /// <summary>
    /// Linear scan after casting the index to TocDef. An empty array always gives false.
    /// </summary>
    private static bool inTocDefList(TocDef[] tds, AresG3VariableIndex tdind)
    {
        TocDef td = (TocDef)tdind;
        foreach (TocDef t in tds)
            if (t == td)
                return true;
        return false;
    }

    private static readonly TocDef[] detaOnlySet = new TocDef[]
        {
            TocDef.ApplicationPhaseAngle,
            TocDef.AreaOfSpecimen1,
            TocDef.InputVoltage1,
            TocDef.InputVoltage2,
            TocDef.InputVoltage3,
            TocDef.InputVoltage4,
            TocDef.InputVoltage5,
            TocDef.TimePerCycle,
            TocDef.InstrumentDCDrag,
            TocDef.GapStrain,
            TocDef.AngularFrequency,
        };
}
