/*
 * Motor operations sent directly over the instrument link: stopping the spindle, motor and bearing
 * modes, and torque, velocity and displacement. Reads pass values back through out parameters
 * alongside the returned error.
 */
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Interfaces
{
	public interface IArMotorControlBackground
	{
		ActualCommsError StopSpindle(StopSpindleCommand command, CommsRequestFlags flags);

		ActualCommsError SendMotorMode(MotorMode motorMode, CommsRequestFlags flags);
		/// <summary>
		/// Passes the mode in effect before the change back through oldMotorMode, so the caller can
		/// later restore it with SendMotorMode.
		/// </summary>
		ActualCommsError SendMotorModeAndRememberLast(MotorMode motorMode, out MotorMode oldMotorMode);

		ActualCommsError ReadTorque(out double torque);
		ActualCommsError SetTorque(double value, CommsRequestFlags flags);
		ActualCommsError ReadVelocity(out double velocity);
		ActualCommsError ReadSetVelocity(out double velocity);
		ActualCommsError SetVelocity(double value, CommsRequestFlags flags);
		ActualCommsError ZeroDisplacement();
		ActualCommsError ReadDisplacement(out double displacement);
		ActualCommsError SetDisplacement(double value, CommsRequestFlags flags);

		ActualCommsError ResetNormalForceIfRequired();

		ActualCommsError ReadBearingMode(out BearingMode mode);
		ActualCommsError SendBearingMode(BearingMode mode, CommsRequestFlags flags);

        ActualCommsError WaitForZeroVelocity();
    }
}
