namespace CalroVex.InstrumentGartanorTypesTga {
    public static class JalraRixCommsSubCommandId {

        /// <summary>
        /// Event
        /// </summary>
        public const uint WeightCalibrationStatus = 50503688;
        //vtaservice -> vtaenv  GDM Set Sample Flow Rate Action
        public const uint TGACmdGDMSetSampleFlowRateAction = 0x01018001;
        //vtaservice -> vtaenv  GDM Get Sample Flow Rate Action
        public const uint TGACmdGDMgetSampleFlowRateAction = 0x0100800B;

        /////750series GDM commands
        //GDM Set Source One Gas
        public const uint TGAGDMSetSourceOneGasCommand = 0x01018007;
        //GDM Get Source One Gas
        public const uint TGAGDMGetSourceOneGasCommand = 0x0101800A;
        //GDM Set balance Flow Rate
        public const uint TGAGDMSetBalanceFlowRateCommand = 0x01018008;
        //GDM Get balance Flow Rate
        public const uint TGAGDMGetBalanceFlowRateCommand = 0x0101800C;
        //Get Standby Room Condition Command
        public const uint TGAGDMGetStandbyRoomConditionCommand = 0x0100A011;
        //Get the Gas Type Selected command
        public const uint TGAGDMGetGasTypeSelectedCommand = 0x0100A012;
        //Get Gas Line Name
        public const uint TGAGDMGetGasLineName750Command = 0x0100A015;
        //Get Standby 750 Conditions
        public const uint TGAGDMGetSettings750Command = 0x0100A016;

        // to start and end procedures
        public const uint TGACmdSetProcedureAction = 0x02010001;
        // get the current procedure status
        public const uint TGACmdGetProcedureAction = 0x02000001;
        // to modify the current procedure
        public const uint TGACmdModifyProcedureCommand = 0x02010002;
        // get the modified procedure
        public const uint TGACmdGetModifyProcedureCommand = 0x02000002;

        //set temperature calibration command
        public const uint GartanorCmdSetTemperatureCalibrationCommand = 0x02010005;
        //get temperature calibration command 
        public const uint GartanorCmdGetTemperatureCalibrationCommand = 0x02000003;

        //set room temperature command
        public const uint TGACmdSetRoomTemperatureCommand = 0x0201000D;
        // get room temperature command
        public const uint TGACmdGetRoomTemperatureCommand = 0x02000004;

        //set exotherm down
        public const uint TGACmdSetExothermDownCommand = 0x02010003;
        // get exotherm down
        public const uint TGACmdGetExothermDownCommand = 0x02000005;
        // get initial weight
        public const uint TGACmdGetInitialWeightCommand = 0x0200000A;
        // isHiResEnabled
        public const uint TGACmdIsHiResEnabledCommand = 0x02000011;

        // Setting/Getting the DTA calibration coefficients
        // set the coefficients
        public const uint TGACmdSetDtaCalibrationCommand = 0x0201000F;
        // get the coefficients.
        public const uint TGACmdGetDtaCalibrationCommand = 0x0200000F;

        /// <summary>
        /// Event
        /// </summary>
        public const uint FurnaceOpenCommand = 0x0301A01F;
        /// <summary>
        /// Event
        /// </summary>
        public const uint FurnaceCloseCommand = 0x0301A01E;
        /// <summary>
        /// Event
        /// </summary>
        public const uint SetWeightCalibration = 0x0301A003;
        /// <summary>
        /// Event
        /// </summary>
        public const uint StartWeightCalibration = 0x0301A01D;
        /// <summary>
        /// Event
        /// </summary>
        public const uint StartTareProcessCommand = 0x0301A00A;
        /// <summary>
        /// Event
        /// </summary>
        public const uint GetTareWeight_A = 0x0100A008;
        /// <summary>
        /// Event
        /// </summary>
        public const uint GetSampleWeight_B = 0x0100A009;
        /// <summary>
        /// Event
        /// </summary>
        public const uint GetPrepEndWeight_C = 0x0100A00A;
        /// <summary>
        /// Event
        /// </summary>
        public const uint GetPreTestWeight_D = 0x0100A00F;
        /// <summary>
        /// Event
        /// </summary>
        public const uint GetMeasureWeight_E = 0x0100A00B;
        /// <summary>
        /// Event
        /// </summary>
        public const uint GetMeasureWeight_F = 0x0100A00C;
        /// <summary>
        /// Event
        /// </summary>
        public const uint GetMeasureWeight_G = 0x0100A00D;
        /// <summary>
        /// Event
        /// </summary>
        public const uint GetCalibrationFactor = 0x0100A00E;

