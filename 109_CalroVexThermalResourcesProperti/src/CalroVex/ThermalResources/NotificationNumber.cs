/*
 * Defines integer identifiers that tag notifications, warnings, button presses, parameter changes
 * and calibration results, so that sending and receiving code can agree on an event by its number.
 * Every member is a public const int on a static class, so the class holds no state, cannot be
 * instantiated and needs no call order. Const values are fixed at compile time in each assembly
 * that uses them, so changing a number only reaches other assemblies once they are rebuilt. Values
 * are grouped by comments and regions, and matching events in the DSC, SA, SDT and TGA blocks sit
 * at the same offset from each block's start.
 */
namespace CalroVex.ThermalResources
{
   /// <summary>
   /// To make this list easier to find, and easier to understand, it has been organized from from lowest number to highest.
   /// </summary>
   public static class NotificationNumber
   {
      // 10000-19999 Thermal
      public const int Debug = 10000;
      /// <summary>
      /// This run starts at 1000 and mostly climbs by one. No constant takes 1018, so
      /// NotifyThermalInstrumentMethodNotFound follows NotifyThermalSetCalibrationSetFailed
      /// directly at 1019. The series picks up again near the end of the class at 1183 to 1191, so
      /// the next free number in it is 1192. Because these are constants, a receiver can use the
      /// names directly as case labels in a switch.
      /// </summary>
      public const int NotifyCalibrationTabPrintFailed = 1000;
      public const int NotifySendProcedureContentChangesFailed = 1001;
      public const int NotifyInstrumentAddressNotSpecified = 1002;
      public const int NotifyConnectionToInstrumentFailed = 1003;
      public const int NotifyLiveDataNullOrFilenameEmptyInCloseLiveDataThread = 1004;
      public const int NotifyLiveDocAlreadyClosingInCloseLiveDataThread = 1005;
      public const int NotifyInstrumentInterfaceChanged = 1006;
      public const int NotifyCompilerError = 1007;
      public const int NotifyLoadDataFileBinarySectionFailed = 1008;
      public const int NotifyTableViewOnDragOverException = 1009;
      public const int NotifyTableViewOnDragDropException = 1010;
      public const int NotifyLiveDataCollectionFailed = 1011;
      /// <summary>
      /// Saving and loading procedure files each take a success and failure pair on adjacent
      /// values: 1012 and 1013 for saving, then 1014 and 1015 for loading. A receiver can tell all
      /// four outcomes apart by value alone.
      /// </summary>
      public const int NotifyThermalSavedProcedureFileSuccessfully = 1012;
      public const int NotifyThermalSavedProcedureFileFailed = 1013;
      public const int NotifyThermalLoadedProcedureFileSuccessfully = 1014;
      public const int NotifyThermalLoadedProcedureFileFailed = 1015;
      public const int NotifyThermalDeserializeFailed = 1016;       
      public const int NotifyThermalSetCalibrationSetFailed = 1017;
      public const int NotifyThermalInstrumentMethodNotFound = 1019;
      /// <summary>
      /// The embedded software upgrade outcomes are not adjacent. Success is 1020 and failure is
      /// 1024, with the connect notice and the two live data receiving notices between them. A
      /// range test from 1020 to 1024 would therefore also match those three.
      /// </summary>
      public const int NotifyEmbeddedSoftwareUpgradeSucceed = 1020;
      public const int NotifyConnectToInstrumentSucceed = 1021;            
      public const int LiveDataReceivingInterruptedByNetworkError = 1022;
      public const int LiveDataReceivingResumedByNetworkError = 1023;
      public const int NotifyEmbeddedSoftwareUpgradeFailed = 1024;
      public const int NotifyInstrumentUpgradeFolderNotExist = 1025;
      public const int NotifyFailedToCreateCalObjectFromDataRow = 1026;
      /// <summary>
      /// The calibration set and GUID lookup failures from here take the consecutive values 1027 to
      /// 1034, eight numbers in all. A range check from 1027 to 1034 matches exactly this group and
      /// nothing else.
      /// </summary>
      public const int NotifyFailedSaveCalibrationSetToHistoryWithUniException = 1027;
      public const int NotifyGeneralExceptionWhenSaveCalSetToHistory = 1028;
      public const int NotifyGeneralExceptionWhenGetCalSetFromHistory = 1029;
      public const int NotifyGeneralExceptionWhenGetCalIDsFromHistory = 1030;
      public const int NotifyGeneralExceptionWhenGetLastTZeroGuid = 1031;
      public const int NotifyGeneralExceptionWhenGetLastTZeroLickedCalGuid = 1032;
      public const int NotifyGeneralExceptionWhenGetLastCalGuid = 1033;
      public const int NotifyGeneralExceptionWhenGetGuidByCalType = 1034;
      public const int NotifyFailedToCreateDBBridge = 1035;
      public const int NotifyFailedToGetQueryTable = 1036;
      public const int NotifyFailedToGetValueFromProcedureObject = 1037;
      /// <summary>
      /// For procedure retrieval and history synchronization, an OleDb error and a general
      /// exception each get their own number: 1038 and 1039, then 1040 and 1041. The receiver can
      /// therefore report which kind of exception was caught without inspecting it.
      /// </summary>
      public const int NotifyOleDbErrorWhenGetProcedureFromHistory = 1038;
      public const int NotifyGeneralExceptionWhenGetProcedureFromHistory = 1039;
      public const int NotifyOleDbErrorWhenSynchronizeHistoryData = 1040;
      public const int NotifyGenericExceptionWhenSynchronizeHistoryData = 1041;
      public const int NotifyFailedUpdataLocationTable = 1042;
      public const int NotifyGeneralExceptionWhenUpdataLocationTable = 1043;
      public const int NotifyGeneralExceptionWhenOpenDataFileInSesultsPane = 1044;
      public const int NotifyGenericExceptionFromSynchronizationThread = 1045;
      public const int NotifyGeneralExceptionWhenConstructGenericTADataSet = 1046;
      public const int NotifyErrorSyncInstrumentFolders = 1047;
      /// <summary>
      /// The instrument log query has three separate failure numbers, one for each kind of
      /// exception caught. They run 1048, 1049 and 1050 in the order Uni, OleDb, generic.
      /// </summary>
      public const int NotifyUniExcptionWhenQueryInstLog = 1048;
      public const int NotifyOleDbExcptionWhenQueryInstLog = 1049;
      public const int NotifyGenericExcptionWhenQueryInstLog = 1050;
      public const int NotifyGenericExceptionWhenSendProcedureToRunningQueue = 1051;
      public const int NotifyFailedOpenTemplateFile = 1052;
      public const int NotifyGenericExceptionWhenSetReferencePan = 1053;
      public const int NotifyGenericExceptionWhenGetReferenceSettings = 1054;
      public const int NotifyGenericExceptionWhenSetReferenceSettings = 1055;
      public const int NotifyGeneralExceptionWhenGetObjectList = 1056;
      public const int NotifyGeneralExceptionWhenSetObjectList = 1057;
      public const int NotifyGeneralExceptionWhenGetProcedureFromTemplate = 1058;
      public const int NotifyFailedToSaveDesignSequence = 1059;
      public const int NotifyGeneralExceptionWhenTransferFileToPC = 1060;
      public const int NotifyGeneralExceptionWhenReadDataFile = 1061;
      public const int NotifyFailedToRenameDataFile = 1062;
      /// <summary>
      /// The V1 and unsuffixed data point failures are distinct values, 1063 and 1064. Failures
      /// from the two lookups reach the receiver under different numbers.
      /// </summary>
      public const int NotifyFailedToGetDataPointsFromDataFileV1 = 1063;
      public const int NotifyFailedToGetDataPointsFromDataFile = 1064;
      /// <summary>
      /// These repeat the upgrade outcomes of 1020 and 1024 under new numbers for the option
      /// information case. Here failure comes first at 1065, with success at 1066.
      /// </summary>
      public const int NotifyEmbeddedSoftwareUpgradeFailedFromOptionInformation = 1065;
      public const int NotifyEmbeddedSoftwareUpgradeSucceedFromOptionInformation = 1066;
      /// <summary>
      /// Post calibration events continue in the 10700s with PostCalibrationActionFailed,
      /// PostCalibrationActionSucceeded and related values. Code following the whole post
      /// calibration flow has to match numbers from both places.
      /// </summary>
      public const int PostCalibrationActionStarted = 1067;
      public const int DoPostCalibrationAction = 1068;
      public const int NotifyUserLevelChangedByAnotherUser = 1069;
      public const int NotifyGenericExceptionValidateControlDataObject = 1070;
      public const int NotifyXmlExceptionWhileDeSerializeToObject = 1071;
      public const int NotifyGenericExceptionWhileDeSerializeToObject = 1072;
      public const int NotifyGeneralExceptionWhenValidateAndSaveData = 1073;
      public const int NotifyGeneralExceptionWhenValidateData = 1074;
      public const int NotifyGenericExceptionWhenCellListClosedUp = 1075;
      public const int NotifyGeneralExceptionWhenMouseMoveOnPictureBox = 1076;
      public const int NotifyCopyFilesToInstrumentSucceeded = 1077;
      public const int NotifyCopyFilesToInstrumentFailed = 1078;
      public const int NotifyGeneralExceptionWhenGetSoftwareVersion = 1079;
      public const int NotifyUnmatchedAssemblyVersion = 1080;
      public const int NotifyCallBackConnected = 1081;
      public const int NotifyCallbackFailed = 1082;
      public const int DeryptionFailed = 1083;
      public const int NotifyDevartConnectError = 1084;
      public const int FailedToGetCalSetFromInstrument = 1085;
      public const int FailedToSetCalSetToInstrument = 1086;
      /// <summary>
      /// NotifyTransferDataRowFailed2 further down repeats this name with its own value, 1099
      /// against 1087. A receiver can distinguish the two, and merging them would change what
      /// receivers see.
      /// </summary>
      public const int NotifyTransferDataRowFailed = 1087;
      public const int NotifyCreateLocalStorageFailed = 1088;
      public const int NotifyCopyStorageFileFailed = 1089;
      public const int NotifyDeleteTableFailed = 1090;
      public const int NotifyOLeDbErrorInCreateTable = 1091;
      public const int FailedToGetInstSerialNumbers = 1092;
      public const int GetPathFromLocationTableFailed = 1093;
      public const int GetArrayOfPathFromLocationTableFailed = 1094;
      public const int QueryGetCountFailed = 1095;
      public const int GetMaxIdFromLocalTableFailed = 1096;
      public const int NotifyGetValueFromADataRowFailed = 1097;
      public const int FailedToDeserializeXmlStringInDataRow = 1098;
      /// <summary>
      /// This is the suffixed twin of NotifyTransferDataRowFailed. It keeps the separate value 1099
      /// rather than reusing 1087.
      /// </summary>
      public const int NotifyTransferDataRowFailed2 = 1099;
      public const int AccessInstruemntHistoryTableFailed = 1100;
      public const int FailedToAccessInstrumentDatabase = 1101;
      public const int SearchNGDatafileFailed = 1102;
      /// <summary>
      /// Location table update failures have four separate numbers in this class: 1042 and 1043
      /// above, and 1103 and 1104 here. Handling that failure in one place means matching all four.
      /// </summary>
      public const int UpdateLocationTableFailed = 1103;
      public const int UpdateLocationTableFailed2 = 1104;
      public const int NotifySaveXmlRpcToLogFailed = 1105;
      public const int SetQueryResultFailed = 1106;
      public const int NotifyRefreshGridFailed = 1107;
      public const int GetInstruemntTypeFromInstrumentDatabaseFailed = 1108;
      public const int CheckAndCreateFolderFailed = 1109;
      public const int InstruemntNotAssignSessionNumber = 1110;
      public const int GetObjectPropertyFailed = 1111;
      public const int CallObjectMethodFailed = 1112;
      public const int SetObjectPropertyFailed = 1113;
      public const int SetObjectFieldFailed = 1114;
      /// <summary>
      /// Property, method and field access failures take 1111 to 1116. GetObjectFieldFailed and
      /// GetObjectFieldFailed2 are two distinct values, 1115 and 1116, for the same kind of
      /// failure.
      /// </summary>
      public const int GetObjectFieldFailed = 1115;
      public const int GetObjectFieldFailed2 = 1116;
      public const int GetTemplateArrayFailed = 1117;
      public const int GetSequenceByGuidFailed = 1118;
      public const int FailedAppendOfflineProcedure = 1119;
      public const int FailedToGetSequencesToSave = 1120;
      public const int ProcedureXmlFileNotExist = 1121;
      public const int FailedToGetProcedureXmlFromInstrument = 1122;
      public const int FaiedStartProcedure = 1123;
      public const int FailedToLoadSequenceFromFile = 1124;
      public const int FailedToWriteToSequenceFile = 1125;
      public const int FailedToGetSegmentStringFromSegmentObject = 1126;
      /// <summary>
      /// Each Ex name below repeats an earlier name with a new value. 1136 pairs with 1127, 1137
      /// with 1128, and 1138 with 1131. Moving either member of a pair would merge two numbers that
      /// receivers currently see apart.
      /// </summary>
      public const int NoHeaderOrSignalInNGDataFileInfo = 1127;
      public const int NoFileStreamCreatedInNGDataFileInfo = 1128;
      public const int FailedToGetLiveDataFromInstrument = 1129;
      public const int GetLiveDataThreadStateException = 1130;
      public const int GetLiveDataException = 1131;
      /// <summary>
      /// The live data thread start and end notices come in plain and Ex pairs: 1132 and 1133 for
      /// start, 1134 and 1135 for end.
      /// </summary>
      public const int LiveDataThreadStarted = 1132;
      public const int LiveDataThreadStartedEx = 1133;
      public const int LiveDataThreadEnded = 1134;
      public const int LiveDataThreadEndedEx = 1135;
      public const int NoHeaderOrSignalInNGDataFileInfoEx = 1136;
      public const int NoFileStreamCreatedInNGDataFileInfoEx = 1137;
      public const int GetLiveDataExceptionEx = 1138;
      public const int GetRunDataFailed = 1139;
      public const int SaveHeaderToFileFailed = 1140;
      public const int NoHeaderFoundInDataFile = 1141;
      /// <summary>
      /// GetFileInstrumentTypeFailed and its suffixed twin keep distinct values, 1142 and 1143.
      /// </summary>
      public const int GetFileInstrumentTypeFailed = 1142;
      public const int GetFileInstrumentTypeFailed2 = 1143;
      public const int GetXmlHeaderInTrioFile = 1144;
      public const int LoadDataFileFailed = 1145;
      public const int DeserializeXmlStringToObjectFailed = 1146;
      public const int LoadSampleStandardFailed = 1147;
      public const int FailedToFillSignalList = 1148;
      public const int UpdateSegmentValuesFailed = 1149;
      public const int GetSegmentArgValueFailed = 1150;
      public const int ResetCreateNewRunsFailed = 1151;
      public const int DoDragDropToDesignViewFailed = 1152;
      public const int GaetAllDataFromAccessorFailed = 1153;
      public const int OnDeleteSequenceFailed = 1154;
      public const int ExpDeSerializeFailed = 1155;
      public const int CopyFilesToInstrumentFailed = 1156;
      public const int FailedToGetProcedureObject = 1157;
      public const int NoMaterialEntryInDictionary = 1158;
      public const int CannotSaveNonThermalFileAsUA = 1159;
      /// <summary>
      /// Schedule sequence save, load and start events run consecutively from 1160 to 1167. The
      /// scheduled weight calibration and analysis failures follow at 1168 to 1171.
      /// </summary>
      public const int NotifyFailedToSaveScheduleSequenceList = 1160;
      public const int NotifyFailedToLoadScheduleSequenceList = 1161;
      public const int NotifyFailedToSaveScheduleCalibrationSequence = 1162;
      public const int NotifyLoadingScheduledSequence = 1163;
      public const int NotifyLoadingScheduleSequenceFailed = 1164;
      public const int StartScheduledSequence = 1165;
      public const int StartScheduledSequenceFailed = 1166;
      public const int ScheduledSequenceCannotBeStarted = 1167;
      /// <summary>
      /// The scheduled weight calibration failures take 1168 to 1170, and
      /// FailedAutoCalibrationAnalysis follows at 1171. Further automatic calibration outcomes sit
      /// separately in the 10830 block.
      /// </summary>
      public const int NotifyFailedToStartScheduledWeightCal = 1168;
      public const int FailedScheduledAutoWeightCalibration = 1169;
      public const int FailedScheduledAutoWeightVerification = 1170;
      public const int FailedAutoCalibrationAnalysis = 1171;
      public const int FailedToLoadReferenceTable = 1172;
      public const int FailedToSaveReferenceTable = 1173;
      public const int FailedToLoadTempStandardTable = 1174;
      public const int FailedToSaveTempTable = 1175;
      public const int FailedToLoadHeatCpTable = 1176;
      public const int FailedToSaveHeatCpTable = 1177;
      /// <summary>
      /// FailedToStartSequenceInstrumentNotIdle is 1178, separate from the general
      /// FailedToRunProcedure at 1187 near the end of the class. A receiver can report the idle
      /// case on its own.
      /// </summary>
      public const int FailedToStartSequenceInstrumentNotIdle = 1178;
      public const int CalibrationSetSuccess = 1179;
      public const int FailedToSetFileIndexAttribute = 1180;
      public const int FailedToLoadProcedureFromFile = 1181;
      public const int FailedToSaveProcedureToFile = 1182;

