/*
 * Temperature operations sent directly over the instrument link: connection check, idle, measured
 * and set temperature reads, setting with or without waiting, bath fill and drain, and per-system
 * calibration values. Every member reports its exchange through ActualCommsError or a CommsReply.
 */
using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.InstrumentAR.TemperatureSystems;

namespace CalroVex.CommonComponents.InstrumentAR.Interfaces
{
	public interface IArTemperatureControlBackground
	{
		ActualCommsError ForceUpdate();

		ActualCommsError IsTemperatureSystemConnected(out bool isConnected);

		ActualCommsError SetTemperatureSystemIdle();

		CommsReply<double> ReadTemperature();
		CommsReply<double> ReadSetTemperature();
		ActualCommsError SetTemperature(double temperature);
		ActualCommsError SetTemperatureAndWait(double temperature, bool doWait, int soakTime, bool doAllowUserOverride, bool doShowTimeToGo = false, bool waitEvenIfInTolerance = true);
		/// <summary>
		/// Adds an explicit tolerance, a toleranceTime and a doSetTemperatureState switch, which
		/// defaults to true, none of which the shorter overload takes.
		/// </summary>
		ActualCommsError SetTemperatureAndWait(double temperature, bool doWait, int soakTime, bool doAllowUserOverride, double tolerance, double toleranceTime, bool doShowTimeToGo = false, bool waitEvenIfInTolerance = true, bool doSetTemperatureState = true);

		ActualCommsError ReadTemperatureSystem(out TemperatureSystem temperatureSystem);

		ActualCommsError FillBath();
		ActualCommsError DrainBath();

		ActualCommsError ReadTemperatureCalibrationValues(TemperatureSystem temperatureSystem, out TemperatureSystemSettings settings);
		/// <summary>
		/// Flags default to NotVisible here, while the gap interface's sends default to None.
		/// </summary>
		ActualCommsError SendTemperatureCalibrationValues(TemperatureSystem temperatureSystem, double offset, double span, double compensation, CommsRequestFlags flags = CommsRequestFlags.NotVisible);
		ActualCommsError SendTemperatureCalibrationValues(TemperatureSystemSettings settings);
	}
}
