/*
 * Lists four temperature scales, numbered 0 to 3 in declared order.
 */
namespace CalroVex.CommonComponents.Variables.Converters
{
	public enum TemperatureType
	{
		Celsius = 0,
		Kelvin = 1,
		Fahrenheit = 2,
		Rankine = 3,
	}
}
