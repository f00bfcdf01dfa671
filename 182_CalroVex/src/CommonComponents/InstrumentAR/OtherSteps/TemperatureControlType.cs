/*
 * Ways a step controls temperature: single value, isothermal, ramp or step.
 */
namespace CalroVex.CommonComponents.InstrumentAR.OtherSteps
{
	public enum TemperatureControlType
	{
		SingleTemperature,
		Isothermal,
		Ramp,
		Step
	}
}
