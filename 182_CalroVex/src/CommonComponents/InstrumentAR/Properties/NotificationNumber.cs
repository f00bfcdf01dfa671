/*
 * Holds the numeric codes that identify instrument notifications, grouped in ranges for experiment
 * information, calibration, experiment planning, communications and each accessory. Every code is
 * a ushort compile-time constant, so values must stay within 0 to 65535. C# copies const values
 * into each assembly that references them at build time, so a changed value only reaches other
 * assemblies once they are rebuilt. The class has no state or methods: other code passes these
 * numbers when a notification is raised and compares them when it is handled. Within a block the
 * numbers are mostly consecutive but have gaps, and declaration order does not always follow
 * numeric order, so check a new code against every existing value before adding it.
 */
using System;
using System.Linq;


namespace CalroVex.CommonComponents.InstrumentAR.Properties {
	/// <summary>
	/// Reserved instrument specific notification number ranges:
	/// 
	/// Group 3: Information
	/// -----------------------------
	///  10xxx -  10999  Experiment info notifications.
	///  
	/// Group 4a: General instrument notifications
	/// ----------------------------------------
	///  32000 -  32999  Calibration information/warnings
	///  33000 -  33999  Experiment planning info/warnings
	///  35000 -  35999  Communications and instrument management
	///  
	/// Group 4b: Instrument accessory notifications
	/// ----------------------------------------
 	///  35000 -  35119  Dielectric bridge
	///  35120 -  35149  Interfacial pump
	///  35200 -  35299  Environmental chamber
	///  35300 -  35399  Peltier plate
	///  35400 -  35499  Microscope
	///  35500 -  35599  DSC (obsolete)
	///  35600 -  35699  Raman Spectrometer
	///  
	/// Group 5: Setting validation
	/// ---------------------------
	///  13000 -  13999 Setting constraint and value checker
	///  
	/// Group 6: Dependencies
	/// ------------------------
	///  11000 -  11999 Ensure/dependency calc of settings
	///  
	/// Group 9x: Debugging
	/// --------------------------------
	///  39000 - 39999  Intensive debugging group - remove
	/// </summary>
	public static class NotificationNumber {
		#region Experiment information
		/// <summary>
		/// The compiler folds this expression to 10009, so the constant behaves exactly like a
		/// literal 10009; it sits apart from the 10120 to 10126 run that follows.
		/// </summary>
		public const ushort NotifyExperimentCreated = 10001 + 8;
		/// <summary>
		/// The started, aborted and step-level codes run from 10120 to 10123, and 10124 and 10125
		/// stay unused before the failure code.
		/// </summary>
		public const ushort NotifyExperimentStarted = 10120;
		public const ushort NotifyExperimentAborted = 10121;
		public const ushort NotifyExperimentStepAborted = 10122;
		public const ushort NotifyExperimentStepStarted = 10123;
		public const ushort NotifyExperimentFailed = 10126;
		#endregion
		#region Calibration messages
		/// <summary>
		/// Calibration is not valid for the current setup. Use this one before specific calls.
		/// </summary>
		public const ushort NotifyBearingFrictionCalibrationInvalid = 32000;
		/// <summary>
		/// Calibration is not valid for the current setup. Velocity is incorrect.
		/// </summary>
		public const ushort NotifyBearingFrictionCalibrationInvalidVelocity = 32001;
		/// <summary>
		/// Invalid-calibration codes for inertia, 32002 and 32003, follow the two bearing friction
		/// values that carry their own summaries.
		/// </summary>
		public const ushort NotifyInstrumentInertiaCalibrationInvalid = 32002;
		public const ushort NotifyGeometryInertiaCalibrationInvalid = 32003;
		/// <summary>
		/// Codes 32004 to 32012 each report one completed calibration or mapping kind; 32013 and
		/// 32016 below carry extra parameters, as their summaries note.
		/// </summary>
		public const ushort NotifyInstrumentInertiaCalibrated = 32004;
		public const ushort NotifyGeometryInertiaCalibrated = 32005;
		public const ushort NotifyGeometryComplianceCalibrated = 32006;
		public const ushort NotifyGeometryGapTemperatureCompensationCalibrated = 32007;
		public const ushort NotifyGeometryBearingFrictionCalibrated = 32008;
		public const ushort NotifyUvIrradianceCalibrated = 32009;
		public const ushort NotifyUhpZeroHeatFlowCalibrated = 32010;
		public const ushort NotifyEhpZeroHeatFlowCalibrated = 32011;
		public const ushort NotifyEncoderLinearizationDone = 32012;
		/// <summary>
		/// NOTE: This will generate three parameters - Temp T1, T2, T3
		/// </summary>
		public const ushort NotifyAutoAsphaltTemperatureCalibrated = 32013;
		public const ushort NotifyRotationalMappingDone = 32014;
		public const ushort NotifyBearingTestRun = 32015;
		/// <summary>
		/// NOTE: This will generate three parameters - T1 value, T2 value, T2-T1
		/// </summary>
		public const ushort NotifyOscillatoryMappingDone = 32016;
		/// <summary>
		/// 32017 is not assigned, so the instrument name and location codes follow directly after
		/// the oscillatory mapping value.
		/// </summary>
		public const ushort NotifyInstrumentNameChanged = 32018;
		public const ushort NotifyInstrumentLocationChanged = 32019;
		/// <summary>
		/// This operation will overwrite the current AR geometry settings.
		/// Click OK to continue or Cancel to keep the current settings.
		/// </summary>
		public const ushort NotifySmartSwapProgrammed = 32020;
		/// <summary>
		/// Failed to read SmartSwap data from geometry
		/// </summary>
		public const ushort NotifySmartSwapFailedReadData = 32021;
		/// <summary>
		/// Could not turn spindle to read SmartSwap data
		/// </summary>
		public const ushort NotifySmartSwapCouldNotTurnSpindle = 32022;
		/// <summary>
		/// The SmartSwap codes form a consecutive run from 32020 to 32027, with the programmed,
		/// read-failure, spindle and startup cases documented above.
		/// </summary>
		public const ushort NotifySmartSwapGeometryReadInProgress = 32023;
		public const ushort NotifySmartSwapDisabled = 32024;
		public const ushort NotifySmartSwapNoGeometryFitted = 32025;
		/// <summary>
		/// Geometry SmartSwap is enabled. Checking for geometry ...
		/// </summary>
		public const ushort NotifySmartSwapInstrumentStartup = 32026;
		public const ushort NotifySmartSwapInvalidSerialNumber = 32027;
		/// <summary>
		/// 32028 and 32029 are not assigned, and the range resumes at 32030 with more invalid and
		/// failed calibration codes.
		/// </summary>
		public const ushort NotifyGapTemperatureCompensationCalibrationInvalid = 32030;
		public const ushort NotifyInertiaCalibrationFailed = 32031;
		public const ushort NotifyUhpGradientOffsetTooLarge = 32032;
		public const ushort NotifyOffsetCalibrationInvalid = 32033;
		public const ushort NotifySpanCalibrationInvalid = 32034;
		/// <summary>
		/// Encoder linearization failures take 32035 to 32043, one code per failure point:
		/// connection, command line, socket, missing program, file and directory handling, running
		/// and unknown. They are kept apart from the success code 32012.
		/// </summary>
		public const ushort NotifyEncoderLinearizationFailedToConnect = 32035;
		public const ushort NotifyEncoderLinearizationBadCommandLine = 32036;
		public const ushort NotifyEncoderLinearizationSocketError = 32037;
		public const ushort NotifyEncoderLinearizationProgramMissing = 32038;
		public const ushort NotifyEncoderLinearizationFailDeleteResponseFile = 32039;
		public const ushort NotifyEncoderLinearizationFailCreateDirectory = 32040;
		public const ushort NotifyEncoderLinearizationFailRun = 32041;
		public const ushort NotifyEncoderLinearizationUnknownError = 32042;
		public const ushort NotifyEncoderLinearizationFailReadResponseFile = 32043;
		/// <summary>
		/// Auto asphalt failures start a new tens block at 32050, separate from the 32013 success
		/// code, and 32044 to 32049 stay unused.
		/// </summary>
		public const ushort NotifyAutoAsphaltFailCreateVoltmeter = 32050;
		public const ushort NotifyAutoAsphaltFailConnectVoltmeter = 32051;
		public const ushort NotifyAutoAsphaltVoltmeterWrongMode = 32052;
		public const ushort NotifyAutoAsphaltDllMissing = 32053;
		public const ushort NotifyAutoAsphaltFailRunBrowser = 32054;
		/// <summary>
		/// Submersion clamp gap problems use 32060 and 32061, and 32062 reports that the gap
		/// temperature compensation recorded by 32007 was cleared.
		/// </summary>
		public const ushort NotifySubmersionClampsGapNotZeroed = 32060;
		public const ushort NotifySubmersionClampsInvalidGap = 32061;
		public const ushort NotifyGeometryGapTemperatureCompensationCleared = 32062;
		/// <summary>
		/// Network ID and password codes share the 32070 to 32074 block: write and reconnect
		/// failures, the change notice, then password validity and setting failure.
		/// </summary>
		public const ushort NotifyNetworkIdsWriteFailed = 32070;
		public const ushort NotifyNetworkIdsReconnectFailed = 32071;
		public const ushort NotifyNetworkIdsChanged = 32072;
		public const ushort NotifyInvalidPassword = 32073;
		public const ushort NotifySetPasswordFailed = 32074;
		/// <summary>
		/// Torque calibration results take 32080 to 32084, and the run continues without gaps
		/// through 32091 with dielectric, clean-up, axial and settings-upgrade codes.
		/// </summary>
		public const ushort NotifyTorqueCalibrationLargeError = 32080;
		public const ushort NotifyTorqueCalibrationInvalidData = 32081;
		public const ushort NotifyTorqueCalibrationOutOfRange = 32082;
		public const ushort NotifyTorqueCalibrationSaveFailed = 32083;
		public const ushort NotifyTorqueCalibrated = 32084;
		public const ushort NotifyDielectricCalibrationDone = 32085;
		public const ushort NotifyExperimentCleanUpFailed = 32086;
        public const ushort NotifyDielectricCalibrationFailed = 32087;
        public const ushort NotifyAxialMappingDone = 32088;
        public const ushort NotifyAxialForceCalibrated = 32089;
        public const ushort NotifyAxialForceCalibrationOutOfRange = 32090;
        /// <summary>
        /// 32091 is the highest calibration-group value, and no code here uses 32092.
        /// </summary>
        public const ushort NotifyFailedUpgradeArUserSettings = 32091;
        #endregion
        #region Experiment planning
        /// <summary>
		/// Invalid Geometry Configuration in Smart Swap. Check if the Geometry Name and
		/// Geometry Type are correctly configured in the Smart Swap and try again.
		/// </summary>
		public const ushort NotifyInvalidGeometry =  33000;
		/// <summary>
		/// "Using immersion clamps with a non-immersion geometry."
		/// </summary>
		public const ushort NotifyGeometryMismatchSubmersionClamps =  33001;
		/// <summary>
		/// "Using an oven co-oler with a solid rheometry sample."
		/// </summary>
		public const ushort NotifyGeometryMismatchOvenSolidSample =  33002;
		/// <summary>
		/// "Using an oven co-oler with a plate."
		/// </summary>
		public const ushort NotifyGeometryMismatchOvenPlate =  33003;
		/// <summary>
		/// The planning block continues from 33004 with UV, SmartSwap read and geometry validity
		/// checks up to 33010.
		/// </summary>
		public const ushort NotifyUvActivationWarning =  33004;
		public const ushort NotifyFailReadUvType =  33005;
		public const ushort NotifyGeometryFailReadSmartSwap =  33006;
		public const ushort NotifySmartSwapCannotRunExperiment =  33007;
		public const ushort NotifyGeometryInvalid =  33008;
		public const ushort NotifyGeometryWrongInstrument =  33009;
		public const ushort NotifyGeometryNoneSelected =  33010;
		/// <summary>
		/// The codes 33011 to 33014, 33025 to 33028, 33034 and 33036 each report a step that cannot
		/// run because of the geometry or a missing or not-ready accessory.
		/// </summary>
		public const ushort NotifyCannotRunStepUsingGeometry =  33011;
		public const ushort NotifyCannotRunStepMissingDielectricBridge =  33012;
		public const ushort NotifyCannotRunStepMissingElectroRheologyAccessory = 33013;
		public const ushort NotifyCannotRunStepElectroRheologyAccessoryNotReady = 33014;
		/// <summary>
		/// Automation input problems take the consecutive codes 33015 to 33024, covering the
		/// geometry, procedure, export type, sample name, active document, gap and parameters.
		/// </summary>
		public const ushort NotifyAutomationGeometryNotFound = 33015;
		public const ushort NotifyAutomationProcedureNotFound = 33016;
		public const ushort NotifyAutomationProcedureFailedToLoad = 33017;
		public const ushort NotifyAutomationProcedureNameEmpty = 33018;
		public const ushort NotifyAutomationProcedureNameInvalid = 33019;
		public const ushort NotifyAutomationInvalidExportType = 33020;
		public const ushort NotifyAutomationInvalidSampleName = 33021;
		public const ushort NotifyAutomationActiveDocumentNotResults = 33022;
		public const ushort NotifyAutomationInvalidGap = 33023;
		public const ushort NotifyAutomationInvalidProcedureParameters = 33024;
		public const ushort NotifyCannotRunStepMissingMagnetoRheologyAccessory = 33025;
		public const ushort NotifyCannotRunStepMagnetoRheologyAccessoryNotReady = 33026;
		public const ushort NotifyCannotRunStepMissingMicroscopeAccessory = 33027;
		public const ushort NotifyCannotRunStepMicroscopeAccessoryNotReady = 33028;
		/// <summary>
		/// 33029 is not assigned; microscope camera settings and image property failures continue
		/// at 33030.
		/// </summary>
		public const ushort NotifyMicroscopeFailedSetCameraSettings = 33030;
		public const ushort NotifyMicroscopeOnlySingleConditioningStep = 33031;
		public const ushort NotifyFailWriteImageProperties = 33032;
		public const ushort NotifyGeometryMismatchTemperatureSystem = 33033;
		public const ushort NotifyCannotRunStepMissingHumidityAccessory = 33034;
		public const ushort NotifyNoTemperatureSystem = 33035;
		public const ushort NotifyCannotRunStepMissingInterfacialPump = 33036;
		/// <summary>
		/// Unlike most codes here, this name lacks the Notify prefix, so references must use
		/// MissingFile exactly.
		/// </summary>
		public const ushort MissingFile = 33037;
		public const ushort NotifyFailedCreatingGeometryFromSmartSwapReading = 33038;
		public const ushort NotifyCannotRunOSPStep = 11038;
		#endregion
		#region Communications and instrument management
		/// <summary>
		/// Touchscreen firmware is being updated!
		/// </summary>
		public const ushort NotifyFirmwareUpdate = 33100;
		/// <summary>
		/// Prompted when the instrument's IP address is changed
		/// </summary>
		public const ushort NotifyNetworkAddressChanged = 33101;
		/// <summary>
		/// Prompted when the instrument's password is changed
		/// </summary>
		public const ushort NotifyPasswordChanged = 33102;
		/// <summary>
		/// Reconnect your instrument to continue with firmware upgrade
		/// </summary>
		public const ushort NotifyFirmwareReconnectFailed = 33103;
		/// <summary>
		/// Firmware file and exception codes continue the 33100 sequence after the update, address,
		/// password and reconnect notices documented above.
		/// </summary>
		public const ushort NotifyFirmwareFileMissing = 33104;
		public const ushort NotifyFirmwareException = 33105;
		/// <summary>
		/// Type: Error, constraint error
		/// {0}: Display name or key of item
		/// {1}: Value being set or sent
		/// {2}: Name of the pipette in question
		/// </summary>
		public const ushort NotifyValueOutOfRange = 33110;
		/// <summary>
		/// The UHP gradient range checks take 33111 to 33113, where the third covers span and
		/// offset together; a failure to send those values uses 35231 instead.
		/// </summary>
		public const ushort NotifyUhpGradientSpanOutOfRange = 33111;
		public const ushort NotifyUhpGradientOffsetOutOfRange = 33112;
		public const ushort NotifyUhpGradientSpanAndOffsetOutOfRange = 33113;
		/// <summary>
		/// A second run starts at 33200 and goes without gaps to 33207, covering flow ramp values,
		/// transient data collection and markers, the step termination variable and the file
		/// summary.
		/// </summary>
		public const ushort NotifyFlowRampInvalidLogValues = 33200;
		public const ushort NotifyTransientDataFailed = 33201;
		public const ushort NotifyTransientDataFileFailed = 33202;
		public const ushort NotifyTransientDataCollectionFailed = 33203;
		public const ushort NotifyMissingStepTerminationVariable = 33204;
		public const ushort NotifyFailMakeRslFileSummary = 33205;
		public const ushort NotifyTransientDataFailedNoMarker = 33206;
		public const ushort NotifyTransientDataInvalidMarker = 33207;
		#endregion
		#region Dielectric bridge
		/// <summary>
		/// Connection state uses 35000 and 35001, and failures begin at 35020, which leaves 35002
		/// to 35019 unused.
		/// </summary>
		public const ushort NotifyDielectricBridgeConnected = 35000;
		public const ushort NotifyDielectricBridgeDisconnected = 35001;
		public const ushort NotifyDielectricBridgeCommsError = 35020;
		public const ushort NotifyDielectricBridgeDataReadError = 35021;
		public const ushort NotifyDielectricBridgeNotFound = 35022;
		public const ushort NotifyDielectricBridgeNotEnabled = 35023;
		public const ushort NotifyDielectricBridgeCreateFailed = 35024;
		public const ushort NotifyDielectricOtherFailure = 35025;
		public const ushort NotifyDielectricTimeoutWaitingForOscillation = 35026;
		public const ushort NotifyDielectricBackgroundFailed = 35027;
		#endregion
		#region Interfacial pump
		/// <summary>
		/// The interfacial pump codes run from 35050 to 35069 without gaps; connect, start and stop
		/// each have both a failure code and a success code.
		/// </summary>
		public const ushort NotifyInterfacialPumpNotFound = 35050;
		public const ushort NotifyInterfacialPumpCreateFailed = 35051;
		public const ushort NotifyInterfacialPumpSendCommandFailed = 35052;
		public const ushort NotifyInterfacialPumpArgumentError = 35053;
		public const ushort NotifyInterfacialPumpCommandError = 35054;
		public const ushort NotifyInterfacialPumpUnknownError = 35055;
		public const ushort NotifyInterfacialPumpWaitReplyFailed = 35056;
		public const ushort NotifyInterfacialPumpSendCommandTimeout = 35057;
		public const ushort NotifyInterfacialPumpVersionCheckFailed = 35058;
		public const ushort NotifyInterfacialPumpConnectFailed = 35059;
		public const ushort NotifyInterfacialPumpSendInvalidOperation = 35060;
		public const ushort NotifyInterfacialPumpStartFailed = 35061;
		public const ushort NotifyInterfacialPumpStopFailed = 35062;
		public const ushort NotifyInterfacialPumpBackgroundFailed = 35063;
		public const ushort NotifyInterfacialPumpConnected = 35064;
		public const ushort NotifyInterfacialPumpDisconnected = 35065;
		public const ushort NotifyInterfacialPumpStarted = 35066;
		public const ushort NotifyInterfacialPumpStopped = 35067;
		public const ushort NotifyInterfacialPumpReadRateFailed = 35068;
		public const ushort NotifyInterfacialPumpReadRateRangeFailed = 35069;
		#endregion
		#region Communications and instrument management
		/// <summary>
		/// USB device monitoring failures use 35100 to 35104, and temperature system removal and
		/// connection use 35150 and 35151.
		/// </summary>
		public const ushort NotifyUsbMonitorGetClassDevs = 35100;
		public const ushort NotifyUsbMonitorEnumDeviceInterfaces = 35101;
		public const ushort NotifyUsbMonitorGetDeviceInformation = 35102;
		public const ushort NotifyUsbMonitorGetAttachedDevices = 35103;
		public const ushort NotifyUsbScanDevices = 35104;
		public const ushort NotifyTemperatureSystemRemoved = 35150;
		public const ushort NotifyTemperatureSystemConnected = 35151;
		/// <summary>
		/// The codes from 35200 to 35248 are consecutive and cover instrument control: sending
		/// commands and settings, gap handling, motor commands, calibration, firmware update,
		/// magneto calibration and temperature checks.
		/// </summary>
		public const ushort NotifyControlSendFailed = 35200;
		public const ushort NotifyGapReadFailed = 35201;
		public const ushort NotifyGapScalarsChangedFailed = 35202;
		public const ushort NotifyGapMonitorOffFailed = 35203;
		public const ushort NotifySendGapFailed = 35204;
		public const ushort NotifySendOptionsFailed = 35205;
		public const ushort NotifyMotorControlTagInvalid = 35206;
		public const ushort NotifyMotorDoCommandFailed = 35207;
		public const ushort NotifySetTemperatureSystemOff = 35208;
		public const ushort NotifyCalibrationInitializationFailed = 35209;
		public const ushort NotifyCalibrationFailed = 35210;
		public const ushort NotifyCalibrationCompleteFailed = 35211;
		public const ushort NotifyCommsBackgroundFailed = 35212;
		public const ushort NotifyPtDataReadFailed = 35213;
		public const ushort NotifyFirmwareUpdateAccessFailed = 35214;
		public const ushort NotifyFirmwareUpdatePathTooLong = 35215;
		public const ushort NotifyFirmwareUpdateIoFailed = 35216;
		public const ushort NotifyFirmwareUpdateSecurityException = 35217;
		public const ushort NotifySendGeometrySettingsFailed = 35218;
		public const ushort NotifySendGeometryValuesFailed = 35219;
		public const ushort NotifyForceReadSerialNumberFailed = 35220;
		public const ushort NotifyGeometryCheckFailed = 35221;
		public const ushort NotifySubmersionClampsLoadFailed = 35222;
		public const ushort NotifyFastOscillationFailed = 35223;
		public const ushort NotifyGoToReferenceFailed = 35224;
		public const ushort NotifyManualOscillationPointFailed = 35225;
		public const ushort NotifyReadEventLogFailed = 35226;
		public const ushort NotifyControlObjectOffline = 35227;
		public const ushort NotifyOscillatorMappingFailed = 35228;
		public const ushort NotifyGapZeroed = 35229;
		public const ushort NotifyForceZeroGapFailed = 35230;
		public const ushort NotifySendUhpGradientSpanAndOffsetFailed = 35231;
		/// <summary>
		/// The magneto calibration codes, 35232 to 35238, cover success, an invalid calibration,
		/// send, load and save failures, and sending default values.
		/// </summary>
		public const ushort NotifyMagnetoCalibrated = 35232;
		public const ushort NotifyMagnetoCalibrationInvalid = 35233;
		public const ushort NotifyMagnetoCalibrationSendFailed = 35234;
		public const ushort NotifyMagnetoCalibrationLoadFailed = 35235;
		public const ushort NotifyMagnetoCalibrationSaveFailed = 35236;
		public const ushort NotifyDefaultMagnetoValuesSent = 35237;
		public const ushort NotifyFailDefaultMagnetoValuesSent = 35238;
		/// <summary>
		/// These three codes split the same geometry temperature check by when it is made: at test
		/// start, when setting a temperature, or at calibration start.
		/// </summary>
		public const ushort NotifyGeometryTemperatureTooHighTestStart = 35239;
		public const ushort NotifyGeometryTemperatureTooHighSetTemperature = 35240;
		public const ushort NotifyGeometryTemperatureTooHighCalibrationStart = 35241;
		public const ushort NotifyHumidityValueUnknown = 35242;
		public const ushort NotifyGapSpeedOutOfRange = 35243;
		public const ushort NotifyDistanceOutOfRange = 35244;
		public const ushort NotifyGapSpeedInvalidGap = 35245;
		public const ushort NotifySaveExperimentSettings = 35246;
		public const ushort NotifyCurrentTemperatureUsed = 35247;
        /// <summary>
        /// 35248 closes the consecutive control run, and the next code in numeric order is the
        /// microscope's 35440.
        /// </summary>
        public const ushort NotifyAutoTrimmerErrorState = 35248;
        #endregion
        #region Microscope
        /// <summary>
        /// The microscope codes start at 35440 and run without gaps to 35469; the blank lines
        /// inside the region only group them by topic.
        /// </summary>
        public const ushort NotifyMicroscopeFailedMetadataFile = 35440;
		public const ushort NotifyFailedLoadMicroscopeObjectives = 35441;
		public const ushort NotifyFailedSaveMicroscopeObjectives = 35442;
		public const ushort NotifyFailedStartMicroscopeRecording = 35443;
		public const ushort NotifyFailedStopMicroscopeRecording = 35444;
		public const ushort NotifyMicroscopeFailedRecordImage = 35445;
		public const ushort NotifyFailedMicroscopeTimeLapseRecording = 35446;
		public const ushort NotifyFailedMicroscopeThreeDStackRecording = 35447;
		public const ushort NotifyCameraBadFrame = 35448;
		public const ushort NotifyCameraFailedAcquisition = 35449;
		public const ushort NotifyCameraFailedStopAcquisition = 35450;
		public const ushort NotifyCameraFailedCreateCamera = 35451;
		public const ushort NotifyMicroscopeStartedRecording = 35452;
		public const ushort NotifyMicroscopeStoppedRecordingUser = 35453;
		public const ushort NotifyMicroscopeStoppedRecordingTrios = 35454;
		public const ushort NotifyMicroscopeCompletedRecording = 35455;
		public const ushort NotifyMicroscopeSetPiezoPosition = 35456;
		public const ushort NotifyMicroscopeFailedExtractMetadata = 35457;
		public const ushort NotifyMicroscopeFailedExtractVideo = 35458;

