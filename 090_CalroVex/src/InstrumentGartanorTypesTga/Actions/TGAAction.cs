namespace CalroVex.InstrumentGartanorTypesTga.Actions {
    public static class TGAAction {
        /// <summary>
        /// Event
        /// </summary>
        public const string TGAGDMSetSourceOneGasCommand = "TGAGDMSetSourceOneGasCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGAGDMGetSourceOneGasCommand = "TGAGDMGetSourceOneGasCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGAGDMSetBalanceFlowRateCommand = "TGAGDMSetBalanceFlowRateCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGAGDMGetBalanceFlowRateCommand = "TGAGDMGetBalanceFlowRateCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGAGDMGetGasTypeSelectedCommand = "TGAGDMGetGasTypeSelectedCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGAGDMGetStandbyRoomConditionCommand = "TGAGDMGetStandbyRoomConditionCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGAGDMGetSettings750Command = "TGAGDMGetSettings750Command";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGAGDMGetGasLineName750Command = "TGAGDMGetGasLineName750Command";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGACmdGetProcedureAction = "TGACmdGetProcedureAction";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGACmdSetProcedureAction = "TGACmdSetProcedureAction";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGACmdModifyProcedureCommand = "TGACmdModifyProcedureCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGACmdGetModifyProcedureCommand = "TGACmdGetModifyProcedureCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string GartanorCmdSetTemperatureCalibrationCommand = "GartanorCmdSetTemperatureCalibrationCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string GartanorCmdGetTemperatureCalibrationCommand = "GartanorCmdGetTemperatureCalibrationCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGACmdSetRoomTemperatureCommand = "TGACmdSetRoomTemperatureCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGACmdGetRoomTemperatureCommand = "TGACmdGetRoomTemperatureCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGACmdSetExothermDownCommand = "TGACmdSetExothermDownCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGACmdGetExothermDownCommand = "TGACmdGetExothermDownCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGACmdGetInitialWeightCommand = "TGACmdGetInitialWeightCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGACmdIsHiResEnabledCommand = "TGACmdIsHiResEnabledCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGACmdGetDtaCalibrationCommand = "TGACmdGetDtaCalibrationCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGACmdSetDtaCalibrationCommand = "TGACmdSetDtaCalibrationCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string GartanorCmdGetTemperatureCalibrationPolynomialCommand = "GartanorCmdGetTemperatureCalibrationPolynomialCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string GartanorCmdSetTemperatureCalibrationPolynomialCommand = "GartanorCmdSetTemperatureCalibrationPolynomialCommand";

        /// <summary>
        /// Event
        /// </summary>
        public const string TGATransducerSelectTrayLocationForTareCommand = "TGATransducerSelectTrayLocationForTareCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGAStartWeightCalCommand = "TGAStartWeightCalCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGAContinueWeightCalCommand = "TGAContinueWeightCalCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGAStopWeightCalCommand = "TGAStopWeightCalCommand";

        //Measurement results
        /// <summary>
        /// Event
        /// </summary>
        public const string TGATransducerGetWeightCalStatusCommand = "TGATransducerGetWeightCalStatusCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGATransducerGetWeightCalCommand = "TGATransducerGetWeightCalCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGATransducerGetPreWeighData = "TGATransducerGetPreWeighData";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGATransducerGetIdleWeightState = "TGATransducerGetIdleWeightState";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGATransducerSetMagnetCalCommand = "TGATransducerSetMagnetCalCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGATransducerGetMagnetCalCommand = "TGATransducerGetMagnetCalCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGATransducerGetWeightCalResultsCommand = "TGATransducerGetWeightCalResultsCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGATransducerGetTareSequenceStateCommand = "TGATransducerGetTareSequenceStateCommand";
        //TGA Methods
        /// <summary>
        /// Event
        /// </summary>
        public const string TGACmdResetFurnaceLifespanCommand = "TGACmdResetFurnaceLifespanCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGACmdGetFurnaceLifespanCommand = "TGACmdGetFurnaceLifespanCommand";

        //PCU commands
        /// <summary>
        /// Event
        /// </summary>
        public const string TGAPCUSetAutoSamplerOption = "TGAPCUSetAutoSamplerOption";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGAPCUGetAutoSamplerOption = "TGAPCUGetAutoSamplerOption";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGAPCUMotionControlCommand = "TGAPCUMotionControlCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGAPCUSetPanPunchAvailableCommand = "TGAPCUSetPanPunchAvailableCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGAPCUGetPanPunchAvailableCommand = "TGAPCUGetPanPunchAvailableCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGAPCUSetAuxilaryHeaterEnableCommand = "TGAPCUSetAuxilaryHeaterEnableCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGAPCUGetAuxilaryHeaterEnableCommand = "TGAPCUGetAuxilaryHeaterEnableCommand";
        //this commands are available when AutoSampler option is enabling
        /// <summary>
        /// Event
        /// </summary>
        public const string TGAPCUSetLoadPanCommand = "TGAPCUSetLoadPanCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGAPCUSetUnloadPanCommand = "TGAPCUSetUnloadPanCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGAPCUSetPanToFrontCommand = "TGAPCUSetPanToFrontCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGAPCUSetPunchPanCommand = "TGAPCUSetPunchPanCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGAPCUGetFurnaceTypeCommand = "TGAPCUGetFurnaceTypeCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGAPCUSetPanPunchCalCommand = "TGAPCUSetPanPunchCalCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGAPCUGetPanPunchCalCommand = "TGAPCUGetPanPunchCalCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string TGACmdResetAllMotorsCommand = "TGACmdResetAllMotorsCommand";

        // *** Actions ***
        /// <summary>
        /// Event
        /// </summary>
        public const string JalraRixGasLineSegment = "JalraRixGasLineSegment";
        /// <summary>
        /// Event
        /// </summary>
        public const string JalraRixPrepEndSegment = "JalraRixPrepEndSegment";
        /// <summary>
        /// Event
        /// </summary>
        public const string JalraRixMeasureSegment = "JalraRixMeasureSegment";
        /// <summary>
        /// Event
        /// </summary>
        public const string JalraRixMeasure1Segment = "JalraRixMeasure1Segment";
        /// <summary>
        /// Event
        /// </summary>
        public const string JalraRixMeasure2Segment = "JalraRixMeasure2Segment";
        /// <summary>
        /// Event
        /// </summary>
        public const string JalraRixMeasure3Segment = "JalraRixMeasure3Segment";
        /// <summary>
        /// Event
        /// </summary>
        public const string JalraRixEquilibrateTPSegment = "JalraRixEquilibrateTPSegment";
        /// <summary>
        /// Event
        /// </summary>
        public const string JalraRixStepPressureSegment = "JalraRixStepPressureSegment";
        /// <summary>
        /// Event
        /// </summary>
        public const string JalraRixIncrementPressureSegment = "JalraRixIncrementPressureSegment";
        /// <summary>
        /// Event
        /// </summary>
        public const string JalraRixEquilibratePressureSegment = "JalraRixEquilibratePressureSegment";
        /// <summary>
        /// Event
        /// </summary>
        public const string JalraRixVacuumSegment = "JalraRixVacuumSegment";
        /// <summary>
        /// Event
        /// </summary>
        public const string JalraRixEquilibratePressureSegment750 = "JalraRixEquilibratePressureSegment750";
        /// <summary>
        /// Event
        /// </summary>
        public const string JalraRixEquilibrateTPSegment750 = "JalraRixEquilibrateTPSegment750";
        /// <summary>
        /// Event
        /// </summary>
        public const string JalraRixGasLineSegment750 = "JalraRixGasLineSegment750";
        /// <summary>
        /// Event
        /// </summary>
        public const string JalraRixEmptyH20Segment = "JalraRixEmptyH20Segment";
        /// <summary>
        /// Event
        /// </summary>
        public const string JalraRixH20FlowRampSegment = "JalraRixH20FlowRampSegment";
        /// <summary>
        /// Event
        /// </summary>
        public const string JalraRixH20ConcentrationRampSegment = "JalraRixH20ConcentrationRampSegment";
        /// <summary>
        /// Event
        /// </summary>
        public const string FurnaceOpenCommand = "FurnaceOpenCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string FurnaceCloseCommand = "FurnaceCloseCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string GetTareWeight_A = "GetTareWeight_A";
        /// <summary>
        /// Event
        /// </summary>
        public const string GetSampleWeight_B = "GetSampleWeight_B";
        /// <summary>
        /// Event
        /// </summary>
        public const string GetPrepEndWeight_C = "GetPrepEndWeight_C";
        /// <summary>
        /// Event
        /// </summary>
        public const string GetPreTestWeight_D = "GetPreTestWeight_D";
        /// <summary>
        /// Event
        /// </summary>
        public const string GetMeasureWeight_E = "GetMeasureWeight_E";
        /// <summary>
        /// Event
        /// </summary>
        public const string GetMeasureWeight_F = "GetMeasureWeight_F";
        /// <summary>
        /// Event
        /// </summary>
        public const string GetMeasureWeight_G = "GetMeasureWeight_G";
        /// <summary>
        /// Event
        /// </summary>
        public const string GetCalibrationFactor = "GetCalibrationFactor";
        /// <summary>
        /// Event
        /// </summary>
        public const string GetGasTypeTableCommand = "GetGasTypeTableCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string GetLineGasCommand = "GetLineGasCommand";
        /// <summary>
        /// Event
        /// </summary>
        public const string GetStandbyConditions = "GetStandbyConditions";
        /// <summary>
        /// Event
        /// </summary>
        public const string SetStandbyConditions = "SetStandbyConditions";
        /// <summary>
        /// Event
        /// </summary>
        public const string GetSetting750 = "GetSetting750";
        /// <summary>
        /// Event
        /// </summary>
        public const string SetStandbyConditions750 = "SetStandbyConditions750";
        /// <summary>
        /// Event
        /// </summary>
        public const string SetRoomConditions750 = "SetRoomConditions750";
    }
}
