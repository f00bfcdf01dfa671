namespace CalroVex.ThermalResources.Properties {
    using System;
    
    
    public partial class thermalString {
        
        /// <summary>
        ///   Looks up a localized string similar to Sequencer.
        /// </summary>
        public static string LoadSequencer {
            get {
                return ResourceManager.GetString("LoadSequencer", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Load/Unload sample.
        /// </summary>
        public static string LoadUnloadSample {
            get {
                return ResourceManager.GetString("LoadUnloadSample", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unrecognized pan E1337. Arm failed..
        /// </summary>
        public static string LoadUnloadUnrecognizedPanE1337 {
            get {
                return ResourceManager.GetString("LoadUnloadUnrecognizedPanE1337", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please login from controller to use Touchscreen.
        /// </summary>
        public static string LoginFromControllerToUseTouchscreen {
            get {
                return ResourceManager.GetString("LoginFromControllerToUseTouchscreen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Log pre exp UV.
        /// </summary>
        public static string LogPreExp {
            get {
                return ResourceManager.GetString("LogPreExp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lost home. Auto-rehome failed. Please restart tester..
        /// </summary>
        public static string LostHomeE1150 {
            get {
                return ResourceManager.GetString("LostHomeE1150", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Can&apos;t communicate with power supply. Please check the mounting / connections, then restart. (CurrentADC).
        /// </summary>
        public static string Ltc4260CommErrorE1122 {
            get {
                return ResourceManager.GetString("Ltc4260CommErrorE1122", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to M15VDC is out of range, check power supply..
        /// </summary>
        public static string M15VOutOfRangeE411 {
            get {
                return ResourceManager.GetString("M15VOutOfRangeE411", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Manual.
        /// </summary>
        public static string Manual {
            get {
                return ResourceManager.GetString("Manual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mark.
        /// </summary>
        public static string Mark {
            get {
                return ResourceManager.GetString("Mark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mark.
        /// </summary>
        public static string MarkData {
            get {
                return ResourceManager.GetString("MarkData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MaxCoolingRate May be exceeded. Defaulting to MaxCoolingRate..
        /// </summary>
        public static string MaxCoolingRateMayBeExceeded {
            get {
                return ResourceManager.GetString("MaxCoolingRateMayBeExceeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum aluminum pan temperature exceeded. Run terminated..
        /// </summary>
        public static string MaximumAluminumPanTemperatureExceededRunTerminated {
            get {
                return ResourceManager.GetString("MaximumAluminumPanTemperatureExceededRunTerminated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MDSC.
        /// </summary>
        public static string MDSC {
            get {
                return ResourceManager.GetString("MDSC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MDSC setting cannot be used with Heat Flow type selected..
        /// </summary>
        public static string MDSCNotSupportedForHeatFlowType {
            get {
                return ResourceManager.GetString("MDSCNotSupportedForHeatFlowType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MDSC Number.
        /// </summary>
        public static string MDSCNumber {
            get {
                return ResourceManager.GetString("MDSCNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measurement stopped. Run terminated..
        /// </summary>
        public static string MeasurementStoppedRunTerminated {
            get {
                return ResourceManager.GetString("MeasurementStoppedRunTerminated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measurement stopped. Run terminated..
        /// </summary>
        public static string MeasurementStoppedRunTerminatedE417 {
            get {
                return ResourceManager.GetString("MeasurementStoppedRunTerminatedE417", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Memory full, please delete test..
        /// </summary>
        public static string MemoryFull {
            get {
                return ResourceManager.GetString("MemoryFull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mercury.
        /// </summary>
        public static string Mercury {
            get {
                return ResourceManager.GetString("Mercury", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Metalized Quartz.
        /// </summary>
        public static string MetalizedQuartz {
            get {
                return ResourceManager.GetString("MetalizedQuartz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Metalized Quartz1/2 in.
        /// </summary>
        public static string MetalizedQuartz12mm {
            get {
                return ResourceManager.GetString("MetalizedQuartz12mm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Meter Thermistor ADC.
        /// </summary>
        public static string MeterThermistorADC {
            get {
                return ResourceManager.GetString("MeterThermistorADC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Meter Thermistor mV.
        /// </summary>
        public static string MeterThermistormV {
            get {
                return ResourceManager.GetString("MeterThermistormV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Meter Thermistor Ohms.
        /// </summary>
        public static string MeterThermistorOhms {
            get {
                return ResourceManager.GetString("MeterThermistorOhms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Meter Thermistor -Temp.
        /// </summary>
        public static string MeterThermistorTemp {
            get {
                return ResourceManager.GetString("MeterThermistorTemp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Method file is Empty. System measurement cannot be started..
        /// </summary>
        public static string MethodEmptyCannotStart {
            get {
                return ResourceManager.GetString("MethodEmptyCannotStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Method is empty. System measurement cannot be started..
        /// </summary>
        public static string MethodEmptyCannotStartE2024 {
            get {
                return ResourceManager.GetString("MethodEmptyCannotStartE2024", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Method is still running , lid cannot be moved..
        /// </summary>
        public static string MethodRunningLidCannotMoveErrorE518 {
            get {
                return ResourceManager.GetString("MethodRunningLidCannotMoveErrorE518", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Method Time.
        /// </summary>
        public static string MethodTime {
            get {
                return ResourceManager.GetString("MethodTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Micro g.
        /// </summary>
        public static string MicroGrams {
            get {
                return ResourceManager.GetString("MicroGrams", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Micro g/min.
        /// </summary>
        public static string MicroGramsPerMin {
            get {
                return ResourceManager.GetString("MicroGramsPerMin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Micro V.
        /// </summary>
        public static string MicroVolts {
            get {
                return ResourceManager.GetString("MicroVolts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Milli g.
        /// </summary>
        public static string MilliGrams {
            get {
                return ResourceManager.GetString("MilliGrams", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mili g/min.
        /// </summary>
        public static string MilliGramsPerMin {
            get {
                return ResourceManager.GetString("MilliGramsPerMin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to mV.
        /// </summary>
        public static string MilliVolts {
            get {
                return ResourceManager.GetString("MilliVolts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to mW.
        /// </summary>
        public static string MilliWatts {
            get {
                return ResourceManager.GetString("MilliWatts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to mW/cm2.
        /// </summary>
        public static string MilliWattsPerSquaredCm {
            get {
                return ResourceManager.GetString("MilliWattsPerSquaredCm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minute.
        /// </summary>
        public static string Minute {
            get {
                return ResourceManager.GetString("Minute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to mJ/degC.
        /// </summary>
        public static string mJPerDegreesC {
            get {
                return ResourceManager.GetString("mJPerDegreesC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to mL/min.
        /// </summary>
        public static string mLPerMinute {
            get {
                return ResourceManager.GetString("mLPerMinute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modulated.
        /// </summary>
        public static string Modulated {
            get {
                return ResourceManager.GetString("Modulated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modulated Absolute T.
        /// </summary>
        public static string ModulatedAbsoluteTemperature {
            get {
                return ResourceManager.GetString("ModulatedAbsoluteTemperature", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A motion error has occurred. You may manually close the lid. Please restart the tester..
        /// </summary>
        public static string MotionErrorE540 {
            get {
                return ResourceManager.GetString("MotionErrorE540", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Motion is in-progress cannot start new motion.  .
        /// </summary>
        public static string MotionInProgressCannotStartNewMotionE606 {
            get {
                return ResourceManager.GetString("MotionInProgressCannotStartNewMotionE606", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Task &apos;%s&apos; has caused a motion error and must be aborted.  .
        /// </summary>
        public static string MotionSequenceErrorE538 {
            get {
                return ResourceManager.GetString("MotionSequenceErrorE538", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measured motor current is out of range. Expected between 2.5 and 3.0 amperes, measured current equals %1 amperes. Update ensemble firmware..
        /// </summary>
        public static string MotorCurrentOutOfRangeE1446 {
            get {
                return ResourceManager.GetString("MotorCurrentOutOfRangeE1446", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to M5V is out of the range (expected 4.7 to 5.3 V, got %1 V)..
        /// </summary>
        public static string MotorVoltageOutOfRangeE1305 {
            get {
                return ResourceManager.GetString("MotorVoltageOutOfRangeE1305", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MTGA.
        /// </summary>
        public static string MTGA {
            get {
                return ResourceManager.GetString("MTGA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MTGA Number.
        /// </summary>
        public static string MTGANumber {
            get {
                return ResourceManager.GetString("MTGANumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A hardware errors has occurred. Please reset the test..
        /// </summary>
        public static string NeedsResetError529 {
            get {
                return ResourceManager.GetString("NeedsResetError529", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NegVDC is out of range, check power supply..
        /// </summary>
        public static string Neg12V1OutOfRange {
            get {
                return ResourceManager.GetString("Neg12V1OutOfRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to N54V is out of the range (expected -5.6 to -4.8 V, got %1 V)..
        /// </summary>
        public static string Neg54VoltsOutOfRangeE9 {
            get {
                return ResourceManager.GetString("Neg54VoltsOutOfRangeE9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NegVDC is out of the range (expected -13.5 to -10.5 V, got %1V)..
        /// </summary>
        public static string NegVDCOutOfRange {
            get {
                return ResourceManager.GetString("NegVDCOutOfRange", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to New ARM timeout waiting for device to be ready..
        /// </summary>
        public static string NewArmTimeout {
            get {
                return ResourceManager.GetString("NewArmTimeout", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to News.
        /// </summary>
        public static string News {
            get {
                return ResourceManager.GetString("News", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ni37/Co63.
        /// </summary>
        public static string Ni37Co63 {
            get {
                return ResourceManager.GetString("Ni37Co63", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ni63/Co37.
        /// </summary>
        public static string Ni63Co37 {
            get {
                return ResourceManager.GetString("Ni63Co37", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ni83/Co17.
        /// </summary>
        public static string Ni83Co17 {
            get {
                return ResourceManager.GetString("Ni83Co17", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nickel.
        /// </summary>
        public static string Nickel {
            get {
                return ResourceManager.GetString("Nickel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Null Command.
        /// </summary>
        public static string NilCmd {
            get {
                return ResourceManager.GetString("NilCmd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nitrogen.
        /// </summary>
        public static string Nitrogen {
            get {
                return ResourceManager.GetString("Nitrogen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No data to transfer to Trios..
        /// </summary>
        public static string NoDataToTransfer {
            get {
                return ResourceManager.GetString("NoDataToTransfer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not enough disk space. Please free disk space..
        /// </summary>
        public static string NoDiskSpace {
            get {
                return ResourceManager.GetString("NoDiskSpace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No flow detected on system reference..
        /// </summary>
        public static string NoFlowDetected {
            get {
                return ResourceManager.GetString("NoFlowDetected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No gas switch. Gas 1 set to none..
        /// </summary>
        public static string NoGasSwitchGasNone {
            get {
                return ResourceManager.GetString("NoGasSwitchGasNone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Heater Power at Run Start.
        /// </summary>
        public static string NoHeaterPowerAtRunStart {
            get {
                return ResourceManager.GetString("NoHeaterPowerAtRunStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No pan loaded. Run terminated..
        /// </summary>
        public static string NoPanLoadedW2415 {
            get {
                return ResourceManager.GetString("NoPanLoadedW2415", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No pan loaded. Run will not have a file. Continuing..
        /// </summary>
        public static string NoPanLoadedW2623 {
            get {
                return ResourceManager.GetString("NoPanLoadedW2623", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No power connections..
        /// </summary>
        public static string NoPowerConnections {
            get {
                return ResourceManager.GetString("NoPowerConnections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Power Delivered.
        /// </summary>
        public static string NoPowerDelivered {
            get {
                return ResourceManager.GetString("NoPowerDelivered", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No project assigned to RTF run. Run cannot be started..
        /// </summary>
        public static string NoProjectAssignedToRunCannotStart {
            get {
                return ResourceManager.GetString("NoProjectAssignedToRunCannotStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operating Mode Normal.
        /// </summary>
        public static string Normal {
            get {
                return ResourceManager.GetString("Normal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Normal Drying.
        /// </summary>
        public static string NormalDrying {
            get {
                return ResourceManager.GetString("NormalDrying", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Normalized deltaW (counts).
        /// </summary>
        public static string NormalizedeltaWCnts {
            get {
                return ResourceManager.GetString("NormalizedeltaWCnts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No sequence available to start. Please check a sequence is loaded..
        /// </summary>
        public static string NoSequenceAvailableToStartE1353 {
            get {
                return ResourceManager.GetString("NoSequenceAvailableToStartE1353", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not available, cannot start test..
        /// </summary>
        public static string NotAvailableCannotStartTest {
            get {
                return ResourceManager.GetString("NotAvailableCannotStartTest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not covered at Run Start. Continuing..
        /// </summary>
        public static string NotCoveredAtRunStartContinuing {
            get {
                return ResourceManager.GetString("NotCoveredAtRunStartContinuing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not Detected.
        /// </summary>
        public static string NotDetected {
            get {
                return ResourceManager.GetString("NotDetected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not Enabled. Cannot run test..
        /// </summary>
        public static string NotEnabledCannotRunTest {
            get {
                return ResourceManager.GetString("NotEnabledCannotRunTest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not enabled. Cannot run test..
        /// </summary>
        public static string NotEnabledCannotRunTestW2037 {
            get {
                return ResourceManager.GetString("NotEnabledCannotRunTestW2037", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not found..
        /// </summary>
        public static string NotFoundE1047 {
            get {
                return ResourceManager.GetString("NotFoundE1047", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not Homed. Auto-rehome failed. Please restart tester..
        /// </summary>
        public static string NotHomedE1149 {
            get {
                return ResourceManager.GetString("NotHomedE1149", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not idle..
        /// </summary>
        public static string NotIdleW1401 {
            get {
                return ResourceManager.GetString("NotIdleW1401", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Not Installed or Unsupported type, cannot run test..
        /// </summary>
        public static string NotInstalledOrUnsupportedTypeCannotRun {
            get {
                return ResourceManager.GetString("NotInstalledOrUnsupportedTypeCannotRun", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not Responding..
        /// </summary>
        public static string NotRespondingE413 {
            get {
                return ResourceManager.GetString("NotRespondingE413", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of Data Points.
        /// </summary>
        public static string NumberOfDataPoints {
            get {
                return ResourceManager.GetString("NumberOfDataPoints", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Off.
        /// </summary>
        public static string Off {
            get {
                return ResourceManager.GetString("Off", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Offline sampling drop resulted in overtemperature error during segment.
        /// </summary>
        public static string OfflineDropSegmentE1147 {
            get {
                return ResourceManager.GetString("OfflineDropSegmentE1147", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offline Segment Dropped RMS AC1.
        /// </summary>
        public static string OfflineSegmentDroppedE1309 {
            get {
                return ResourceManager.GetString("OfflineSegmentDroppedE1309", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offline Segment Dropped  RMS AC2.
        /// </summary>
        public static string OfflineSegmentDroppedE1336 {
            get {
                return ResourceManager.GetString("OfflineSegmentDroppedE1336", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offline Segment Dropped Power Cables.
        /// </summary>
        public static string OfflineSegmentDroppedE1344 {
            get {
                return ResourceManager.GetString("OfflineSegmentDroppedE1344", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only used with the T1Heatflow System..
        /// </summary>
        public static string OnlyUsedWithT1Heatflow {
            get {
                return ResourceManager.GetString("OnlyUsedWithT1Heatflow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On/Off.
        /// </summary>
        public static string OnOff {
            get {
                return ResourceManager.GetString("OnOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open/Close.
        /// </summary>
        public static string OpenClose {
            get {
                return ResourceManager.GetString("OpenClose", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed open..
        /// </summary>
        public static string OpenFailed {
            get {
                return ResourceManager.GetString("OpenFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Opening.
        /// </summary>
        public static string Opening {
            get {
                return ResourceManager.GetString("Opening", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operating.
        /// </summary>
        public static string Operating {
            get {
                return ResourceManager.GetString("Operating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operating maximum temperature of pan exceeded. Run will abort..
        /// </summary>
        public static string OperatingMaxTempW2416 {
            get {
                return ResourceManager.GetString("OperatingMaxTempW2416", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operating minimum temperature of pan exceeded. Run will abort..
        /// </summary>
        public static string OperatingMinTempW2417 {
            get {
                return ResourceManager.GetString("OperatingMinTempW2417", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Other.
        /// </summary>
        public static string Other {
            get {
                return ResourceManager.GetString("Other", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output 24V.
        /// </summary>
        public static string Output24V {
            get {
                return ResourceManager.GetString("Output24V", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Over initial pan threshold. Feature disabled..
        /// </summary>
        public static string OverPowerE416 {
            get {
                return ResourceManager.GetString("OverPowerE416", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Overrange.
        /// </summary>
        public static string Overrange {
            get {
                return ResourceManager.GetString("Overrange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Can&apos;t connect controller and body. Restart tester..
        /// </summary>
        public static string OverTempErrorE2420 {
            get {
                return ResourceManager.GetString("OverTempErrorE2420", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Over Temperature Relay Disabled.
        /// </summary>
        public static string OverTempRelayDisabled {
            get {
                return ResourceManager.GetString("OverTempRelayDisabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Oxygen.
        /// </summary>
        public static string Oxygen {
            get {
                return ResourceManager.GetString("Oxygen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to P.
        /// </summary>
        public static string P {
            get {
                return ResourceManager.GetString("P", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to P15V out of range, check power supply..
        /// </summary>
        public static string P15VOutOfRangeE409 {
            get {
                return ResourceManager.GetString("P15VOutOfRangeE409", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to P24V out of range, check power supply..
        /// </summary>
        public static string P24VOutOfRangeE410 {
            get {
                return ResourceManager.GetString("P24VOutOfRangeE410", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to P5V out of range, check power supply..
        /// </summary>
        public static string P5VOutOfRangeE408 {
            get {
                return ResourceManager.GetString("P5VOutOfRangeE408", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pan already loaded. Remove before loading new pan..
        /// </summary>
        public static string PanAlreadyLoadedE1338 {
            get {
                return ResourceManager.GetString("PanAlreadyLoadedE1338", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pan drop error.
        /// </summary>
        public static string PanDropErrorE513 {
            get {
                return ResourceManager.GetString("PanDropErrorE513", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pan dropped.
        /// </summary>
        public static string PanDropWarning {
            get {
                return ResourceManager.GetString("PanDropWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You must load a pan when calibrating with T4P?.
        /// </summary>
        public static string PanFactorCalibrationRequiresT4P {
            get {
                return ResourceManager.GetString("PanFactorCalibrationRequiresT4P", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pan manually loaded. It could be damaged. Restart test..
        /// </summary>
        public static string PanManuallyLoadedE2027 {
            get {
                return ResourceManager.GetString("PanManuallyLoadedE2027", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pan manually loaded. It could be damaged. Please restart test..
        /// </summary>
        public static string PanManuallyLoadedE2603 {
            get {
                return ResourceManager.GetString("PanManuallyLoadedE2603", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pan manually removed. It could be damaged. Please restart test..
        /// </summary>
        public static string PanManuallyRemovedE2602 {
            get {
                return ResourceManager.GetString("PanManuallyRemovedE2602", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pan not detected. Place a pan and close the lid..
        /// </summary>
        public static string PanNotDetectedE2606 {
            get {
                return ResourceManager.GetString("PanNotDetectedE2606", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This action can only perform on unused pan. Please replace the pan..
        /// </summary>
        public static string PanNumberIncorrectW2014 {
            get {
                return ResourceManager.GetString("PanNumberIncorrectW2014", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pan punched already or not present. Please check that a pan is present..
        /// </summary>
        public static string PanPunchedAlreadyorNotPresentE2605 {
            get {
                return ResourceManager.GetString("PanPunchedAlreadyorNotPresentE2605", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pan punching failed. Please try again..
        /// </summary>
        public static string PanPunchFail {
            get {
                return ResourceManager.GetString("PanPunchFail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pan punched successfully..
        /// </summary>
        public static string PanPunchSuccess {
            get {
                return ResourceManager.GetString("PanPunchSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Park.
        /// </summary>
        public static string Park {
            get {
                return ResourceManager.GetString("Park", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PCA.
        /// </summary>
        public static string PCA {
            get {
                return ResourceManager.GetString("PCA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PCA Reference Heat Flow.
        /// </summary>
        public static string PCAReferenceHeatFlow {
            get {
                return ResourceManager.GetString("PCAReferenceHeatFlow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PCA Sample Heat Flow.
        /// </summary>
        public static string PCASampleHeatFlow {
            get {
                return ResourceManager.GetString("PCASampleHeatFlow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Samples rate faster than 150 may fail to operate, Restart will solve the problem.
        /// </summary>
        public static string PeAd7357SpiRdrfTimeout {
            get {
                return ResourceManager.GetString("PeAd7357SpiRdrfTimeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Samples rate faster than 150 may fail to operate, Restart will solve the problem.
        /// </summary>
        public static string PeAd7357SpiTxNotEmpty {
            get {
                return ResourceManager.GetString("PeAd7357SpiTxNotEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to derive power using AC input voltage and current..
        /// </summary>
        public static string PeAde7763Failed {
            get {
                return ResourceManager.GetString("PeAde7763Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ensemble/Controller communication issue. Restart the instrument..
        /// </summary>
        public static string PeAde7763SpiTimeout {
            get {
                return ResourceManager.GetString("PeAde7763SpiTimeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ensemble/Controller communication issue. Restart the instrument..
        /// </summary>
        public static string PeCanBusOff {
            get {
                return ResourceManager.GetString("PeCanBusOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ensemble/Controller communication issue. Restart the instrument..
        /// </summary>
        public static string PeCanDisconnected {
            get {
                return ResourceManager.GetString("PeCanDisconnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ensemble/Controller communication issue. Restart the instrument..
        /// </summary>
        public static string PeCanRxTimeout {
            get {
                return ResourceManager.GetString("PeCanRxTimeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ensemble/Controller communication issue. Restart the instrument..
        /// </summary>
        public static string PeCanTxFailed {
            get {
                return ResourceManager.GetString("PeCanTxFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ensemble/Controller communication issue. Restart the instrument..
        /// </summary>
        public static string PeCanUninitialized {
            get {
                return ResourceManager.GetString("PeCanUninitialized", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Possible ground fault detected. Unplug and replug the power cables..
        /// </summary>
        public static string PeGroundFaultDetected {
            get {
                return ResourceManager.GetString("PeGroundFaultDetected", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Manually adjusting the peltier to stay below its limits; Will take the tester longer to get to temperature..
        /// </summary>
        public static string PeltierPWMChamberBackOff {
            get {
                return ResourceManager.GetString("PeltierPWMChamberBackOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The system has requested more power from the peltier than it can deliver. The value displayed below is what the electronics are requesting.
        ///Turning on the nitrogen pre-purge (if you haven&apos;t already) will help..
        /// </summary>
        public static string PeltierPWMChamberRequested {
            get {
                return ResourceManager.GetString("PeltierPWMChamberRequested", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The electronics are directing this duty cycle to the peltier..
        /// </summary>
        public static string PeltierPWMChamberSetting {
            get {
                return ResourceManager.GetString("PeltierPWMChamberSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manually adjusting the peltier to stay below its limits; Will take the tester longer to get to temperature..
        /// </summary>
        public static string PeltierPWMSaturatorBackOff {
            get {
                return ResourceManager.GetString("PeltierPWMSaturatorBackOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The system has requested more power from the peltier than it can deliver. The value displayed below is what the electronics are requesting.
        ///Turning on the nitrogen pre-purge (if you haven&apos;t already) will help..
        /// </summary>
        public static string PeltierPWMSaturatorRequested {
            get {
                return ResourceManager.GetString("PeltierPWMSaturatorRequested", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The electronics are directing this duty cycle to the peltier..
        /// </summary>
        public static string PeltierPWMSaturatorSetting {
            get {
                return ResourceManager.GetString("PeltierPWMSaturatorSetting", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string similar to Peltier Test.
        /// </summary>
        public static string PeltierTest {
            get {
                return ResourceManager.GetString("PeltierTest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Percent.
        /// </summary>
        public static string Percent {
            get {
                return ResourceManager.GetString("Percent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Percent/min.
        /// </summary>
        public static string PercentPerMinute {
            get {
                return ResourceManager.GetString("PercentPerMinute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Permation Cell 10mm.
        /// </summary>
        public static string PermationCell10mm {
            get {
                return ResourceManager.GetString("PermationCell10mm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Input voltage is above +60 and below -60 VAC.
        ///Please contact tech support for assistance..
        /// </summary>
        public static string PeVoltageAbove60 {
            get {
                return ResourceManager.GetString("PeVoltageAbove60", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Input voltage is above +60 and below -60 VAC.
        ///Please contact tech support for assistance..
        /// </summary>
        public static string PeVoltageAboveNeg60 {
            get {
                return ResourceManager.GetString("PeVoltageAboveNeg60", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Phase Angle.
        /// </summary>
        public static string PhaseAngle {
            get {
                return ResourceManager.GetString("PhaseAngle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PID.
        /// </summary>
        public static string PID {
            get {
                return ResourceManager.GetString("PID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pinhole Hermetic.
        /// </summary>
        public static string PinHoleHermetic {
            get {
                return ResourceManager.GetString("PinHoleHermetic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Platinel.
        /// </summary>
        public static string Platinel {
            get {
                return ResourceManager.GetString("Platinel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Platinum.
        /// </summary>
        public static string Platinum {
            get {
                return ResourceManager.GetString("Platinum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Platinum Ultralite.
        /// </summary>
        public static string Platinum100UL {
            get {
                return ResourceManager.GetString("Platinum100UL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Platinum 50UL.
        /// </summary>
        public static string Platinum50UL {
            get {
                return ResourceManager.GetString("Platinum50UL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Platinum HT.
        /// </summary>
        public static string PlatinumHT {
            get {
                return ResourceManager.GetString("PlatinumHT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please unload pan first. You will need to re-dry furnace..
        /// </summary>
        public static string PleaseUnloadPanFirstE2633 {
            get {
                return ResourceManager.GetString("PleaseUnloadPanFirstE2633", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pt/s.
        /// </summary>
        public static string PointsPerSecond {
            get {
                return ResourceManager.GetString("PointsPerSecond", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Polystyrene.
        /// </summary>
        public static string Polystyrene {
            get {
                return ResourceManager.GetString("Polystyrene", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port 0 FET Shorted.
        /// </summary>
        public static string Port0FETShortedE1074 {
            get {
                return ResourceManager.GetString("Port0FETShortedE1074", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port 0 High Input Voltage Lock Out.
        /// </summary>
        public static string Port0HighInputVoltageE1078 {
            get {
                return ResourceManager.GetString("Port0HighInputVoltageE1078", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port 0 Low Input Voltage Lock Out.
        /// </summary>
        public static string Port0LowInputVoltageE1077 {
            get {
                return ResourceManager.GetString("Port0LowInputVoltageE1077", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port 0 Output Voltage too Low.
        /// </summary>
        public static string Port0OutputVoltageLowE1075 {
            get {
                return ResourceManager.GetString("Port0OutputVoltageLowE1075", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port 0 Over Current Shutdown.
        /// </summary>
        public static string Port0OverCurrentShutdownE1076 {
            get {
                return ResourceManager.GetString("Port0OverCurrentShutdownE1076", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Port 1 FET Shorted.
        /// </summary>
        public static string Port1FETShortedE1079 {
            get {
                return ResourceManager.GetString("Port1FETShortedE1079", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port 1 High Input Voltage Lock Out.
        /// </summary>
        public static string Port1HighInputVoltageE1084 {
            get {
                return ResourceManager.GetString("Port1HighInputVoltageE1084", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port 1 Low Input Voltage Lock Out.
        /// </summary>
        public static string Port1LowInputVoltageE1083 {
            get {
                return ResourceManager.GetString("Port1LowInputVoltageE1083", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port 1 Output Voltage too Low.
        /// </summary>
        public static string Port1OutputVoltageLowE1081 {
            get {
                return ResourceManager.GetString("Port1OutputVoltageLowE1081", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port 1 Over Current Shutdown.
        /// </summary>
        public static string Port1OverCurrentShutdownE1082 {
            get {
                return ResourceManager.GetString("Port1OverCurrentShutdownE1082", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Port 2 FET Shorted.
        /// </summary>
        public static string Port2FETShortedE1085 {
            get {
                return ResourceManager.GetString("Port2FETShortedE1085", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port 2 High Input Voltage Lock Out.
        /// </summary>
        public static string Port2HighInputVoltageE1089 {
            get {
                return ResourceManager.GetString("Port2HighInputVoltageE1089", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port 2 Low Input Voltage Lock Out.
        /// </summary>
        public static string Port2LowInputVoltageE1088 {
            get {
                return ResourceManager.GetString("Port2LowInputVoltageE1088", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port 2 Output Voltage too Low.
        /// </summary>
        public static string Port2OutputVoltageLowE1086 {
            get {
                return ResourceManager.GetString("Port2OutputVoltageLowE1086", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port 2 Over Current Shutdown.
        /// </summary>
        public static string Port2OverCurrentShutdownE1087 {
            get {
                return ResourceManager.GetString("Port2OverCurrentShutdownE1087", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Port 3 FET Shorted.
        /// </summary>
        public static string Port3FETShortedE1090 {
            get {
                return ResourceManager.GetString("Port3FETShortedE1090", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port 3 High Input Voltage Lock Out.
        /// </summary>
        public static string Port3HighInputVoltageE1091 {
            get {
                return ResourceManager.GetString("Port3HighInputVoltageE1091", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port 3 Low Input Voltage Lock Out.
        /// </summary>
        public static string Port3LowInputVoltageE1092 {
            get {
                return ResourceManager.GetString("Port3LowInputVoltageE1092", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port 3 Output Voltage too Low.
        /// </summary>
        public static string Port3OutputVoltageLowE1093 {
            get {
                return ResourceManager.GetString("Port3OutputVoltageLowE1093", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port 3 Over Current Shutdown.
        /// </summary>
        public static string Port3OverCurrentShutdownE1094 {
            get {
                return ResourceManager.GetString("Port3OverCurrentShutdownE1094", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Port 4 FET Shorted.
        /// </summary>
        public static string Port4FETShortedE1095 {
            get {
                return ResourceManager.GetString("Port4FETShortedE1095", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port 4 High input Voltage Lock Out.
        /// </summary>
        public static string Port4HighInputVoltageE1096 {
            get {
                return ResourceManager.GetString("Port4HighInputVoltageE1096", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port 4 Low Input Voltage Lock Out.
        /// </summary>
        public static string Port4LowInputVoltageE1097 {
            get {
                return ResourceManager.GetString("Port4LowInputVoltageE1097", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port 4 Output Voltage too Low.
        /// </summary>
        public static string Port4OutputVoltageLowE1098 {
            get {
                return ResourceManager.GetString("Port4OutputVoltageLowE1098", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port 4 Over Current Shutdown.
        /// </summary>
        public static string Port4OverCurrentShutdownE1099 {
            get {
                return ResourceManager.GetString("Port4OverCurrentShutdownE1099", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Port 5 FET Shorted.
        /// </summary>
        public static string Port5FETShortedE1100 {
            get {
                return ResourceManager.GetString("Port5FETShortedE1100", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port 5 High Input Voltage Lock Out.
        /// </summary>
        public static string Port5HighInputVoltageE1101 {
            get {
                return ResourceManager.GetString("Port5HighInputVoltageE1101", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port 5 Low Input Voltage Lock Out.
        /// </summary>
        public static string Port5LowInputVoltageE1102 {
            get {
                return ResourceManager.GetString("Port5LowInputVoltageE1102", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port 5 Output Voltage too Low.
        /// </summary>
        public static string Port5OutputVoltageLowE1103 {
            get {
                return ResourceManager.GetString("Port5OutputVoltageLowE1103", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port 5 Over Current Shutdown.
        /// </summary>
        public static string Port5OverCurrentShutdownE1104 {
            get {
                return ResourceManager.GetString("Port5OverCurrentShutdownE1104", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Skip calibration and leave the factor unchanged?.
        /// </summary>
        public static string PostCalibrationAction {
            get {
                return ResourceManager.GetString("PostCalibrationAction", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Post Test.
        /// </summary>
        public static string PostTest {
            get {
                return ResourceManager.GetString("PostTest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Power (A).
        /// </summary>
        public static string PowerAmpsA {
            get {
                return ResourceManager.GetString("PowerAmpsA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Power supply no connected..
        /// </summary>
        public static string PowerCableNotConnected {
            get {
                return ResourceManager.GetString("PowerCableNotConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Power (W).
        /// </summary>
        public static string PowerDeliveredW {
            get {
                return ResourceManager.GetString("PowerDeliveredW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Power Furnace Impedance.
        /// </summary>
        public static string PowerFurnaceImpedance {
            get {
                return ResourceManager.GetString("PowerFurnaceImpedance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Power PWM.
        /// </summary>
        public static string PowerPWM {
            get {
                return ResourceManager.GetString("PowerPWM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Power requested (W).
        /// </summary>
        public static string PowerRequestedW {
            get {
                return ResourceManager.GetString("PowerRequestedW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Power Supply Status.
        /// </summary>
        public static string PowerSupplyStatus {
            get {
                return ResourceManager.GetString("PowerSupplyStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Power (V).
        /// </summary>
        public static string PowerVoltsV {
            get {
                return ResourceManager.GetString("PowerVoltsV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preference bad version during header checksum..
        /// </summary>
        public static string PreferenceChecksumErrorE1331 {
            get {
                return ResourceManager.GetString("PreferenceChecksumErrorE1331", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preference Set or Get was did not complete because it was out of sync. User settings may be lost..
        /// </summary>
        public static string PreferenceInvalidSetGetErrorE1333 {
            get {
                return ResourceManager.GetString("PreferenceInvalidSetGetErrorE1333", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preference bad version during header operation read header is incorrect size..
        /// </summary>
        public static string PreferenceSizeErrorE1330 {
            get {
                return ResourceManager.GetString("PreferenceSizeErrorE1330", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preference Version error when reading header, File was created in newer version of software..
        /// </summary>
        public static string PreferenceVersionErrorE1329 {
            get {
                return ResourceManager.GetString("PreferenceVersionErrorE1329", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preference purge preference for name value did not complete because it was out of sync. User settings may be lost..
        /// </summary>
        public static string PreferenceWriteErrorE1332 {
            get {
                return ResourceManager.GetString("PreferenceWriteErrorE1332", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pressure.
        /// </summary>
        public static string Pressure {
            get {
                return ResourceManager.GetString("Pressure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pressure Capsule.
        /// </summary>
        public static string PressureCapsule {
            get {
                return ResourceManager.GetString("PressureCapsule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pressure is still being controlled, lid cannot be moved..
        /// </summary>
        public static string PressureCellCannotMoveLidErrorE519 {
            get {
                return ResourceManager.GetString("PressureCellCannotMoveLidErrorE519", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Pressure Cell is only available with T1 Heat Flow..
        /// </summary>
        public static string PressureCellRequiresT1Heatflow {
            get {
                return ResourceManager.GetString("PressureCellRequiresT1Heatflow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pressure Diagnostic.
        /// </summary>
        public static string PressureDiagnostic {
            get {
                return ResourceManager.GetString("PressureDiagnostic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pressure (PSI).
        /// </summary>
        public static string PressureHumidityCalculationPSI {
            get {
                return ResourceManager.GetString("PressureHumidityCalculationPSI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pressure limit exceeded. Run terminated..
        /// </summary>
        public static string PressureLimitExceededRunTerminated {
            get {
                return ResourceManager.GetString("PressureLimitExceededRunTerminated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pressure (mV).
        /// </summary>
        public static string PressureMV {
            get {
                return ResourceManager.GetString("PressureMV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PreTest.
        /// </summary>
        public static string PreTest {
            get {
                return ResourceManager.GetString("PreTest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Previous step or calibration not done..
        /// </summary>
        public static string PreviousStepOrCalibrationNotDone {
            get {
                return ResourceManager.GetString("PreviousStepOrCalibrationNotDone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preweigh.
        /// </summary>
        public static string Preweigh {
            get {
                return ResourceManager.GetString("Preweigh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pre-Weighing.
        /// </summary>
        public static string PreWeighing {
            get {
                return ResourceManager.GetString("PreWeighing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pre-weigh segment completed..
        /// </summary>
        public static string PreWeighSegmentCompleted {
            get {
                return ResourceManager.GetString("PreWeighSegmentCompleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Proceed with conditioning/drying run flange temperature limit raised..
        /// </summary>
        public static string ProceedWithConditioningRunFlangeTempLimitRaised {
            get {
                return ResourceManager.GetString("ProceedWithConditioningRunFlangeTempLimitRaised", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Programmed Rate.
        /// </summary>
        public static string ProgrammedRate {
            get {
                return ResourceManager.GetString("ProgrammedRate", resourceCulture);
            }
        }
    }
}
