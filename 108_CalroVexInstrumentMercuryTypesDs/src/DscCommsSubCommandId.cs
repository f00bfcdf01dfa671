/*
 * Defines the numeric sub-command ids for instrument messages twice: as uint constants in a static
 * class and as an int enum that repeats a subset with the same values. Command classes hand one of
 * these numbers to the MercuryCommand base constructor, either a constant directly or an enum
 * member cast to uint. Most values are a block base plus or minus an offset, evaluated at compile
 * time. Get ids usually sit about 65536 below their set ids, but the exact gap varies.
 */
namespace CalroVex.InstrumentMercuryTypesDsc
{
    /// <summary>
    /// Plain uint constants, so a value can be passed straight to a MercuryCommand constructor.
    /// Each expression is evaluated at compile time, and a result below zero would not compile as
    /// uint.
    /// </summary>
    public static class DSCCommsSubCommandId
    {
        /// <summary>
        /// Status ids are built from a block base plus a small index: the FEP ones are 16932864,
        /// 16932865 and 16932867, and the FCM ones run from 16924672 to 16924675.
        /// </summary>
        public const uint DSCFEPCriticalStatus =16932864;
        public const uint DSCFEPRunningStatus =16932864+1;
        public const uint DSCFCMRmsPowerStatus =16924672;
        public const uint DSCFCMBoardStatus =16924672+1;
        public const uint DSCFCMCurrentAndVoltageReadingsStatus =16924672+2;
        public const uint DSCFCMSStateStatus =16924672+3;
        /// <summary>
        /// Auto-sampler status block at 16916480. The gripper offset response is 16916480 + 5 =
        /// 16916485, and the service and extended status ids, 16916482 and 16916483, sit in the
        /// same block.
        /// </summary>
        public const uint DSCASStatus =16916480;
        public const uint DSCGDMShortStatus=16941056;
        public const uint DSCGDMDiagnosticStatus=16941056+1;
        public const uint DSCFEPSettingsStatus=16932864+3;
        public const uint DSCGetGripperClosedOffsetReponse = 16916480 + 5;

        /// <summary>
        /// The only zero id in either table, so it cannot collide with the block-based ids.
        /// </summary>
        public const uint DSCStandbyAction =0;
        public const uint DSCLNPStatus =16949249;
        public const uint DSCPCAStatus =16957440;
        public const uint CameraStatus =16961536;

        public const uint DscASamplerServiceStatus = 16916482;

        /// <summary>
        /// Single-axis and gripper actions are numbered from 16850944; the gripper entry 16850947
        /// equals the enum member written as 16850944 + 3.
        /// </summary>
        public const uint DSCCmdASSingleAxisHomeAction = 16850944;
        public const uint DSCCmdASSingleAxisGoToLocAction = 16850945;
        public const uint DSCCmdASSingleAxisMoveDistAction = 16850946;
        public const uint DSCCmdASGripperGoToPositionAction = 16850947;
        public const uint DSCCmdASSingleAxisResetHomeAction = 16850951;

        /// <summary>
        /// Requests in this group sit near 16785411 and actions near 16850944; for example, stored
        /// calibrations are read with 16785413 and written with 16850963.
        /// </summary>
        public const uint DscAutoSamplerGetStoredCalibrations = 16785413;
        public const uint DscAutoSamplerSetStoredCalibrations = 16850963;
        public const uint DscAutoSamplerSetActiveCalFlash = 16850962;
        public const uint DscAutoSamplerGetServiceStatus = 16785415;
        public const uint DscAutoSamplerGetGripperClosedOffsets = 16785417;
        public const uint DscAutoSamplerSetGripperClosedOffset = 16850974;
        public const uint DscAutoSamplerSetGripperClosedOffsetDefault = 16850975;

        public const uint DSCCmdASGetTrayCapacityAction = 16785411;
        public const uint DSCCmdASMovePanAction = 16850949;
        public const uint DSCCmdASMoveLidAction = 16850950;
        public const uint DscASExtendedStatus = 16916483;

