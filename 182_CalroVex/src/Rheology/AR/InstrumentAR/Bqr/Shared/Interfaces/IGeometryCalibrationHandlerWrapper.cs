/*
 * Calibration operations on an AR instrument: run one calibration, list the calibrations a
 * schedule requires, and check them all.
 */
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrGeometry.Calibration;
using Immutable2;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces
{
    /// <summary>
    /// RunCalibration returns a nullable Boolean paired with ErrorCodeDetails, and its
    /// additionalParams defaults to null.
    /// </summary>
    public interface IGeometryCalibrationHandlerWrapper
    {
        (bool? CalibrationResult, ErrorCodeDetails Error) RunCalibration(
            IInstrumentAr instrument, 
            CalibrationType bqrCalibrationType,
            object additionalParams = null
        );

        IImmutableList<GeometryCalibration> GetRequiredGeometryCalibrations(
           IInstrumentAr instrument,
           GeometrySchedulerModel schedule
        );

        bool CheckAllCalibrationStatus(
           IInstrumentAr instrument, 
           GeometrySchedulerModel schedule
        );
    }
}
