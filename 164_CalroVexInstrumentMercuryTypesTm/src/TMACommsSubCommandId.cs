/*
 * Holds uint constants naming TMA instrument commands and statuses. Command classes pass them as
 * the first argument to their base constructors, as the procedure commands do with
 * TMACmdSetProcedureAction and TMACmdGetProcedureAction. The entries are grouped by name
 * (statuses, gas, procedure, preferences, cooler, force, probe, furnace, temperature, calibration,
 * relative humidity, humidity accessory), not by numeric value. Because these are const fields,
 * their values are inlined into every assembly that references them, so changing one requires
 * recompiling all callers. Values are not unique: two pairs of names share a value.
 */
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTma
{
    /// <summary>
    /// TMA command and status identifiers
    /// </summary>
    public static class TMACommsSubCommandId
    {

        /// <summary>
        /// The status entries are not in numeric order; TMAPhaseCalStatus, for example, is listed
        /// before the smaller TMAOscillatoryComplianceCalStatus. Code must not assume the values
        /// are sorted.
        /// </summary>
        public const uint TMAForceCoilCalibrationStatus = 100802562u;
        public const uint TMAForceCoilDiagnosticStatus = 100802563u;
        public const uint TMAForceCalibrationStatus = 100802564u;
        public const uint TMAForceDiagnosticStatus = 100802565u;
        /// <summary>
        /// TMAGetForceCalibrationStatus is listed among the statuses, but its value differs from
        /// the neighbouring status entries.
        /// </summary>
        public const uint TMAGetForceCalibrationStatus = 100671490u;
        public const uint TMAProbeControlStatus = 100802566u;
        public const uint TMAGetForceCoilCalibrationStatus = 100671489u;
        public const uint TMAFurnacePositionStatus = 100802575u;
        public const uint TMAFepSensorStatus = 100802573u;
        public const uint TMAPhaseCalStatus = 100802579u;
        public const uint TMAOscillatoryComplianceCalStatus = 100802578u;
        public const uint TMAProbeCalibrationStatus = 100802572u;
        public const uint TMAFEPMeasureCommandDoneStatus = 100802580u;
        public const uint TMARHFEPSensorStatus = 100802593u;

        /// <summary>
        /// Each gas Set/Get pair is matched only by name. The Gas1 and Gas2 values are not
        /// adjacent, so each value has to be looked up individually.
        /// </summary>
        public const uint TmaCmdSetGas1Type = 16875527u;
        public const uint TmaCmdGetGas1Type = 16809994u;
        public const uint TmaCmdSetGas2Type = 16875523u;
        public const uint TmaCmdGetGas2Type = 16809992u;

        /// <summary>
        /// These two values are the sub-command ids of the procedure set and get command classes.
        /// </summary>
        public const uint TMACmdSetProcedureAction = 100728833u;
        public const uint TMACmdGetProcedureAction = 100663297u;
        public const uint TMACmdModifyProcedureCommand = 100728834u;
        public const uint TMACmdGetModifyProcedureCommand = 6291458u;
        /// <summary>
        /// TmaCmdSetPreferencesCommand and TmaCmdGetPreferencesCommand pass these two values to
        /// their base constructors.
        /// </summary>
        public const uint TMACmdSetPreferencesCommand = 100728835u;
        public const uint TMACmdGetPreferencesCommand = 100663299u;

        /// <summary>
        /// The MCA cooler set and get command classes use these two values.
        /// </summary>
        public const uint TmaCmdSetMCACoolerCommand = 100728836u;
        public const uint TmaCmdGetMCACoolerCommand = 100663300u;
        public const uint TmaCmdGetEnhancedModeEnableCommand = 100663302u;
        public const uint TmaCmdGetAccessoryCommand = 100663303u;

        /// <summary>
        /// Force, probe, furnace and temperature commands are grouped here by name. Their numeric
        /// values are interleaved with those of other groups.
        /// </summary>
        public const uint TmaCmdSetForceCommand = 100737032u;
        public const uint TmaCmdMeasureSampleLengthCommand = 100737047u;
        public const uint TmaCmdZeroProbeLength = 100737048u;

        public const uint TmaFEPStartForceCal = 100737028u;
        public const uint TmaFEPContinueForceCal = 100737029u;
        public const uint TmaCmdMoveProbeUp = 100737045u;
        public const uint TmaCmdMoveProbeDown = 100737044u;
        public const uint TmaCmdSinglePointTempCal = 100737043u;
        public const uint TmaCmdGetSinglePointTempCal = 100671499u;

        public const uint TMAFEPGetForceCal = 100671491u;
        public const uint TMAFEPSetForceCal = 100737031u;
        public const uint TmaCmdSetProbeCal = 100737050u;
        public const uint TmaCmdGetProbeCal = 100671500u;
        public const uint TmaCmdStartProbeCal = 100737049u;
        public const uint TmaCmdSetProbeType = 100737051u;
        public const uint TmaCmdGetProbeType = 100671501u;
        public const uint TmaCmdFurnaceOpen = 100737033u;
        public const uint TmaCmdFurnaceClose = 100737034u;
        public const uint TmaCmdsetStandByTemp = 100737052u;
        public const uint TmaCmdGetStandByTemp = 100671503u;
        public const uint TmaCmdSetTemp = 100737037u;
        public const uint TmaCmdGetTemp = 100671492u;
        public const uint TmaCmdSetTempCal = 100737042u;
        public const uint TmaCmdGetTempCal = 100671498u;
        public const uint TmaCmdSetPreloadForce = 100737054u;
        public const uint TmaCmdGetPreloadForce = 100671505u;

        /// <summary>
        /// The force-coil calibration start and continue entries sit apart from the force
        /// calibration entries above, although their values lie close to them.
        /// </summary>
        public const uint TmaFEPStartForceCoilCal = 100737025u;
        public const uint TmaFEPContinueForceCoilCal = 100737026u;

        /// <summary>
        /// Tabs align these values differently from the surrounding lines; the values themselves
        /// are ordinary uint constants.
        /// </summary>
        public const uint TMACmdSetCoolerType					= 100737046u;
        public const uint TMACmdGetCoolerType					= 100671502u;
        public const uint TmaCmdGetFurnacePositionState         = 100671509u;

        /// <summary>
        /// This value is the same as TmaCmdSetMTMACTECalConstant below. Dispatch by value cannot
        /// tell the two apart, and a switch using both as case labels will not compile.
        /// </summary>
        public const uint TmaCmdSetMTMACalConstant = 100737072u;
        /// <summary>
        /// This value is the same as TmaCmdGetMTMACTECalConstant below, with the same effect on
        /// switches and lookups as the Set pair.
        /// </summary>
        public const uint TmaCmdGetMTMACalConstant = 100671518u;
        public const uint TMACmdStartPhaseCal = 100737068u;
        public const uint TMACmdSetPhaseCal = 100737070u;
        public const uint TMACmdStopPhaseCal = 100737069u;
        public const uint TMACmdGetPhaseCal = 100671516u;
        public const uint TmaCmdSetCTECalConstant = 100737071u;
        public const uint TmaCmdGetCTECalConstant = 100671517u;
        public const uint TMACmdGetOscillatoryCal = 100671514u;
        public const uint TMACmdSetOscillatoryCal = 100737067u;
        public const uint TMACmdStartOscillatoryCal = 100737065u;
        public const uint TMACmdStopOscillatoryCal = 100737066u;
        /// <summary>
        /// Shares its value with TmaCmdSetMTMACalConstant above, so a lookup by value finds either
        /// name.
        /// </summary>
        public const uint TmaCmdSetMTMACTECalConstant = 100737072u;
        /// <summary>
        /// Shares its value with TmaCmdGetMTMACalConstant above.
        /// </summary>
        public const uint TmaCmdGetMTMACTECalConstant = 100671518u;

        /// <summary>
        /// The continue-phase-cal command and the phase-cal status getter appear after the other
        /// phase-cal entries. Their values fall between and after the start, stop and set values.
        /// </summary>
        public const uint TMACmdContinuePhaseCal = 100737073u;
        public const uint TMAGetPhaseCalStatus = 100671515u;

        public const uint TMACmdGetInitialLengthCommand = 100671508u;
        public const uint TmaCmdGetStageMotorCal = 100671510u;
        public const uint TmaCmdGetRangeCal = 100671506u;
        public const uint TmaCmdGetFilmFiberOffset = 100671512u;

        /// <summary>
        /// TMAFEPCriticalStatus is listed beside a command, though its value matches the pattern of
        /// the status entries at the top.
        /// </summary>
        public const uint TMACmdSetStageMotorCal = 100737060u;
        public const uint TMAFEPCriticalStatus = 100802568u;

        public const uint TmaCmdGetGeometryFactorCommand = 100671519u;
        public const uint TmaCmdGetStrainFactorCommand = 100671520u;
        public const uint TmaCmdGetStressFactorCommand = 100671521u;

        public const uint TmaCmdGetElectronicCalibration = 100671493u;

        /// <summary>
        /// The probe-cal continue and start getter entries are separate from the other probe-cal
        /// entries.
        /// </summary>
        public const uint TmaCmdContinueProbeCal = 100737063u;
        public const uint TmaCmdGetStartProbeCal = 100671522u;

        // Relative Humidity Accessory
        public const uint TmaRHSetPurgeTableCommand = 100737075u;
        /// <summary>
        /// The relative humidity accessory entries follow the same naming scheme as the Set/Get
        /// pairs above. A status entry (TmaRHFEPPurgeRingFlowCalStatus) sits among them.
        /// </summary>
        public const uint TmaRHGetPurgeTableCommand = 100671524u;
        public const uint TmaRHFEPStartPurgeRingFlowCal = 100737079u;
        public const uint TmaRHFEPGetPurgeRingFlowCal = 100671527u;
        public const uint TmaRHFEPSetPurgeRingFlowCal = 100737078u;
        public const uint TmaRHFEPPurgeRingFlowCalStatus = 100802582u;
        public const uint TmaRHSetTopPlateTempCal = 100737077u;
        public const uint TmaRHGetTopPlateTempCal = 100671526u;
        public const uint TmaRHSetSinglePointTopPlateTemp = 100737076u;
        public const uint TmaRHGetSinglePointTopPlateTemp = 100671525u;

        /// <summary>
        /// TMAHA Commands
        /// </summary>
        public const uint MercuryTmaHAGetVersionCommand = 100704258u;
        /// <summary>
        /// The summary comment above applies only to MercuryTmaHAGetVersionCommand. The humidity
        /// accessory entries that follow share that group.
        /// </summary>
        public const uint MercuryTmaHAGetActiveErrorsCommand = 100704257u;
        /// <summary>
        /// A heartbeat status is listed among the humidity accessory commands, next to the command
        /// that requests it.
        /// </summary>
        public const uint MercuryTmaHAHeartbeatStatus = 100835329u;
        public const uint MercuryTmaGetHAHeartbeatStatusCommand = 100704256u;
        public const uint TmaHASetTemperatureSetPointCommand = 100769794u;
        public const uint TmaHAGetTemperatureSetPointCommand = 100704259u;
        public const uint TmaHASetHumiditySetPointCommand = 100769795u;
        public const uint TmaHAGetHumiditySetPointCommand = 100704260u;
        public const uint TmaHASetStandbyTemperatureCommand = 100769796u;
        public const uint TmaHAGetStandbyTemperatureCommand = 100704261u;
        /// <summary>
        /// Calibration mode has enter, get and exit entries, not a Set/Get pair.
        /// </summary>
        public const uint TmaHAEnterHumidityAccessoryCalibrationMode = 100769798u;
        public const uint TmaHAGetHumidityAccessoryCalibrationMode = 100704262u;
        public const uint TmaHAExitHumidityAccessoryCalibrationMode = 100769799u;
        public const uint TmaHASetStandbyHumidityCommand = 100769800u;
		/// <summary>
		/// The last entry in the class. New identifiers must be checked against every value here,
		/// because duplicates are already present and the compiler does not reject them.
		/// </summary>
		public const uint TmaHAGetStandbyHumidityCommand = 100704263u;
    }
}
