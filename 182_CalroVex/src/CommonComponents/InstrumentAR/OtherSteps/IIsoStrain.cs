/*
 * Describes an iso-strain step: tension or compression state, which axial strain form is
 * controlled, its three values, and a temperature ramp rate and duration.
 */
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.OtherSteps
{
	public enum IsoStrainVariable
	{
		AxialDisplacement,
		AxialStrain,
		AxialPercentStrain
	}

	internal interface IIsoStrain
	{
		TensionOrCompression AutoTensionStateType { get; }
		IsoStrainVariable StrainControlledVariable { get; }
		double AxialDisplacement { get; }
		double AxialStrain { get; }
		double AxialStrainPercent { get; }
		double TemperatureRampRate { get; }
		double RampDuration { get; }
	}
}