      // 2003-3999      Thermal Analysis
      public const int NotifyUpdateAvailableForEmbedded = 2003;
      /// <summary>
      /// This block begins at 2003 with NotifyUpdateAvailableForEmbedded and climbs by one through
      /// 2022. The control panel events below continue the same run without a gap.
      /// </summary>
      public const int NotifyUpdateFailedToCreateDirectorys = 2004;
      public const int NotifyLocalStorageNotFoundOrFailedToCreate = 2005;
      public const int NotifyFailedToConnectToInstrumentDatabase = 2006;
      public const int NotifyFailedToConnectToLocalStorage = 2007;
      public const int NotifyFailedSetCalibrationSet = 2008;
      public const int NotifyFailedToCheckUpgrades = 2009;
      public const int NotifyFailedFirmwareBoot = 2010;
      public const int NotifyExceptionInThermalUpgradeDLL = 2011;
      public const int NotifyArmModuleFailure = 2012;
      public const int NotifyFirmwareFailedUpgrade = 2013;
      public const int NotifyFirmwareInstallStatusUpdates = 2014;
      public const int NotifyDefaultReferenceTableLoaded = 2015;
      public const int NotifyInstrumentReferenceTableLoaded = 2016;
      public const int NotifyRefTableSavedToInstrument = 2017;
      public const int NotifyFailedToLoadLastCalSequence = 2018;
      public const int NotifyLastCalSequenceLoaded = 2019;
      public const int NotifyLastCalSequenceSaved = 2020;
      public const int NotifyExperimentsSentToRunningQueue =2021;
      public const int NotifyFailedDeserializeSysLogs = 2022;

