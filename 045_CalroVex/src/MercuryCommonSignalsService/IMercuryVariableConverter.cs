using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.MercuryCommonSignalsService
{
    /// <summary>
    /// Converts the value of a Mercury variable in place between the unit the instrument reports
    /// and the display unit; the flags tell whether the value is usable.
    /// </summary>
    public interface IMercuryVariableConverter
    {
        ResultsValueStoredFlags FromDisplay(IMercuryVariable variable, ref double value);

        ResultsValueStoredFlags FromDisplay(IMercuryVariable variable, ref float value);

        ResultsValueStoredFlags ToDisplay(IMercuryVariable variable, ref double value);
    }
}