        /// <summary>
        /// Ids taken by the multi-sample calibration and platform command classes: set 16850966,
        /// get 16785414, and set-to-current-location 16850967.
        /// </summary>
        public const uint DscMultiSampleAutoSamplerSetStoredCalibrations = 16850966;
        public const uint DscMultiSampleAutoSamplerGetStoredCalibrations = 16785414;
        public const uint DscMultiSamplePlatformSetCalToCurrentLocation = 16850967;

        /// <summary>
        /// The three set actions are 16875522 to 16875524, and the get at 16809988 is exactly 65536
        /// below the stop-on-flow-error set.
        /// </summary>
        public const uint DSCCmdGDMSetSampleGasInputAction = 16875522;
        public const uint DSCCmdGDMSetSourceTwoGasTypeAction = 16875523;
        public const uint DSCCmdGDMSetStopOnFlowErrorAction = 16875524;
        public const uint DSCCmdGDMGetStopOnFlowErrorAction = 16809988;

        /// <summary>
        /// Consecutive segment ids from 16973824 to 16973832; the enum repeats them with the same
        /// literals.
        /// </summary>
        public const uint DSCCmdFEPIsothermalSegment = 16973824;
        public const uint DSCCmdFEPEquilibrateSegment = 16973825;
        public const uint DSCCmdFEPRampSegment = 16973826;
        public const uint DSCCmdFEPInitialTemperatureSegment = 16973827;
        public const uint DSCCmdFEPJumpSegment = 16973828;
        public const uint DSCCmdFEPModulateTemperatureSegment = 16973829;
        public const uint DSCCmdFEPStepSegment = 16973830;
        public const uint DSCCmdFEPIncrementSegment = 16973831;
        public const uint DSCCmdFEPStandySegment = 16973832;
        /// <summary>
        /// Each set id is 16867328 plus an index and each get id is 16867328 minus an offset; for
        /// example, standby temperature is set with 16867329 and read with 16867328 - 65535 =
        /// 16801793.
        /// </summary>
        public const uint DSCCmdSetFEPGoToStandbyCommand = 16867328;
        public const uint DSCCmdSetFEPStandbyTemperatureCommand = 16867328 + 1;
        public const uint DSCCmdGetFEPStandbyTemperatureCommand = 16867328 - 65535;
        public const uint DSCCmdSetFEPCoolerTypeCommand = 16867328 + 2;
        public const uint DSCCmdGetFEPCoolerTypeCommand = 16867328 - 65534;
        public const uint DSCCmdSetFEPEcalCommand = 16867328 + 3;
        public const uint DSCCmdGetFEPEcalCommand = 16867328 - 65533;
        /// <summary>
        /// The set-to-get gap varies within this block: firmware revision gives 16867339 and
        /// 16801802, 65537 apart, while cell type gives 16867336 and 16801800, 65536 apart, so each
        /// get value must be read as written.
        /// </summary>
        public const uint DSCCmdSetFEPFWRevCommand = 16867328 + 11;
        public const uint DSCCmdGetFEPFWRevCommand = 16867328 - 65526;
        public const uint DSCCmdSetFEPCellTypeCommand = 16867328 + 8;
        public const uint DSCCmdGetFEPCellTypeCommand = 16867328 - 65528;
        public const uint DSCCmdSetFEPressureCalCommand = 16867328 + 6;
        /// <summary>
        /// 16867328 - 65536 = 16801792, the lowest get id in the block.
        /// </summary>
        public const uint DSCCmdGetFEPressureCalCommand = 16867328 - 65536;
        public const uint DSCCmdSetTurnOffHeaterPowerCommand = 16867328 + 7;
        public const uint DSCCmdSetFEPExtendedEcalCommand = 16867328 + 10;
        public const uint DSCCmdGetFEPExtendedEcalCommand = 16867328 - 65527;
        public const uint DSCCmdGDMGetSampleFlowSetting = 16809994;


