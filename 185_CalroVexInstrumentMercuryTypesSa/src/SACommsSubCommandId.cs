/*
 * Holds the numeric sub-command ids for the SA as uint constants, grouped under headings for the
 * GDM, the auto-sampler, the FEP and the HCB boards. Many names repeat a string constant in
 * SAAction, so an action named there can be paired with its number here. The version, boot, error,
 * heartbeat and programming ids, the plain Status ids and the motor stop and reset ids have no
 * SAAction string. Because the fields are const, callers keep their own compiled copies of each
 * value. ExcludeFromCodeCoverage keeps coverage tools from counting the class.
 */
using System.Diagnostics.CodeAnalysis;

namespace CalroVex.InstrumentMercuryTypesSa
{
    // NOTE! Do not assume that the values are contiguous.

    [ExcludeFromCodeCoverage]
    public static class SACommsSubCommandId
    {
        /// <summary>
        /// These three status ids come first and sit outside the board headings below; none has an
        /// SAAction name.
        /// </summary>
        public const uint SAASMotionStatus                            = 67248130u;
        public const uint SAGdMassFlowCalibrationStatus               = 67272709u;
        public const uint SAASSampleStatus                            = 67248133u;

        // GDM Commands
        public const uint MercurySAGDMGetVersionCommand               = 67141633u;
        /// <summary>
        /// Each board has its own run of version, cboot version, active error, heartbeat and
        /// programming ids; the GDM run starts just above with MercurySAGDMGetVersionCommand.
        /// </summary>
        public const uint MercurySAGDMGetCbootVersionCommand          = 67141634u;
        public const uint MercurySAGDMGetActiveErrorsCommand          = 67141636u;
        /// <summary>
        /// MercurySAGDMHeartbeatStatus and MercurySAGetGDMHeartbeatStatusCommand are two different
        /// ids, one named with Get and one without; the same split recurs for each board's
        /// heartbeat.
        /// </summary>
        public const uint MercurySAGDMHeartbeatStatus                 = 67272705u;
        public const uint MercurySAGetGDMHeartbeatStatusCommand       = 67141635u;
        public const uint MercurySAGDMProgramApplicationCommand       = 67207169u;
        public const uint MercurySAGDMProgramBootloaderCommand        = 67207170u;
        /// <summary>
        /// From here to SAGetMakeupPumpEnable each name equals an SAAction constant, so a lookup
        /// keyed by that string can return the number given here.
        /// </summary>
        public const uint SASetTotalGasFlowRateCommand                = 67207172u;
        public const uint SAGetTotalGasFlowRate                       = 67141638u;
        public const uint SAGetBalancePurgeFlowRate                   = 67141639u;
        public const uint SAPulseMakeupOutputCommand                  = 67207185u;
        public const uint SASetVenturiStateCommand                    = 67207186u;
        public const uint SAStartMassFlowCalibrationCommand           = 67207183u;
        public const uint SASetStandbyHumidityCommand                 = 67207182u;
        public const uint SAGetStandbyHumidityCommand                 = 67141648u;
        public const uint SAResetMakeupPumpCommand                    = 67207187u;
        public const uint SAGetMakeupPumpCounterCommand               = 67141652u;
        public const uint SAResetDryingPumpCommand                    = 67207188u;
        public const uint SAGetResetDryingPumpCommand                 = 67141653u;
        public const uint SAGetMakeupPumpProcedureCounterCommand      = 67141650u;
        public const uint SAGetDryingPumpProcedureCounterCommand      = 67141651u;
        public const uint SACmdSetProcedureAction                     = 67174401u;
        public const uint SACmdModifyProcedureCommand                 = 67174402u;
        public const uint SACmdGetProcedureAction                     = 67108865u;
        public const uint SACmdGetModifyProcedureCommand              = 67108866u;
        public const uint SASetMakeupPumpEnableCommand                = 67174403u;
        public const uint SAGetMakeupPumpEnable                       = 67108868u;
        // AutoSampler Commands
        public const uint SAASMovePanToFrontCommand                   = 50409492u;
        public const uint SAGetAccessoryStatusCommand                 = 67108867u;

        /// <summary>
        /// The stop-on condition ids pair with the SAAction strings of the same names, with Set and
        /// Get each having its own number.
        /// </summary>
        public const uint SASetStopOnSauratorFluidCommand             = 67174404u;
        public const uint SAGetStopOnSauratorFluidCommand             = 67108869u;
        public const uint SASetStopOnAuxGasConcCommand                = 67174405u;
        public const uint SAGetStopOnAuxGasConcCommand                = 67108870u;
        // AutoSampler Commands
        public const uint SAASGetVersionCommand                       = 67117057u;
        public const uint SAASGetCBootVersionCommand                  = 67117058u;
        public const uint SAASGetActiveErrorCommand                   = 67117060u;
        public const uint SAASHeartbeatStatus                         = 67248129u;
        public const uint SAASGetHeartbeatStatusCommand               = 67117059u;
        public const uint MercurySAASProgramApplicationCommand        = 67182593u;
        public const uint MercurySAASProgramBootloaderCommand         = 67182594u;
        public const uint SAASSetLoadSamplePanCommand                 = 50409490u;
        public const uint SAASSetUnLoadSamplePanCommand               = 50409491u;
        public const uint SAASSetMotorMotionCommand                   = 67182597u;
        public const uint SAASOpenFurnaceCommand                      = 67182610u;
        public const uint SAASCloseFurnaceCommand                     = 67182611u;
        /// <summary>
        /// SAASStopMotionCommand has no SAAction string of the same name, so a name lookup starting
        /// from SAAction cannot reach it.
        /// </summary>
        public const uint SAASStopMotionCommand                       = 50409474u;
        public const uint SAASSetPanPunchForceCalibration             = 67182598u;
        public const uint SAASGetPanPunchForceCalibration             = 67117062u;
        public const uint SAASSetTrayTypeCommand                      = 67182609u;
        public const uint SAASGetTrayTypeCommand                      = 67117067u;
        public const uint SAASEnablePanPunchCommand                   = 67182608u;
        public const uint SAASGetLoadSamplePanCommand                 = 67117064u;
        public const uint SAASGetPanPunchEnableCommand                = 67117066u;
        /// <summary>
        /// SACmdResetAllMotorsCommand, like SAASStopMotionCommand, has no same-named SAAction
        /// string.
        /// </summary>
        public const uint SACmdResetAllMotorsCommand                  = 50409497u;

