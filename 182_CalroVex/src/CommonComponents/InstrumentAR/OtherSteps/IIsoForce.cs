/*
 * Describes an iso-force step: force or stress as the controlled variable, with motor direction,
 * targets, gap change limits in each direction and tolerance.
 */
namespace CalroVex.CommonComponents.InstrumentAR.OtherSteps
{
	public enum IsoForceVariable
	{
		AxialForce,
		AxialStress
	}

	internal interface IIsoForce
	{
		TensionOrCompression MotorDirection { get; }
		IsoForceVariable ForceControlledVariable { get; }
		double AxialForce { get; }
		double AxialStress { get; }
		double MaxGapChangeUp { get; }
		double MaxGapChangeDown { get; }
		double Tolerance { get; }
	}
}