        /// <summary>
        /// The modify command is 16842752 + 11 = 16842763 and its multi-sample form is 16842773;
        /// their gets are 16777228 and 16777238.
        /// </summary>
        public const uint DSCCmdModifyProcedureCommand = 16842763;
        public const uint DSCCmdGetModifyProcedureCommand = 16777216 + 12;
        public const uint DSCCmdModifyMultiSampleProcedureCommand = 16842763 + 10;
        public const uint DSCCmdGetModifyMultiSampleProcedureCommand = 16777216 + 22;
        /// <summary>
        /// Set procedure is 16842752 and get procedure is 16842752 - 65536 = 16777216. The
        /// multi-sample get, 16842752 - 65515 = 16777237, falls among the calibration gets rather
        /// than next to 16777216.
        /// </summary>
        public const uint DSCCmdSetProcedureAction = 16842752;
        public const uint DSCCmdGetProcedureAction = 16842752 - 65536;
        public const uint DSCCmdSetMultiSampleProcedureAction = 16842752 + 20;
        public const uint DSCCmdGetMultiSampleProcedureAction = 16842752 - 65515;


        /// <summary>
        /// From here most pairs use a set id of 16842752 + n and a get id of 16842752 + n - 65535,
        /// that is the set id minus 65535; for n = 1 that gives 16842753 and 16777218.
        /// </summary>
        public const uint DSCCmdSetTZeroCalibrationCommand = 16842752 + 1;
        public const uint DSCCmdGetTZeroCalibrationCommand = 16842752 + 1 - 65535;

        public const uint DSCCmdSetTemperatureCalibrationCommand = 16842752 + 2;
        public const uint DSCCmdGetTemperatureCalibrationCommand = 16842752 + 2 - 65535;

        public const uint DSCCmdSetCellConstantCalibrationCommand = 16842752 + 3;
        public const uint DSCCmdGetCellConstantCalibrationCommand = 16842752 + 3 - 65535;

        public const uint DSCCmdSetHeatCapacityCalibrationCommand = 16842752 + 4;
        public const uint DSCCmdGetHeatCapacityCalibrationCommand = 16842752 + 4 - 65535;

        public const uint DSCCmdSetRevHeatCapacityCalibrationCommand = 16842752 + 5;
        public const uint DSCCmdGetRevHeatCapacityCalibrationCommand = 16842752 + 5 - 65535;

        public const uint DSCCmdSetPanFactorsCommand = 16842752 + 6;
        public const uint DSCCmdGetPanFactorsCommand = 16842752 + 6 - 65535;

        public const uint DSCCmdSetLidTypeCommand = 16842752 + 10;
        public const uint DSCCmdGetLidTypeCommand = 16842752 + 10 - 65535;

        public const uint DSCCmdSetEinsteinConstantsCommand = 16842752 + 7;
        public const uint DSCCmdGetEinsteinConstantsCommand = 16842752 + 7 - 65535;
      

        public const uint DSCCmdSetExothermDownCommand = 16842752 + 8;
        public const uint DSCCmdGetExothermDownCommand = 16842752 + 8 - 65535;

        public const uint DSCCmdSetHeatFlowTypeCommand = 16842752 + 9;
        public const uint DSCCmdGetHeatFlowTypeCommand = 16842752 + 9 - 65535;
        /// <summary>
        /// Only a get id exists for this name: 16842752 + 19 - 65535 = 16777236.
        /// </summary>
        public const uint DSCCmdGetLicensedHeatFlowTypeCommand = 16842752 + 19 - 65535;
    

        public const uint DSCCmdSetT1CalibrationCommand = 16842752 + 12;
        public const uint DSCCmdGetT1CalibrationCommand = 16842752 + 12 - 65535;

        public const uint DSCCmdSetECurveCommand = 16842752 + 13;
        public const uint DSCCmdGetECurveCommand = 16842752 + 13 - 65535;

