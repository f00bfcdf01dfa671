using CalroVex.CommonComponents.Variables;

namespace CalroVex.MercuryCommonSignalsService
{
    /// <summary>
    /// Formats the value of a Mercury variable following the variable preferences.
    /// </summary>
    public interface IMercuryVariableFormatter
    {
        string Format(IVariablePreferences preferences, IMercuryVariable variable, double value);
    }
}
