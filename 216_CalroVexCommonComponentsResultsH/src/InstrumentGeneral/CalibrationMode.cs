using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Enumerates the current calibration entity.
    /// </summary>
    public enum CalibrationMode
    {
        /// <summary>
        /// Explicit values keep the stored numbers fixed: ambient is 0, high temperature is 1.
        /// </summary>
        ambient = 0,
        hi_temp = 1
    }
}
