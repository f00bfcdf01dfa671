/*
 * Holds fixed lookup tables, grouped by kind of procedure step, that pair integer codes with
 * identifiers from the common scalar and variable id sets. Each parameter entry carries a code, a
 * target scalar id, a boolean flag and a numeric factor, with Guid.Empty as the target where a
 * code has none. Each variable entry carries a code, a target variable constant and a factor. The
 * tables hold no logic, so any matching or use of the flag and factor is left to code that reads
 * them. A code's target depends on which table it is read from, and within one table neither codes
 * nor targets are unique.
 */
using System;

namespace CalroVex.CommonComponents.InstrumentAR.RheologyAdvantage
{
	/// <summary>
	/// Every member is a static array built by a field initializer, so all tables are created
	/// together when the class is first used, and every caller reads the same array instances.
	/// Entries are not sorted by code in any table (for example 400, 401, 409, 402), so finding a
	/// code means scanning the array or building a separate index from it.
	/// </summary>
	public static class AdvantageCrossReference
    {
        /// <summary>
        /// Maps the codes for settings that precede the experiment, in two ranges, 400 to 409 and
        /// 2140 to 2163. Entries with Guid.Empty keep their code in the table but point at no
        /// scalar. ProcedureTemperature and ProcedureWaitForTemperature appear here under 400 and
        /// 401, and other tables reach the same two ids through other codes (606 and 2408 for
        /// creep, 501 and 2321 for flow, 709 and 2519 for oscillation), so the code for a setting
        /// depends on the step kind.
        /// </summary>
        public static RheologyParameterCrossReference[] PreExperimentStepParameters = new RheologyParameterCrossReference[] 
        {
            new RheologyParameterCrossReference(400,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureTemperature ,false,1),
            new RheologyParameterCrossReference(401,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureWaitForTemperature ,false,1),
            new RheologyParameterCrossReference(409,ARScalarIds.ARProcedureWaitForNormalForceEnabled ,false,1),
            new RheologyParameterCrossReference(402,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedurePreshearEnabled ,false,1),
            new RheologyParameterCrossReference(405,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedurePreshearTime ,false,1),
            new RheologyParameterCrossReference(406,ARScalarIds.ARProcedureEquilibrationEnabled ,false,1),
            new RheologyParameterCrossReference(407,ARScalarIds.ARProcedureEquilibrationTime ,false,1),
            new RheologyParameterCrossReference(408, Guid.Empty ,false,1), //ConditioningEnabled deprecated
            new RheologyParameterCrossReference(2145, Guid.Empty ,false,1), //ConditioningTime deprecated
            new RheologyParameterCrossReference(2140,ARScalarIds.ARProcedureAutoTensionCommandedForce ,false,1),
            new RheologyParameterCrossReference(2141,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureAutoTensionSensitivity ,false,1),
            new RheologyParameterCrossReference(2142,ARScalarIds.ARProcedureGapChangeLimitDown ,false,1),
            new RheologyParameterCrossReference(2146,ARScalarIds.ARProcedureGapChangeLimitUp ,false,1),
            new RheologyParameterCrossReference(2143, Guid.Empty ,false,1), //AutoboostInSteadyOnly deprecated
            new RheologyParameterCrossReference(2161,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureAutoTensionStateType ,false,1),
            new RheologyParameterCrossReference(2162,ARScalarIds.ARProcedureMotorMode ,false,1),
            new RheologyParameterCrossReference(2163,ARScalarIds.ARProcedurePurgeGasOnly ,false,1),
            new RheologyParameterCrossReference(2144, Guid.Empty ,false,1), //WaitForTemperatureInCompensateForSample deprecated
            new RheologyParameterCrossReference(2153, Guid.Empty ,false,1), //CompensateForSampleFinalGap deprecated
            new RheologyParameterCrossReference(2154, Guid.Empty ,false,1), //CompensateForSampleCheckAll deprecated
            new RheologyParameterCrossReference(2155, Guid.Empty ,false,1), //CompensateForSampleValue deprecated
            new RheologyParameterCrossReference(2156, Guid.Empty ,false,1), //CompensateForSampleFirstTime deprecated
        };