      /// TA750 control panel event numbers
      public const int NotifyEditSegmentListButtonPress = 2023;
      /// <summary>
      /// The control panel button and editing events continue from 2023 to 2039. They share the
      /// 2000s numbering with the failure notices above, so a number in this range alone does not
      /// show whether it came from a button or a failure.
      /// </summary>
      public const int NotifyApplySegmentListButtonPress = 2024;
      public const int SaveSequenceButtonPressed = 2025;
      public const int LoadSequenceButtonPressed = 2026;
      public const int ResetSequenceButtonPressed = 2027;
      public const int CreateNewButtonPressed = 2028;
      public const int CancelEditButtonPressed = 2029;
      public const int SignalSelectionButtonPressed = 2030;
      public const int TokensButtonPressed = 2031;
      public const int DefaultFilePathButtonPressed = 2032;
      public const int SelectFilePathButtonPressed= 2033;
      public const int EditReferencePan = 2034;
      public const int EditRunningSegmentList = 2035;
      public const int ApplyModifyRunningSegmentList = 2036;
      public const int CancelEditingRunningSegmentList = 2037;
      public const int SaveSequenceFile = 2038;
      public const int LoadSequenceFile = 2039;

      /// <summary>
      /// Values here jump to 2340 through 2344, and the lines that follow return to 2045 through
      /// 2050. Neighbouring lines do not show which numbers are free, so a new value has to be
      /// checked against the whole class.
      /// </summary>
      public const int DisconnectWarning = 2340;
      public const int DisconnectError = 2341;
      public const int FlowRateChanged = 2342;
      public const int NotifyUnexpectedNullProcedureGuidEncountered = 2343;
      public const int NotifyProcedureGuidMismatchEncountered = 2344;
      public const int StandbyButtonPressed = 2045;
      public const int CalibrationAnalysisFailed = 2046;
      public const int NotifyInstrumenRebootRequired = 2047;
      public const int NotifyHistoryStartFailed = 2048;
      public const int FailedToSetGasType = 2049;
      public const int InvalidGasSelection = 2050;
      /// <summary>
      /// Each DSC range is a spacing of 500 to allow for various growth
      /// </summary>
      public const int NotifyDSCServiceCalibrationTabPrintFailed = 2500;
      /// <summary>
      /// The DSC, SA, SDT and TGA blocks start at 2500, 3000, 3500 and 4000 and keep matching
      /// events at the same offset. Offsets 0 to 4 are the service print, options print, selected
      /// procedure, template and design view failures, and offset 8 is the set calibration set
      /// failure. That gives 2508, 3008, 3508 and 4008.
      /// </summary>
      public const int NotifyDSCOptionsPrintFailed = 2501;
      public const int NotifyDSCSelectedProcedureChangedFailed = 2502;
      public const int NotifyDSCFailedToLoadTemplate = 2503;
      public const int NotifyDSCFailedToSendToDesignView = 2504;
      /// <summary>
      /// Offsets 5 to 7 have no constant in the DSC, SA or SDT blocks. Only TGA fills offset 5,
      /// with NotifyTGAPanSelectFailed at 4005.
      /// </summary>
      public const int NotifyDSCFailedSetCalibrationSet = 2508;
      public const int NotifyDSCSetStandbyTemperatureFailed = 2509;
      public const int NotifyDSCSetPurgeGasFlowFailed = 2510;
      public const int NotifyDSCTempVerificationFailed = 2511;
      /// <summary>
      /// The lid, motor, and sample and reference pan load and unload presses take consecutive
      /// values from 2512 to 2517. Each press reports under its own number.
      /// </summary>
      public const int NotifyDSCLidTogglePressed = 2512;
      public const int NotifyDSCMotorResetPressed = 2513;
      public const int NotifyDSCLoadSamplePanPressed = 2514;
      public const int NotifyDSCLoadReferencePanPressed = 2515;
      public const int NotifyDSCUnloadSamplePanPressed = 2516;
      public const int NotifyDSCUnloadReferencePanPressed = 2517;
      public const int NotifyDSCFailedToGetTrayCount = 2518;
      public const int NotifyDSCGasTypeChanged = 2519;
      public const int NotifyDSCGDMSampleGasInputStateChanged = 2520;
      public const int NotifyDSCSecondaryPurgeWhenLidOpenChanged = 2521;
      public const int NotifyStopOnFlowRateErrorChanged = 2522;
      public const int NotifyLeaveCoolerOnBetweenRunsChanged = 2523;
      public const int NoTZeroApplied = 2524;
      public const int NoT1Applied = 2525;
      public const int RunningOutsideCalibrationTempRange = 2526;
      public const int AirCoolStateChange = 2527;
      public const int PanMassRatio = 2528;
      public const int LidOpenPressedBelowAmbient = 2529;
      public const int LidOpenFailed = 2530;
      
