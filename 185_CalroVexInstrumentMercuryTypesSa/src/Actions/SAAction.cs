/*
 * Names the SA actions as string constants whose values repeat their own names, grouped by area:
 * gas flow, pumps and procedures; stop conditions; balance weighing, tare and calibration; HCB
 * temperature control; auto-sampler pan, furnace and tray moves; and humidity, blended-gas and
 * abort segments. A same-named numeric id in SACommsSubCommandId exists for every name from the
 * gas-flow group through the pan-punch group except SAFepGetWeightCalCommand, and for the two BGDM
 * entries. A string action can therefore be matched to its id by name.
 */
namespace CalroVex.InstrumentMercuryTypesSa.Actions
{
    /// <summary>
    /// Only const fields, so callers compile each string into their own code; changing a value
    /// means rebuilding every assembly that reads it.
    /// </summary>
    public static class SAAction
    {
        /// <summary>
        /// Each value is its constant's name spelled the same way; renaming a constant without its
        /// string leaves the text that other code compares unchanged.
        /// </summary>
        public const string SASetTotalGasFlowRateCommand                = "SASetTotalGasFlowRateCommand";
        public const string SAGetTotalGasFlowRate                       = "SAGetTotalGasFlowRate";
        public const string SAGetBalancePurgeFlowRate                   = "SAGetBalancePurgeFlowRate";
        public const string SAPulseMakeupOutputCommand                  = "SAPulseMakeupOutputCommand";
        public const string SASetVenturiStateCommand                    = "SASetVenturiStateCommand";
        public const string SAStartMassFlowCalibrationCommand           = "SAStartMassFlowCalibrationCommand";
        public const string SASetStandbyHumidityCommand                 = "SASetStandbyHumidityCommand";
        public const string SAGetStandbyHumidityCommand                 = "SAGetStandbyHumidityCommand";
        /// <summary>
        /// Reset and counter reads for the makeup and drying pumps come in parallel names, one set
        /// per pump.
        /// </summary>
        public const string SAResetMakeupPumpCommand                    = "SAResetMakeupPumpCommand";
        public const string SAGetMakeupPumpCounterCommand               = "SAGetMakeupPumpCounterCommand";
        public const string SAResetDryingPumpCommand                    = "SAResetDryingPumpCommand";
        public const string SAGetResetDryingPumpCommand                 = "SAGetResetDryingPumpCommand";
        public const string SAGetMakeupPumpProcedureCounterCommand      = "SAGetMakeupPumpProcedureCounterCommand";
        public const string SAGetDryingPumpProcedureCounterCommand      = "SAGetDryingPumpProcedureCounterCommand";
        /// <summary>
        /// Set and Get forms here are separate actions, each with its own id in
        /// SACommsSubCommandId.
        /// </summary>
        public const string SACmdSetProcedureAction                     = "SACmdSetProcedureAction";
        public const string SACmdModifyProcedureCommand                 = "SACmdModifyProcedureCommand";
        public const string SACmdGetProcedureAction                     = "SACmdGetProcedureAction";
        public const string SACmdGetModifyProcedureCommand              = "SACmdGetModifyProcedureCommand";
        public const string SASetMakeupPumpEnableCommand                = "SASetMakeupPumpEnableCommand";
        public const string SAGetMakeupPumpEnable                       = "SAGetMakeupPumpEnable"; 
        public const string SAGetAccessoryStatusCommand                 = "SAGetAccessoryStatusCommand";

        /// <summary>
        /// The stop-on conditions come as Set and Get pairs, one pair for SauratorFluid and one for
        /// AuxGasConc.
        /// </summary>
        public const string SASetStopOnSauratorFluidCommand             = "SASetStopOnSauratorFluidCommand";
        public const string SAGetStopOnSauratorFluidCommand             = "SAGetStopOnSauratorFluidCommand";
        public const string SASetStopOnAuxGasConcCommand                = "SASetStopOnAuxGasConcCommand";
        public const string SAGetStopOnAuxGasConcCommand                = "SAGetStopOnAuxGasConcCommand";
        
        /// <summary>
        /// Balance weighing actions: weight calibration start, continue, stop and set; tare start,
        /// stop, status and clear; weight range; and balance, housing and magnet calibration.
        /// </summary>
        public const string SAFepStartWeightCalCommand                  = "SAFepStartWeightCalCommand";
        public const string SAFepContinueWeightCalCommand               = "SAFepContinueWeightCalCommand";
        public const string SAFepStopWeightCalCommand                   = "SAFepStopWeightCalCommand";
        public const string SAFepSetWeightCommand                       = "SAFepSetWeightCommand";
        /// <summary>
        /// SAFepGetWeightCalCommand is the one name in this group with no same-named id in
        /// SACommsSubCommandId, which holds SAFepGetWeightCalStatus and SAFepWeightCalStatus but
        /// not this name.
        /// </summary>
        public const string SAFepGetWeightCalCommand                    = "SAFepGetWeightCalCommand";
        public const string SAFepGetWeightCalStatus                     = "SAFepGetWeightCalStatus";
        public const string SAGetInitialWeightCommand                   = "SAGetInitialWeightCommand";
        public const string SASetUserSelectedWeightRangeCommand         = "SASetUserSelectedWeightRangeCommand";
        public const string SAGetUserSelectedWeightRange                = "SAGetUserSelectedWeightRange";
        public const string SAStartWeightTareCommand                    = "SAStartWeightTareCommand";
        public const string SAStopWeightTareCommand                     = "SAStopWeightTareCommand";
        public const string SAFepGetTareStatus                          = "SAFepGetTareStatus";
        public const string SAClearTareCommand                          = "SAClearTareCommand";
        public const string SASetBalanceTemperatureCommand              = "SASetBalanceTemperatureCommand";
        public const string SAGetBalanceTemperatureCommand              = "SAGetBalanceTemperatureCommand";
        public const string SASetBalanceHousingTempCalCommand           = "SASetBalanceHousingTempCalCommand";
        public const string SAGetBalanceHousingTempCalCommand           = "SAGetBalanceHousingTempCalCommand";
        public const string SASetMagnetCal                              = "SASetMagnetCal";
        public const string SAGetMagnetCal                              = "SAGetMagnetCal";

