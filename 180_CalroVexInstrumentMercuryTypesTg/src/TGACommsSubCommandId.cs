#region Using

using CalroVex.CommonComponents.General;

#endregion

namespace CalroVex.InstrumentMercuryTypesTga
{
    /// <summary>
    /// Class TGACommsSubCommandId.
    /// </summary>
    public static class TGACommsSubCommandId
    {
        #region StatusMessages

        /// <summary>
        /// The TGA gdm control status
        /// </summary>
        public const uint TGAGdmControlStatus = 0x01028003;

        /// <summary>
        /// The PCU auto motion is waiting for trigger status
        /// </summary>
        public const uint TGAPCUAutoMotionStatus = 0x03023006;

        /// <summary>
        /// The TGA transducer weight cal status
        /// </summary>
        public const uint TGATransducerWeightCalStatus = 0x03021006;

        /// <summary>
        /// The PCU sample status
        /// </summary>
        public const uint TGAPCUSampleStatus = 0x0302300A;

        /// <summary>
        /// The PCU power status
        /// </summary>
        public const uint TGAPCUPowerStatus = 0x03023007;

        /// <summary>
        /// The PCU board parameter status
        /// </summary>
        public const uint TGAPCUBoardParameterStatus = 0x03023008;

        /// <summary>
        /// The TGA transducer critical signal status
        /// </summary>
        public const uint TGATransducerCriticalSignalStatus = 0x03021000;

        /// <summary>
        /// The TGA transducer board monitor status
        /// </summary>
        public const uint TGATransducerBoardMonitorStatus = 0x03021001;

        /// <summary>
        /// The tga preweigh status
        /// </summary>
        public const uint TGATransducerPreWeighStatus = 0x0302100A;

        /// <summary>
        /// EOTGA i2c failure - this is also the CC command id
        /// </summary>
        public const uint TGAPCortexAccessoryStatus = 0x02020002;

        #endregion StatusMessages

        #region Commands

        /// <summary>
        /// The tga command set sample gas flow rate action
        /// </summary>
        public const uint TGACmdGDMSetSampleFlowRateAction = 0x01018001;

        /// <summary>
        /// The tga command get sample flow rate action
        /// </summary>
        public const uint TGACmdGDMgetSampleFlowRateAction = 0x0100800B;

        /// <summary>
        /// The TGA GDM set source one gas command
        /// </summary>
        public const uint TGAGDMSetSourceOneGasCommand = 0x01018007;

        /// <summary>
        /// The TGA GDM get source one gas command
        /// </summary>
        public const uint TGAGDMGetSourceOneGasCommand = 0x0101800A;

        /// <summary>
        /// The TGA GDM set balance flow rate command
        /// </summary>
        public const uint TGAGDMSetBalanceFlowRateCommand = 0x01018008;

        /// <summary>
        /// The TGA GDM get balance flow rate command
        /// </summary>
        public const uint TGAGDMGetBalanceFlowRateCommand = 0x0101800C;

        /// <summary>
        /// The TGA gdm set instrument type
        /// </summary>
        public const uint TGACmdGDMSetInstrumentType = 0x0101800C;

        /// <summary>
        /// The TGA gdm getinstrument type
        /// </summary>
        public const uint TGACmdGDMGetInstrumentType = 0x0100800D;

        /// <summary>
        /// The tga command set procedure
        /// </summary>
        public const uint TGACmdSetProcedureAction = 0x02010001;

        /// <summary>
        /// The tga command get procedure
        /// </summary>
        public const uint TGACmdGetProcedureAction = 0x02000001;

        /// <summary>
        /// The tga command modify experiment parameters
        /// </summary>
        public const uint TGACmdModifyProcedureCommand = 0x02010002;

        /// <summary>
        /// Command to get modification of an experiment paraemters
        /// </summary>
        public const uint TGACmdGetModifyProcedureCommand = 0x02000002;

        /// <summary>
        /// The TGA command set temperature calibration
        /// </summary>
        public const uint TGACmdSetTemperatureCalibrationCommand = 0x02010005;

        /// <summary>
        /// The TGA command get temperature calibration
        /// </summary>
        public const uint TGACmdGetTemperatureCalibrationCommand = 0x02000003;

        /// <summary>
        /// The TGA command set room temperature
        /// </summary>
        public const uint TGACmdSetRoomTemperatureCommand = 0x0201000D;

        /// <summary>
        /// The TGA command get room temperature
        /// </summary>
        public const uint TGACmdGetRoomTemperatureCommand = 0x02000004;

        /// <summary>
        /// The TGA command set exotherm down
        /// </summary>
        public const uint TGACmdSetExothermDownCommand = 0x02010003;

        /// <summary>
        /// The TGA command get Exotherm down
        /// </summary>
        public const uint TGACmdGetExothermDownCommand = 0x02000005;

        /// <summary>
        /// The TGA command get pre-weigh result
        /// </summary>
        public const uint TGACmdGetInitialWeightCommand = 0x0200000A;

