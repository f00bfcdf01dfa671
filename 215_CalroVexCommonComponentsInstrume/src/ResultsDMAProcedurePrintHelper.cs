/*
 * Chooses, from the first step of a procedure, which table of scalar-id/resource-text pairs the
 * DMA results printout uses, plus two print lists that stay empty. GetScalarNameReplacements reads
 * the first step's procedure type, reinterprets its RampType through the enum that fits that type,
 * and returns one of the static tables declared below. Those tables are built once by the static
 * initializer and handed out by reference, so every caller shares the same list objects. Any
 * procedure, type or ramp combination that has no table gets a fresh empty list instead.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    using CalroVex.CommonComponents.RheologyGeneral;
    using Resources = CalroVex.CommonComponents.InstrumentAresG2.Properties.Resources;

    /// <summary>
    /// Helper class used as a readability enhancer for printing DMA based results
    /// </summary>
    internal static class ResultsDMAProcedurePrintHelper
    {
        /// <summary>
        /// The array of scalars that must
        /// be printed in this experiment type
        /// </summary>
        public static List<Guid> ScalarsMustPrint
        {
            // A new, empty list is built on every read, so callers may add to the result without
            // affecting later reads, and nothing is ever forced into the printout by this helper.
            get
            {
                // Empty here means no scalar is flagged as mandatory for this experiment type; a
                // caller iterating the list simply does nothing.
                return new List<Guid>();
            }
        }

        /// <summary>
        /// The array of scalars that must not
        /// be printed in this experiment type
        /// </summary>
        public static List<Guid> ScalarsMustNotPrint
        {
            // Like ScalarsMustPrint, each read yields its own empty list, so no scalar is excluded
            // from printing by this helper.
            get
            {
                // An empty list means nothing is suppressed, leaving the default print behaviour
                // of the caller untouched.
                return new List<Guid>();
            }
        }

        /// <summary>
        /// Static operation to return the necessary scalar name replacements for
        /// this experiment type
        /// </summary>
        /// <param name="procedure">The procedure to query</param>
        /// <returns>The list of replacements</returns>
        public static List<ScalarNameReplacement> GetScalarNameReplacements(Procedure procedure)
        {
            // Fallback result, returned only when no table below matches; it is a new list per
            // call, unlike the shared tables returned from the switch arms.
            var res = new List<ScalarNameReplacement>();

            // Guards both a null procedure and a procedure with zero steps, so GetStep(0) below is
            // only reached when a first step exists; either case yields the empty fallback.
            if (procedure != null && procedure.StepCount > 0)
            {
                // Only step 0 decides the table; later steps of a multi-step procedure have no
                // effect on which replacements are applied.
                var firstStep = procedure.GetStep(0);
                // The procedure type decides which enum RampType is read through: oscillation
                // steps use OscillationRampType, while step strain, step stress and ramp steps all
                // use StepRampType.
                if (firstStep.ProcedureType == ProcedureType.ProcedureOscillation)
                {
                    // The same integer RampType means different things per procedure type, which
                    // is why each branch casts to its own enum before switching. For example an
                    // oscillation step with ramp type Frequency returns _frequencyRamp, so
                    // ProcedureFrequency is paired with DMAStartFrequency.
                    switch ((OscillationRampType)firstStep.RampType)
                    {
                        case OscillationRampType.Frequency:
                            return _frequencyRamp;
                        case OscillationRampType.TEMPERATURE:
                            return _temperatureRamp;
                        case OscillationRampType.TEMPERATURE_SWEEP:
                            return _temperatureSweep;
                        case OscillationRampType.TEMPERATURE_FREQUENCY_SWEEP:
                            return _tempFreqSweep;
                        // Strain and stress amplitude sweeps get separate tables because their
                        // amplitude scalars differ (displacement/strain versus force/stress),
                        // though both relabel ProcedureAmplitudeRampType as DMASweepMode.
                        case OscillationRampType.OSCILL_STRAIN:
                            return _oscillationStrainSweep;
                        case OscillationRampType.OSCILL_STRESS:
                            return _oscillationStressSweep;
                        // The three MULTI_ ramp types map to the staged tables that cover up to
                        // six numbered stages; a ramp type not listed in this switch falls through
                        // to the empty fallback.
                        case OscillationRampType.MULTI_RATE_MULTI_TEMP_TEMPERATURE:
                            return _tempRampMulti;
                        case OscillationRampType.MULTI_TEMP_TEMPERATURE_SWEEP:
                            return _tempSweepMulti;
                        case OscillationRampType.MULTI_TEMP_TEMPERATURE_FREQUENCY_SWEEP:
                            return _tempFreqMulti;
                    }
                }
                else if (firstStep.ProcedureType == ProcedureType.ProcedureStepStrain)
                {
                    // Step strain reuses StepRampType; STRAIN, STRAIN_TTS and ISOTHERMAL_STRAIN
                    // each select their own table, and any other value drops through to the empty
                    // result.
                    switch ((StepRampType)firstStep.RampType)
                    {
                        case StepRampType.STRAIN:
                            return _stepStrain;
                        case StepRampType.STRAIN_TTS:
                            return _stepStrainTTS;
                        case StepRampType.ISOTHERMAL_STRAIN:
                            return _isoStrain;
                    }
                }
                else if (firstStep.ProcedureType == ProcedureType.ProcedureStepStress)
                {
                    // Step stress is checked separately from step strain because its ramp types
                    // select the creep and isothermal-stress tables rather than the strain ones.
                    switch ((StepRampType)firstStep.RampType)
                    {
                        // Creep and Recovery share one table, so a change to _creep affects both
                        // ramp types.
                        case StepRampType.Creep:
                        case StepRampType.Recovery:
                            return _creep;
                        case StepRampType.CREEP_TTS:
                            return _creepTTS;
                        case StepRampType.ISOTHERMAL_STRESS:
                            return _isoStress;
                    }
                }
                else if (firstStep.ProcedureType == ProcedureType.ProcedureRamp)
                {
                    // Ramp procedures recognise only STRAIN_RAMP and STRESS_RAMP; every other ramp
                    // type, and every procedure type not tested above, returns the empty list.
                    switch ((StepRampType)firstStep.RampType)
                    {
                        case StepRampType.STRAIN_RAMP:
                            return _strainRamp;
                        case StepRampType.STRESS_RAMP:
                            return _stressRamp;
                    }
                }
            }

            // Reached when the procedure is null, has no steps, or its type/ramp pair has no
            // table. The caller then gets an empty list rather than null.
            return res;
        }

        #region Table Replacements

        /// <summary>
        /// Every table below is a static readonly list created once by the type's static
        /// initializer and returned by reference. readonly stops the field from being reassigned,
        /// but the list contents can still change, and a change would be seen by every later
        /// caller. Each entry pairs a scalar id with a resource string.
        /// </summary>
        private static readonly List<ScalarNameReplacement> _frequencyRamp = new List<ScalarNameReplacement>
        {
            new ScalarNameReplacement(RheologyScalarIds.ProcedureFrequency, Resources.DMAStartFrequency),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureFrequencyTypeSelect, Resources.DMASweepMode)
        };

        /// <summary>
        /// Temperature ramp relabels four scalars: the inherit flag, the end temperature, and the
        /// soak times at start and at end.
        /// </summary>
        private static readonly List<ScalarNameReplacement> _temperatureRamp = new List<ScalarNameReplacement>
        {
            new ScalarNameReplacement(RheologyScalarIds.ProcedureInheritTemperature, Resources.DMAUseCurrentTemperature),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureEndTemperature, Resources.DMARampTo),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureEquilibrationTime, Resources.DMASoakTimeAtStartTemperarture),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureEquilibrationTimeAtEnd, Resources.DMASoakTimeAtEndTemperarture),
        };

        /// <summary>
        /// Temperature sweep pairs the start and end temperature scalars with
        /// DMASweepTemperatureFrom and DMASweepTemperatureTo.
        /// </summary>
        private static readonly List<ScalarNameReplacement> _temperatureSweep = new List<ScalarNameReplacement>
        {
            new ScalarNameReplacement(RheologyScalarIds.ProcedureTemperature, Resources.DMASweepTemperatureFrom),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureEndTemperature, Resources.DMASweepTemperatureTo),
        };

        /// <summary>
        /// Temperature-frequency sweep combines the two temperature-sweep entries with three
        /// frequency entries (start, end, sweep mode), five pairs in all.
        /// </summary>
        private static readonly List<ScalarNameReplacement> _tempFreqSweep = new List<ScalarNameReplacement>
        {
            new ScalarNameReplacement(RheologyScalarIds.ProcedureTemperature, Resources.DMASweepTemperatureFrom),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureEndTemperature, Resources.DMASweepTemperatureTo),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureFrequency, Resources.DMASweepFrequencyFrom),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureEndFrequency, Resources.DMASweepFrequencyTo),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureFrequencyTypeSelect, Resources.DMASweepMode)
        };

        /// <summary>
        /// Mixes RheologyScalarIds for the sweep mode with TartScalarIds for the displacement and
        /// strain amplitudes; each start/end pair gets matching Start and End labels.
        /// </summary>
        private static readonly List<ScalarNameReplacement> _oscillationStrainSweep = new List<ScalarNameReplacement>
        {
            new ScalarNameReplacement(RheologyScalarIds.ProcedureAmplitudeRampType, Resources.DMASweepMode),
            new ScalarNameReplacement(TartScalarIds.ProcedureOscillatoryLinearDisp, Resources.DMAStartAmplitude),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndOscillatoryLinearDisp, Resources.DMAEndAmplitude),
            new ScalarNameReplacement(TartScalarIds.ProcedureOscStrain, Resources.DMAStartStrain),
            new ScalarNameReplacement(TartScalarIds.ProcedureOscStrainEnd, Resources.DMAEndStrain),
        };

        /// <summary>
        /// Mirrors the strain sweep table with force and stress scalars. The force ids come from
        /// TartScalarIds and the stress ids from RheologyScalarIds.
        /// </summary>
        private static readonly List<ScalarNameReplacement> _oscillationStressSweep = new List<ScalarNameReplacement>
        {
            new ScalarNameReplacement(RheologyScalarIds.ProcedureAmplitudeRampType, Resources.DMASweepMode),
            new ScalarNameReplacement(TartScalarIds.ProcedureOscillatoryForce, Resources.DMAStartForce),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndOscillatoryForce, Resources.DMAEndForce),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureOscillatoryStress, Resources.DMAStartStress),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureEndOscillatoryStress, Resources.DMAEndStress),
        };

        /// <summary>
        /// Six stages of per-stage temperature ramp scalars, suffixed Z1 to Z6. Stage 1 has six
        /// entries and no enable flag, and stages 2 to 6 add an Enable entry for seven each, giving
        /// 6 + 5 × 7 = 41 pairs.
        /// </summary>
        private static readonly List<ScalarNameReplacement> _tempRampMulti = new List<ScalarNameReplacement>
        {
            //STAGE 1
            new ScalarNameReplacement(TartScalarIds.ProcedureInheritTemperatureZ1, Resources.DMAStep1UseCurrentTemperature),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureZ1, Resources.DMAStep1StartTemperature),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeZ1, Resources.DMAStep1SoakTimeAtStart),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureRampRateZ1, Resources.DMAStep1RampRate),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndTemperatureZ1, Resources.DMAStep1EndTemperature),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeAtEndZ1, Resources.DMAStep1SoakTimeAtEnd),

            // STAGE 2
            new ScalarNameReplacement(TartScalarIds.ProcedureEnableZ2, Resources.DMAStep2Enabled),
            new ScalarNameReplacement(TartScalarIds.ProcedureInheritTemperatureZ2, Resources.DMAStep2InheritTemperature),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureZ2, Resources.DMAStep2StartTemperature),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeZ2, Resources.DMAStep2SoakTimeAtStart),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureRampRateZ2, Resources.DMAStep2RampRate),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndTemperatureZ2, Resources.DMAStep2EndTemperature),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeAtEndZ2, Resources.DMAStep2SoakTimeAtEnd),

            // STAGE 3
            new ScalarNameReplacement(TartScalarIds.ProcedureEnableZ3, Resources.DMAStep3Enabled),
            new ScalarNameReplacement(TartScalarIds.ProcedureInheritTemperatureZ3, Resources.DMAStep3InheritTemperature),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureZ3, Resources.DMAStep3StartTemperature),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeZ3, Resources.DMAStep3SoakTimeAtStart),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureRampRateZ3, Resources.DMAStep3RampRate),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndTemperatureZ3, Resources.DMAStep3EndTemperature),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeAtEndZ3, Resources.DMAStep3SoakTimeAtEnd),

            // STAGE 4
            new ScalarNameReplacement(TartScalarIds.ProcedureEnableZ4, Resources.DMAStep4Enabled),
            new ScalarNameReplacement(TartScalarIds.ProcedureInheritTemperatureZ4, Resources.DMAStep4InheritTemperature),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureZ4, Resources.DMAStep4StartTemperature),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeZ4, Resources.DMAStep4SoakTimeAtStart),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureRampRateZ4, Resources.DMAStep4RampRate),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndTemperatureZ4, Resources.DMAStep4EndTemperature),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeAtEndZ4, Resources.DMAStep4SoakTimeAtEnd),

            // STAGE 5
            new ScalarNameReplacement(TartScalarIds.ProcedureEnableZ5, Resources.DMAStep5Enabled),
            new ScalarNameReplacement(TartScalarIds.ProcedureInheritTemperatureZ5, Resources.DMAStep5InheritTemperature),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureZ5, Resources.DMAStep5StartTemperature),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeZ5, Resources.DMAStep5SoakTimeAtStart),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureRampRateZ5, Resources.DMAStep5RampRate),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndTemperatureZ5, Resources.DMAStep5EndTemperature),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeAtEndZ5, Resources.DMAStep5SoakTimeAtEnd),

            // STAGE 6
            new ScalarNameReplacement(TartScalarIds.ProcedureEnableZ6, Resources.DMAStep6Enabled),
            new ScalarNameReplacement(TartScalarIds.ProcedureInheritTemperatureZ6, Resources.DMAStep6InheritTemperature),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureZ6, Resources.DMAStep6StartTemperature),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeZ6, Resources.DMAStep6SoakTimeAtStart),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureRampRateZ6, Resources.DMAStep6RampRate),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndTemperatureZ6, Resources.DMAStep6EndTemperature),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeAtEndZ6, Resources.DMAStep6SoakTimeAtEnd)
        };

        /// <summary>
        /// Staged temperature sweep with four entries for stage 1 (from, to, soak time, temperature
        /// increment) and five for each of stages 2 to 6, which add their Enable flag: 4 + 5 × 5 =
        /// 29 pairs.
        /// </summary>
        private static readonly List<ScalarNameReplacement> _tempSweepMulti = new List<ScalarNameReplacement>
        {
            //STAGE 1
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureZ1, Resources.DMAStep1SweepFrom),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndTemperatureZ1, Resources.DMAStep1SweepTo),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeZ1, Resources.DMAStep1SoakTime),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureStepsZ1, Resources.DMAStep1TemperatureIncrement),

            // STAGE 2
            new ScalarNameReplacement(TartScalarIds.ProcedureEnableZ2, Resources.DMAStep2Enabled),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureZ2, Resources.DMAStep2SweepFrom),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndTemperatureZ2, Resources.DMAStep2SweepTo),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeZ2, Resources.DMAStep2SoakTime),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureStepsZ2, Resources.DMAStep2TemperatureIncrement),

            // STAGE 3
            new ScalarNameReplacement(TartScalarIds.ProcedureEnableZ3, Resources.DMAStep3Enabled),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureZ3, Resources.DMAStep3SweepFrom),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndTemperatureZ3, Resources.DMAStep3SweepTo),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeZ3, Resources.DMAStep3SoakTime),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureStepsZ3, Resources.DMAStep3TemperatureIncrement),

            // STAGE 4
            new ScalarNameReplacement(TartScalarIds.ProcedureEnableZ4, Resources.DMAStep4Enabled),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureZ4, Resources.DMAStep4SweepFrom),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndTemperatureZ4, Resources.DMAStep4SweepTo),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeZ4, Resources.DMAStep4SoakTime),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureStepsZ4, Resources.DMAStep4TemperatureIncrement),

            // STAGE 5
            new ScalarNameReplacement(TartScalarIds.ProcedureEnableZ5, Resources.DMAStep5Enabled),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureZ5, Resources.DMAStep5SweepFrom),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndTemperatureZ5, Resources.DMAStep5SweepTo),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeZ5, Resources.DMAStep5SoakTime),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureStepsZ5, Resources.DMAStep5TemperatureIncrement),

            // STAGE 6
            new ScalarNameReplacement(TartScalarIds.ProcedureEnableZ6, Resources.DMAStep6Enabled),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureZ6, Resources.DMAStep6SweepFrom),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndTemperatureZ6, Resources.DMAStep6SweepTo),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeZ6, Resources.DMAStep6SoakTime),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureStepsZ6, Resources.DMAStep6TemperatureIncrement),
        };

        /// <summary>
        /// Three global frequency entries come first and are shared by all stages; the staged
        /// temperature part follows the layout of _tempSweepMulti but uses the
        /// SweepTemperatureFrom/To labels, giving 3 + 4 + 25 = 32 pairs.
        /// </summary>
        private static readonly List<ScalarNameReplacement> _tempFreqMulti = new List<ScalarNameReplacement>
        {
            //GLOBALS
            new ScalarNameReplacement(RheologyScalarIds.ProcedureFrequency, Resources.DMASweepFrequencyFrom),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureEndFrequency, Resources.DMASweepFrequencyTo),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureFrequencyTypeSelect, Resources.DMASweepMode),

            //STAGE 1
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureZ1, Resources.DMAStep1SweepTemperatureFrom),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndTemperatureZ1, Resources.DMAStep1SweepTemperatureTo),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeZ1, Resources.DMAStep1SoakTime),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureStepsZ1, Resources.DMAStep1TemperatureIncrement),

            // STAGE 2
            new ScalarNameReplacement(TartScalarIds.ProcedureEnableZ2, Resources.DMAStep2Enabled),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureZ2, Resources.DMAStep2SweepTemperatureFrom),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndTemperatureZ2, Resources.DMAStep2SweepTemperatureTo),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeZ2, Resources.DMAStep2SoakTime),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureStepsZ2, Resources.DMAStep2TemperatureIncrement),

            // STAGE 3
            new ScalarNameReplacement(TartScalarIds.ProcedureEnableZ3, Resources.DMAStep3Enabled),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureZ3, Resources.DMAStep3SweepTemperatureFrom),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndTemperatureZ3, Resources.DMAStep3SweepTemperatureTo),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeZ3, Resources.DMAStep3SoakTime),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureStepsZ3, Resources.DMAStep3TemperatureIncrement),

            // STAGE 4
            new ScalarNameReplacement(TartScalarIds.ProcedureEnableZ4, Resources.DMAStep4Enabled),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureZ4, Resources.DMAStep4SweepTemperatureFrom),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndTemperatureZ4, Resources.DMAStep4SweepTemperatureTo),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeZ4, Resources.DMAStep4SoakTime),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureStepsZ4, Resources.DMAStep4TemperatureIncrement),

            // STAGE 5
            new ScalarNameReplacement(TartScalarIds.ProcedureEnableZ5, Resources.DMAStep5Enabled),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureZ5, Resources.DMAStep5SweepTemperatureFrom),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndTemperatureZ5, Resources.DMAStep5SweepTemperatureTo),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeZ5, Resources.DMAStep5SoakTime),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureStepsZ5, Resources.DMAStep5TemperatureIncrement),

            // STAGE 6
            new ScalarNameReplacement(TartScalarIds.ProcedureEnableZ6, Resources.DMAStep6Enabled),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureZ6, Resources.DMAStep6SweepTemperatureFrom),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndTemperatureZ6, Resources.DMAStep6SweepTemperatureTo),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeZ6, Resources.DMAStep6SoakTime),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureStepsZ6, Resources.DMAStep6TemperatureIncrement),
        };

        /// <summary>
        /// Step strain relabels only the sampling-type scalar as DMADataSamplingMode.
        /// </summary>
        private static readonly List<ScalarNameReplacement> _stepStrain = new List<ScalarNameReplacement>
        {
            new ScalarNameReplacement(RheologyScalarIds.ProcedureSamplingType, Resources.DMADataSamplingMode)
        };

        /// <summary>
        /// The TTS variant adds the end temperature, labelled DMASweepTo, to the sampling-mode
        /// entry of plain step strain.
        /// </summary>
        private static readonly List<ScalarNameReplacement> _stepStrainTTS = new List<ScalarNameReplacement>
        {
            new ScalarNameReplacement(RheologyScalarIds.ProcedureEndTemperature, Resources.DMASweepTo),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureSamplingType, Resources.DMADataSamplingMode)
        };

        /// <summary>
        /// Isothermal strain holds the same four scalar-to-label pairs as _temperatureRamp, listed
        /// with the end temperature first.
        /// </summary>
        private static readonly List<ScalarNameReplacement> _isoStrain = new List<ScalarNameReplacement>
        {
            new ScalarNameReplacement(RheologyScalarIds.ProcedureEndTemperature, Resources.DMARampTo),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureInheritTemperature, Resources.DMAUseCurrentTemperature),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureEquilibrationTime, Resources.DMASoakTimeAtStartTemperarture),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureEquilibrationTimeAtEnd, Resources.DMASoakTimeAtEndTemperarture)
        };

        /// <summary>
        /// Shared by both the Creep and Recovery ramp types; only the sampling type is relabelled.
        /// </summary>
        private static readonly List<ScalarNameReplacement> _creep = new List<ScalarNameReplacement>
        {
            new ScalarNameReplacement(RheologyScalarIds.ProcedureSamplingType, Resources.DMADataSamplingMode)
        };

        /// <summary>
        /// Creep TTS matches _stepStrainTTS entry for entry; it is a separate list instance, so the
        /// two can be changed independently.
        /// </summary>
        private static readonly List<ScalarNameReplacement> _creepTTS = new List<ScalarNameReplacement>
        {
            new ScalarNameReplacement(RheologyScalarIds.ProcedureEndTemperature, Resources.DMASweepTo),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureSamplingType, Resources.DMADataSamplingMode)
        };

        /// <summary>
        /// Isothermal stress carries the same four pairs as _isoStrain, again in a separate list.
        /// </summary>
        private static readonly List<ScalarNameReplacement> _isoStress = new List<ScalarNameReplacement>
        {
            new ScalarNameReplacement(RheologyScalarIds.ProcedureEndTemperature, Resources.DMARampTo),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureInheritTemperature, Resources.DMAUseCurrentTemperature),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureEquilibrationTime, Resources.DMASoakTimeAtStartTemperarture),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureEquilibrationTimeAtEnd, Resources.DMASoakTimeAtEndTemperarture)
        };

        /// <summary>
        /// Both the end linear displacement id and the end transient strain id are paired with the
        /// same DMARampTo text, so either scalar gets that label, alongside the sampling-mode
        /// entry.
        /// </summary>
        private static readonly List<ScalarNameReplacement> _strainRamp = new List<ScalarNameReplacement>
        {
            new ScalarNameReplacement(RheologyScalarIds.ProcedureEndLinearDisplacement, Resources.DMARampTo),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndTransientStrain, Resources.DMARampTo),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureSamplingType, Resources.DMADataSamplingMode)
        };

        /// <summary>
        /// Stress ramp relabels only the sampling type, the same single pair as _stepStrain and
        /// _creep.
        /// </summary>
        private static readonly List<ScalarNameReplacement> _stressRamp = new List<ScalarNameReplacement>
        {
            new ScalarNameReplacement(RheologyScalarIds.ProcedureSamplingType, Resources.DMADataSamplingMode)
        };

        #endregion
    }
}