        public const uint DSCCmdGetSecondaryPurgeOnWhenLidIsOpenCommand = 16842752 + 14 - 65535;
        public const uint DSCCmdSetSecondaryPurgeOnWhenLidIsOpenCommand = 16842752 + 14;

        public const uint DSCCmdSetLeaveCoolerOnBetweenRunsCommand = 16842752 + 15;
        public const uint DSCCmdGetLeaveCoolerOnBetweenRunsCommand = 16842752 + 15 - 65535;

        public const uint DSCCmdSetDeltaTFilterSignalCommand = 16842752 + 28;
        public const uint DSCCmdGetDeltaTFilterSignalCommand = 16842752 + 28 - 65535;


        public const uint DSCCmdGetMultiSampleRevHeatCapacityCalibrationCommand = 16842752 + 26 - 65535;
        public const uint DSCCmdSetMultiSampleRevHeatCapacityCalibrationCommand = 16842752 + 26;

        /// <summary>
        /// Get-only ids 16777248 and 16777249. Indices 31 and 32 are also the set indices of
        /// SetMultiSensorsActive and SetIsoKcellCalibration below.
        /// </summary>
        public const uint DSCCmdGetInterpanFactorCommand = 16842752 + 31 - 65535;
        public const uint DSCCmdGetPanResistanceFactorCommand = 16842752 + 32 - 65535;

        public const uint DSCCmdSetTurnCoolerOffIfEndInError = 16842752 + 16;

        /// <summary>
        /// Written as the literal 16777217 rather than from the 16842752 base, though it pairs by
        /// name with the set id 16842752 + 16.
        /// </summary>
        public const uint DSCCmdGetTurnCoolerOffIfEndInError = 16777217;
        /// <summary>
        /// These pairs use different indices on each side, such as set +18 and get +17 for the T1
        /// correction method, so the get id is the set id minus 65536: 16842770 and 16777234.
        /// </summary>
        public const uint DSCCmdGetT1CorrectionMethod = 16842752 + 17 - 65535;
        public const uint DSCCmdSetT1CorrectionMethod = 16842752 + 18;
        public const uint DSCCmdSetWaitForCoolerReadiness = 16842752 + 17;
        public const uint DSCCmdGetWaitForCoolerReadiness = 16842752 + 16 - 65535;
        public const uint DSCCmdSetPressureGasTypeCommand = 16842752 + 19;
        public const uint DSCCmdGetPressureGasTypeCommand = 16842752 + 18 - 65535;
        public const uint DSCCmdSetCameraEnabled = 16896001;
        public const uint DSCCmdGetCameraEnabled = 16830469;

        public const uint DSCCmdSetMultiTZeroCommand = 16842752 + 22;
        public const uint DSCCmdGetMultiTZeroCommand = 16842752 + 22 - 65535;

        public const uint DSCCmdSetMultiTemperatureCalibrationCommand = 16842752 + 23;
        public const uint DSCCmdGetMultiTemperatureCalibrationCommand = 16842752 + 23 - 65535;

        public const uint DSCCmdSetMultiCellConstantCalibrationCommand = 16842752 + 24;
        public const uint DSCCmdGetMultiCellConstantCalibrationCommand = 16842752 + 24 - 65535;

        public const uint DSCCmdSetMultiSampleHeatCapacityCalibrationCommand = 16842752 + 25;
        public const uint DSCCmdGetMultiSampleHeatCapacityCalibrationCommand = 16842752 + 25 - 65535;

        /// <summary>
        /// The indices differ again: 16842752 + 31 = 16842783 and 16842752 + 33 - 65535 = 16777250,
        /// which are 65533 apart.
        /// </summary>
        public const uint DSCCmdSetMultiSensorsActiveCommand = 16842752 + 31;
        public const uint DSCCmdGetMultiSensorsActiveCommand = 16842752 + 33 - 65535;