        /// <summary>
        /// The TGA command get whether hi-res is enabled
        /// </summary>
        public const uint TGACmdIsHiResEnabledCommand = 0x02000011;

        /// <summary>
        /// The TGA command set DTA calibration
        /// </summary>
        public const uint TGACmdSetDtaCalibrationCommand = 0x0201000F;

        /// <summary>
        /// The TGA command get DTA calibration
        /// </summary>
        public const uint TGACmdGetDtaCalibrationCommand = 0x0200000F;

        /// <summary>
        /// The TGA command set tga pan data
        /// </summary>
        public const uint TGACmdSetInertPanDataCommand = 0x02010013;

        /// <summary>
        /// The TGA command get inert pan enabled
        /// </summary>
        public const uint TGACmdGetInertPanEnabledCommand = 0x02000018;

        /// <summary>
        /// Set/get pair for the bulb kit selection, following the same id pattern as the other
        /// set/get pairs.
        /// </summary>
        public const uint TGACmdSetBulbKitSelectionCommand = 0x02010014;
        public const uint TGACmdGetBulbKitSelectionCommand = 0x02000019;

        /// <summary>
        /// Command to get if the instrument is configured for DTA, and if the DTA Module is attached
        /// </summary>
        public const uint TGACmdIsDTAEnabledCommand = 0x0200001A;

        #endregion Commands

        #region TransducerStateMessages
        /// <summary>
        /// The tga dtc tare status
        /// </summary>
        public const uint TGATransducerTareStatus = 0x03021007;

        /// <summary>
        /// The tga get pre-weigh status
        /// </summary>
        public const uint TGATransducerGetPreWeighStatus = 0x0300100A;

        /// <summary>
        /// The tga get pre-weigh data
        /// </summary>
        public const uint TGATransducerGetPreWeighData = 0x03001009;
        #endregion

        #region Transducer State Changes

        /// <summary>
        /// The tga transducer tare state change status
        /// </summary>
        public const uint TGATransducerTareStateChangeStatus = 0x03021008;
        #endregion

        #region DTC Transducer Commands

        /// <summary>
        /// The TGATransducerGetTareState command
        /// </summary>
        public const uint TGACmdTransducerGetTareStatus = 0x03001008;

        /// <summary>
        /// Clears the tare data in the vie. When this is done, the background test should be re run if any of the
        /// potentially incorrect functions are doen
        /// </summary>
        public const uint TGACmdTransducerClearTareData = 0x03011006;

        /// <summary>
        /// Set the pan list to use for tare
        /// </summary>
        public const uint TGATransducerSetPanListForTareCommand = 0x0301100F;

        /// <summary>
        /// Set the pan type to use for tare command 
        /// </summary>
        public const uint TGATransducerSetPanTypeForTareCommand = 0x03011008;

        /// <summary>
        /// The TGA command stop tare calibration
        /// </summary>
        public const uint TGATransducerStopTareCalibrationCommand = 0x0301100B;

        /// <summary>
        /// The TGA command start cal mode
        /// </summary>
        public const uint TGATransducerStartWeightCalCommand = 0x03011000;

        /// <summary>
        /// The TGA command continue weight cal
        /// </summary>
        public const uint TGATransducerContinueWeightCalCommand = 0x03011001;

        /// <summary>
        /// The TGA command stop weight cal mode
        /// </summary>
        public const uint TGATransducerStopWeightCalCommand = 0x03011002;

        /// <summary>
        /// The TGA command get transducer cal
        /// </summary>
        public const uint TGATransducerGetWeightCalCommand = 0x03001004;

        /// <summary>
        /// The TGA command get transducer cal status
        /// </summary>
        public const uint TGATransducerGetWeightCalStatusCommand = 0x03001005;

        /// <summary>
        /// The TGA set reference weights
        /// </summary>
        public const uint TGATransducerSetReferenceWeightsCommand = 0x03011003;

        /// <summary>
        /// The TGA transducer set pan list for pre-weigh command
        /// </summary>
        public const uint TGATransducerSetPanListForPreWeighCommand = 0x0301101A;

        /// <summary>
        /// The TGA transducer preweigh command
        /// </summary>
        public const uint TGATransducerStartPreWeightCommand = 0x0301101B;

        /// <summary>
        /// The TGA transducer stop weighing command
        /// </summary>
        public const uint TGATransducerStopPreWeightCommand = 0x0301101C;

        /// <summary>
        /// The TGA command get idle state
        /// </summary>
        public const uint TGATransducerGetIdleWeightState = 0x0300100B;

        /// <summary>
        /// The TGA command set magnet cal
        /// </summary>
        public const uint TGATransducerSetMagnetCalCommand = 0x0301101D;

        /// <summary>
        /// The TGA command get magnet cal
        /// </summary>
        public const uint TGATransducerGetMagnetCalCommand = 0x0300100C;

