/*
 * Registers, for one instrument type, a fixed list of integer signal ids against variables, so
 * that a signals service can map each id to a variable. The single static method first resolves
 * the signals service from the global service locator and the variables handler from the
 * application object. If either lookup yields null, it returns silently. It then makes one Add
 * call per entry, always passing the same instrument type constant and the same handler, plus an
 * id and a variable constant; some calls also pass a string and a resource text. Every number from
 * 1 to 133 is passed at least once, and the class keeps no state of its own.
 */
using CommonServiceLocator;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.InstrumentTriosTmaRH
{
    /// <summary>
    /// Static class for PopulateTMARHSignalToVariableDictionary
    /// </summary>
    public static class TmaRHSignalToVariableDictionary
    {
        /// <summary>
        /// Populate the signal to variable dictionary for Trios Mercury TMA RH.
        /// Uses ISignalsService to look up signals at runtime without traditional IoC/DI extension
        ///     Needed since this service must be used by product instruments through the main
        ///     Elsafen which are only instantiated for product instrument containers
        ///     and not this container.
        /// </summary>
        public static void PopulateTMARHSignalToVariableDictionary()
        {
            // Get reference to interface of signals to variables service. No need to log if it is not found.
            // This way, this code can be used by multiple containers.
            ISignalsService signalsService = ServiceLocator.Current.GetInstance<ISignalsService>();
            // Returning here leaves the service untouched and skips every Add call below, so this
            // guard can never cause a partial registration.
            if (signalsService == null) return;

            // Access app for constants
            IVariablesApp varApp = MainApp.App as IVariablesApp;
            // The as cast gives null when MainApp.App is null or does not implement IVariablesApp.
            // The method then returns after the service lookup but before any Add call, so both
            // lookups must succeed for any id to be registered.
            if (varApp == null) return;

            // Access handler for variables.
            IVariablesHandler variablesHandler = varApp.VariablesHandler;

            // Add foundational signal ids
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH,  1, variablesHandler, VariableConstants.ExperimentTimeSeconds);
            // Each call passes the instrument type, then the integer id, then the handler, then a
            // variable constant. Id 1 above takes its constant from VariableConstants, while this
            // call and almost all others use ThermalVariableConstants.
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH,  2, variablesHandler, ThermalVariableConstants.IdFepInitialLengthUncorr_um);
            // From here some calls take two extra arguments: an empty string and a property of the
            // generated Resources class. The property is read when the call runs, so its text
            // follows the resource culture in effect at that moment.
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH,  3, variablesHandler, ThermalVariableConstants.IdFepInitialLength_um, "", Resources.InitialLengthUnfiltered);
            // Ids 3 and 4 pair the initial-length and averaged initial-length constants with the
            // resources InitialLengthUnfiltered and InitialLength respectively, so the averaged
            // variable gets the plain label.
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH,  4, variablesHandler, ThermalVariableConstants.IdFepInitialLengthAvg_um, "", Resources.InitialLength);
            // Ids 5 and 6 register the LVDT reading in counts and in millivolts as separate
            // variables; id 30 adds a third form in micrometres.
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH,  5, variablesHandler, ThermalVariableConstants.IdFepLvdtReading_counts);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH,  6, variablesHandler, ThermalVariableConstants.IdFepLvdtReading_mv);
            // Ids 7 through 10 step through the delta-length constants from
            // uncalibrated-uncorrected to uncalibrated, then plain, then averaged, each under its
            // own id.
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH,  7, variablesHandler, ThermalVariableConstants.IdFepDeltaLengthUncalUncorr_um);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH,  8, variablesHandler, ThermalVariableConstants.IdFepDeltaLengthUncal_um);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH,  9, variablesHandler, ThermalVariableConstants.IdFepDeltaLength_um);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 10, variablesHandler, ThermalVariableConstants.IdFepDeltaLengthAvg_um);
            // Id 11 is the only current-length entry with a display resource; its averaged
            // counterpart at id 12 passes only the four base arguments.
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 11, variablesHandler, ThermalVariableConstants.IdFepCurrentLength_um, "", Resources.CurrentLength);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 12, variablesHandler, ThermalVariableConstants.IdFepCurrentLengthAvg_um);
            // Ids 13 through 15 cover the force constants in newtons and DAC counts. Requested
            // force appears again later in modulated (29), cumulative (76) and corrected modulated
            // (79) forms.
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 13, variablesHandler, ThermalVariableConstants.IdFepForceRequested_N);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 14, variablesHandler, ThermalVariableConstants.IdFepForceApplied_N);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 15, variablesHandler, ThermalVariableConstants.IdFepForceDAC_Counts);
            // Id 16 carries the Strain resource, while ids 17 and 18, for strain slope and strain
            // set point, pass only the four base arguments.
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 16, variablesHandler, ThermalVariableConstants.IdFepStrain_Percent, "", Resources.Strain);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 17, variablesHandler, ThermalVariableConstants.IdFepStrainSlope_Percent_Min);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 18, variablesHandler, ThermalVariableConstants.IdFepStainSetPoint_Percent);
            // Id 19 is the only call in the list whose string argument is non-empty, passing "MPa"
            // alongside the Stress resource. Other MPa constants, such as ids 21 and 22, pass no
            // string at all.
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 19, variablesHandler, ThermalVariableConstants.IdFepStress_MPa, "MPa", Resources.Stress);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 20, variablesHandler, ThermalVariableConstants.IdFepStressSlope_MPa_Min);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 21, variablesHandler, ThermalVariableConstants.IdFepSecantModulus_MPa);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 22, variablesHandler, ThermalVariableConstants.IdFepTangentModulus_MPa);
            // Among the moduli and compliances, relaxation modulus (23) and creep compliance (25)
            // carry resources, while stiffness (24) and recovery compliance (26) do not.
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 23, variablesHandler, ThermalVariableConstants.IdFepRelaxationModulus_MPa, "", Resources.RelaxationModulus);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 24, variablesHandler, ThermalVariableConstants.IdFepStiffness_MPa);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 25, variablesHandler, ThermalVariableConstants.IdFepCreepCompliance_1_MPa, "", Resources.CreepCompliance);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 26, variablesHandler, ThermalVariableConstants.IdFepRecoveryCompliance_1_MPa);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 27, variablesHandler, ThermalVariableConstants.IdFepStrainRecovery_Percent);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH,  9, variablesHandler, ThermalVariableConstants.IdFepDeltaLength_um);
            // Numbering continues here at 28, one past strain recovery at id 27, with the
            // modulated-force phase in radians.
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 28, variablesHandler, ThermalVariableConstants.IdFepModulatedForcePhase_Rad);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 29, variablesHandler, ThermalVariableConstants.IdFepForceRequestedModulated_N);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 30, variablesHandler, ThermalVariableConstants.IdFepLvdtReading_um);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 31, variablesHandler, ThermalVariableConstants.IdFepLvdtMeasurePosition_um);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 32, variablesHandler, ThermalVariableConstants.IdFepComplianceCorrection_um);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 33, variablesHandler, ThermalVariableConstants.IdFepQuartzCorrection_um);
            // Id 34 pairs the delta-L over L0 constant with DimensionChangeNormalized; the percent
            // form of dimension change gets its own id, 122, in the common block.
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 34, variablesHandler, ThermalVariableConstants.IdFepDeltaLOverLo, "", Resources.DimensionChangeNormalized);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 35, variablesHandler, ThermalVariableConstants.IdFepFanSpeed_Counts);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 36, variablesHandler, ThermalVariableConstants.IdFepFanSpeed_RPM);
            // Ids 37 through 44 register length and dimension-change constants in plain,
            // modulated, averaged and doubly averaged forms, and only 39 and 40 carry resources.
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 37, variablesHandler, ThermalVariableConstants.IdLength_um);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 38, variablesHandler, ThermalVariableConstants.IdModulatedLength_um);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 39, variablesHandler, ThermalVariableConstants.IdDimensionChange_um, "", Resources.DimensionChange);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 40, variablesHandler, ThermalVariableConstants.IdModulatedDimensionChange_um, "", Resources.ModulatedDimensionChange);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 41, variablesHandler, ThermalVariableConstants.IdModulatedLengthAvg_um);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 42, variablesHandler, ThermalVariableConstants.IdModulatedLengthAvgAvg_um);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 43, variablesHandler, ThermalVariableConstants.IdDimensionChangeAvg_um);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 44, variablesHandler, ThermalVariableConstants.IdDimensionChangeAvgAvg_um);
            // Ids 45 and 46 take the cosine and sine constants. The baseline-subtracted force and
            // length sine/cosine pairs follow at 50–51 and 57–58, with averaged versions at 72–75.
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 45, variablesHandler, ThermalVariableConstants.IdDTMACosine);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 46, variablesHandler, ThermalVariableConstants.IdDTMASine);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 47, variablesHandler, ThermalVariableConstants.IdModulatedForceAvg);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 48, variablesHandler, ThermalVariableConstants.IdModulatedForceAvgAvg);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 49, variablesHandler, ThermalVariableConstants.IdModulatedForceBaselineSubtracted);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 50, variablesHandler, ThermalVariableConstants.IdModulatedForceBaselineSubtractedCosine);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 51, variablesHandler, ThermalVariableConstants.IdModulatedForceBaselineSubtractedSine);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 32, variablesHandler, ThermalVariableConstants.IdFepComplianceCorrection_um);
            // Ids 52 through 55 give force amplitude and phase, each in raw and filtered form; the
            // length equivalents follow at 59 through 62.
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 52, variablesHandler, ThermalVariableConstants.IdModulatedForceAmplitude);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 53, variablesHandler, ThermalVariableConstants.IdModulatedForceAmplitudeFilt);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 54, variablesHandler, ThermalVariableConstants.IdModulatedForcePhase);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 55, variablesHandler, ThermalVariableConstants.IdModulatedForcePhaseFilt);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 56, variablesHandler, ThermalVariableConstants.IdModulatedLengthBaselineSubtracted);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 57, variablesHandler, ThermalVariableConstants.IdModulatedLengthBaselineSubtractedCosine);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 58, variablesHandler, ThermalVariableConstants.IdModulatedLengthBaselineSubtractedSine);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 59, variablesHandler, ThermalVariableConstants.IdModulatedLengthAmplitude);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 60, variablesHandler, ThermalVariableConstants.IdModulatedLengthAmplitudeFilt);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 61, variablesHandler, ThermalVariableConstants.IdModulatedLengthPhase);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 62, variablesHandler, ThermalVariableConstants.IdModulatedLengthPhaseFilt);
            // Ids 63 through 69 hold the phase shift, stiffness, storage, loss and tan delta
            // constants. Ids 82 through 87 register filtered forms of 63, 64 and 66 through 69, in
            // the same order.
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 63, variablesHandler, ThermalVariableConstants.IdModulatedPhaseShift_unc);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 64, variablesHandler, ThermalVariableConstants.IdModulatedPhaseShift_cal);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 65, variablesHandler, ThermalVariableConstants.IdModulatedLengthAmplitudeFilt_cal);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 66, variablesHandler, ThermalVariableConstants.IdModulatedStiffness);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 67, variablesHandler, ThermalVariableConstants.IdModulatedStorage_MPa);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 68, variablesHandler, ThermalVariableConstants.IdModulatedLoss_MPa);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 69, variablesHandler, ThermalVariableConstants.IdModulatedTanDelta);
            // Ids 70 and 71 register storage and loss modulus constants with display resources.
            // These are separate from the storage and loss constants at ids 67 and 68, which have
            // none.
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 70, variablesHandler, ThermalVariableConstants.IdModulatedStorageModulus_MPa, "", Resources.StorageModulus);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 71, variablesHandler, ThermalVariableConstants.IdModulatedLossModulus_MPa, "", Resources.LossModulus);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 72, variablesHandler, ThermalVariableConstants.IdModulatedLengthBaselineSubtractedSineAvg);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 73, variablesHandler, ThermalVariableConstants.IdModulatedLengthBaselineSubtractedCosineAvg);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 74, variablesHandler, ThermalVariableConstants.IdModulatedForceBaselineSubtractedSineAvg);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 75, variablesHandler, ThermalVariableConstants.IdModulatedForceBaselineSubtractedCosineAvg);
            // Id 76 is cumulative requested force, and id 79 below registers a corrected form of
            // the modulated requested force from id 29.
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 76, variablesHandler, ThermalVariableConstants.IdFepCumulativeForceRequested_N);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 77, variablesHandler, ThermalVariableConstants.IdModulatedForceFrequency);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 78, variablesHandler, ThermalVariableConstants.IdStiffness);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 79, variablesHandler, ThermalVariableConstants.IdFepForceRequestedModulated_N_corrected);
            // Ids 80 and 81 register delta length without CTE; only the averaged one, 81, carries
            // a display resource.
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 80, variablesHandler, ThermalVariableConstants.IdFepDeltaLength_um_without_CTE);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 81, variablesHandler, ThermalVariableConstants.IdFepDeltaLengthAvg_um_without_CTE, "", Resources.DeltaLengthFilteredWithoutCTE);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 82, variablesHandler, ThermalVariableConstants.IdModulatedPhaseShift_unc_filt);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 83, variablesHandler, ThermalVariableConstants.IdModulatedPhaseShift_cal_filt);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 84, variablesHandler, ThermalVariableConstants.IdModulatedStiffness_filt);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 85, variablesHandler, ThermalVariableConstants.IdModulatedStorage_MPa_filt);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 86, variablesHandler, ThermalVariableConstants.IdModulatedLoss_MPa_filt);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 87, variablesHandler, ThermalVariableConstants.IdModulatedTanDelta_filt);
            // Ids 88 and 89 add averaged and doubly averaged modulated current length, matching
            // the Avg/AvgAvg pattern of ids 41 through 44.
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 88, variablesHandler, ThermalVariableConstants.IdModulatedCurrentLengthAvg);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 89, variablesHandler, ThermalVariableConstants.IdModulatedCurrentLengthAvgAvg);
            // From id 90 the constants move to the chamber: temperature set point, control point
            // and reading, then wall temperature uncalibrated and calibrated.
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 90, variablesHandler, ThermalVariableConstants.IdChamberTemperatureSetPoint_C);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 91, variablesHandler, ThermalVariableConstants.IdChamberTemperatureControlPoint_C);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 92, variablesHandler, ThermalVariableConstants.IdChamberTemperature_C);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 93, variablesHandler, ThermalVariableConstants.IdChamberWallTemperatureUncal_C);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 94, variablesHandler, ThermalVariableConstants.IdChamberWallTemperatureCal_C);
            // Ids 95 through 97 cover chamber humidity set point, reading and control point; a
            // calibrated humidity constant is registered separately at id 123.
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 95, variablesHandler, ThermalVariableConstants.IdChamberHumiditySetPoint_RH);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 96, variablesHandler, ThermalVariableConstants.IdChamberHumidity_RH);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 97, variablesHandler, ThermalVariableConstants.IdChamberHumidityControlPoint_RH);
            // Peltier PWM counts and Peltier temperature appear for the chamber at ids 98–99 and
            // for the saturator at ids 103–104.
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 98, variablesHandler, ThermalVariableConstants.IdChamberPeltierPWM_Counts);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 99, variablesHandler, ThermalVariableConstants.IdChamberPeltierTemperature_C);
            // Ids 100 through 105 are saturator constants; a saturator feedwater pump flow rate is
            // registered later at id 126.
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 100, variablesHandler, ThermalVariableConstants.IdSaturatorTemperatureSetPoint_C);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 101, variablesHandler, ThermalVariableConstants.IdSaturatorTemperatureControlPoint_C);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 102, variablesHandler, ThermalVariableConstants.IdSaturatorWallTemperature_C);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 103, variablesHandler, ThermalVariableConstants.IdSaturatorPeltierPWM_Counts);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 104, variablesHandler, ThermalVariableConstants.IdSaturatorPeltierTemperature_C);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 105, variablesHandler, ThermalVariableConstants.IdSaturatorWaterConsumptionRate_uLperMin);
            // Ids 106 through 109 register four flow constants in sccm: primary and secondary,
            // each dry and wet.
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 106, variablesHandler, ThermalVariableConstants.IdMfcPrimaryDryFlow_sccm);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 107, variablesHandler, ThermalVariableConstants.IdMfcPrimaryWetFlow_sccm);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 108, variablesHandler, ThermalVariableConstants.IdMfcSecondaryDryFlow_sccm);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 109, variablesHandler, ThermalVariableConstants.IdMfcSecondaryWetFlow_sccm);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 110, variablesHandler, ThermalVariableConstants.IdPrimaryTransferLineTemperature_C);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 111, variablesHandler, ThermalVariableConstants.IdPrimaryTransferLinePWM_Counts);
            // Ids 112 and 113 register two chamber dew-point constants, one named as based on flow
            // and one as based on the sensor.
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 112, variablesHandler, ThermalVariableConstants.IdChamberDewPointBasedOnFlow_C);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 113, variablesHandler, ThermalVariableConstants.IdChamberDewPointBasedOnSensor_C);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 114, variablesHandler, ThermalVariableConstants.IdAccessoryEnclosureTemperature_C);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 115, variablesHandler, ThermalVariableConstants.IdBarometricPressure_MPa);
            // Id 116 is the second and last call using VariableConstants instead of
            // ThermalVariableConstants; the first is ExperimentTimeSeconds at id 1.
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 116, variablesHandler, VariableConstants.Temperature);

            // The blank line above does not restart numbering; ids 117 through 121 continue the
            // same sequence before the common block begins at 122.
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 117, variablesHandler, ThermalVariableConstants.IdFepPurgeFlowRate_sccm);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 118, variablesHandler, ThermalVariableConstants.IdFepACLineFrequency_Hz);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 119, variablesHandler, ThermalVariableConstants.IdFepSuspensionEnclosureTemperature_C);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 120, variablesHandler, ThermalVariableConstants.IdFepSuspensionEnclosureHumidity_RH);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 121, variablesHandler, ThermalVariableConstants.IdHATemperatureStandby_C);

            // Add common signal ids
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 122, variablesHandler, ThermalVariableConstants.IdDimensionChange_Percent);
            // Ids in this block continue from 122 without a gap, so the comment above marks a
            // grouping only, not a separate numbering range.
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 123, variablesHandler, ThermalVariableConstants.IdChamberHumidityCalibrated_RH);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 124, variablesHandler, ThermalVariableConstants.IdFepTopPlateTemp_C);
            // Ids 125, 127 and 128 register the purge flow ADC average, its input voltage and its
            // set point; purge flow rate itself is at id 117.
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 125, variablesHandler, ThermalVariableConstants.IdFepPurgeFlowAdcAvg_Counts);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 126, variablesHandler, ThermalVariableConstants.IdSaturatorFeedwaterPumpFlowRate_uLperMin);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 127, variablesHandler, ThermalVariableConstants.IdFepPurgeFlowAdcInVoltage_V);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 128, variablesHandler, ThermalVariableConstants.IdFepPurgeFlowSetpoint_sccm);
            // Together with id 124, ids 129 through 133 describe the top plate as ADC counts,
            // volts, uncalibrated and calibrated temperature, set point and heater signal.
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 129, variablesHandler, ThermalVariableConstants.IdFepTopPlateAdc_Counts);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 130, variablesHandler, ThermalVariableConstants.IdFepTopPlateAdc_V);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 131, variablesHandler, ThermalVariableConstants.IdFepTopPlateTempUncal_C);
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 132, variablesHandler, ThermalVariableConstants.IdFepTopPlateTempSetpoint_C);            
            // Id 133 is the highest in the list. The method returns nothing, so a caller cannot
            // tell from the result whether registration ran or was skipped by the guards.
            signalsService.Add(MercuryInstrumentTypes.eTwmMercuryTMARH, 133, variablesHandler, ThermalVariableConstants.IdFepTopPlateHeaterSignal_V);
        }

    }
}
