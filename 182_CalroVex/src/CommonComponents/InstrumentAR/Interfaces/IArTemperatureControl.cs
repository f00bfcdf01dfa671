/*
 * Foreground temperature control. It reports the temperature and set point, the active and
 * last-read temperature systems, their names, connection and range, and raises events when the
 * system or range changes. Setting a temperature and running TemperatureControlCommand values go
 * through the two action members.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAR.TemperatureSystems;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAR.Interfaces
{
	public interface IArTemperatureControl : IArControlBase
	{
		event EventHandler<TemperatureSystemChangedEventArgs> TemperatureSystemChanged;
		event EventHandler<TemperatureSystemChangedEventArgs> TemperatureRangeChanged;

		/// <summary>
		/// The defaults leave doShowTimeToGo off and waitEvenIfInTolerance on;
		/// IArTemperatureControlBackground declares the same signature.
		/// </summary>
		CalroVex.InstrumentARComms.ActualCommsError SetTemperatureAndWait(double temperature, bool doWait, int soakTime, bool doAllowUserOverride, bool doShowTimeToGo = false, bool waitEvenIfInTolerance = true);
		double CurrentTemperature { get; }
		double CurrentTemperatureSetPoint { get; }

		TemperatureSystem CurrentTemperatureSystem { get; }
		TemperatureSystem CurrentReadTemperatureSystem { get; }
		string CurrentTemperatureSystemName { get; }
		string CurrentTemperatureSystemForStatus { get; }
		
		ITemperatureSystem TemperatureSystemWrapper { get; }
		bool TemperatureSystemConnected { get; }

		bool IsUpperTemperatureSystemFitted { get; }

		DoubleRange TemperatureRange { get; }

		int CameraLight { get; set; }
		int CameraLightCmd { get; set; }
        void DoCommand(TemperatureControlCommand command, bool displayWarning = false);
    }
}
