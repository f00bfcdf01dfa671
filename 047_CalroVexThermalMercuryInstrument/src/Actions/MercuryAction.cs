using System;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions
{
    /// <summary>
    /// Commands that we can validate, build iCommands from, or execute
    /// </summary>
    public static class MercuryAction
    {
        /// <summary>
        /// Tells Mercury to return its current version & serial number
        /// </summary>
        public const string MercuryGetInstrumentVersionCommand = "MercuryGetInstrumentVersionCommand";

        /// <summary>
        /// Tells Mercury to return its current LNP version & serial number
        /// </summary>
        public const string MercuryGetLNPVersionCommand = "MercuryGetLNPVersionCommand";

        /// <summary>
        /// Tells Mercury to return a list of connected_clients to it
        /// </summary>
        public const string MercuryGetClientListCommand = "MercuryGetClientListCommand";

        /// <summary>
        /// Tells Mercury to drop a specific connection from its client list by ID
        /// </summary>
        public const string MercuryDropClientConnectionCommand = "MercuryDropClientConnectionCommand";

        /// <summary>
        /// Tells Mercury to return its current system time
        /// </summary>
        public const string MercuryGetSystemTimeCommand = "MercuryGetSystemTimeCommand";

        /// <summary>
        /// Tells Mercury to set its current system time
        /// </summary>
        public const string MercurySetSystemTimeCommand = "MercurySetSystemTimeCommand";

        /// <summary>
        /// Tells Mercury to report its current IP/Mask/Gateway/DNS settings
        /// </summary>
        public const string MercuryGetNetworkSettingsCommand = "MercuryGetNetworkSettingsCommand";

        /// <summary>
        /// Tells Mercury to set its current IP/Mask/Gateway/DNS settings
        /// </summary>
        public const string MercurySetNetworkSettingsCommand = "MercurySetNetworkSettingsCommand";

        /// <summary>
        /// Tells Mercury to return its active error list
        /// </summary>
        public const string MercuryGetActiveErrorsCommand = "MercuryGetActiveErrorsCommand";

        /// <summary>
        /// Tells Mercury to return the Autosampler active error list
        /// </summary>
        public const string MercuryGetAutoSamplerActiveErrorsCommand = "MecuryGetAutoSamplerActiveErrorsCommand";

        /// <summary>
        /// Get Instrument default sample interval
        /// </summary>
        public const string MercuryGetDefaultSamplingIntervalCommand = "MercuryGetDefaultSamplingIntervalCommand";

        /// <summary>
        /// Set Instrument default sample interval
        /// </summary>
        public const string MercurySetDefaultSamplingIntervalCommand = "MercurySetDefaultSamplingIntervalCommand";

        /// <summary>
        /// Tell the instrument to continue purging gases the sample chamber while the lid is
        /// open
        /// </summary>
        public const string MercurySetSecondaryPurgeOnWhenLidIsOpenCommand = "MercurySetSecondaryPurgeOnWhenLidIsOpenCommand";

        /// <summary>
        /// Fetch whether or not the instrumnet should secondary purge gases through the sample
        /// chamber when the lid is open.
        /// </summary>
        public const string MercuryGetSecondaryPurgeOnWhenLidIsOpenCommand = "MercuryGetSecondaryPurgeOnWhenLidIsOpenCommand";

        /// <summary>
        /// Tells Mercury to restart (typically used in software update scenarios)
        /// </summary>
        public const string MercuryInstrumentRestartAction = "MercuryInstrumentRestartAction";

        /// <summary>
        /// Get the instrument's current name
        /// </summary>
        public const string MercuryGetInstrumentName = "MercuryGetInstrumentName";

        /// <summary>
        /// Set the instrument's current name
        /// </summary>
        public const string MercurySetInstrumentName = "MercurySetInstrumentName";

        /// <summary>
        /// Tells Mercury to start a thermal experiment
        /// </summary>
        public const string MercuryStartProcedureAction = "MercuryStartProcedureAction";

        /// <summary>
        /// Tells Mercury to stop a thermal experiment
        /// </summary>
        public const string MercuryStopProcedureAction = "MercuryStopProcedureAction";

        /// <summary>
        /// Tells Mercury to return the status of the in-flight data file
        /// </summary>
        public const string MercuryGetDataFileStatusAction = "MercuryGetDataFileStatusAction";

        /// <summary>
        /// Tells Mercury to send a .tri file from its offboard storage
        /// </summary>
        public const string MercuryReadFileCommand = "MercuryReadFileCommand";

        /// <summary>
        /// Get a file size
        /// </summary>
        public const string MercuryGetFileSizeCommand = "MercuryGetFileSizeCommand";

        /// <summary>
        /// Tells Mercury to record an incoming .tri file on its offboard storage
        /// </summary>
        public const string MercuryWriteFileCommand = "MercuryWriteFileCommand";

        /// <summary>
        /// Tells Mercury to delete a .tri file from its offboard storage
        /// </summary>
        public const string MercuryDeleteFileCommand = "MercuryDeleteFileCommand";

        /// <summary>
        /// Tells Mercury to get the procedure status command
        /// </summary>
        public const string MercuryGetProcedureStatusCommand = "MercuryGetProcedureStatusCommand";

        /// <summary>
        /// Tells Mercury to set the real time signal configuration
        /// </summary>
        public const string MercurySetRealTimeSignalsCommand = "MercurySetRealTimeSignalsCommand";

        /// <summary>
        /// Tells Mercury to get the real time signal configuration
        /// </summary>
        public const string MercuryGetRealTimeSignalsCommand = "MercuryGetRealTimeSignalsCommand";

        /// <summary>
        /// Set serial number to instrument
        /// </summary>
        public const string MercurySetSerialNumberCommand = "MercurySetSerialNumberCommand";

        /// <summary>
        /// Get serial number from instrument
        /// </summary>
        public const string MercuryGetSerialNumberCommand = "MercuryGetSerialNumberCommand";

        /// <summary>
        /// Tells Mercury to set the name for this instrument
        /// </summary>
        public const string MercurySetNameCommand = "MercurySetNameCommand";

        /// <summary>
        /// Tells Mercury to get the name
        /// </summary>
        public const string MercuryGetNameCommand = "MercuryGetNameCommand";

        /// <summary>
        /// Tells Mercury to set the location
        /// </summary>
        public const string MercurySetLocationCommand = "MercurySetLocationCommand";

        /// <summary>
        /// Tells Mercury to get the location
        /// </summary>
        public const string MercuryGetLocationCommand = "MercuryGetLocationCommand";

        /// <summary>
        /// Tells Mercury to internally respond. This is used to validate connections or in error
        /// recovery scenarios when we want to insure the instrument is still connected and the
        /// instrument is still available.
        /// </summary>
        public const string MercuryPingConnectionCommand = "MercuryPingConnectionCommand";

        /// <summary>
        /// Next segment
        /// </summary>
        public const string MercuryGoToNextSegmentAction = "MercuryGoToNextSegmentAction";

        /// <summary>
        /// Sets the active cortex event1 state
        /// </summary>
        public const string MercuryCortexEvent1SetCommand = "MercuryCortexEvent1SetCommand";

        /// <summary>
        /// Gets the active cortex event1 state
        /// </summary>
        public const string MercuryCortexEvent1GetCommand = "MercuryCortexEvent1GetCommand";

        /// <summary>
        /// Sets the active cortex event2 state
        /// </summary>
        public const string MercuryCortexEvent2SetCommand = "MercuryCortexEvent2SetCommand";

        /// <summary>
        /// Gets the active cortex event2 state
        /// </summary>
        public const string MercuryCortexEvent2GetCommand = "MercuryCortexEvent2GetCommand";

        /// <summary>
        /// Tells Mercury to set the license
        /// </summary>
        public const string MercurySetLicenseCommand = "MercurySetLicenseCommand";

        /// <summary>
        /// Commands the instrument for its modulation status
        /// </summary>
        public const string MercuryCmdIsModulatedEnabledCommand = "MercuryCmdIsModulatedEnabledCommand";

        /// <summary>
        /// Get the instrument's current model
        /// </summary>
        public const string MercuryGetInstrumentModelCommand = "MercuryGetInstrumentModelCommand";

        /// <summary>
        /// Set the instrument's current model
        /// </summary>
        public const string MercurySetInstrumentModelCommand = "MercurySetInstrumentModelCommand";

        /// <summary>
        /// Sets the unload pan end position
        /// </summary>
        public const string MercuryCortexUnloadPanEndSequenceSetCommand = "MercuryCortexUnloadPanEndSequenceSetCommand";

        /// <summary>
        /// Gets the unload pan end position
        /// </summary>
        public const string MercuryCortexUnloadPanEndSequenceGetCommand = "MercuryCortexUnloadPanEndSequenceGetCommand";

        /// <summary>
        /// Reads the display type the instrument is set to use. Like every name in this class, the
        /// string value matches the field name. Callers compile a const string into their own code,
        /// so changing a value here only reaches other assemblies once they are rebuilt.
        /// </summary>
        public const string MercuryGetDisplayTypeCommand = "MercuryGetDisplayTypeCommand";

        /// <summary>
        /// Writes the display type. It pairs with MercuryGetDisplayTypeCommand and follows the same
        /// naming pattern as the other Get/Set pairs in this class.
        /// </summary>
        public const string MercurySetDisplayTypeCommand = "MercurySetDisplayTypeCommand";

        /// <summary>
        /// Sets the Combined System Time Command (TGA2 option)
        /// </summary>
        public const string MercurySetCombinedSystemTimeCommand = "MercurySetCombinedSystemTimeCommand";
        /// <summary>
        /// Gets the Combined System Time Command (TGA2 option)
        /// </summary>
        public const string MercuryGetCombinedSystemTime = "MercuryGetCombinedSystemTime";

        /// <summary>
        /// Command to set the heat exchanger state with the gat phase manager. Will turn on or off the heat exchanger and start or stop the temperature control
        /// without stopping data collection.
        /// </summary>
        public const string MercuryCmdSetHeatExchangerEnableCommand = "MercuryCmdSetHeatExchangerEnableCommand";
        /// <summary>
        /// Gets the current state of the heat exchanger for the specified gas phase.
        /// </summary>
        public const string MercuryCmdGetHeatExchangerEnableCommand = "MercuryCmdGetHeatExchangerEnableCommand";

        /// <summary>
        /// Sets the gas type for a gas source.
        /// </summary>
        public const string MercuryGDMSetSourceTwoGasTypeCommand = "MercuryGDMSetSourceTwoGasTypeCommand";
        /// <summary>
        /// Gets the gas type for a gas source.
        /// </summary>
        public const string MercuryGDMGetSourceTwoGasTypeCommand = "MercuryGDMGetSourceTwoGasTypeCommand";

        /// <summary>
        /// Sets the gas 1 (sample) gas source.
        /// </summary>
        public const string MercuryGDMSetSampleGasInputCommand = "MercuryGDMSetSampleGasInputCommand";
        /// <summary>
        /// Gets the gas 1 (sample) gas source.
        /// </summary>
        public const string MercuryGDMGetSampleGasInputCommand = "MercuryGDMGetSampleGasInputCommand";

        /// <summary>
        /// Sets the Sample Error Stop state to stop or disable
        /// </summary>
        public const string MercuryGDMSetStopOnFlowErrorCommand = "MercuryGDMSetStopOnFlowErrorCommand";
        /// <summary>
        /// Gets the Sample Error Stop state of stop or disabled
        /// </summary>
        public const string MercuryGDMGetStopOnFlowErrorCommand = "MercuryGDMGetStopOnFlowErrorCommand";

        /// <summary>
        /// Set the (dry) sample gas flow rate on a GDM
        /// </summary>
        public const string MercuryGDMSetSampleFlowRateAction = "MercuryGDMSetSampleFlowRateAction";

        /// <summary>
        /// Get the (dry) sample gas flow rate on a GDM
        /// </summary>
        public const string MercuryGDMGetSampleFlowRateAction = "MercuryGDMGetSampleFlowRateAction";

        /// <summary>
        /// Turn of or pon the air cool value GDM
        /// </summary>
        public const string MercuryGDMSetAirCoolAction = "MercuryGDMSetAirCoolAction";

        /// <summary>
        /// Get the (dry) Balance Flow rate on a GDM
        /// </summary>
        public const string MercuryGDMGetBalanceFlowRateCommand = "MercuryGDMGetBalanceFlowRateCommand";

        /// <summary>
        /// Set the (dry) Balance Flow rate on a GDM
        /// </summary>
        public const string MercuryGDMSetBalanceFlowRateCommand = "MercuryGDMSetBalanceFlowRateCommand";

        /// <summary>
        /// Sets the gas source of gas 1 for dual source branch 1 of the TGA / LFA gas delivery modules
        /// </summary>
        public const string MercuryGDMSetSourceOneGasCommand = "MercuryGDMSetSourceOneGasCommand";

        /// <summary>
        /// Gets the gas source of gas 1 for dual source branch 1 of the TGA / LFA gas delivery modules
        /// </summary>
        public const string MercuryGDMGetSourceOneGasCommand = "MercuryGDMGetSourceOneGasCommand";

        /// <summary>
        /// Set the calibration factors for a gas delivery module
        /// </summary>
        public const string MercuryGDMSetCalibration = "MercuryGDMSetCalibration";

        /// <summary>
        /// Get the calibration factors for a gas delivery module
        /// </summary>
        public const string MercuryGDMGetCalibration = "MercuryGDMGetCalibration";

        /// <summary>
        /// Applies a valve voltage setting to the balance valve while in a temporary test mode
        /// </summary>
        public const string MercuryGDMSetBalanceValveVoltageCommand = "MercuryGDMSetBalanceValveVoltageCommand";

        /// <summary>
        /// Applies a valve voltage setting to the sample valve while in a temporary test mode
        /// </summary>
        public const string MercuryGDMSetSampleValveVoltageCommand = "MercuryGDMSetSampleValveVoltageCommand";

        /// <summary>
        /// Set the control valve settings
        /// </summary>
        public const string MercuryGDMSetControlValveSetting = "MercuryGDMSetControlValveSetting";

        /// <summary>
        /// Set the (dry) Balance Flow Az DAC value
        /// </summary>
        public const string MercuryGDMSetDryLineDACCommand = "MercuryGDMSetDryLineDACCommand";

        /// <summary>
        /// Get the (dry) Balance Flow AZ DAC value
        /// </summary>
        public const string MercuryGDMGetDryLineDACCommand = "MercuryGDMGetDryLineDACCommand";

        /// <summary>
        /// Set the (wet) Balance Flow AZ DAC value
        /// </summary>
        public const string MercuryGDMSetWetLineDACCommand = "MercuryGDMSetWetLineDACCommand";

        /// <summary>
        /// Get the (wet) Balance Flow DAC value
        /// </summary>
        public const string MercuryGDMGetWetLineDACCommand = "MercuryGDMGetWetLineDACCommand";

        /// <summary>
        /// Set the (wet) Balance Flow Rate
        /// </summary>
        public const string MercuryGDMSetWetLineFlowRateCommand = "MercuryGDMSetWetLineFlowRateCommand";

        /// <summary>
        /// Get the (wet) Balance Flow Rate
        /// </summary>
        public const string MercuryGDMGetWetLineFlowRateCommand = "MercuryGDMGetWetLineFlowRateCommand";

        /// <summary>
        /// Set the (dry) Balance Flow Rate
        /// </summary>
        public const string MercuryGDMSetDryLineFlowRateCommand = "MercuryGDMSetDryLineFlowRateCommand";

        /// <summary>
        /// Get the (dry) Balance Flow Rate
        /// </summary>
        public const string MercuryGDMGetDryLineFlowRateCommand = "MercuryGDMGetDryLineFlowRateCommand";
        /// <summary>
        /// Sets the gas type for a dual source branch of a GDM
        /// </summary>
        public const string MercuryGDMSetGasTypeCommand = "MercuryGDMSetGasTypeCommand";

        /// <summary>
        /// Gets the gas type for a dual source branch of a GDM
        /// </summary>
        public const string MercuryGDMGetGasTypeCommand = "MercuryGDMGetGasTypeCommand";

        /// <summary>
        /// Set the sample gas flow rate
        /// </summary>
        public const string MercuryBlendingGDMSetSampleFlowRateAction = "MercuryBlendingGDMSetSampleFlowRateAction";

        /// <summary>
        /// Get the sample gas flow rate
        /// </summary>
        public const string MercuryBlendingGDMGetSampleFlowRateAction = "MercuryBlendingGDMGetSampleFlowRateAction";

        /// <summary>
        /// Set the Gas 3 Flow Rate for Blending Option
        /// </summary>
        public const string MercuryBlendingGDMSetGas3FlowRateAction = "MercuryBlendingGDMSetGas3FlowRateAction";

        /// <summary>
        /// Get the Gas 3 Flow Rate for Blending Option
        /// </summary>
        public const string MercuryBlendingGDMGetGas3FlowRateAction = "MercuryBlendingGDMGetGas3FlowRateAction";

        /// <summary>
        /// Set the Gas 4 Flow Rate for Blending Option
        /// </summary>
        public const string MercuryBlendingGDMSetGas4FlowRateAction = "MercuryBlendingGDMSetGas4FlowRateAction";

        /// <summary>
        /// Get the Gas 4 Flow Rate for Blending Option
        /// </summary>
        public const string MercuryBlendingGDMGetGas4FlowRateAction = "MercuryBlendingGDMGetGas4FlowRateAction";

        /// <summary>
        /// Set the Gas 3 Type for Blending Option
        /// </summary>
        public const string MercuryBlendingGDMSetGas3Type = "MercuryBlendingGDMSetGas3Type";

        /// <summary>
        /// Get the Gas 3 Type for Blending Option
        /// </summary>
        public const string MercuryBlendingGDMGetGas3Type = "MercuryBlendingGDMGetGas3Type";

        /// <summary>
        /// Set the Gas 4 Type for Blending Option
        /// </summary>
        public const string MercuryBlendingGDMSetGas4Type = "MercuryBlendingGDMSetGas4Type";

        /// <summary>
        /// Get the Gas 4 Type for Blending Option
        /// </summary>
        public const string MercuryBlendingGDMGetGas4Type = "MercuryBlendingGDMGetGas4Type";

        /// <summary>
        /// Set the calibration factors for a blending gas delivery module
        /// </summary>
        public const string MercuryBlendingGDMSetCalibration = "MercuryBlendingGDMSetCalibration";

        /// <summary>
        /// Get the calibration factors for a blending gas delivery module
        /// </summary>
        public const string MercuryBlendingGDMGetCalibration = "MercuryBlendingGDMGetCalibration";

        /// <summary>
        /// Applies a valve voltage setting to the Gas 3 valve while in a temporary test mode
        /// </summary>
        public const string MercuryBlendingGDMSetGas3ValveVoltageCommand = "MercuryBlendingGDMSetGas3ValveVoltageCommand";

        /// <summary>
        /// Applies a valve voltage setting to the Gas 4 valve while in a temporary test mode
        /// </summary>
        public const string MercuryBlendingGDMSetGas4ValveVoltageCommand = "MercuryBlendingGDMSetGas4ValveVoltageCommand";

        /// <summary>
        /// Sets the valve solenoids over the PCA
        /// </summary>
        public const string MercuryBlendingGDMSetSolenoidCommand = "MercuryBlendingGDMSetSolenoidCommand";

        /// <summary>
        /// Homing an autosampler axis
        /// </summary>
        public const string MercuryCmdASSingleAxisHomeAction = "MercuryCmdASSingleAxisHomeAction";
        /// <summary>
        /// Move an autosampler axis to a location
        /// </summary>
        public const string MercuryCmdASSingleAxisGoToLocAction = "MercuryCmdASSingleAxisGoToLocAction";
        /// <summary>
        /// Move an autosampler axis by a distance
        /// </summary>
        public const string MercuryCmdASSingleAxisMoveDistAction = "MercuryCmdASSingleAxisMoveDistAction";
        /// <summary>
        /// Move the gripper to a position
        /// </summary>
        public const string MercuryCmdASGripperGoToPositionAction = "MercuryCmdASGripperGoToPositionAction";
        /// <summary>
        /// Resets the home position for a given axis (back to default)
        /// </summary>
        public const string MercuryCmdASSingleAxisResetHomeAction = "MercuryCmdASSingleAxisResetHomeAction";
        /// <summary>
        /// Stop motion request
        /// </summary>
        public const string MercuryCmdASStopMotionAction = "MercuryCmdASStopMotionAction";
        /// <summary>
        /// Move a pan
        /// </summary>
        public const string MercuryCmdASMovePanAction = "MercuryCmdASMovePanAction";

        /// <summary>
        /// Asks the autosampler how many pan positions its tray holds. Unlike most autosampler
        /// entries here it only reads a value, but it keeps the "Action" suffix of the neighbouring
        /// motion commands rather than "Command".
        /// </summary>
        public const string MercuryCmdASGetTrayCapacityAction = "MercuryCmdASGetTrayCapacityAction";
        /// <summary>
        /// Reset pan status
        /// </summary>
        public const string MercuryCmdASResetPanStatus = "MercuryCmdASResetPanStatus";
        /// <summary>
        /// Set if Autosampler is enable or disabled
        /// </summary>
        public const string MercuryCmdASSetEnabledCommand = "MercuryCmdASSetEnabledCommand";
        /// <summary>
        /// Get the current enable/disable state of the autosampler
        /// </summary>
        public const string MercuryCmdASGetEnabledCommand = "MercuryCmdASGetEnabledCommand";

        /// <summary>
        /// Sets the sequencing enabled flag for the Autosampler.
        /// </summary>
        public const string MercuryCmdASSetSequencingEnabled = "MercuryCmdASSetSequencingEnabled";

        /// <summary>
        /// Gets the sequencing enabled flag for the Autosampler.
        /// </summary>
        public const string MercuryCmdASGetSequencingEnabled = "MercuryCmdASGetSequencingEnabled";

        /// <summary>
        /// Move Lid
        /// </summary>
        public const string MercuryCmdASMoveLidAction = "MercuryCmdASMoveLidAction";

        /// <summary>
        /// Command to set the state of the active calflash.
        /// </summary>
        public const string MercuryAutoSamplerSetActiveCalFlash = "MercuryAutoSamplerSetActiveCalFlash";

        /// <summary>
        /// Command to set any or all of the stored Autosampler calibrations. These
        /// calibrations are literally getting stored out of the GAT process into one of (
        /// Default, Personal, or Active) storage areas.
        /// </summary>
        public const string MercuryAutoSamplerSetStoredCalibrations = "MercuryAutoSamplerSetStoredCalibrations";

        /// <summary>
        /// Command to get any or all of the stored Autosampler calibrations. These calibrations
        /// are literally getting stored out of the GAT process into one of ( Default, Personal,
        /// or Active) storage areas.
        /// This command will always return the values that are stored in the APP NvMem.
        /// </summary>
        public const string MercuryAutoSamplerGetStoredCalibrations = "MercuryAutoSamplerGetStoredCalibrations";

        /// <summary>
        /// Repeat means we've got to step back in the procedure and repeat, usually for a set
        /// number of times
        /// </summary>
        public const string MercuryRepeatSegment = "MercuryRepeatSegment";

        /// <summary>
        /// Repeat until means we step backwards until we get some other condition, like weight
        /// change.
        /// </summary>
        public const string MercuryRepeatUntilSegment = "MercuryRepeatUntilSegment";

        /// <summary>
        /// Run of tells instrument to start or stop data collection at this segment
        /// </summary>
        public const string MercuryDataOnOffSegment = "MercuryDataOnOffSegment";

        /// <summary>
        /// Set instrument to a fixed sampling interval
        /// </summary>
        public const string MercurySampleIntervalSegment = "MercurySampleIntervalSegment";

        /// <summary>
        /// Drip a data mark into the interval data
        /// </summary>
        public const string MercuryDataMarkSegment = "MercuryDataMarkSegment";

        /// <summary>
        /// Temperature ramp
        /// </summary>
        public const string MercuryRampSegment = "MercuryRampSegment";

        /// <summary>
        /// Temperature equilibrate
        /// </summary>
        public const string MercuryEquilibrateSegment = "MercuryEquilibrateSegment";

        /// <summary>
        /// Temperature hold
        /// </summary>
        public const string MercuryIsothermalSegment = "MercuryIsothermalSegment";

        /// <summary>
        /// DSC Modulated temperature
        /// </summary>
        public const string MercuryModulateTemperatureSegment = "MercuryModulateTemperatureSegment";

        /// <summary>
        /// Increment
        /// </summary>
        public const string MercuryIncrementSegment = "MercuryIncrementSegment";

        /// <summary>
        /// Initial
        /// </summary>
        public const string MercuryInitialSegment = "MercuryInitialSegment";

        /// <summary>
        /// Jumps to a specific location in the procedural index to know what to do next.
        /// </summary>
        public const string MercuryJumpSegment = "MercuryJumpSegment";

        /// <summary>
        /// Steps can happen in any method
        /// </summary>
        public const string MercuryStepSegment = "MercuryStepSegment";

        /// <summary>
        /// Tells instrument to turn on heater using a specific PID table
        /// </summary>
        public const string MercuryHeaterPidSegment = "MercuryHeaterPidSegment";

        /// <summary>
        /// Gas flow rate change
        /// </summary>
        public const string MercuryGasFlowRateSegment = "MercuryGasFlowRateSegment";

        /// <summary>
        /// Change of gas source
        /// </summary>
        public const string MercuryGasSelectSegment = "MercuryGasSelectSegment";

        /// <summary>
        /// Air cooling command
        /// </summary>
        public const string MercuryAirCoolSegment = "MercuryAirCoolSegment";

        /// <summary>
        /// MechTrayConfigrationState of the autosampler (0 = open 1 = close)
        /// </summary>
        public const string MercuryAutoSamplerMoveLidSegment = "MercuryAutoSamplerMoveLidSegment";

        /// <summary>
        /// X, Y location movements
        /// </summary>
        public const string MercuryAutoSamplerMovePanSegment = "MercuryAutoSamplerMovePanSegment";

        /// <summary>
        /// Activate / Deactivate Event1
        /// </summary>
        public const string MercuryEvent1Segment = "MercuryEvent1Segment";

        /// <summary>
        /// Activate / Deactivate Event2
        /// </summary>
        public const string MercuryEvent2Segment = "MercuryEvent2Segment";

        /// <summary>
        /// Abort the experiment with noted reason (user stops, sample too heavy
        /// </summary>
        public const string MercuryAbortSegment = "MercuryAbortSegment";

        /// <summary>
        /// Balance Flow Rate Segment
        /// </summary>
        public const string MercuryBalanceFlowRateSegment = "MercuryBalanceFlowRateSegment";

        /// <summary>
        /// HiRes Modulation
        /// </summary>
        public const string MercuryHiResSegment = "MercuryHiResSegment";

        /// <summary>
        /// Turn electromagnet On or Off
        /// </summary>
        public const string MercuryElectroMagnetSegment = "MercuryElectroMagnetSegment";

        /// <summary>
        /// Punches a pan when lid is opened
        /// </summary>
        public const string MercuryPunchPanSegment = "MercuryPunchPanSegment";

        /// <summary>
        /// Refill (water) Tank
        /// </summary>
        public const string MercuryLnpTankRefillSegment = "MercuryLnpTankRefillSegment";

        /// <summary>
        /// Fill (DI Water) Tank
        /// </summary>
        public const string MercuryLnpTankFillSegment = "MercuryLnpTankFillSegment";

        /// <summary>
        /// Toggle the IRC LN2 Pump state
        /// </summary>
        public const string MercuryLnpTogglePumpSegment = "MercuryLnpTogglePumpSegment";

        /// <summary>
        /// Blended Flow Rate Segment
        /// </summary>
        public const string MercuryBlendedFlowSegment = "MercuryBlendedFlowSegment";

        /// <summary>
        /// Blended Ramp Segment
        /// </summary>
        public const string MercuryBlendedRampSegment = "MercuryBlendedRampSegment";

        /// <summary>
        /// Blended Step Segment
        /// </summary>
        public const string MercuryBlendedStepSegment = "MercuryBlendedStepSegment";

        /// <summary>
        /// Increment
        /// </summary>
        public const string MercuryBlendedIncrementSegment = "MercuryBlendedIncrementSegment";

        /// <summary>
        /// Blended Gas Selection Type
        /// </summary>
        public const string MercuryBlendedSelectTypeSegment = "MercuryBlendedSelectTypeSegment";

        /// <summary>
        /// Conduct a IR Xenon Bulb Check
        /// </summary>
        public const string MercuryIRFurnaceBulbCheckSegment = "MercuryIRFurnaceBulbCheckSegment";

        /// <summary>
        /// Shutter moves
        /// </summary>
        public const string MercuryShutterSegment = "MercuryShutterSegment";

        /// <summary>
        /// Perform a PCA exposure command.
        /// </summary>
        public const string MercuryPcaExposureSegment = "MercuryPcaExposureSegment";

        /// <summary>
        /// Camera command.
        /// </summary>
        public const string MercuryCameraSegment = "MercuryCameraSegment";

        /// <summary>
        /// Dynamic Camera command
        /// </summary>
        public const string MercuryCameraDynamicSegment = "MercuryCameraDynamicSegment";

        /// <summary>
        /// Video camera Start/Stop Command
        /// </summary>
        public const string MercuryCameraVideoSegment = "MercuryCameraVideoSegment";

        /// <summary>
        /// Start/Stop Dynamic Video
        /// </summary>
        public const string MercuryDynamicVideoSegment = "MercuryDynamicVideoSegment";

        /// <summary>
        /// Tell the Samplr extender to close the lid from the bakeout detector position after returning to ambient temp
        /// </summary>
        public const string MercuryBakeoutLidPositionSegment = "MercuryBakeoutLidPositionSegment";

        /// <summary>
        /// Perform Ecal Segment
        /// </summary>
        public const string MercuryPerformEcalSegment = "MercuryPerformEcalSegment";

        /// <summary>
        /// Gets the heartbeat status of the Cortex
        /// </summary>
        public const string MercuryGetCortexHeartbeatStatusCommand = "MercuryGetCortexHeartbeatStatusCommand";

        /// <summary>
        /// Gets the heartbeat status of the autosampler
        /// </summary>
        public const string MercuryGetAutoSamplerHeartbeatStatusCommand = "MercuryGetAutoSamplerHeartbeatStatusCommand";

        /// <summary>
        /// Gets the heartbeat status of the GDM
        /// </summary>
        public const string MercuryGetGDMHeartbeatStatusCommand = "MercuryGetGDMHeartbeatStatusCommand";

        /// <summary>
        /// Gets the heartbeat status of the FEP
        /// </summary>
        public const string MercuryGetFEPHeartbeatStatusCommand = "MercuryGetFEPHeartbeatStatusCommand";

        /// <summary>
        /// Gets the heartbeat status of the FCM
        /// </summary>
        public const string MercuryGetFCMHeartbeatStatusCommand = "MercuryGetFCMHeartbeatStatusCommand";

        /// <summary>
        /// Gets the heartbeat status of the LNP
        /// </summary>
        public const string MercuryGetLNPHeartbeatStatusCommand = "MercuryGetLNPHeartbeatStatusCommand";

        /// <summary>
        /// Gets the heartbeat status of the PCU
        /// </summary>
        public const string MercuryGetPCUHeartbeatStatusCommand = "MercuryGetPCUHeartbeatStatusCommand";

        /// <summary>
        /// Tells the FEP to return its error list
        /// </summary>
        public const string TMAGetFEPGetActiveErrorCommand = "TMAGetFEPGetActiveErrorCommand";

        /// <summary>
        /// Command FEP transducer to start pre weight calibration
        /// </summary>
        public const string MercuryTransducerGetWeightCalCommand = "MercuryTransducerGetWeightCalCommand";

        /// <summary>
        /// Command FEP to get results from pre weight calibration
        /// </summary>
        public const string MercuryTransducerGetPreWeighData = "MercuryTransducerGetPreWeighData";

        /// <summary>
        /// Command FEP to get results from weight calibration
        /// </summary>
        public const string MercuryTransducerGetWeightCalResultsCommand = "MercuryTransducerGetWeightCalResultsCommand";
    }
}