      public const int AutoSamplerMotionError = 2531;
      public const int FailedToTransformMultiSampleZones = 2532;
      public const int LidOpenedAbove400C =  2533;

      // Used in the 'Sorption Isotherm' procedure transform
      public const int FailedToTransformSorptionIsotherm = 2534;
      /// <summary>
      /// The sorption isotherm messages run from 2534 to 2537, while FileHasNoEnoughPoints sits at
      /// 2579. The values 2538 to 2578 belong to the design view parameter events below, and 2579
      /// is the first value after them.
      /// </summary>
      public const int FileHasNoStepHumidity = 2535;
      public const int ZoneDoesNotHaveAllVariables = 2536;
      public const int MatrixHasNoPoint = 2537;
      public const int FileHasNoEnoughPoints = 2579;

      // DSC Design View Parameter Change Event Step Range
      public const int ExothermDirectionChanged = 2538;
      public const int HeatFlowTypeChanged = 2539;
      public const int SamplingIntervalChanged = 2540;
      public const int LidTypeChanged = 2541;
      public const int StopOnFlowRateDeviationFromSetChanged = 2542;
      public const int CameraEnabledChanged = 2543;
      public const int SelectedPressureCellGasTypeChanged = 2544;
      public const int UseThirdPartyPCAChanged = 2545;
      public const int MultiSampleFileSplittingChanged = 2546;
      public const int SensorSelectionModifiedChanged = 2547;
      public const int BalanceFlowRateSettingChanged = 2548;
      public const int AuxiliaryHeaterEnabledChanged = 2549;
      public const int StandbyConditionsChanged = 2550;
      /// <summary>
      /// LineGasChanged is 2551 and GasLineChanged is 2554. They are separate values despite
      /// similar names, so check which one a sender raises before handling either.
      /// </summary>
      public const int LineGasChanged = 2551;
      /// <summary>
      /// StandbyConditionsChanged750 at 2552 is distinct from StandbyConditionsChanged at 2550. A
      /// listener matching one of them does not receive the other.
      /// </summary>
      public const int StandbyConditionsChanged750 = 2552;
      public const int RoomConditionsChanged750 = 2553;
      public const int GasLineChanged = 2554;
      public const int UserWeightRangeDisableChanged = 2555;
      public const int LowWeightEnableChanged = 2556;
      public const int HighWeightEnableChanged = 2557;
      public const int UserWeightRangeChanged = 2558;
      public const int TotalVolumetricFlowRateChanged = 2559;
      public const int PumpEnableChanged = 2560;
      public const int SourceTwoGasTypeChanged = 2561;
      public const int PanPunchDisableChanged = 2562;
      public const int TrayTypeChanged = 2563;
      public const int BalanceTemperatureChanged = 2564;
      public const int LowSoftLimitChanged = 2565;
      public const int HighSoftLimitChanged = 2566;
      public const int ThermocoupleTypeChanged = 2567;
      public const int SamplingModeChanged = 2568;
      public const int PoissonRatioChanged = 2569;
      public const int CoolerTypeChanged = 2570;
      public const int CoolerOnChanged = 2571;
      public const int DimensionChangeOffsetChanged = 2572;
      public const int HeatExchangerEnableChanged = 2573;
      public const int SaturatorEmptyChanged = 2574;
      public const int AuxGasConcChanged = 2575;
      public const int ContinueSequencePanError = 2576;
      public const int InertPanEnabled = 2577;
      public const int InertPanDisabled = 2578;