        /// <summary>
        /// Three entries that target the general Name, Notes and Disabled ids rather than rheology
        /// or AR ids. The entry for 331 is the only one in this file whose boolean argument is
        /// true; every other parameter entry in every table passes false, so any behavior tied to
        /// that flag applies to this one mapping alone.
        /// </summary>
        public static RheologyParameterCrossReference[] StandardStepParameters = new RheologyParameterCrossReference[] 
        {
            new RheologyParameterCrossReference(320,CalroVex.CommonComponents.General.ScalarIds.Name ,false,1),
            new RheologyParameterCrossReference(321,CalroVex.CommonComponents.General.ScalarIds.Notes ,false,1),
            new RheologyParameterCrossReference(331,CalroVex.CommonComponents.General.ScalarIds.Disabled ,true,1),
        };

        /// <summary>
        /// Creep settings shared by the creep tables. Code 606 maps to ProcedureTemperature here
        /// and again in RepeatedCreepStepParameters, and code 2012 maps to ProcedureTotalTime here
        /// and in FlowStepParameters. Code 2412 targets the general ProcedureEquilibrationTime id,
        /// which is a different id from ARScalarIds.ARProcedureEquilibrationTime, the target of
        /// code 407 in the pre-experiment table.
        /// </summary>
        public static RheologyParameterCrossReference[] CreepBaseStepParameters = new RheologyParameterCrossReference[] 
        {
            new RheologyParameterCrossReference(606,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureTemperature ,false,1),
            new RheologyParameterCrossReference(2408,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureWaitForTemperature ,false,1),
            new RheologyParameterCrossReference(603,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedurePercentTolerance ,false,1),
            new RheologyParameterCrossReference(604,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureToleranceOverTime ,false,1),
            new RheologyParameterCrossReference(605,ARScalarIds.ARProcedureConsecutiveWithinTolerance ,false,1),
            new RheologyParameterCrossReference(2407,ARScalarIds.ARProcedureFastSampling ,false,1),
            new RheologyParameterCrossReference(2409,ARScalarIds.ARProcedureInitialTimeBetweenSamples ,false,1),
            new RheologyParameterCrossReference(2410,ARScalarIds.ARProcedureNumberOfPointsBeforeChange ,false,1),
            new RheologyParameterCrossReference(2412,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureEquilibrationTime ,false,1),
            new RheologyParameterCrossReference(2012,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureTotalTime ,false,1),
        };

        /// <summary>
        /// Covers codes 2013 to 2018. Three of them (2014, 2015 and 2017) have general termination
        /// targets, and the other three have Guid.Empty. CreepStepParameters lists the same six
        /// codes with Guid.Empty for all of them. Reading code 2014 through this table yields
        /// ProcedureTerminationEquilibriumTolerance, and reading it through the creep table yields
        /// no target, so the result depends on which array is searched.
        /// </summary>
        public static RheologyParameterCrossReference[] StepTerminationParameters = new RheologyParameterCrossReference[] 
        {
            new RheologyParameterCrossReference(2013, Guid.Empty ,false,1), //TerminationConditionType deprecated
            new RheologyParameterCrossReference(2014,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureTerminationEquilibriumTolerance ,false,1),
            new RheologyParameterCrossReference(2015,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureTerminationEquilibriumConsecutiveWithin ,false,1),
            new RheologyParameterCrossReference(2016, Guid.Empty ,false,1), //TerminationComparisonType deprecated
            new RheologyParameterCrossReference(2017,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureTerminationComparisonValue ,false,1),
            new RheologyParameterCrossReference(2018, Guid.Empty ,false,1), //TerminationCrossDirection deprecated
        };


