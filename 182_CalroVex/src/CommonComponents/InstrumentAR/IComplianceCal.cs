using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Describes the interface to the class which performs a compliance calibration.
    /// </summary>
    public interface IComplianceCal : ICalibrationBase
    {
        ComplianceCalSubState SubState { get; }

       
        /// <summary>
        /// Check this before starting, since the calibration may need the gap zeroed first.
        /// </summary>
        bool ZeroGapRequired {get;}

    }
}