      // 3000-3499 SA
      public const int NotifySAServiceCalibrationTabPrintFailed = 3000;
      /// <summary>
      /// The SA block keeps the shared offsets: 3000 to 3004, then 3008. Offsets 9 and up, from
      /// 3009, hold SA-only events.
      /// </summary>
      public const int NotifySAOptionsPrintFailed = 3001;
      public const int NotifySASelectedProcedureChangedFailed = 3002;
      public const int NotifySAFailedToLoadTemplate = 3003;
      public const int NotifySAFailedToSendToDesignView = 3004;
      public const int NotifySAFailedSetCalibrationSet = 3008;
      public const int NotifySAPanChangedHandlingFailed = 3009;
      /// <summary>
      /// The mass flow calibration outcome is a failure and pass pair, 3011 then 3012, so one range
      /// test from 3011 to 3012 covers both results.
      /// </summary>
      public const int SetGasControlValveControlSetting = 3010;
      public const int FailedMassFlowCalibration = 3011;
      public const int PassedMassFlowCalibration = 3012;

	  // 3500-3999 SDT
      public const int NotifySDTServiceCalibrationTabPrintFailed = 3500;
      /// <summary>
      /// The SDT block follows the same offsets: 3500 to 3504, then 3508. SDT-only events start at
      /// 3509.
      /// </summary>
      public const int NotifySDTOptionsPrintFailed = 3501;
      public const int NotifySDTSelectedProcedureChangedFailed = 3502;
      public const int NotifySDTFailedToLoadTemplate = 3503;
      public const int NotifySDTFailedToSendToDesignView = 3504;
      public const int NotifySDTFailedSetCalibrationSet = 3508;
      public const int SDTFailedToCreateCalibrations = 3509;
	  public const int SDTCFurnaceTogglePressed = 3510;

