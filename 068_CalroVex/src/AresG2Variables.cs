/*
 * Bridges ARES G2 variable indices and TocDef codes to application variables. Lookups of Guids and
 * Ares membership go to the VariableDict singleton. GetTartVariable returns the Id of any common
 * variable that already has the TocDef's short name; otherwise it builds a UserDefinedVariable and
 * registers it with VariablesManager if its Id is new. IsActiveAresVariable narrows a DETA test to
 * a fixed subset of TocDefs and uses the general Ares check for every other test type.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.Variables;
using CalroVex.AresLink;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;

public class AresG2Variables
{
    /// <summary>
    /// TocDefs that count as active when the test type is DETA; IsActiveAresVariable treats every
    /// index outside this set as inactive for DETA.
    /// </summary>
    static readonly TocDef[] detaOnlySet = new TocDef[]
    {
        TocDef.SAMPLE_THICKNESS_MEAS_IN_M, TocDef.SAMPLE_WIDTH_MEAS_IN_M, TocDef.RHEOMETER_DETA_DEFAULT_CABLE_COMPLIANCE,
        TocDef.RHEOMETER_DETA_DEFAULT_FILM_COMPLIANCE, TocDef.RHEOMETER_DMA_DEFAULT_CABLE_COMPLIANCE, TocDef.RHEOMETER_DMA_DEFAULT_FILM_COMPLIANCE,
        TocDef.RHEOMETER_DMA_DEFAULT_CLAMP_COMPLIANCE, TocDef.SAMPLE_LENGTH_MEAS_IN_M, TocDef.GEOMETRY_TOOL_MASS_IN_KG,
        TocDef.GEOMETRY_TOOL_MASS_END_MEMORY_ADDRESS, TocDef.SAMPLE_HEIGHT_MEAS_IN_M
    };

    private static bool inTocDefList(TocDef[] tds, AresG2VariableIndex tdind)
    {
        // An enum-to-enum cast keeps the underlying number, so this only matches when the index
        // and the TocDef share the same numeric value.
        var td = (TocDef)tdind;
        foreach (var tsd in tds)
        {
            if (tsd == td)
            {
                return true;
            }
        }
        return false;
    }

    public static Guid GetVariable(AresG2VariableIndex variableIndex)
    {
        return VariableDict.Instance.GetVariable(variableIndex);
    }

    public static bool IsAresVariable(int id)
    {
        return VariableDict.Instance.IsAresVariable(id);
    }

    public static Guid GetTartVariable(TocDef td, TartCast tc)
    {
        var vst = TartScalar.GetValueStorageType(tc);
        // MINITARTSTRING storage is stored as a double array.
        if (vst == ValueStorageType.MINITARTSTRING) vst = ValueStorageType.DoubleArray;

        var name = TartWrap.GetName(td);
        var sname = name;
        // For example, a TocDef member whose value is 42 gets the symbolic name "MEMBER[42]".
        var symbolicName = $"{td}[{(int)td}]";

        // variable with short name exists, skip
        var variables = VariablesManager.Instance.GetVariables(VariableType.CommonVariable);
        foreach (var v in variables)
        {
            if (v.ShortName == name)
            {
                return v.Id;
            }
        }

        UserDefinedVariable variable;
        // Known Ares variables reuse the Guid from VariableDict; anything else takes the Guid
        // mapped from the TocDef, or a fresh random one when that mapping gives Guid.Empty.
        if (VariableDict.Instance.IsAresVariable(td))
        {
            var im = VariableDict.Instance.GetVariable(td);
            variable = new UserDefinedVariable(sname, "", false, vst, true, im)
            {
                ShortName = name,
                SymbolicName = symbolicName
            };
        }
        else
        {
            var gi = AresG2ID.AresG2GuidFromTocDef(td);
            if (gi == Guid.Empty) { gi = Guid.NewGuid();}

            variable = new UserDefinedVariable(sname, "", false, vst, false, gi)
            {
                ShortName = name,
                SymbolicName = symbolicName
            };
        }

        // The variable is added only when no variable with its Id exists yet, but its Id is
        // returned either way.
        var v2 = VariablesManager.Instance.FindVariable(variable.Id);
        if (v2 == null)
        {
            VariablesManager.Instance.AddVariable(variable);
        }

        return variable.Id;
    }

    public static bool IsActiveAresVariable(AresG2VariableIndex varInd, AresTestID testType)
    {
        switch (testType)
        {
            case AresTestID.DETA:
                return inTocDefList(detaOnlySet, varInd);
            default:
                // The enum's numeric value is what is passed to the Ares check.
                return IsAresVariable((int) varInd);
        }
    }

}
