/*
 * Declares option-section and document-type enums for the AR instrument and a static class of
 * command strings for its comms protocol. Commands that take a value have it appended after a
 * space, as HumiditySweep does when it sends a set-humidity request.
 */
using CalroVex.CommonComponents.InstrumentAR;

namespace CalroVex.CommonComponents.InstrumentAR
{

   public enum ArInstrumentOptionsSection
   {
      Temperature,
      Inertia,
      Gap,
      ControlNormalForce,
      Information,
      /// <summary>
      /// Alias for Gap: both have the underlying value 2, so Enum.ToString on that value may return
      /// either name and a switch cannot list both as separate cases.
      /// </summary>
      GapWaitOption = Gap,
   }
   public enum ArInstrumentDocumentType
   {
      InstrumentCalibrations,
      TemperatureSystemCalibrations,
      AccessoryCalibrations,
      Service,
      AsphaltTemperatureHandler
   }

   /// <summary>
   /// These are compile-time constants, so other assemblies pick up a changed value only after they
   /// are rebuilt.
   /// </summary>
   public static class ArInstrumentCommand
   {
      public const string ReadTemperatureCommand = "READ TEMP";
      public const string ReadSetTemperatureCommand = "READ SETTEMP";
      public const string ReadSetHumidityCommand = "READ SETHUMIDITY";

      public const string SetTemperatureCommand = "SET TEMP";
      /// <summary>
      /// SetTemperatureCommand with a leading question mark.
      /// </summary>
      public const string GetTemperatureRange = "?SET TEMP";

      public const string TemperatureCalibrationActiveCommand = "TCALACTIVE";
      public const string TemperatureSystemOff = "TSYSOFF";
      public const string UtsFitted = "UTSFITTED";
      public const string TempCalRead = "TCALRD";
      public const string TempCalWrite = "TCALWR";

      public const string FillBath = "ASPHFILL";
      public const string DrainBath = "ASPHDRAIN";

      public const string ReadUppHeatSinkTemperatureCommand = "UNIRD 262203";
      public const string ReadLppHeatSinkTemperatureCommand = "UNIRD 262205";
      public const string ReadCirculatorSetTemperatureCommand = "UNIRD 262344";
      public const string ReadCirculatorTemperatureCommand = "UNIRD 262345";

      public const string ReadMotorControlStateCommand = "UNIRD 655360";
      public const string ReadSysCtrlRS232Accessory = "UNIRD 655361";
      public const string ReadSpeed = "READ SPEED";
      public const string RampAbort = "RAMPABORT";
      public const string GapSpeed = "GAPSPEED";

      public const string SampleCommand = "SAMPLE";
      public const string SampleBCommand = "SAMPLEB";
      public const string SampleTrigCommand = "SAMPLETRIG";
      public const string SetOscillationTypeCommand = "OSCTYPE";
      public const string SetOscillationAmplitudeCommand = "SET OAMP";
      public const string SetFrequencyCommand = "SET FREQ";
      public const string SetSettleTimeCommand = "SET SETTLE";
      public const string SetSampleTimeCommand = "SET SAMPLE";
      public const string SetOscillationTorqueCommand = "SET OTORQUE";

      public const string ReadNormalForce = "READ NF";
      public const string ControlNormalForce = "CONTROLNF";

      public const string ReadGap = "READ GAP";
      public const string ReadSetGap = "READ SETGAP";
      public const string SetGap = "SET GAP";
      public const string HeadUp = "U";
      public const string HeadDown = "D";

      public const string InvalidateGap = "GAPINVAL";
      public const string GapMonitorOff = "GAPMONOFF";
      public const string GapMonitorMode = "GAPMONMODE";
      public const string ForceGap = "FORCEGAP";
      public const string GapAbort = "GAPABORT";

      public const string GetLastNormalForce = "LASTCONTROLNF";
      public const string OscillationAbortCommand = "OSCABORT";
      public const string SetWaveformNumberOfPointsCommand = "OSCWAVEPTS";

      public const string ElectroRheologyCommand = "ER";
      public const string MagnetoRheologyCommand = "MR";
      public const string MicroscopeCommand = "MS";
      /// <summary>
      /// These four match the literals in HumidityAccessory's refresh definitions and the prefix
      /// HumiditySweep sends; changing one here does not change those, which spell the strings out
      /// themselves.
      /// </summary>
      public const string ReadHumidity = "READ HUMIDITY";
      public const string SetHumidity = "SET HUMIDITY";
      public const string ReadChamberHumidity = "UNIRD 524296";
      public const string ReadProbeHumidity = "UNIRD 589824";
      public const string ReadHumidityProbeTemperature = "UNIRD 589825";

      public const string SetMappingOff = "MAPOFF";
      public const string SetMappingOn = "MAPON";
      public const string ClearBiasTable = "BIASCLEAR";
      public const string StartMapping = "BIASSTART";

      public const string ParameterRead = "PRMRD";
      public const string ParameterWrite = "PRMWR";
      public const string ConfigurationParameterRead = "CNFRD";
      public const string ConfigurationParameterWrite = "CNFWR";

      public const string GoToSlotCommand = "GOTOSLOT";
      public const string ReadSlotCommand = "READ SLOTNO";

      /// <summary>
      /// The three auto-trimmer commands differ only in the trailing value 0, 1 or 2, and use the
      /// same number as ReadMotorControlStateCommand.
      /// </summary>
      public const string AutoTrimmerOffActionCommand = "UNIWR 655360 0";
      public const string AutoTrimmerUpActionCommand = "UNIWR 655360 1";
      public const string AutoTrimmerDownActionCommand = "UNIWR 655360 2";
   }
}
