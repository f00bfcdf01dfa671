/*
 * Extends the base calibration with its sub-state, a zero gap handler and a zeroing flag.
 */
using CalroVex.CommonComponents.InstrumentAR.Calibrations;

namespace CalroVex.CommonComponents.InstrumentAR
{
    public interface IDielectricCalibration : ICalibrationBase
    {
        DielectricCalibrationSubState SubState { get; }
        IZeroGapHandler ZeroGapHandler { get; }
        bool ZeroingGap { get; }
    }
}
