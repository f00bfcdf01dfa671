/*
 * Fills in the two motor hooks of OwchRelaxationHandler for a zero-torque relaxation: the motor is
 * zeroed by commanding zero torque, and settling is detected by polling the measured speed against
 * the target and tolerance given by the caller.
 */
using System.Threading;
using System.Threading.Tasks;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.InstrumentARComms;

namespace CalroVex.Rheology.AR.InstrumentAR.OWCh
{
    /// <summary>
    /// Relaxation variant that commands zero torque, then waits for the measured speed to settle
    /// near the target.
    /// </summary>
    internal sealed class OwchRelaxationZeroTorqueHandler : OwchRelaxationHandler
    {
        private readonly double _baselineTimeSec;

        /// <summary>
        /// All settings but the baseline time go to the base handler; the baseline time is kept in
        /// this class.
        /// </summary>
        public OwchRelaxationZeroTorqueHandler(double maxRelaxationTimeSec, double tolerance, bool waitUntilMaxTimeOut, bool maintainNormalForce, double baselineTimeSec)
            : base(maxRelaxationTimeSec, tolerance, waitUntilMaxTimeOut, maintainNormalForce)
        {
            _baselineTimeSec = baselineTimeSec;
        }

        protected override ActualCommsError ZeroMotorValue(ArInstrument instrument)
        {
            return instrument.MotorControlBackground.SetTorque(0, CommsRequestFlags.ApplyPlatformTemperatureAdjustment);
        }

        protected override Task<ActualCommsError> WaitForMotorValueInTolerance(ArInstrument instrument, double targetValue, double tolerance, CancellationToken cancellationToken)
        {
            // Task.Run moves the blocking WaitForValue poll onto a pool thread so the caller can
            // await it; the token is passed to WaitForValue.
            return Task.Run(() => WaitForValue(instrument, "READ SPEED", targetValue, tolerance, cancellationToken));
        }
    }
}