		public const ushort NotifyFailedSaveImageFile = 35459;
		/// <summary>
		/// These three codes and the four at 35466 to 35469 lack the Notify prefix, so references
		/// must use these exact names.
		/// </summary>
		public const ushort MicroscopeFailedSaveVideoAttachment = 35460;
		public const ushort MicroscopeFailedSaveImageAttachment = 35461;
		public const ushort MicroscopeFailedSaveExternalFiles = 35462;

		public const ushort NotifyFailedLoadImageFilesList = 35463;
		public const ushort NotifyFailedSaveImageFilesList = 35464;
		public const ushort NotifyFailedRemoveFileDefinition = 35465;

		public const ushort MicroscopeScalarChangedFail = 35466;
		public const ushort MicroscopeRealTimeScalarChangedFail = 35467;
		public const ushort MicroscopeVideoCaptureStoppedAppClose = 35468;
		public const ushort MicroscopeInstrumentEventSet = 35469;
		#endregion
		#region Raman Spectrometer
		/// <summary>
		/// The Raman spectrometer codes use 35600 and 35601, at the start of the block the summary
		/// gives to that accessory.
		/// </summary>
		public const ushort NotifyRamanStartSeriesCollectionFails = 35600;
		public const ushort NotifyRamanAccessoryOMNICSoftwareIsNotRunning = 35601;
		#endregion

