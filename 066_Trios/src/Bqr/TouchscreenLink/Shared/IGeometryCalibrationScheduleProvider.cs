/*
 * Supplies a geometry calibration schedule asynchronously, within a millisecond timeout and a
 * cancellation token. It also records a new zero-gap calibration date for an instrument and
 * geometry serial-number pair, returning a success flag with error details.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrGeometry.Calibration;

namespace Trios.Bqr.TouchscreenLink.Shared
{
    public interface IGeometryCalibrationScheduleProvider
    {
        ValueTask<GeometrySchedulerModel> GetGeometryCalibrationScheduleAsync(int timeoutMs, CancellationToken cancellationToken);

        (bool Success, ErrorCodeDetails Error) UpdateZeroGapLastCalibrationDate(DateTime dateTime, string instrumentSerialNumber, string geometrySerialNumber);
    }    
}