      // 4000-4499 TGA

      public const int NotifyTGAServiceCalibrationTabPrintFailed = 4000;
      /// <summary>
      /// The TGA block follows the same offsets, with 4005 used for pan selection. TGA-only events
      /// start at 4009.
      /// </summary>
      public const int NotifyTGAOptionsPrintFailed = 4001;
      public const int NotifyTGASelectedProcedureChangedFailed = 4002;
      public const int NotifyTGAFailedToLoadTemplate = 4003;
      public const int NotifyTGAFailedToSendToDesignView = 4004;
      public const int NotifyTGAPanSelectFailed = 4005;
      public const int NotifyTGAFailedSetCalibrationSet = 4008;
      public const int NotifyTGACurieVerificationFailed = 4009;
      /// <summary>
      /// Weight verification and calibration results run 4010 to 4015: verification failed,
      /// calibration failed, verification success, calibration success, then calibration started
      /// and in progress.
      /// </summary>
      public const int NotifyTGAWeightVerificationFailed = 4010;
      public const int NotifyTGAWeightCalibrationFailed = 4011;
      public const int NotifyTGAWeightVerificationSuccess = 4012;
      public const int NotifyTGAWeightCalibrationSuccess = 4013;
      public const int NotifyTGAWeightCalibrationStarted = 4014;
      public const int NotifyTGAWeightCalibrationInProgress = 4015;