        /// <summary>
        /// HCB temperature calibration and control actions; each has a same-named id in the HCB
        /// section of SACommsSubCommandId.
        /// </summary>
        public const string SAHCBStartTempCalCommand                    = "SAHCBStartTempCalCommand";
        public const string SAHCBGetTempCalCommand                      = "SAHCBGetTempCalCommand";
        public const string SAHCBSetTempCalCommand                      = "SAHCBSetTempCalCommand";
        public const string SAHCBGetTempCalStatus                       = "SAHCBGetTempCalStatus";
        public const string SASetTemperatureControlCommand              = "SASetTemperatureControlCommand";
        public const string SASetStandbyTemperatureCommand              = "SASetStandbyTemperatureCommand";
        public const string SAGetStandbyTemperatureCommand              = "SAGetStandbyTemperatureCommand";
        public const string SASetExternalTempControlCmd                 = "SASetExternalTempControlCmd";
        public const string SAGetExternalTempControlCmd                 = "SAGetExternalTempControlCmd";

        /// <summary>
        /// Auto-sampler actions take the SAAS prefix. Their ids in SACommsSubCommandId are spread
        /// over two sections there, with SAASMovePanToFrontCommand apart from the load and unload
        /// ids.
        /// </summary>
        public const string SAASSetLoadSamplePanCommand                 = "SAASSetLoadSamplePanCommand";
        public const string SAASSetUnLoadSamplePanCommand               = "SAASSetUnLoadSamplePanCommand";
        public const string SAASSetMotorMotionCommand                   = "SAASSetMotorMotionCommand";
        public const string SAASOpenFurnaceCommand                      = "SAASOpenFurnaceCommand";
        public const string SAASCloseFurnaceCommand                     = "SAASCloseFurnaceCommand";
        public const string SAASMovePanToFrontCommand                   = "SAASMovePanToFrontCommand";
        
        /// <summary>
        /// Pan-punch force calibration, tray type and punch enable come as Set/Get or Enable/Get
        /// pairs.
        /// </summary>
        public const string SAASSetPanPunchForceCalibration             = "SAASSetPanPunchForceCalibration";
        public const string SAASGetPanPunchForceCalibration             = "SAASGetPanPunchForceCalibration";
        public const string SAASSetTrayTypeCommand                      = "SAASSetTrayTypeCommand";
        public const string SAASGetTrayTypeCommand                      = "SAASGetTrayTypeCommand";
        public const string SAASEnablePanPunchCommand                   = "SAASEnablePanPunchCommand";
        public const string SAASGetLoadSamplePanCommand                 = "SAASGetLoadSamplePanCommand";
        public const string SAASGetPanPunchEnableCommand                = "SAASGetPanPunchEnableCommand";

        /// <summary>
        /// From here to SABlendedIncrementSegment the names have no same-named id in
        /// SACommsSubCommandId, so matching by name finds nothing for them.
        /// </summary>
        public const string SAHumidity                                  = "SAHumidity";
        public const string SAIncrementHumidity                         = "SAIncrementHumidity";
        public const string SAStepHumidity                              = "SAStepHumidity";
        public const string SARampHumidity                              = "SARampHumidity";
        public const string SADrySample                                 = "SADrySample";
        public const string SARampBalanceFlow                           = "SARampBalanceFlow";
        /// <summary>
        /// SAAbort and SAStepHumidityAbort are two separate strings; matching one does not match
        /// the other.
        /// </summary>
        public const string SAAbort                                     = "SAAbort";
        public const string SAStepHumidityAbort                         = "SAStepHumidityAbort";
        /// <summary>
        /// The four SABlended names cover flow, ramp, step and increment segments, the same kinds
        /// as the humidity names above them.
        /// </summary>
        public const string SABlendedFlowSegment                        = "SABlendedFlowSegment";
        public const string SABlendedRampGasSegment                     = "SABlendedRampGasSegment";
        public const string SABlendedStepGasSegment                     = "SABlendedStepGasSegment";
        public const string SABlendedIncrementSegment                   = "SABlendedIncrementSegment";
        /// <summary>
        /// The BGDM standby gas-4 pair does have ids in SACommsSubCommandId, unlike the segment
        /// names just above.
        /// </summary>
        public const string SABGDMSetStandbyGas4ConCommand              = "SABGDMSetStandbyGas4ConCommand";
        public const string SABGDMGetStandbyGas4ConCommand              = "SABGDMGetStandbyGas4ConCommand";

    }
}