        /// <summary>
        /// Codes 2457 to 2461 map to AR creep ids. Of these, 2458 to 2461 also appear in
        /// RepeatedCreepStepParameters with identical targets. The trailing termination codes 2013
        /// to 2018 are all paired with Guid.Empty here, even where StepTerminationParameters gives
        /// the same codes real targets.
        /// </summary>
        public static RheologyParameterCrossReference[] CreepStepParameters = new RheologyParameterCrossReference[] 
        {
            new RheologyParameterCrossReference(2457,ARScalarIds.ARProcedureCreepBraking ,false,1),
            new RheologyParameterCrossReference(2458,ARScalarIds.ARProcedureMultiplyNumberOfRepeats ,false,1),
            new RheologyParameterCrossReference(2459,ARScalarIds.ARProcedureValueMultiplier ,false,1),
            new RheologyParameterCrossReference(2460,ARScalarIds.ARProcedureCreepTime ,false,1),
            new RheologyParameterCrossReference(2461,ARScalarIds.ARProcedureRecoveryTime ,false,1),
            new RheologyParameterCrossReference(2013, Guid.Empty ,false,1), //TerminationConditionType deprecated
            new RheologyParameterCrossReference(2014, Guid.Empty ,false,1), //TerminationEquilibriumTolerance deprecated
            new RheologyParameterCrossReference(2015, Guid.Empty ,false,1), //TerminationEquilibriumConsecutiveWithin deprecated
            new RheologyParameterCrossReference(2016, Guid.Empty ,false,1), //TerminationComparisonType deprecated
            new RheologyParameterCrossReference(2017, Guid.Empty ,false,1), //TerminationComparisonValue deprecated
            new RheologyParameterCrossReference(2018, Guid.Empty ,false,1), //TerminationCrossDirection deprecated
        };

        /// <summary>
        /// ARProcedureCreepTime is targeted by both 2451 and 2460, and ARProcedureRecoveryTime by
        /// both 2452 and 2461. A reverse lookup from scalar id to code in this table therefore
        /// finds two codes for each of them, and the first match depends on array order: 2451
        /// before 2460, and 2452 before 2461. Code 606 shares its ProcedureTemperature target with
        /// CreepBaseStepParameters.
        /// </summary>
        public static RheologyParameterCrossReference[] RepeatedCreepStepParameters = new RheologyParameterCrossReference[] 
        {
            new RheologyParameterCrossReference(606,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureTemperature ,false,1),
            new RheologyParameterCrossReference(2451,ARScalarIds.ARProcedureCreepTime ,false,1),
            new RheologyParameterCrossReference(2452,ARScalarIds.ARProcedureRecoveryTime ,false,1),
            new RheologyParameterCrossReference(2453,ARScalarIds.ARProcedureNumberOfRepeats ,false,1),
            new RheologyParameterCrossReference(2458,ARScalarIds.ARProcedureMultiplyNumberOfRepeats ,false,1),
            new RheologyParameterCrossReference(2459,ARScalarIds.ARProcedureValueMultiplier ,false,1),
            new RheologyParameterCrossReference(2460,ARScalarIds.ARProcedureCreepTime ,false,1),
            new RheologyParameterCrossReference(2461,ARScalarIds.ARProcedureRecoveryTime ,false,1),
        };

        /// <summary>
        /// This single entry gives code 2452 the target ARProcedureStrainRiseTime, whereas
        /// RepeatedCreepStepParameters gives the same code ARProcedureRecoveryTime. Code 2452
        /// therefore cannot be resolved to one id without knowing which step table applies.
        /// </summary>
        public static RheologyParameterCrossReference[] StressRelaxationStepParameters = new RheologyParameterCrossReference[] 
        {
            new RheologyParameterCrossReference(2452,ARScalarIds.ARProcedureStrainRiseTime ,false,1),
        };