      /// <summary>
      /// The HPTGA values start a separate run at 4100 to 4102. No constant takes 4016 to 4099.
      /// </summary>
      public const int HPTGABuoyancyCorrectionNotPossible = 4100;
      public const int HPTGABuoyancyCorrectionPerformed = 4101;
      public const int HPTGABuoyancySecondaryCorrectionPerformed = 4102;

      /// <summary>
      /// Event and Warning numbers for Thermal Host .NET Common Services
      /// </summary>

      #region Procedure Files
      // Procedure File loaded/saved
      public const int ProcedureSuccessToLoad = 10700;
      /// <summary>
      /// Procedure file results take 10700 to 10702 as load success, load failure and save success.
      /// There is no save failure value in this region.
      /// </summary>
      public const int ProcedureFailedToLoad = 10701;
      public const int ProcedureSuccessSave = 10702;
      #endregion

      #region Method File
      // 54 and method files loaded
      public const int MethodSuccessToLoad = 10703;
      /// <summary>
      /// Method file results are 10703 for a successful load and 10704 for a failed one.
      /// </summary>
      public const int MethodFailedToLoad = 10704;
      #endregion

      #region Database Calibration Management
      // Database Restore/backup results
      public const int DatabaseBackupFailed = 10705;
      public const int DatabaseBackupSucceed = 10706;

      public const int DatabaseRestoreFailed = 10712;
      public const int DatabaseRestoreSucceed = 10713;
      // error from instrument for post calibration action
      public const int PostCalibrationActionFailed = 10707;
      // after sending cal actions to instrument this is a failed result
      public const int PostCalibrationFailed = 10708;

      /// <summary>
      /// The success values, 10714 and 10715, come after the restore pair. Their failure
      /// counterparts are 10707 and 10708.
      /// </summary>
      public const int PostCalibrationActionSucceeded = 10714;
      // In GUI after sending cal actions to instrument this is all OK
      public const int PostCalibrationSucceeded = 10715;

      // If there was a problem during post calibration have the user dismiss
      // shakedown still running message box - proceed with calibration procedure
      public const int PostCalibrationStopSequence = 10709;

      // If there was no problem during post calibration tell user there is
      // more information attached to shakedown still running message box
      public const int PostCalibrationResumeSequence = 10710;

      // Self-Explanatory
      public const int DeleteCalibrationRecord = 10711;
      #endregion

      #region Host .Net Calibration File Saving 
      /// <summary>
      /// From here each calibration kind takes three consecutive values in the order Ok, Failed,
      /// Ex. The kinds run from 10800 through 10817, so (value − 10800) / 3 gives the kind and the
      /// remainder gives the outcome. For example, 10813 gives 13 / 3 = 4 remainder 1, which is
      /// TempOffsetCalDbFailed.
      /// </summary>
      public const int CalFileSaveOk     = 10800;
      public const int CalFileSaveFailed = 10801;
      public const int CalFileSaveEx     = 10802;
      #endregion

      #region Pt100 Calibration 
      public const int TZeroCalDbOk   = 10803;
      public const int TZeroCalDbFailed = 10804;
      public const int TZeroCalDbEx = 10805;
      #endregion

      #region Thermocouple Calibration
      public const int CpCalDbOk = 10806;
      public const int CpCalDbFailed = 10807;
      public const int CpCalDbEx = 10808;
      #endregion

      #region Cp Revision Calibration
      public const int CpRevCalDbOk = 10809;
      public const int CpRevCalDbFailed = 10810;
      public const int CpRevCalDbEx = 10811;
      #endregion

      #region Cp Offset Calibration
      public const int TempOffsetCalDbOk = 10812;
      public const int TempOffsetCalDbFailed = 10813;
      public const int TempOffsetCalDbEx = 10814;
      #endregion

      #region K Cell Calibration
      public const int KCellCalDbOk = 10815;
      public const int KCellCalDbFailed = 10816;
      public const int KCellCalDbEx = 10817;
      #endregion

      #region Cp Pan Calibration error
      /// <summary>
      /// CpCalBadTemp at 10818 sits just past the last triplet, so it falls outside the division
      /// pattern above.
      /// </summary>
      public const int CpCalBadTemp = 10818;
      #endregion

      #region Thermal Analysis Automated Calibration error
      /// <summary>
      /// Automated calibration events run consecutively from 10830 to 10836. They cover bad
      /// analysis, success, validation failure and info, about-to-perform, cancel and test error.
      /// </summary>
      public const int AutoCalBadAnalysis = 10830;
      public const int AutoCalSuccess = 10831;
      public const int AutoCalValidateFailed = 10832;
      public const int AutoCalValidateInfoMsg = 10833;
      public const int AutoCalAboutToPerform = 10834;
      public const int AutoCalCanceled = 10835;
      public const int AutoCalTestEndedInError = 10836;
      #endregion
      
