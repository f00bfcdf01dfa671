/*
 * Specialises relaxation for zero velocity. The motor is stopped by commanding velocity 0 with
 * temperature adjustment, and settling is judged by polling the "READ TORQUE" reading until it
 * stays within tolerance of the target. The base class passes a target of 0, and the poll runs on
 * a thread-pool task so it can proceed alongside the normal-force wait.
 */
using System.Threading;
using System.Threading.Tasks;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.Rheology.AR.InstrumentAR.OWCh;
using CalroVex.InstrumentARComms;

namespace CalroVex.Rheology.AR.InstrumentAR.OWCh
{
    internal sealed class OwchRelaxationZeroVelocityHandler : OwchRelaxationHandler
    {
        public OwchRelaxationZeroVelocityHandler(double maxRelaxationTimeSec, double tolerance, bool waitUntilMaxTimeOut, bool maintainNormalForce)
            : base(maxRelaxationTimeSec, tolerance, waitUntilMaxTimeOut, maintainNormalForce)
        {
        }

        protected override ActualCommsError ZeroMotorValue(ArInstrument instrument)
        {
            return instrument.MotorControlBackground.SetVelocity(0, CommsRequestFlags.ApplyPlatformTemperatureAdjustment);
        }

        protected override Task<ActualCommsError> WaitForMotorValueInTolerance(ArInstrument instrument, double targetValue, double tolerance, CancellationToken cancellationToken)
        {
            return Task.Run(() => WaitForValue(instrument, "READ TORQUE", targetValue, tolerance, cancellationToken));
        }
    }
}