        public const uint DSCCmdSetIsoKcellCalibrationCommand = 16842752 + 32;
        public const uint DSCCmdGetIsoKcellCalibrationCommand = 16842752 + 34 - 65535;

        /// <summary>
        /// Ids from base 16883712: the auto-fill get is 16883712 - 65536 = 16818176, and the other
        /// commands take indices 3 to 11.
        /// </summary>
        public const uint DSCCmdLNPSetAutoFillCommand = 16883712;
        public const uint DSCCmdLNPGetAutoFillCommand = 16883712 - 65536;
        public const uint DSCLNPSetPumpControlCommand = 16883712+3;
        public const uint DSCLNPFillControlCommand = 16883712+4;
        public const uint DSCLNPSaveCurrentTankLevelEmptyCommand = 16883712+5;
        public const uint DSCLNPSaveCurrentTankLevelFullCommand = 16883712+6;
        public const uint DSCLNPRestoreEmptyToDefaultCommand = 16883712+7;
        public const uint DSCLNPRestoreFullToDefaultCommand = 16883712+8;
        public const uint DSCLNPFullCalibrationRoutine = 16883712+9;
        public const uint DSCLNPSetEmptyCountsCommand = 16883712+10;
        public const uint DSCLNPSetFullCountsCommand = 16883712+11;
        /// <summary>
        /// The set literal 16883724 equals 16883712 + 12, and the get 16818180 + 1 = 16818181 lies
        /// 65543 below it.
        /// </summary>
        public const uint DSCCmdLNPSetPreventRunBelowPercentage = 16883724;
        public const uint DSCCmdLNPGetPreventRunBelowPercentage = 16818180+1;

        /// <summary>
        /// No single rule for gets here: toggle shutter is 16891904 and 16826373, enabled is
        /// 16891905 and 16826368, and third party is 16891906 and 16891906 - 65532 = 16826374.
        /// </summary>
        public const uint DSCCmdPCASetToggleShutterAction = 16891904;
        public const uint DSCCmdPCAGetToggleShutterAction = 16891904 - 65531;

        public const uint DSCCmdPCASetEnabledAction = 16891904 + 1;
        public const uint DSCCmdPCAGetEnabledAction = 16891904 - 65536;

        public const uint DSCCmdPCASetUseThirdPartyAction = 16891904 + 2;
        public const uint DSCCmdPCAGetUseThirdPartyAction = 16891904 + 2 - 65532;
    }

    /// <summary>
    /// Int-typed copy of a subset of the constants with identical values. Every value is far below
    /// int.MaxValue, so casting a member to uint keeps the number unchanged. A change to a name
    /// that appears in both tables must be made in both.
    /// </summary>
    public enum DSCCommsSubCommandIdEnum : int
    {
        DSCFEPCriticalStatus  = 16932864,
        DSCFEPRunningStatus  = 16932864+1,
        DSCFCMRmsPowerStatus  = 16924672,
        DSCFCMBoardStatus  = 16924672+1,
        DSCFCMCurrentAndVoltageReadingsStatus  = 16924672+2,
        DSCFCMSStateStatus  = 16924672+3,
        DSCFEPSettingsStatus = 16932864+3,
        DSCStandbyAction  = 0,
        /// <summary>
        /// Same results as the literals in the static class: 16850947 and 16850950.
        /// </summary>
        DSCCmdASGripperGoToPositionAction = 16850944 + 3,
        DSCCmdASMoveLidAction = 16850944 + 6,
        DSCCmdGDMSetSampleGasInputAction = 16875520+2,
        DSCCmdGDMSetSourceTwoGasTypeAction = 16875520+3,
        DSCCmdFEPIsothermalSegment = 16973824,
        DSCCmdFEPEquilibrateSegment = 16973825,
        DSCCmdFEPRampSegment = 16973826,
        DSCCmdFEPInitialTemperatureSegment = 16973827,
        DSCCmdFEPJumpSegment = 16973828,
        DSCCmdFEPModulateTemperatureSegment = 16973829,
        DSCCmdFEPStepSegment = 16973830,
        DSCCmdFEPIncrementSegment = 16973831,
        DSCCmdFEPStandySegment = 16973832,
        DSCCmdSetFEPGoToStandbyCommand = 16867328,
        DSCCmdSetFEPStandbyTemperatureCommand = 16867328 + 1,
        DSCCmdGetFEPStandbyTemperatureCommand = 16867328 - 65535,
        DSCCmdSetFEPCoolerTypeCommand = 16867328 + 2,
        DSCCmdGetFEPCoolerTypeCommand = 16867328 - 65534,
        DSCCmdSetFEPEcalCommand = 16867328 + 3,
        DSCCmdGetFEPEcalCommand = 16867328 - 65533,

