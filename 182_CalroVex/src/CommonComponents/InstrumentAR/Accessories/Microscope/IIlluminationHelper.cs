/*
 * Turns illumination on and off; each switch returns an IVideoRecorderError result.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
	internal interface IIlluminationHelper
	{
		double TimeToSet { get; }

		IVideoRecorderError SwitchIlluminationOn();

		IVideoRecorderError SwitchIlluminationOff();
	}
}
