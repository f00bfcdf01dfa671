using System.Windows.Forms;

namespace CalroVex.Common.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Interface for the calibration proxy.  This provides methods to allow us to calibrate against an instrument or to determine whether we can do so.
    /// </summary>
    public interface ICalibrationProxyBase
    {
        /// <summary>
        /// Return true if we can do calibration, false otherwise.
        /// </summary>
        bool CanCalibrate { get; }
    }
}