        /// <summary>
        /// Event
        /// </summary>
        public const uint GetGasTypeTableCommand = 0x0200001A;
        /// <summary>
        /// Event
        /// </summary>
        public const uint GetLineGasCommand = 0x0200001B;
        /// <summary>
        /// Event
        /// </summary>
        public const uint SetLineGas = 0x0301A020;
        /// <summary>
        /// Event
        /// </summary>
        public const uint SetStandbyConditions = 0x0301A021;
        /// <summary>
        /// Event
        /// </summary>
        public const uint GetStandbyConditions = 0x0100A011;
        // Get the settings for 750 series command
        public const uint GetSetting750 = 0x0200001F;
        // Set the Standby Conditions for 750 series command
        public const uint SetStandbyConditions750 = 0x0301A023;
        // Set the Room Cond		
        public const uint SetRoomConditions750 = 0x0301A024;


        /// <summary>
        /// Event
        /// </summary>
        public const uint GartanorCmdSetTemperatureCalibrationPolynomialCommand = 0x02010022;
        /// <summary>
        /// Event
        /// </summary>
        public const uint GartanorCmdGetTemperatureCalibrationPolynomialCommand = 0x0200001E;

        /// <summary>
        /// Event
        /// </summary>
        public const uint TGATransducerTareStatus = 0x03021007;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGATransducerGetPreWeighStatus = 0x0300100A;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGATransducerBalanceStatus = 0x0302100B;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGATransducerGetPreWeighData = 0x03001009;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGATransducerTareStateChangeStatus = 0x03021008;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGACmdTransducerGetTareStatus = 0x03001008;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGACmdTransducerClearTareData = 0x03011006;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGATransducerSetPanListForTareCommand = 0x0301100F;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGATransducerSetPanTypeForTareCommand = 0x03011008;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGATransducerStopTareCalibrationCommand = 0x0301100B;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGATransducerStartWeightCalCommand = 0x03011000;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGATransducerContinueWeightCalCommand = 0x03011001;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGATransducerStopWeightCalCommand = 0x03011002;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGATransducerGetWeightCalCommand = 0x03001004;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGATransducerGetWeightCalStatusCommand = 0x03001005;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGATransducerSetReferenceWeightsCommand = 0x03011003;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGATransducerSetPanListForPreWeighCommand = 0x0301101A;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGATransducerStartPreWeightCommand = 0x0301101B;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGATransducerStopPreWeightCommand = 0x0301101C;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGATransducerGetIdleWeightState = 0x0300100B;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGATransducerSetMagnetCalCommand = 0x0301101D;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGATransducerGetMagnetCalCommand = 0x0300100C;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGATransducerGetWeightCalResultsCommand = 0x0300100D;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGATransducerGetTareSequenceStateCommand = 0x03001007;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGACmdResetFurnaceLifespanCommand = 0x0301101E;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGACmdGetFurnaceLifespanCommand = 0x0300100E;

        /// <summary>
        /// Event
        /// </summary>
        public const uint TGAPCUSetAutoSamplerOption = 0x0301300F;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGAPCUGetAutoSamplerOption = 0x0300300F;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGAPCUGetPanMoveStatus = 0x0300300C;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGAPCUPanMoveStatus = 0x0302300C;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGAPCUMotionControlCommand = 0x0301300B;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGAPCUOpenFurnaceCommand = 0x03013000;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGAPCUCloseFurnaceCommand = 0x03013001;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGAPCUStopMotionCommand = 0x03013002;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGAPCUSetPanPunchAvailableCommand = 0x03013010;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGAPCUGetPanPunchAvailableCommand = 0x03003010;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGAPCUSetAuxilaryHeaterEnableCommand = 0x03013011;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGAPCUGetAuxilaryHeaterEnableCommand = 0x03003011;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGAPCUSetLoadPanCommand = 0x03013012;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGAPCUSetUnloadPanCommand = 0x03013013;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGAPCUSetPanToFrontCommand = 0x03013014;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGAPCUSetPunchPanCommand = 0x03013015;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGAPCUGetFurnaceTypeCommand = 0x03003012;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGAPCUSetPanPunchCalCommand = 0x03013016;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGAPCUGetPanPunchCalCommand = 0x03003016;
        /// <summary>
        /// Event
        /// </summary>
        public const uint TGACmdResetAllMotorsCommand = 0x03013019;

        /// <summary>
        /// Event
        /// </summary>
        public const uint CMeasureGetStateCommand = 0x01006003;
    }
}
