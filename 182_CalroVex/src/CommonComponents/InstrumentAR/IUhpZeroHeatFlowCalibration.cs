/*
 * Combines calibration results, activity handling, scalars and IDisposable for a zero heat flow
 * calibration, so holders should dispose of it. Results read back as start and end temperatures,
 * gradient span and offset, regression and point count. SaveEnteredValues takes a span and an
 * offset and returns a bool, and ResetParameters clears the parameters.
 */
namespace CalroVex.CommonComponents.InstrumentAR
{
    using System;

    using CalroVex.CommonComponents.InstrumentAR.Calibrations;
    using CalroVex.CommonComponents.General;

    public interface IUhpZeroHeatFlowCalibration :
        ICalibrationWithResults,
        IActivityHandler,
        IHasScalars, IDisposable
    {
        UhpZeroHeatFlowSubState SubState { get; }
        IZeroGapHandler ZeroGapHandler { get; }

        double StartTemperature { get; }
        double EndTemperature { get; }
        double GradientSpan { get; }
        double GradientOffset { get; }
        double Regression { get; }
        int NumberOfPoints { get; }
        bool DoSetGapBeforeZeroGap { get; set; }

        bool SaveEnteredValues(double gradientSpan, double gradientOffset);
        void ResetParameters();

        int TimeEstimate { get; }
        int TimeTaken { get; }
    }
}