        /// <summary>
        /// The TGA get weight cal results
        /// </summary>
        public const uint TGATransducerGetWeightCalResultsCommand = 0x0300100D;

        /// <summary>
        /// The tga dtc get tare sequence state command
        /// </summary>
        public const uint TGATransducerGetTareSequenceStateCommand = 0x03001007;
        #endregion

        #region Furnace Lifespan

        /// <summary>
        /// The furnace lifespan reset command id
        /// </summary>
        public const uint TGACmdResetFurnaceLifespanCommand = 0x0301101E;

        /// <summary>
        /// The furnace lifespan get command id
        /// </summary>
        public const uint TGACmdGetFurnaceLifespanCommand = 0x0300100E;

        #endregion

        #region AutoSampler command ids for PCU

        /// <summary>
        /// Command to set the auto sampler option on or off
        /// </summary>
        public const uint TGAPCUSetAutoSamplerOption = 0x0301300F;

        /// <summary>
        /// Command to get the auto sampler option state
        /// </summary>
        public const uint TGAPCUGetAutoSamplerOption = 0x0300300F;

        /// <summary>
        /// Gets the position of the motor from the TGA
        /// </summary>
        public const uint TGAPCUGetPanMoveStatus = 0x0300300C;

        /// <summary>
        /// Reports the position of the motor
        /// </summary>
        public const uint TGAPCUPanMoveStatus = 0x0302300C;
        #endregion

        #region GDM commands

        /// <summary>
        /// Command to control the state of the furnace door and sample loading mechanisms
        /// </summary>
        public const uint TGAPCUMotionControlCommand = 0x0301300B;

        /// <summary>
        /// Command to open the furnace
        /// </summary>
        public const uint TGAPCUOpenFurnaceCommand = 0x03013000;
        /// <summary>
        /// Command to close the furnace
        /// </summary>
        public const uint TGAPCUCloseFurnaceCommand = 0x03013001;

        /// <summary>
        /// Command to stop motion
        /// </summary>
        public const uint TGAPCUStopMotionCommand = 0x03013002;

        /// <summary>
        /// Command to enable/disable pan punching
        /// </summary>
        public const uint TGAPCUSetPanPunchAvailableCommand = 0x03013010;
        /// <summary>
        /// Get counterpart of TGAPCUSetPanPunchAvailableCommand.
        /// </summary>
        public const uint TGAPCUGetPanPunchAvailableCommand = 0x03003010;

        /// <summary>
        /// Command to set auxilary heater enable/disable
        /// </summary>
        public const uint TGAPCUSetAuxilaryHeaterEnableCommand = 0x03013011;
        /// <summary>
        /// Get counterpart of TGAPCUSetAuxilaryHeaterEnableCommand.
        /// </summary>
        public const uint TGAPCUGetAuxilaryHeaterEnableCommand = 0x03003011;

        /// <summary>
        /// Command to load the pan onto the carousel
        /// </summary>
        public const uint TGAPCUSetLoadPanCommand = 0x03013012;
        /// <summary>
        /// Command to unload pans in the carousel
        /// </summary>
        public const uint TGAPCUSetUnloadPanCommand = 0x03013013;
        /// <summary>
        /// Command for the pan list to be set to the front
        /// </summary>
        public const uint TGAPCUSetPanToFrontCommand = 0x03013014;

        /// <summary>
        /// Command to punch the pan
        /// </summary>
        public const uint TGAPCUSetPunchPanCommand = 0x03013015;

        /// <summary>
        /// Command to get the furnace type
        /// </summary>
        public const uint TGAPCUGetFurnaceTypeCommand = 0x03003012;

        /// <summary>
        /// Command to start the pan punch calibrating motion (you must hit for each cal point)
        /// </summary>
        public const uint TGAPCUSetPanPunchCalCommand = 0x03013016;
        /// <summary>
        /// Get counterpart of TGAPCUSetPanPunchCalCommand.
        /// </summary>
        public const uint TGAPCUGetPanPunchCalCommand = 0x03003016;

        /// <summary>
        /// Command to reset all Stepper motors in autosampler to their reset position. It's similar
        /// to calibration, but doesn't pause.
        /// </summary>
        public const uint TGACmdResetAllMotorsCommand = 0x03013019;

        #endregion

        #region PCU commands

        /// <summary>
        /// sets auto sampler mode to continue on error. if this mode is suet all the following tests will continue on an
        /// error like loss of pan and keep running the experiemnts
        /// </summary>
        public const uint TGAPCUAutoSamplerSetContinueOnErrorCommand = 0x02010010;
        /// <summary>
        /// gets auto sampler mode setting - continue on error - if this mode is suet all the following tests will continue on an
        /// error like loss of pan and keep running the experiemnts
        /// </summary>
        public const uint TGAPCUAutoSamplerGetContinueOnErrorCommand = 0x02000015;

        #endregion
    }
}
