/*
 * Runs the geometry calibrations named in a GeometryCalibrationStatus through a calibration
 * handler wrapper on an instrument. It uses a zero-gap target temperature, a millisecond timeout
 * and a cancellation token. The result gives a cancellation flag, the resulting calibration status
 * and an error code.
 */
using System.Threading;
using System.Threading.Tasks;

using CalroVex.CommonComponents.InstrumentAR;

using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrGeometry.Calibration;

namespace Trios.Bqr.TouchscreenLink.Shared
{
    public interface IStartRequiredCalibration
    {
        ValueTask<(bool HasCancelled, GeometryCalibrationStatus Status, ErrorCodeDetails ErrorCode)> StartCalibrationAsync(
            IGeometryCalibrationHandlerWrapper bqrGeometryCalibrationWrapper, 
            IInstrumentAr instrument, GeometryCalibrationStatus requiredGeometryCalibrations, double zeroGapTargetTemperature,
            int timeoutMs, CancellationToken token);
    }    
}