        /// <summary>
        /// Two codes appear twice with different targets. Code 2309 maps to ProcedureSamplePoints
        /// and then ProcedurePointsPerDecade, and code 2322 maps to ProcedureInheritRate and then
        /// ProcedureInheritDuration. A scan by code meets both entries, in that array order. Code
        /// 2319 maps to ARProcedureSecondsPerSample here but to
        /// ARProcedureInitialTimeBetweenSamples in AxialStepParameters. ARProcedureMotorMode is
        /// reached by 2370 here, by 2162 in the pre-experiment table and by 2577 for oscillation.
        /// </summary>
        public static RheologyParameterCrossReference[] FlowStepParameters = new RheologyParameterCrossReference[] 
        {
            new RheologyParameterCrossReference(501,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureTemperature ,false,1),
            new RheologyParameterCrossReference(502,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureEndTemperature ,false,1),
            new RheologyParameterCrossReference(2321,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureWaitForTemperature ,false,1),
            new RheologyParameterCrossReference(503,ARScalarIds.ARProcedureRampMode ,false,1),
            new RheologyParameterCrossReference(2309,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureSamplePoints ,false,1),
            new RheologyParameterCrossReference(2309,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedurePointsPerDecade ,false,1),//Assume Log gives priority to Points per Decade
            new RheologyParameterCrossReference(2012,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureTotalTime ,false,1),
            new RheologyParameterCrossReference(512,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedurePercentTolerance ,false,1),
            new RheologyParameterCrossReference(513,ARScalarIds.ARProcedureMaxPointTime ,false,1),
            new RheologyParameterCrossReference(514,ARScalarIds.ARProcedureConsecutiveWithinTolerance ,false,1),
            new RheologyParameterCrossReference(2319,ARScalarIds.ARProcedureSecondsPerSample ,false,1),
            new RheologyParameterCrossReference(2322,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureInheritRate ,false,1),
            new RheologyParameterCrossReference(2322,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureInheritDuration ,false,1),
            new RheologyParameterCrossReference(2370,ARScalarIds.ARProcedureMotorMode ,false,1),
            new RheologyParameterCrossReference(2371,ARScalarIds.ARProcedureFastSampling ,false,1),
            new RheologyParameterCrossReference(2374,ARScalarIds.ARProcedureOversampling ,false,1),
            new RheologyParameterCrossReference(2375,ARScalarIds.ARProcedureIntegerRotationAveraging ,false,1),
        };

        /// <summary>
        /// Code 2514 appears twice, first with ProcedureNumberOfPoints and then with
        /// ProcedureFrequencyNumberOfPoints. Code 2527 also targets
        /// ProcedureFrequencyNumberOfPoints, so that id is reachable from two codes in this table,
        /// and 2514 resolves to two ids. The temperature settings use 709, 710 and 2519 here
        /// instead of the codes other step tables use for the same targets.
        /// ARProcedureSecondsPerSample comes from 2532 here and from 2319 in the flow table.
        /// </summary>
        public static RheologyParameterCrossReference[] OscillationStepParameters = new RheologyParameterCrossReference[] 
        {
            new RheologyParameterCrossReference(709,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureTemperature ,false,1),
            new RheologyParameterCrossReference(710,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureEndTemperature ,false,1),
            new RheologyParameterCrossReference(2519,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureWaitForTemperature ,false,1),
            new RheologyParameterCrossReference(2522,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureTemperatureSteps ,false,1),
            new RheologyParameterCrossReference(2524,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureEquilibrationTime ,false,1),
            new RheologyParameterCrossReference(700,ARScalarIds.ARProcedureConditioningTime ,false,1),
            new RheologyParameterCrossReference(701,ARScalarIds.ARProcedureConditioningCycles ,false,1),
            new RheologyParameterCrossReference(702,ARScalarIds.ARProcedureSamplingTime ,false,1),
            new RheologyParameterCrossReference(703,ARScalarIds.ARProcedureSamplingCycles ,false,1),
            new RheologyParameterCrossReference(2525,ARScalarIds.ARProcedureOscillationConditioningType ,false,1),
            new RheologyParameterCrossReference(2526,ARScalarIds.ARProcedureOscillationSamplingType ,false,1),
            new RheologyParameterCrossReference(2514,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureNumberOfPoints ,false,1),
            new RheologyParameterCrossReference(2514,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureFrequencyNumberOfPoints ,false,1), //FrequencyNumberOfPoints handling prevents error when referencing FileVersion < 62 (2155) where ProcedureFrequencyNumberOfPoints didn't exist yet
            new RheologyParameterCrossReference(2515,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureTotalTime ,false,1),
            new RheologyParameterCrossReference(2523,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureTemperatureRampRate ,false,1),
            new RheologyParameterCrossReference(2527,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureFrequencyNumberOfPoints ,false,1),
            new RheologyParameterCrossReference(2532,ARScalarIds.ARProcedureSecondsPerSample ,false,1),
            new RheologyParameterCrossReference(2551,ARScalarIds.ARProcedureLowerTorqueLimit ,false,1),
            new RheologyParameterCrossReference(2552,ARScalarIds.ARProcedureControlledStrainType ,false,1),
            new RheologyParameterCrossReference(2570,ARScalarIds.ARProcedureControlledStrainNumberOfTries ,false,1),
            new RheologyParameterCrossReference(2571,ARScalarIds.ARProcedureControlledStrainTolerance ,false,1),
            new RheologyParameterCrossReference(2572,ARScalarIds.ARProcedureStoreAllTriesAsPoints ,false,1),
            new RheologyParameterCrossReference(2576,ARScalarIds.ARProcedureControlledStressType ,false,1),
            new RheologyParameterCrossReference(2577,ARScalarIds.ARProcedureMotorMode ,false,1),
        };