        DSCCmdModifyProcedureCommand = 16842763,
        /// <summary>
        /// 16777216 + 12 = 16777228, the same value as the like-named constant in
        /// DSCCommsSubCommandId.
        /// </summary>
        DSCCmdGetModifyProcedureCommand = 16777216 + 12,
        DSCCmdSetProcedureAction = 16842752,
        DSCCmdGetProcedureAction = 16842752 - 65536,

        DSCCmdSetTZeroCalibrationCommand = 16842752 + 1,
        DSCCmdGetTZeroCalibrationCommand = 16842752 + 1 - 65535,

        DSCCmdSetTemperatureCalibrationCommand = 16842752 + 2,
        DSCCmdGetTemperatureCalibrationCommand = 16842752 + 2 - 65535,

        DSCCmdSetCellConstantCalibrationCommand = 16842752 + 3,
        DSCCmdGetCellConstantCalibrationCommand = 16842752 + 3 - 65535,

        DSCCmdSetHeatCapacityCalibrationCommand = 16842752 + 4,
        DSCCmdGetHeatCapacityCalibrationCommand = 16842752 + 4 - 65535,

        DSCCmdSetRevHeatCapacityCalibrationCommand = 16842752 + 5,
        DSCCmdGetRevHeatCapacityCalibrationCommand = 16842752 + 5 - 65535,

        DSCCmdSetPanFactorsCommand = 16842752 + 6,
        DSCCmdGetPanFactorsCommand = 16842752 + 6 - 65535,

        DSCCmdSetLidTypeCommand = 16842752 + 10,
        DSCCmdGetLidTypeCommand = 16842752 + 10 - 65535,

        DSCCmdSetEinsteinConstantsCommand = 16842752 + 7,
        DSCCmdGetEinsteinConstantsCommand = 16842752 + 7 - 65535,

        DSCCmdSetExothermDownCommand = 16842752 + 8,
        DSCCmdGetExothermDownCommand = 16842752 + 8 - 65535,

        DSCCmdSetHeatFlowTypeCommand = 16842752 + 9,
        DSCCmdGetHeatFlowTypeCommand = 16842752 + 9 - 65535,

        DSCCmdSetT1CalibrationCommand = 16842752 + 12,
        DSCCmdGetT1CalibrationCommand = 16842752 + 12 - 65535,

        DSCCmdSetECurveCommand = 16842752 + 13,
        DSCCmdGetECurveCommand = 16842752 + 13 - 65535,

        /// <summary>
        /// The enum ends with these pairs; constants such as the T1 correction method or the
        /// multi-sample ids have no enum member.
        /// </summary>
        DSCCmdGetSecondaryPurgeOnWhenLidIsOpenCommand = 16842752 + 14 - 65535,
        DSCCmdSetSecondaryPurgeOnWhenLidIsOpenCommand = 16842752 + 14,

        DSCCmdSetLeaveCoolerOnBetweenRunsCommand = 16842752 + 15,
        DSCCmdGetLeaveCoolerOnBetweenRunsCommand = 16842752 + 15 - 65535,
    }
}
