/*
 * Gathers DSC action identifiers as public string constants, so callers refer to a command by a
 * checked symbol instead of a literal. Every value but the first is spelled exactly like its
 * constant's name. Most entries come in Get/Set pairs for one instrument setting, grouped loosely
 * by the subsystem segments AS, GDM, FEP, LNP, FCM and PCA. Being const, each value is copied into
 * the calling assembly at compile time, so editing a string here reaches callers only after they
 * are rebuilt.
 */
namespace CalroVex.InstrumentMercuryTypesDsc.Actions
{
    /// <summary>
    /// Only constants live here, so the static class works purely as a container. Keep every value
    /// distinct, because two names that share a string could not be told apart by any code that
    /// compares these values.
    /// </summary>
    public static class DSCAction
    {
        /// <summary>
        /// The value drops the Cmd segment that appears in the constant's name
        /// ("DSCGetVersionCommand"), so code that matches raw strings must use the value as
        /// written, not text built from the identifier.
        /// </summary>
        public const string DSCCmdGetVersionCommand = "DSCGetVersionCommand";
        /// <summary>
        /// Unlike most entries, this one has no Get or Set counterpart in the list.
        /// </summary>
        public const string DSCStandbyAction = "DSCStandbyAction";
        /// <summary>
        /// Autosampler (AS) entries for a version query, a gripper move and a lid move. The Action
        /// suffix is part of each exact string and must be kept.
        /// </summary>
        public const string DSCCmdASGetVersionAction = "DSCCmdASGetVersionAction";
        public const string DSCCmdASGripperGoToPositionAction = "DSCCmdASGripperGoToPositionAction";
        public const string DSCCmdASMoveLidAction = "DSCCmdASMoveLidAction";
        /// <summary>
        /// GDM entries are scattered: this one and the source-two gas type sit among autosampler
        /// entries, while version, stop-on-flow-error and sample-flow entries appear much later.
        /// Find them by prefix, not by position.
        /// </summary>
        public const string DSCCmdGDMSetSampleGasInputAction = "DSCCmdGDMSetSampleGasInputAction";
        /// <summary>
        /// Stored calibration get, set and set-active-flash for the single-sample autosampler. The
        /// multi-sample variants use a separate DscMultiSample prefix, so the two families never
        /// share a value.
        /// </summary>
        public const string DscAutoSamplerGetStoredCalibrations = "DscAutoSamplerGetStoredCalibrations";
        public const string DSCCmdGDMSetSourceTwoGasTypeAction = "DSCCmdGDMSetSourceTwoGasTypeAction";
        public const string DscAutoSamplerSetStoredCalibrations = "DscAutoSamplerSetStoredCalibrations";
        public const string DscAutoSamplerSetActiveCalFlash = "DscAutoSamplerSetActiveCalFlash";
        /// <summary>
        /// The Get name is plural (Offsets) while both Set names are singular. Set names therefore
        /// cannot be derived from the Get name by swapping the verb.
        /// </summary>
        public const string DSCAutoSamplerGetGripperClosedOffsets = "DSCAutoSamplerGetGripperClosedOffsets";
        public const string DSCAutoSamplerSetGripperClosedOffset = "DSCAutoSamplerSetGripperClosedOffset";
        public const string DSCAutoSamplerSetGripperClosedOffsetDefault = "DSCAutoSamplerSetGripperClosedOffsetDefault";
        /// <summary>
        /// Multi-sample calibration pair plus a platform entry. Set is listed before Get here, the
        /// reverse of the single-sample pair, but order in the list has no effect on any value.
        /// </summary>
        public const string DscMultiSampleAutoSamplerSetStoredCalibrations = "DscMultiSampleAutoSamplerSetStoredCalibrations";
        public const string DscMultiSampleAutoSamplerGetStoredCalibrations = "DscMultiSampleAutoSamplerGetStoredCalibrations";
        public const string DscMultiSamplePlatformSetCalToCurrentLocation = "DscMultiSamplePlatformSetCalToCurrentLocation";
        /// <summary>
        /// Cooler-off-on-error pair; neither string carries a Command or Action suffix.
        /// </summary>
        public const string DSCCmdSetTurnCoolerOffIfEndInError = "DSCCmdSetTurnCoolerOffIfEndInError";
        public const string DSCCmdGetTurnCoolerOffIfEndInError = "DSCCmdGetTurnCoolerOffIfEndInError";
        /// <summary>
        /// T1 correction method pair, Get listed before Set.
        /// </summary>
        public const string DSCCmdGetT1CorrectionMethod = "DSCCmdGetT1CorrectionMethod";
        public const string DSCCmdSetT1CorrectionMethod = "DSCCmdSetT1CorrectionMethod";
        /// <summary>
        /// Pressure gas type pair; both strings end in Command.
        /// </summary>
        public const string DSCCmdGetPressureGasTypeCommand = "DSCCmdGetPressureGasTypeCommand";
        public const string DSCCmdSetPressureGasTypeCommand = "DSCCmdSetPressureGasTypeCommand";
        /// <summary>
        /// Camera enabled pair; Set precedes Get.
        /// </summary>
        public const string DSCCmdSetCameraEnabled = "DSCCmdSetCameraEnabled";
        public const string DSCCmdGetCameraEnabled = "DSCCmdGetCameraEnabled";
        /// <summary>
        /// The matching status name in DSCStatus is spelled DscASamplerServiceStatus, a different
        /// string, so an action name cannot stand in for the status name.
        /// </summary>
        public const string DscAutoSamplerGetServiceStatus = "DscAutoSamplerGetServiceStatus";
        /// <summary>
        /// DeltaT filter signal pair.
        /// </summary>
        public const string DSCCmdGetDeltaTFilterSignalCommand = "DSCCmdGetDeltaTFilterSignalCommand";
        public const string DSCCmdSetDeltaTFilterSignalCommand = "DSCCmdSetDeltaTFilterSignalCommand";
        /// <summary>
        /// Multi-sensor active pair.
        /// </summary>
        public const string DSCCmdSetMultiSensorsActiveCommand = "DSCCmdSetMultiSensorsActiveCommand";
        public const string DSCCmdGetMultiSensorsActiveCommand = "DSCCmdGetMultiSensorsActiveCommand";
        /// <summary>
        /// A go-to-standby setter with no getter, followed by a Get/Set pair for the standby
        /// temperature.
        /// </summary>
        public const string DSCCmdSetFEPGoToStandbyCommand = "DSCCmdSetFEPGoToStandbyCommand";
        public const string DSCCmdSetFEPStandbyTemperatureCommand = "DSCCmdSetFEPStandbyTemperatureCommand";
        public const string DSCCmdGetFEPStandbyTemperatureCommand = "DSCCmdGetFEPStandbyTemperatureCommand";
        /// <summary>
        /// FEP cooler type pair.
        /// </summary>
        public const string DSCCmdSetFEPCoolerTypeCommand = "DSCCmdSetFEPCoolerTypeCommand";
        public const string DSCCmdGetFEPCoolerTypeCommand = "DSCCmdGetFEPCoolerTypeCommand";
        /// <summary>
        /// The Ecal pair is split: this Set is here, and its Get comes after the multi-sample
        /// procedure entries, so grouping in this list is not strict.
        /// </summary>
        public const string DSCCmdSetFEPEcalCommand = "DSCCmdSetFEPEcalCommand";
        /// <summary>
        /// Procedure entries exist in single-sample and multi-sample forms as separate strings. The
        /// set and get entries end in Action, while the modify entries end in Command.
        /// </summary>
        public const string DSCCmdSetMultiSampleProcedureAction = "DSCCmdSetMultiSampleProcedureAction";
        public const string DSCCmdGetMultiSampleProcedureAction = "DSCCmdGetMultiSampleProcedureAction";
        public const string DSCCmdGetFEPEcalCommand = "DSCCmdGetFEPEcalCommand";
        public const string DSCCmdSetProcedureAction = "DSCCmdSetProcedureAction";
        public const string DSCCmdModifyMultiSampleProcedureCommand = "DSCCmdModifyMultiSampleProcedureCommand";
        public const string DSCCmdGetModifyMultiSampleProcedureCommand = "DSCCmdGetModifyMultiSampleProcedureCommand";
        public const string DSCCmdModifyProcedureCommand = "DSCCmdModifyProcedureCommand";
        public const string DSCCmdGetModifyProcedureCommand = "DSCCmdGetModifyProcedureCommand";
        public const string DSCCmdGetProcedureAction = "DSCCmdGetProcedureAction";
        /// <summary>
        /// A procedure status query with no Set partner.
        /// </summary>
        public const string DSCCmdGetProcedureStatusAction = "DSCCmdGetProcedureStatusAction";
        /// <summary>
        /// Calibration Get/Set pairs for TZero, temperature, cell constant and heat capacity. The
        /// reversing heat capacity pair lists Get before Set.
        /// </summary>
        public const string DSCCmdSetTZeroCalibrationCommand = "DSCCmdSetTZeroCalibrationCommand";
        public const string DSCCmdGetTZeroCalibrationCommand = "DSCCmdGetTZeroCalibrationCommand";
        public const string DSCCmdSetTemperatureCalibrationCommand = "DSCCmdSetTemperatureCalibrationCommand";
        public const string DSCCmdGetTemperatureCalibrationCommand = "DSCCmdGetTemperatureCalibrationCommand";
        public const string DSCCmdSetCellConstantCalibrationCommand = "DSCCmdSetCellConstantCalibrationCommand";
        public const string DSCCmdGetCellConstantCalibrationCommand = "DSCCmdGetCellConstantCalibrationCommand";
        public const string DSCCmdSetHeatCapacityCalibrationCommand = "DSCCmdSetHeatCapacityCalibrationCommand";
        public const string DSCCmdGetHeatCapacityCalibrationCommand = "DSCCmdGetHeatCapacityCalibrationCommand";
        public const string DSCCmdGetRevHeatCapacityCalibrationCommand = "DSCCmdGetRevHeatCapacityCalibrationCommand";
        public const string DSCCmdSetRevHeatCapacityCalibrationCommand = "DSCCmdSetRevHeatCapacityCalibrationCommand";
        /// <summary>
        /// Pan factors pair.
        /// </summary>
        public const string DSCCmdSetPanFactorsCommand = "DSCCmdSetPanFactorsCommand";
        public const string DSCCmdGetPanFactorsCommand = "DSCCmdGetPanFactorsCommand";
        /// <summary>
        /// Lid type pair.
        /// </summary>
        public const string DSCCmdGetLidTypeCommand = "DSCCmdGetLidTypeCommand";
        public const string DSCCmdSetLidTypeCommand = "DSCCmdSetLidTypeCommand";
        /// <summary>
        /// Einstein constants pair.
        /// </summary>
        public const string DSCCmdGetEinsteinConstantsCommand = "DSCCmdGetEinsteinConstantsCommand";
        public const string DSCCmdSetEinsteinConstantsCommand = "DSCCmdSetEinsteinConstantsCommand";
        /// <summary>
        /// Exotherm-down pair.
        /// </summary>
        public const string DSCCmdGetExothermDownCommand = "DSCCmdGetExothermDownCommand";
        public const string DSCCmdSetExothermDownCommand = "DSCCmdSetExothermDownCommand";
        /// <summary>
        /// Heat flow type has two getters, plain and licensed, but only one setter, so the
        /// Get-to-Set mapping here is not one to one.
        /// </summary>
        public const string DSCCmdGetHeatFlowTypeCommand = "DSCCmdGetHeatFlowTypeCommand";
        public const string DSCCmdGetLicensedHeatFlowTypeCommand = "DSCCmdGetLicensedHeatFlowTypeCommand";
        public const string DSCCmdSetHeatFlowTypeCommand = "DSCCmdSetHeatFlowTypeCommand";
        /// <summary>
        /// T1 calibration pair.
        /// </summary>
        public const string DSCCmdSetT1CalibrationCommand = "DSCCmdSetT1CalibrationCommand";
        public const string DSCCmdGetT1CalibrationCommand = "DSCCmdGetT1CalibrationCommand";
        /// <summary>
        /// Iso Kcell calibration pair.
        /// </summary>
        public const string DSCCmdSetIsoKcellCalibrationCommand = "DSCCmdSetIsoKcellCalibrationCommand";
        public const string DSCCmdGetIsoKcellCalibrationCommand = "DSCCmdGetIsoKcellCalibrationCommand";
        /// <summary>
        /// E-curve pair.
        /// </summary>
        public const string DSCCmdSetECurveCommand = "DSCCmdSetECurveCommand";
        public const string DSCCmdGetECurveCommand = "DSCCmdGetECurveCommand";
        /// <summary>
        /// This FEP version query ends in Action, though the FEP entries around it end in Command.
        /// </summary>
        public const string DSCCmdFEPGetVersionAction = "DSCCmdFEPGetVersionAction";
        /// <summary>
        /// FEP cell type pair.
        /// </summary>
        public const string DSCCmdSetFEPCellTypeCommand = "DSCCmdSetFEPCellTypeCommand";
        public const string DSCCmdGetFEPCellTypeCommand = "DSCCmdGetFEPCellTypeCommand";
        /// <summary>
        /// Multi variants of TZero, temperature and cell constant calibration, each with its own
        /// Get/Set strings distinct from the single forms above.
        /// </summary>
        public const string DSCCmdSetMultiTZeroCommand = "DSCCmdSetMultiTZeroCommand";
        public const string DSCCmdGetMultiTZeroCommand = "DSCCmdGetMultiTZeroCommand";
        public const string DSCCmdSetMultiTemperatureCalibrationCommand = "DSCCmdSetMultiTemperatureCalibrationCommand";
        public const string DSCCmdGetMultiTemperatureCalibrationCommand = "DSCCmdGetMultiTemperatureCalibrationCommand";
        public const string DSCCmdSetMultiCellConstantCalibrationCommand = "DSCCmdSetMultiCellConstantCalibrationCommand";
        public const string DSCCmdGetMultiCellConstantCalibrationCommand = "DSCCmdGetMultiCellConstantCalibrationCommand";
        /// <summary>
        /// FEP firmware revision pair.
        /// </summary>
        public const string DSCCmdSetFEPFWRevCommand = "DSCCmdSetFEPFWRevCommand";
        public const string DSCCmdGetFEPFWRevCommand = "DSCCmdGetFEPFWRevCommand";
        /// <summary>
        /// Multi-sample heat capacity and reversing heat capacity pairs, kept apart from the
        /// single-sample calibration strings.
        /// </summary>
        public const string DSCCmdGetMultiSampleHeatCapacityCalibrationCommand = "DSCCmdGetMultiSampleHeatCapacityCalibrationCommand";
        public const string DSCCmdSetMultiSampleHeatCapacityCalibrationCommand = "DSCCmdSetMultiSampleHeatCapacityCalibrationCommand";
        public const string DSCCmdGetMultiSampleRevHeatCapacityCalibrationCommand = "DSCCmdGetMultiSampleRevHeatCapacityCalibrationCommand";
        public const string DSCCmdSetMultiSampleRevHeatCapacityCalibrationCommand = "DSCCmdSetMultiSampleRevHeatCapacityCalibrationCommand";
        /// <summary>
        /// Secondary purge when the lid is open pair.
        /// </summary>
        public const string DSCCmdSetSecondaryPurgeOnWhenLidIsOpenCommand = "DSCCmdSetSecondaryPurgeOnWhenLidIsOpenCommand";
        public const string DSCCmdGetSecondaryPurgeOnWhenLidIsOpenCommand = "DSCCmdGetSecondaryPurgeOnWhenLidIsOpenCommand";
        /// <summary>
        /// Leave-cooler-on-between-runs pair.
        /// </summary>
        public const string DSCCmdSetLeaveCoolerOnBetweenRunsCommand = "DSCCmdSetLeaveCoolerOnBetweenRunsCommand";
        public const string DSCCmdGetLeaveCoolerOnBetweenRunsCommand = "DSCCmdGetLeaveCoolerOnBetweenRunsCommand";
        /// <summary>
        /// The wait-for-cooler-readiness pair has no Command suffix, unlike the cooler entries just
        /// above it.
        /// </summary>
        public const string DSCCmdGetWaitForCoolerReadiness = "DSCCmdGetWaitForCoolerReadiness";
        public const string DSCCmdSetWaitForCoolerReadiness = "DSCCmdSetWaitForCoolerReadiness";
        /// <summary>
        /// FEP pressure calibration pair.
        /// </summary>
        public const string DSCCmdSetFEPressureCalCommand = "DSCCmdSetFEPressureCalCommand";
        public const string DSCCmdGetFEPressureCalCommand = "DSCCmdGetFEPressureCalCommand";
        /// <summary>
        /// FEP extended Ecal pair.
        /// </summary>
        public const string DSCCmdSetFEPExtendedEcalCommand = "DSCCmdSetFEPExtendedEcalCommand";
        public const string DSCCmdGetFEPExtendedEcalCommand = "DSCCmdGetFEPExtendedEcalCommand";
        /// <summary>
        /// Interpan and pan resistance factors have getters only.
        /// </summary>
        public const string DSCCmdGetInterpanFactorCommand = "DSCCmdGetInterpanFactorCommand";
        public const string DSCCmdGetPanResistanceFactorCommand = "DSCCmdGetPanResistanceFactorCommand";
        /// <summary>
        /// FCM and GDM version queries, both with the Action suffix.
        /// </summary>
        public const string DSCCmdFCMGetVersionAction = "DSCCmdFCMGetVersionAction";
        public const string DSCCmdGDMGetVersionAction = "DSCCmdGDMGetVersionAction";
        /// <summary>
        /// GDM stop-on-flow-error pair.
        /// </summary>
        public const string DSCCmdGDMSetStopOnFlowErrorAction = "DSCCmdGDMSetStopOnFlowErrorAction";
        public const string DSCCmdGDMGetStopOnFlowErrorAction = "DSCCmdGDMGetStopOnFlowErrorAction";
        /// <summary>
        /// Sample flow setting has a getter only.
        /// </summary>
        public const string DSCCmdGDMGetSampleFlowSetting = "DSCCmdGDMGetSampleFlowSetting";
        /// <summary>
        /// LNP autofill pair, using the DSCCmd prefix.
        /// </summary>
        public const string DSCCmdLNPSetAutoFillCommand = "DSCCmdLNPSetAutoFillCommand";
        public const string DSCCmdLNPGetAutoFillCommand = "DSCCmdLNPGetAutoFillCommand";
        /// <summary>
        /// These LNP control and tank-level entries drop the Cmd segment and have no Get partner,
        /// unlike the DSCCmdLNP pairs around them.
        /// </summary>
        public const string DSCLNPSetPumpControlCommand = "DSCLNPSetPumpControlCommand";
        public const string DSCLNPFillControlCommand = "DSCLNPFillControlCommand";
        public const string DSCLNPSaveCurrentTankLevelEmptyCommand = "DSCLNPSaveCurrentTankLevelEmptyCommand";
        public const string DSCLNPSaveCurrentTankLevelFullCommand = "DSCLNPSaveCurrentTankLevelFullCommand";
        public const string DSCLNPRestoreEmptyToDefaultCommand = "DSCLNPRestoreEmptyToDefaultCommand";
        public const string DSCLNPRestoreFullToDefaultCommand = "DSCLNPRestoreFullToDefaultCommand";
        /// <summary>
        /// Full LNP calibration routine, with no Command or Action suffix.
        /// </summary>
        public const string DSCLNPFullCalibrationRoutine = "DSCLNPFullCalibrationRoutine";
        /// <summary>
        /// Empty and full count setters, with no matching getters.
        /// </summary>
        public const string DSCLNPSetEmptyCountsCommand = "DSCLNPSetEmptyCountsCommand";
        public const string DSCLNPSetFullCountsCommand = "DSCLNPSetFullCountsCommand";
        /// <summary>
        /// Prevent-run-below-percentage pair, back on the DSCCmdLNP prefix.
        /// </summary>
        public const string DSCCmdLNPSetPreventRunBelowPercentage = "DSCCmdLNPSetPreventRunBelowPercentage";
        public const string DSCCmdLNPGetPreventRunBelowPercentage = "DSCCmdLNPGetPreventRunBelowPercentage";
        /// <summary>
        /// PCA pairs for toggle shutter, enabled and third-party use, all with the Action suffix.
        /// DSCStatus has a separate DSCPCAStatus entry.
        /// </summary>
        public const string DSCCmdPCASetToggleShutterAction = "DSCCmdPCASetToggleShutterAction";
        public const string DSCCmdPCAGetToggleShutterAction = "DSCCmdPCAGetToggleShutterAction";
        public const string DSCCmdPCASetEnabledAction = "DSCCmdPCASetEnabledAction";
        public const string DSCCmdPCAGetEnabledAction = "DSCCmdPCAGetEnabledAction";
        public const string DSCCmdPCASetUseThirdPartyAction = "DSCCmdPCASetUseThirdPartyAction";
        public const string DSCCmdPCAGetUseThirdPartyAction = "DSCCmdPCAGetUseThirdPartyAction";
    }
}