        /// <summary>
        /// Codes 501, 2321 and 2309 have the same targets as in FlowStepParameters, but 2319 maps
        /// to a different id here. Codes 2351 and 2353 carry a factor of 0.000001, one millionth,
        /// and they are the only entries in any parameter table with a factor other than 1. This
        /// table has a single entry for 2309, without the points-per-decade pairing the flow table
        /// adds.
        /// </summary>
        public static RheologyParameterCrossReference[] AxialStepParameters = new RheologyParameterCrossReference[] 
        {
            new RheologyParameterCrossReference(501,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureTemperature ,false,1),
            new RheologyParameterCrossReference(2321,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureWaitForTemperature ,false,1),
            new RheologyParameterCrossReference(2309,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureSamplePoints ,false,1),
            new RheologyParameterCrossReference(2319,ARScalarIds.ARProcedureInitialTimeBetweenSamples ,false,1),
            new RheologyParameterCrossReference(2351,ARScalarIds.ARProcedureGapSpeed ,false,0.000001),
            new RheologyParameterCrossReference(2352,ARScalarIds.ARProcedureDurationOrDistance ,false,1),
            new RheologyParameterCrossReference(2353,ARScalarIds.ARProcedureDistance ,false,0.000001),
            new RheologyParameterCrossReference(2366,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureMotorDirection, false,1),
        };

        /// <summary>
        /// Codes 2201 to 2204 cover settings after the experiment. ProcedureTemperature is reached
        /// here through 2201, yet another code for the same target. Code 2203 is kept with
        /// Guid.Empty, and the entries on either side of it point at AR temperature ids. Unlike
        /// every other table, the last entry has no trailing comma, which C# allows either way in
        /// array initializers.
        /// </summary>
        public static RheologyParameterCrossReference[] PostExperimentStepParameters = new RheologyParameterCrossReference[] 
        {
            new RheologyParameterCrossReference(2201,CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureTemperature ,false,1),
            new RheologyParameterCrossReference(2202,ARScalarIds.ARProcedureDoSetTemperature ,false,1),
            new RheologyParameterCrossReference(2203, Guid.Empty ,false,1), //True,  False - SetTemperatureToHold
            new RheologyParameterCrossReference(2204,ARScalarIds.ARProcedureSetTemperatureSystemIdle ,false,1)
        };