		#region Touchscreen related InstEvents
		public const ushort NotifyInstEvent = 35620;
		#endregion

		/// <summary>
		/// The touchscreen upgrade and version reading codes are declared outside any region and
		/// take 35620 to 35622.
		/// </summary>
		public const ushort NotifyTouchscreenUpgradeFailed = 35620;
		public const ushort TouchscreenUpgradeDebug = 35621;
		public const ushort TouchscreenVersionReadFailed = 35622;

		/// <summary>
		/// The LCR meter codes form a separate block from 35700 to 35704 and are declared between
		/// touchscreen codes, so numeric order does not follow declaration order here.
		/// </summary>
		public const ushort NotifyHiokiLcrConnectionFailed = 35700;
		public const ushort NotifyHiokiLcrResponseTimeout = 35701;
		public const ushort NotifyHiokiLcrCommandError = 35702;
		public const ushort NotifyHiokiLcrPortClosed = 35703;
		public const ushort NotifyHiokiLcrMeterDisconnected = 35704;

		/// <summary>
		/// These control-mode codes continue the touchscreen numbering at 35623 to 35627 after the
		/// 35622 version code, and their names are spelled as they stand, so references must match
		/// them exactly.
		/// </summary>
		public const ushort NofitySwitchRheoGuideControlModeFailed = 35623;
		public const ushort NofitySwitchRheoGuideControlModeRejected = 35624;
		public const ushort NofitySwitchRheoGuideControlModeTimeout = 35625;
		public const ushort NofitySwitchRheoGuideControlUnpairedReply = 35626;
		public const ushort NofitySwitchRheoGuideControlModeMismatch = 35627;

		/// <summary>
		/// This code stands alone at 36999, above every other value here, while the microscope
		/// region itself ends at 35469.
		/// </summary>
		public const ushort MicroscopeDebugging = 36999;
	} // static class NotificationNumber
} // CalroVex.CommonComponents.InstrumentAR.Properties
