/*
 * Motor variables for arbitrary waves, and wave commands numbered -1 to -4.
 */
namespace CalroVex.CommonComponents.InstrumentAR.OtherSteps
{
	public enum ArbitraryWaveMotorVariable
	{
		Torque,
		Position,
		BearingForce,
		BearingPosition
	}

	public enum ArbitraryWaveCommand
	{
		Frequency = -1,
		Phase = -2,
		Run = -3,
		Reset = -4
	}
}