        // FEP CmmanssubCommands
        public const uint MercurySAFEPGetVersionCommand               = 67133441u;
        /// <summary>
        /// The FEP run lists MercurySAGetFEPHeartbeatStatusCommand before the heartbeat status, and
        /// it has a programming id for the application only, with no bootloader entry.
        /// </summary>
        public const uint MercurySAFEPGetCbootVersionCommand          = 67133444u;
        public const uint MercurySAFEPGetActiveErrorsCommand          = 67133443u;
        public const uint MercurySAFEPHeartbeatStatus                 = 67264515u;
        public const uint MercurySAGetFEPHeartbeatStatusCommand       = 67133442u;
        public const uint MercurySAFEPProgramApplicationCommand       = 67198981u;

        /// <summary>
        /// The balance weighing ids follow; all but SAFepWeightCalStatus, SAFepTareStatus and
        /// SAFepSetPanListForTareCommand share a name with an SAAction string.
        /// </summary>
        public const uint SAFepStartWeightCalCommand                  = 50401280u;
        public const uint SAFepContinueWeightCalCommand               = 50401281u;
        public const uint SAFepStopWeightCalCommand                   = 50401282u;
        public const uint SAFepSetWeightCommand                       = 50401283u;
        public const uint SAFepGetWeightCalStatus                     = 67133446u;
        /// <summary>
        /// SAFepGetWeightCalStatus and SAFepWeightCalStatus carry different numbers, and only the
        /// Get form has an SAAction string; the tare and HCB calibration status pairs follow the
        /// same pattern.
        /// </summary>
        public const uint SAFepWeightCalStatus                        = 67264516u;
        public const uint SAGetInitialWeightCommand                   = 67133453u;
        public const uint SASetUserSelectedWeightRangeCommand         = 67198996u;
        public const uint SAGetUserSelectedWeightRange                = 67133458u;
        public const uint SAStartWeightTareCommand                    = 50401290u;
        public const uint SAStopWeightTareCommand                     = 50401291u;
        public const uint SAClearTareCommand                          = 50401286u;
        public const uint SAFepGetTareStatus                          = 67133447u;
        public const uint SAFepTareStatus                             = 67264517u;
        public const uint SAFepSetPanListForTareCommand               = 50401311u;
        public const uint SASetBalanceTemperatureCommand              = 67198992u;
        public const uint SAGetBalanceTemperatureCommand              = 67133454u;
        public const uint SASetBalanceHousingTempCalCommand           = 67198993u;
        public const uint SAGetBalanceHousingTempCalCommand           = 67133455u;
        public const uint SASetMagnetCal                              = 50401309u;
        public const uint SAGetMagnetCal                              = 67133451u;
        // HCB Commands
        public const uint MercurySAHCBGetVersionCommand               = 67125251u;
        public const uint MercurySAHCBGetCbootVersionCommand          = 67125252u;
        public const uint MercurySAHCBGetActiveErrorsCommand          = 67125254u;
        public const uint MercurySAHCBHeartbeatStatus                 = 67256325u;
        public const uint MercurySAGetHCBHeartbeatStatusCommand       = 67125253u;
        public const uint MercurySAHCBProgramApplicationCommand       = 67190787u;
        public const uint MercurySAHCBProgramBootloaderCommand        = 67190788u;

		/// <summary>
		/// HCB temperature calibration and control ids follow, each with a same-named SAAction
		/// string except SAHCBTempCalStatus.
		/// </summary>
		public const uint SAHCBStartTempCalCommand                    = 67190790u;
        public const uint SAHCBGetTempCalCommand                      = 67125249u;
        public const uint SAHCBSetTempCalCommand                      = 67190785u;

		public const uint SAHCBGetTempCalStatus                       = 67125256u;
        public const uint SAHCBTempCalStatus                          = 67256327u;
        public const uint SASetTemperatureControlCommand              = 67190791u;
        public const uint SASetStandbyTemperatureCommand              = 67190789u;
        public const uint SAGetStandbyTemperatureCommand              = 67125255u;
        public const uint SASetExternalTempControlCmd                 = 67190792u;
        public const uint SAGetExternalTempControlCmd                 = 67125257u;
        /// <summary>
        /// The BGDM standby gas-4 pair sits at the end of the HCB section and matches the last two
        /// SAAction strings.
        /// </summary>
        public const uint SABGDMSetStandbyGas4ConCommand              = 50425867u;
        public const uint SABGDMGetStandbyGas4ConCommand              = 50360330u;
    }
}