        /// <summary>
        /// Built from a different entry type that takes three arguments: a code, a variable
        /// constant and a factor, with no boolean flag. Codes are unique within this table, but two
        /// targets repeat. Strain is reached from 36 with factor 1 and from 37 with factor 0.01,
        /// and OscillatoryStrain from 52 with factor 1 and from 51 with factor 0.01. Each pair of
        /// factors differs by a ratio of 100. Every other entry uses factor 1.
        /// </summary>
        public static RheologyVariableCrossReference[] StepTerminationVariables = new RheologyVariableCrossReference[] 
        {
            new RheologyVariableCrossReference(38,CalroVex.CommonComponents.Variables.VariableConstants.Compliance,1),
            new RheologyVariableCrossReference(34,CalroVex.CommonComponents.Variables.VariableConstants.Displacement,1),
            new RheologyVariableCrossReference(36,CalroVex.CommonComponents.Variables.VariableConstants.Strain,1),
            new RheologyVariableCrossReference(37,CalroVex.CommonComponents.Variables.VariableConstants.Strain,0.01),
            new RheologyVariableCrossReference(35,CalroVex.CommonComponents.Variables.VariableConstants.OscillatoryDisplacement,1),
            new RheologyVariableCrossReference(52,CalroVex.CommonComponents.Variables.VariableConstants.OscillatoryStrain,1),
            new RheologyVariableCrossReference(51,CalroVex.CommonComponents.Variables.VariableConstants.OscillatoryStrain,0.01),
            new RheologyVariableCrossReference(492,CalroVex.CommonComponents.Variables.VariableConstants.OscillatoryPercentStrainSample,1),
            new RheologyVariableCrossReference(26,CalroVex.CommonComponents.Variables.VariableConstants.Temperature,1),
            new RheologyVariableCrossReference(58,CalroVex.CommonComponents.Variables.VariableConstants.OneOverK,1),
            new RheologyVariableCrossReference(27,CalroVex.CommonComponents.Variables.VariableConstants.Torque,1),
            new RheologyVariableCrossReference(425,CalroVex.CommonComponents.Variables.VariableConstants.Stress,1),
            new RheologyVariableCrossReference(32,CalroVex.CommonComponents.Variables.VariableConstants.OscillatoryTorque,1),
            new RheologyVariableCrossReference(33,CalroVex.CommonComponents.Variables.VariableConstants.OscillatoryStress,1),
            new RheologyVariableCrossReference(29,CalroVex.CommonComponents.Variables.VariableConstants.Velocity,1),
            new RheologyVariableCrossReference(30,CalroVex.CommonComponents.Variables.VariableConstants.ShearRate,1),
            new RheologyVariableCrossReference(50,CalroVex.CommonComponents.Variables.VariableConstants.NormalForce,1),
            new RheologyVariableCrossReference(226,CalroVex.CommonComponents.Variables.VariableConstants.NormalStress,1),
            new RheologyVariableCrossReference(306,CalroVex.CommonComponents.Variables.VariableConstants.NormalStressCoefficient,1),
            new RheologyVariableCrossReference(6,CalroVex.CommonComponents.Variables.VariableConstants.Gap,1),
            new RheologyVariableCrossReference(31,CalroVex.CommonComponents.Variables.VariableConstants.Viscosity,1),
            new RheologyVariableCrossReference(44,CalroVex.CommonComponents.Variables.VariableConstants.EtaPrime,1),
            new RheologyVariableCrossReference(45,CalroVex.CommonComponents.Variables.VariableConstants.EtaDoublePrime,1),
            new RheologyVariableCrossReference(49,CalroVex.CommonComponents.Variables.VariableConstants.EtaStar,1),
            new RheologyVariableCrossReference(42,CalroVex.CommonComponents.Variables.VariableConstants.GPrime,1),
            new RheologyVariableCrossReference(43,CalroVex.CommonComponents.Variables.VariableConstants.GDoublePrime,1),
            new RheologyVariableCrossReference(48,CalroVex.CommonComponents.Variables.VariableConstants.GStar,1),
            new RheologyVariableCrossReference(434,CalroVex.CommonComponents.Variables.VariableConstants.GStarSinDelta,1),
            new RheologyVariableCrossReference(264,CalroVex.CommonComponents.Variables.VariableConstants.GStarOverSinDelta,1),
            new RheologyVariableCrossReference(54,CalroVex.CommonComponents.Variables.VariableConstants.JPrime,1),
            new RheologyVariableCrossReference(55,CalroVex.CommonComponents.Variables.VariableConstants.JDoublePrime,1),
            new RheologyVariableCrossReference(56,CalroVex.CommonComponents.Variables.VariableConstants.JStar,1),
            new RheologyVariableCrossReference(46,CalroVex.CommonComponents.Variables.VariableConstants.Delta,1),
            new RheologyVariableCrossReference(47,CalroVex.CommonComponents.Variables.VariableConstants.TanDelta,1),
            new RheologyVariableCrossReference(41,CalroVex.CommonComponents.Variables.VariableConstants.RawPhase,1),
            new RheologyVariableCrossReference(256,CalroVex.CommonComponents.Variables.VariableConstants.RawPhaseDegrees,1),
        };
    }
}
