namespace CalroVex.Common.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// The run proxy of a rheometer. Callers test for it with a type check and open the
    /// instrument's calibration forms through GetCalibrationForm, which it takes from IInstrRunProxy.
    /// </summary>
    public interface IRheoRunProxy : IInstrRunProxy
    {
    }
}