      #region Thermal Analysis Calibration Debug
      /// <summary>
      /// DSCCalibrationDebug stands alone at 10890, well apart from the calibration triplets.
      /// </summary>
      public const int DSCCalibrationDebug=10890;
      /// <summary>
      /// TGA
      /// </summary>
      #region TGA Calibration file events
      // See 10800 for generic version if needed
      public const int TGACalFileSaveOk = 10900;
      /// <summary>
      /// The TGA calibration file events reuse the Ok, Failed, Ex order at 10900 to 10902, and the
      /// TGA temperature offset triplet follows at 10903 to 10905.
      /// </summary>
      public const int TGACalFileSaveFailed = 10901;
      public const int TGACalFileSaveEx = 10902;
      #endregion
      #region Temperature Offset Calibration
      public const int TGATempOffsetCalDbOk = 10903;
      public const int TGATempOffsetCalDbFailed = 10904;
      public const int TGATempOffsetCalDbEx = 10905;
      #endregion
      #region SDT
      public const int SDTCalFileSaveOk = 11100;
      /// <summary>
      /// The SDT calibration file triplet is 11100 to 11102, in the same Ok, Failed, Ex order as
      /// the generic and TGA versions.
      /// </summary>
      public const int SDTCalFileSaveFailed = 11101;
      public const int SDTCalFileSaveEx = 11102;
      #region Temperature Offset Calibration
      public const int SDTTempOffsetCalDbOk = 10903;
      public const int SDTTempOffsetCalDbFailed = 10904;
      public const int SDTTempOffsetCalDbEx = 10905;
      #endregion

      #region KCell Calibration
      public const int SDTKCellCalDbOk = 10815; //10815 
      public const int SDTKCellCalDbFailed = 10816; //10816
      public const int SDTKCellCalDbEx = 10817; //10817
      #endregion
      #endregion
      #region TMA

      #region Probe Calibrations
      /// <summary>
      /// TMA calibration values run consecutively from 10906 to 10917. Probe and phase each take a
      /// "without force cal" value and a failure value, starting at 10906 and 10908.
      /// </summary>
      public const int TMAProbeCalWithoutForceCal = 10906;
      public const int TMAProbeCalFailed = 10907;
      #endregion
      #region Phase Calibration
      public const int TMAPhaseCalWithoutForceCal = 10908;
      public const int TMAPhaseCalFailed = 10909;
      #endregion
      #region Compliance Calibration
      /// <summary>
      /// Compliance calibration has three outcomes rather than two, 10910 to 10912. It adds a
      /// separate value for running without a probe calibration.
      /// </summary>
      public const int TMAComplianceCalWithoutForceCal = 10910;
      public const int TMAComplianceCalWithoutProbeCal = 10911;
      public const int TMAComplianceCalFail = 10912;
      #endregion     
      #region Calibration status
      /// <summary>
      /// Success values take one number per calibration kind in the order force, probe, phase,
      /// compliance, from 10913 to 10916.
      /// </summary>
      public const int TMAForceCalSuccess = 10913;
      public const int TMAProbeCalSuccess = 10914;
      public const int TMAPhaseCalSuccess = 10915;
      public const int TMAComplianceCalSuccess = 10916;
      #endregion 

      /// <summary>
      /// TMAMeasureSampleLengthFailure closes the TMA run at 10917.
      /// </summary>
      public const int TMAMeasureSampleLengthFailure = 10917;      

      #endregion
      /// <summary>
      /// These two continue the run right after the TMA values, at 10918 and 10919.
      /// </summary>
      public const int HPTGAPressuremismatch = 10918;
      public const int SAHumidityVerificationResult = 10919;

      /// <summary>
      /// WRITE_SCHEDULE_LOG_FAILED is 11000. The sequence file and schedule values further down
      /// continue from it at 11001 to 11007.
      /// </summary>
      public const int WRITE_SCHEDULE_LOG_FAILED = 11000;
      public const int SATempOffsetCalDbFailed = 12000;

      /// <summary>
      /// WARNING:  Never enter the same number in this table twice.  If
      /// you are not careful you might end up doing it twice, OOPS!!!
      /// </summary>

      #endregion
      public const int ResultsLogSampleChanged = 12036; // WARNING see comment above
            
      //Approve Mercurys for runs with weird sequence that won't transfer through Mercury
      public const int FailedToFetchSequenceFileFromInstrument = 11001;
      /// <summary>
      /// Fetch and save failures are split by where the sequence file lives. Fetching takes 11001
      /// for the instrument and 11002 for disk, and saving takes 11003 and 11004 in the same order.
      /// </summary>
      public const int FailedToFetchSequenceFileFromDisk = 11002;
      public const int FailedToSaveSequenceFileToInstrument = 11003;
      public const int FailedToSaveSequenceFileToDisk = 11004;
      /// <summary>
      /// These three finish the 11000 run at 11005, 11006 and 11007.
      /// </summary>
      public const int CommunicationsError = 11005;
      public const int ScheduleTimeConflict = 11006;
      public const int MercuryExecutionServiceSequenceErrorNoDialog = 11007;
      // Thermal general accessor and instrument backup messages
      public const int AppendOfflineProcedureFailed = 1183;
      public const int DeserializeXmlStringFailed = 1184;
      public const int FailedToGetProcedureFile = 1185;
      public const int FailedToGetSequences = 1186;
      public const int FailedToRunProcedure = 1187;
      public const int InsertProcedureFromXmlFileFailed = 1188;
      public const int RestoreIncompleteMinorFailed = 1189;
      public const int RestoreOnOvenTempApplyScaleFactorSuccessfully = 1190;
      public const int TransferOneFileToPC = 1191;
   }
}
