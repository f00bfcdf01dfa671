/*
 * Picks the table of print labels for the scalars of a DMA procedure. GetScalarNameReplacements
 * reads only the first step of the procedure, branches first on its ProcedureType and then on its
 * RampType, and returns one of the static readonly lists of ScalarNameReplacement pairs declared
 * above it. Each pair links a scalar ID to a resource string label. When no branch matches, it
 * returns a new empty list. The matched tables are handed out by reference, so every caller shares
 * the same list instances. The two Guid list properties build a new empty list on each read.
 */
using System;
using System.Collections.Generic;

using CalroVex.Common.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.Rheology.ARES.InstrumentAresG3.Properties;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// Holds no per-call state: every field is a static readonly table built once when the type is
    /// initialized, and no member in this class writes to those tables after that.
    /// </summary>
    internal static class ResultsDMAProcedurePrintHelper
    {
        /// <summary>
        /// Scalar IDs that must always be printed. Each read builds a new empty list, so callers
        /// get no IDs, and anything a caller adds to the returned list is lost on the next read.
        /// </summary>
        public static List<Guid> ScalarsMustPrint
        {
            get
            {
                // A new instance per read means the getter never returns a list another caller has
                // changed.
                var list = new List<Guid>();
                return list;
            }
        }

        /// <summary>
        /// Scalar IDs that must never be printed. As with ScalarsMustPrint, each read returns a new
        /// empty list, so nothing is excluded here and caller edits do not persist.
        /// </summary>
        public static List<Guid> ScalarsMustNotPrint
        {
            get
            {
                // Built fresh each time, so this getter shares no state between callers.
                var list = new List<Guid>();
                return list;
            }
        }

        /// <summary>
        /// Labels for a plain frequency ramp, returned for OscillationRampType.DMAFrequency. In
        /// this table ProcedureFrequency is labelled as a start frequency. In _tempFreqSweep and
        /// _tempFreqMulti the same ID gets a "sweep from" label, which is why each ramp type needs
        /// its own table.
        /// </summary>
        static readonly List<ScalarNameReplacement> _frequencyRamp = new List<ScalarNameReplacement>()
        {
            // Procedure frequency column
            new ScalarNameReplacement(RheologyScalarIds.ProcedureFrequency,              Resources.DMAStartFrequency),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureFrequencyTypeSelect,    Resources.DMASweepMode),
        };

        /// <summary>
        /// Labels for a single temperature ramp, returned for DMATemperatureRamp. _isoStrain and
        /// _isoStress hold the same four ID and label pairs in a different order. A change made to
        /// one of these three tables has to be copied by hand to the other two if they should stay
        /// alike.
        /// </summary>
        static readonly List<ScalarNameReplacement> _temperatureRamp = new List<ScalarNameReplacement>()
        {
            new ScalarNameReplacement(RheologyScalarIds.ProcedureInheritTemperature,     Resources.DMAUseCurrentTemperature),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureEndTemperature,          Resources.DMARampTo),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureEquilibrationTime,       Resources.DMASoakTimeAtStartTemperarture),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureEquilibrationTimeAtEnd,  Resources.DMASoakTimeAtEndTemperarture)
        };

        /// <summary>
        /// Labels for a temperature sweep, returned for DMATemperatureSweep. The start and end
        /// temperature IDs are labelled as the "from" and "to" ends of the sweep.
        /// </summary>
        static readonly List<ScalarNameReplacement> _temperatureSweep = new List<ScalarNameReplacement>()
        {
            // Procedure temperature column
            new ScalarNameReplacement(RheologyScalarIds.ProcedureTemperature,             Resources.DMASweepTemperatureFrom),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureEndTemperature,          Resources.DMASweepTemperatureTo),
        };

        /// <summary>
        /// Labels for a combined temperature and frequency sweep, returned for DMATempFreqSweep.
        /// The first two entries are the same as in _temperatureSweep. The last three label the
        /// frequency range and the sweep mode, five entries in all.
        /// </summary>
        static readonly List<ScalarNameReplacement> _tempFreqSweep = new List<ScalarNameReplacement>()
        {
            // Procedure temperature column
            new ScalarNameReplacement(RheologyScalarIds.ProcedureTemperature,             Resources.DMASweepTemperatureFrom),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureEndTemperature,          Resources.DMASweepTemperatureTo),
            // Procedure frequency column
            new ScalarNameReplacement(RheologyScalarIds.ProcedureFrequency,               Resources.DMASweepFrequencyFrom),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureEndFrequency,            Resources.DMASweepFrequencyTo),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureFrequencyTypeSelect,     Resources.DMASweepMode),
        };

        /// <summary>
        /// Labels for an oscillation strain sweep, returned for DMAStrainSweep. Start and end
        /// labels are given for both the linear displacement IDs and the strain IDs, so both get a
        /// label whichever of them the procedure holds. The amplitude ramp type is labelled as the
        /// sweep mode, as it is in _oscillationStressSweep.
        /// </summary>
        static readonly List<ScalarNameReplacement> _oscillationStrainSweep = new List<ScalarNameReplacement>()
        {
            new ScalarNameReplacement(RheologyScalarIds.ProcedureAmplitudeRampType,        Resources.DMASweepMode),
            new ScalarNameReplacement(TartScalarIds.ProcedureOscillatoryLinearDisp,        Resources.DMAStartAmplitude),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndOscillatoryLinearDisp,     Resources.DMAEndAmplitude),
            new ScalarNameReplacement(TartScalarIds.ProcedureOscStrain,                    Resources.DMAStartStrain),
            new ScalarNameReplacement(TartScalarIds.ProcedureOscStrainEnd,                 Resources.DMAEndStrain),
        };

        /// <summary>
        /// Labels for an oscillation stress sweep, returned for DMAStressSweep. Start and end force
        /// and start and end stress are each labelled, alongside the amplitude ramp type shown as
        /// the sweep mode, five entries in all.
        /// </summary>
        static readonly List<ScalarNameReplacement> _oscillationStressSweep = new List<ScalarNameReplacement>()
        {
            new ScalarNameReplacement(RheologyScalarIds.ProcedureAmplitudeRampType,        Resources.DMASweepMode),
            new ScalarNameReplacement(TartScalarIds.ProcedureOscillatoryForce,             Resources.DMAStartForce),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndOscillatoryForce,          Resources.DMAEndForce),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureOscillatoryStress,        Resources.DMAStartStress),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureEndOscillatoryStress,     Resources.DMAEndStress),
        };

        /// <summary>
        /// Labels for a temperature ramp split into up to six zones, Z1 to Z6, returned for
        /// DMATempRampMulti. Step 1 has six entries and no enable flag. Steps 2 to 6 each add an
        /// enable flag before the same six fields, giving 6 + 5 × 7 = 41 entries. Step 1 labels its
        /// inherit flag as "use current temperature", while the later steps label it as "inherit
        /// temperature".
        /// </summary>
        static readonly List<ScalarNameReplacement> _tempRampMulti = new List<ScalarNameReplacement>()
        {
            // Step 1
            new ScalarNameReplacement(TartScalarIds.ProcedureInheritTemperatureZ1,         Resources.DMAStep1UseCurrentTemperature),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureZ1,                Resources.DMAStep1StartTemperature),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeZ1,          Resources.DMAStep1SoakTimeAtStart),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureRampRateZ1,        Resources.DMAStep1RampRate),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndTemperatureZ1,             Resources.DMAStep1EndTemperature),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeAtEndZ1,     Resources.DMAStep1SoakTimeAtEnd),
            // Step 2
            new ScalarNameReplacement(TartScalarIds.ProcedureEnableZ2,                     Resources.DMAStep2Enabled),
            new ScalarNameReplacement(TartScalarIds.ProcedureInheritTemperatureZ2,         Resources.DMAStep2InheritTemperature),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureZ2,                Resources.DMAStep2StartTemperature),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeZ2,          Resources.DMAStep2SoakTimeAtStart),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureRampRateZ2,        Resources.DMAStep2RampRate),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndTemperatureZ2,             Resources.DMAStep2EndTemperature),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeAtEndZ2,     Resources.DMAStep2SoakTimeAtEnd),
            // Step 3
            new ScalarNameReplacement(TartScalarIds.ProcedureEnableZ3,                     Resources.DMAStep3Enabled),
            new ScalarNameReplacement(TartScalarIds.ProcedureInheritTemperatureZ3,         Resources.DMAStep3InheritTemperature),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureZ3,                Resources.DMAStep3StartTemperature),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeZ3,          Resources.DMAStep3SoakTimeAtStart),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureRampRateZ3,        Resources.DMAStep3RampRate),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndTemperatureZ3,             Resources.DMAStep3EndTemperature),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeAtEndZ3,     Resources.DMAStep3SoakTimeAtEnd),
            // Step 4
            new ScalarNameReplacement(TartScalarIds.ProcedureEnableZ4,                     Resources.DMAStep4Enabled),
            new ScalarNameReplacement(TartScalarIds.ProcedureInheritTemperatureZ4,         Resources.DMAStep4InheritTemperature),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureZ4,                Resources.DMAStep4StartTemperature),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeZ4,          Resources.DMAStep4SoakTimeAtStart),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureRampRateZ4,        Resources.DMAStep4RampRate),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndTemperatureZ4,             Resources.DMAStep4EndTemperature),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeAtEndZ4,     Resources.DMAStep4SoakTimeAtEnd),
            // Step 5
            new ScalarNameReplacement(TartScalarIds.ProcedureEnableZ5,                     Resources.DMAStep5Enabled),
            new ScalarNameReplacement(TartScalarIds.ProcedureInheritTemperatureZ5,         Resources.DMAStep5InheritTemperature),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureZ5,                Resources.DMAStep5StartTemperature),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeZ5,          Resources.DMAStep5SoakTimeAtStart),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureRampRateZ5,        Resources.DMAStep5RampRate),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndTemperatureZ5,             Resources.DMAStep5EndTemperature),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeAtEndZ5,     Resources.DMAStep5SoakTimeAtEnd),
            // Step 6
            new ScalarNameReplacement(TartScalarIds.ProcedureEnableZ6,                     Resources.DMAStep6Enabled),
            new ScalarNameReplacement(TartScalarIds.ProcedureInheritTemperatureZ6,         Resources.DMAStep6InheritTemperature),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureZ6,                Resources.DMAStep6StartTemperature),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeZ6,          Resources.DMAStep6SoakTimeAtStart),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureRampRateZ6,        Resources.DMAStep6RampRate),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndTemperatureZ6,             Resources.DMAStep6EndTemperature),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeAtEndZ6,     Resources.DMAStep6SoakTimeAtEnd),
        };

        /// <summary>
        /// Labels for a temperature sweep split into up to six zones, returned for
        /// DMATempSweepMulti. Step 1 has four entries: from, to, soak time and temperature
        /// increment. Steps 2 to 6 each add an enable flag first, giving 4 + 5 × 5 = 29 entries. No
        /// ramp rate or end-soak fields are listed here.
        /// </summary>
        static readonly List<ScalarNameReplacement> _tempSweepMulti = new List<ScalarNameReplacement>()
        {
            // Step 1
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureZ1,                Resources.DMAStep1SweepFrom),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndTemperatureZ1,             Resources.DMAStep1SweepTo),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeZ1,          Resources.DMAStep1SoakTime),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureStepsZ1,           Resources.DMAStep1TemperatureIncrement),
            // Step 2
            new ScalarNameReplacement(TartScalarIds.ProcedureEnableZ2,                     Resources.DMAStep2Enabled),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureZ2,                Resources.DMAStep2SweepFrom),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndTemperatureZ2,             Resources.DMAStep2SweepTo),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeZ2,          Resources.DMAStep2SoakTime),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureStepsZ2,           Resources.DMAStep2TemperatureIncrement),
            // Step 3
            new ScalarNameReplacement(TartScalarIds.ProcedureEnableZ3,                     Resources.DMAStep3Enabled),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureZ3,                Resources.DMAStep3SweepFrom),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndTemperatureZ3,             Resources.DMAStep3SweepTo),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeZ3,          Resources.DMAStep3SoakTime),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureStepsZ3,           Resources.DMAStep3TemperatureIncrement),
            // Step 4
            new ScalarNameReplacement(TartScalarIds.ProcedureEnableZ4,                     Resources.DMAStep4Enabled),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureZ4,                Resources.DMAStep4SweepFrom),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndTemperatureZ4,             Resources.DMAStep4SweepTo),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeZ4,          Resources.DMAStep4SoakTime),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureStepsZ4,           Resources.DMAStep4TemperatureIncrement),
            // Step 5
            new ScalarNameReplacement(TartScalarIds.ProcedureEnableZ5,                     Resources.DMAStep5Enabled),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureZ5,                Resources.DMAStep5SweepFrom),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndTemperatureZ5,             Resources.DMAStep5SweepTo),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeZ5,          Resources.DMAStep5SoakTime),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureStepsZ5,           Resources.DMAStep5TemperatureIncrement),
            // Step 6
            new ScalarNameReplacement(TartScalarIds.ProcedureEnableZ6,                     Resources.DMAStep6Enabled),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureZ6,                Resources.DMAStep6SweepFrom),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndTemperatureZ6,             Resources.DMAStep6SweepTo),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeZ6,          Resources.DMAStep6SoakTime),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureStepsZ6,           Resources.DMAStep6TemperatureIncrement),
        };

        /// <summary>
        /// Labels for a multi-zone temperature sweep combined with a frequency sweep, returned for
        /// DMATempFreqMulti. The three frequency entries come first and match the last three of
        /// _tempFreqSweep. The zone entries follow the same shape as _tempSweepMulti but use "sweep
        /// temperature from/to" labels, giving 3 + 29 = 32 entries.
        /// </summary>
        static readonly List<ScalarNameReplacement> _tempFreqMulti = new List<ScalarNameReplacement>()
        {
            // Procedure frequency column
            new ScalarNameReplacement(RheologyScalarIds.ProcedureFrequency,               Resources.DMASweepFrequencyFrom),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureEndFrequency,            Resources.DMASweepFrequencyTo),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureFrequencyTypeSelect,     Resources.DMASweepMode),

            // Step 1
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureZ1,                Resources.DMAStep1SweepTemperatureFrom),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndTemperatureZ1,             Resources.DMAStep1SweepTemperatureTo),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeZ1,          Resources.DMAStep1SoakTime),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureStepsZ1,           Resources.DMAStep1TemperatureIncrement),
            // Step 2
            new ScalarNameReplacement(TartScalarIds.ProcedureEnableZ2,                     Resources.DMAStep2Enabled),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureZ2,                Resources.DMAStep2SweepTemperatureFrom),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndTemperatureZ2,             Resources.DMAStep2SweepTemperatureTo),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeZ2,          Resources.DMAStep2SoakTime),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureStepsZ2,           Resources.DMAStep2TemperatureIncrement),
            // Step 3
            new ScalarNameReplacement(TartScalarIds.ProcedureEnableZ3,                     Resources.DMAStep3Enabled),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureZ3,                Resources.DMAStep3SweepTemperatureFrom),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndTemperatureZ3,             Resources.DMAStep3SweepTemperatureTo),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeZ3,          Resources.DMAStep3SoakTime),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureStepsZ3,           Resources.DMAStep3TemperatureIncrement),
            // Step 4
            new ScalarNameReplacement(TartScalarIds.ProcedureEnableZ4,                     Resources.DMAStep4Enabled),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureZ4,                Resources.DMAStep4SweepTemperatureFrom),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndTemperatureZ4,             Resources.DMAStep4SweepTemperatureTo),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeZ4,          Resources.DMAStep4SoakTime),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureStepsZ4,           Resources.DMAStep4TemperatureIncrement),
            // Step 5
            new ScalarNameReplacement(TartScalarIds.ProcedureEnableZ5,                     Resources.DMAStep5Enabled),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureZ5,                Resources.DMAStep5SweepTemperatureFrom),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndTemperatureZ5,             Resources.DMAStep5SweepTemperatureTo),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeZ5,          Resources.DMAStep5SoakTime),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureStepsZ5,           Resources.DMAStep5TemperatureIncrement),
            // Step 6
            new ScalarNameReplacement(TartScalarIds.ProcedureEnableZ6,                     Resources.DMAStep6Enabled),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureZ6,                Resources.DMAStep6SweepTemperatureFrom),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndTemperatureZ6,             Resources.DMAStep6SweepTemperatureTo),
            new ScalarNameReplacement(TartScalarIds.ProcedureEquilibrationTimeZ6,          Resources.DMAStep6SoakTime),
            new ScalarNameReplacement(TartScalarIds.ProcedureTemperatureStepsZ6,           Resources.DMAStep6TemperatureIncrement),
        };

        /// <summary>
        /// Labels for a step strain, returned for StepRampType.RAMP_STEP_STRAIN under
        /// INDIRECT_STEP_STRAIN. Only the sampling type is relabelled, as the data sampling mode.
        /// </summary>
        static readonly List<ScalarNameReplacement> _stepStrain = new List<ScalarNameReplacement>()
        {
            new ScalarNameReplacement(RheologyScalarIds.ProcedureSamplingType,             Resources.DMADataSamplingMode),
        };

        /// <summary>
        /// Step strain variant for RAMP_STEP_STRAIN_TTS. It adds the end temperature, labelled
        /// "sweep to", to the sampling mode entry used by _stepStrain.
        /// </summary>
        static readonly List<ScalarNameReplacement> _stepStrainTTS = new List<ScalarNameReplacement>()
        {
            new ScalarNameReplacement(RheologyScalarIds.ProcedureEndTemperature,           Resources.DMASweepTo),        
            new ScalarNameReplacement(RheologyScalarIds.ProcedureSamplingType,             Resources.DMADataSamplingMode),
        };

        /// <summary>
        /// Labels for an isothermal strain, returned for RAMP_ISOTHERMAL_STRAIN. It holds the same
        /// pairs as _temperatureRamp, with the end temperature listed first.
        /// </summary>
        static readonly List<ScalarNameReplacement> _isoStrain = new List<ScalarNameReplacement>()
        {
            new ScalarNameReplacement(RheologyScalarIds.ProcedureEndTemperature,           Resources.DMARampTo),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureInheritTemperature,       Resources.DMAUseCurrentTemperature),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureEquilibrationTime,        Resources.DMASoakTimeAtStartTemperarture),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureEquilibrationTimeAtEnd,   Resources.DMASoakTimeAtEndTemperarture),
        };

        /// <summary>
        /// Labels for creep, shared by RAMP_STEP_STRESS and RAMP_STEP_PRESSURE under
        /// INDIRECT_CREEP. Only the sampling type is relabelled.
        /// </summary>
        static readonly List<ScalarNameReplacement> _creep = new List<ScalarNameReplacement>()
        {
            new ScalarNameReplacement(RheologyScalarIds.ProcedureSamplingType,           Resources.DMADataSamplingMode),
        };

        /// <summary>
        /// Creep variant for RAMP_STEP_STRESS_TTS. It has the same two entries as _stepStrainTTS,
        /// so creep and step strain TTS procedures print these scalars with the same labels.
        /// </summary>
        static readonly List<ScalarNameReplacement> _creepTTS = new List<ScalarNameReplacement>()
        {
            new ScalarNameReplacement(RheologyScalarIds.ProcedureEndTemperature,         Resources.DMASweepTo),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureSamplingType,           Resources.DMADataSamplingMode),
        };      

        /// <summary>
        /// Labels for an isothermal stress, returned for RAMP_ISOTHERMAL_STRESS. It holds the same
        /// entries in the same order as _isoStrain.
        /// </summary>
        static readonly List<ScalarNameReplacement> _isoStress = new List<ScalarNameReplacement>()
        {
            new ScalarNameReplacement(RheologyScalarIds.ProcedureEndTemperature,         Resources.DMARampTo),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureInheritTemperature,     Resources.DMAUseCurrentTemperature),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureEquilibrationTime,      Resources.DMASoakTimeAtStartTemperarture),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureEquilibrationTimeAtEnd, Resources.DMASoakTimeAtEndTemperarture),
        };

        /// <summary>
        /// Labels for a strain ramp under INDIRECT_RAMP. Two different IDs, the end linear
        /// displacement and the end transient strain, both get the "ramp to" label, so whichever of
        /// them the procedure holds prints under the same name.
        /// </summary>
        static readonly List<ScalarNameReplacement> _strainRamp = new List<ScalarNameReplacement>()
        {
            new ScalarNameReplacement(RheologyScalarIds.ProcedureEndLinearDisplacement,       Resources.DMARampTo),
            new ScalarNameReplacement(TartScalarIds.ProcedureEndTransientStrain,              Resources.DMARampTo),
            new ScalarNameReplacement(RheologyScalarIds.ProcedureSamplingType,                Resources.DMADataSamplingMode),
        };

        /// <summary>
        /// Labels for a stress ramp. Only the sampling type is relabelled, as in _stepStrain and
        /// _creep.
        /// </summary>
        static readonly List<ScalarNameReplacement> _stressRamp = new List<ScalarNameReplacement>()
        {            
            new ScalarNameReplacement(RheologyScalarIds.ProcedureSamplingType,             Resources.DMADataSamplingMode),
        };

        /// <summary>
        /// Returns the label replacements for the procedure's type. Only step 0 counts: its
        /// ProcedureType picks one of four branches, and its RampType picks the table within that
        /// branch. For example, a first step of type Oscillation with RampType DMATempFreqMulti
        /// returns _tempFreqMulti (32 entries). INDIRECT_CREEP with RAMP_STEP_PRESSURE returns
        /// _creep (1 entry). Any other pairing gets an empty list. Matched results are the shared
        /// static instances, not copies.
        /// </summary>
        public static List<ScalarNameReplacement> GetScalarNameReplacements(IProcedure procedure)
        {
            // A new empty list, returned only on the fall-through path, so callers never get null
            // from this method.
            List<ScalarNameReplacement> lstNameReplacements = new List<ScalarNameReplacement>();

            // With short-circuit evaluation, StepCount is never read on a null procedure. A
            // procedure with zero steps skips all the branches and gets the empty list.
            if (procedure != null && procedure.StepCount > 0)
            {
                // Later steps are never inspected, so a procedure whose steps have different ramp
                // types is labelled entirely by its first step. The result of GetStep(0) is used
                // without a null check.
                IProcedure FirstStep = procedure.GetStep(0);

                // Each of the four ProcedureType branches has its own switch. The same integer
                // RampType value is read against OscillationRampType here and against StepRampType
                // in the other branches.
                if (FirstStep.ProcedureType == ProcedureType.Oscillation)
                {
                    // RampType is compared with Int32 casts of the enum members. Each case works
                    // only if the property holds the underlying integer value of the member.
                    switch (FirstStep.RampType)
                    {
                        // Each matched case returns at once, so no two tables are ever merged for
                        // one procedure.
                        case (Int32)OscillationRampType.DMAFrequency:
                            return _frequencyRamp;

                        case (Int32)OscillationRampType.DMATemperatureRamp:
                            return _temperatureRamp;

                        case (Int32)OscillationRampType.DMATemperatureSweep:
                            return _temperatureSweep;

                        case (Int32)OscillationRampType.DMATempFreqSweep:
                            return _tempFreqSweep;

                        case (Int32)OscillationRampType.DMAStrainSweep:
                            return _oscillationStrainSweep;

                        // break leaves the switch without a return, so a displacement sweep falls
                        // through to the empty list at the end of the method.
                        case (Int32)OscillationRampType.RAMP_OSC_DISPLACEMENT_SWEEP:
                            break;

                        case (Int32)OscillationRampType.DMAStressSweep:
                            return _oscillationStressSweep; 

                        // Event detection also breaks out of the switch, so it gets no
                        // replacements.
                        case (Int32)OscillationRampType.RAMP_EVENT_DETECT:
                            break;

                        // The three multi-zone ramp types each map to their own Z1 to Z6 table.
                        case (Int32)OscillationRampType.DMATempRampMulti:
                            return _tempRampMulti;

                        case (Int32)OscillationRampType.DMATempSweepMulti:
                            return _tempSweepMulti;

                        case (Int32)OscillationRampType.DMATempFreqMulti:
                            return _tempFreqMulti;
                    }
                }
                else if (FirstStep.ProcedureType == ProcedureType.INDIRECT_STEP_STRAIN)
                {
                    // Step strain procedures map three ramp types to tables. Any other value
                    // leaves the switch and the method returns the empty list.
                    switch (FirstStep.RampType)
                    {
                        // A step strain and its TTS variant both relabel the sampling type; the
                        // TTS table also relabels the end temperature.
                        case (Int32)StepRampType.RAMP_STEP_STRAIN:
                            return _stepStrain; 

                        case (Int32)StepRampType.RAMP_STEP_STRAIN_TTS:
                            return _stepStrainTTS; 

                        case (Int32)StepRampType.RAMP_ISOTHERMAL_STRAIN:
                            return _isoStrain; 
                    }
                }
                else if (FirstStep.ProcedureType == ProcedureType.INDIRECT_CREEP)
                {
                    switch (FirstStep.RampType)
                    {
                        // The two stacked case labels share one return, so stress and pressure
                        // steps print with the same labels.
                        case (Int32)StepRampType.RAMP_STEP_STRESS:
                        case (Int32)StepRampType.RAMP_STEP_PRESSURE:
                            return _creep;

                        // The TTS and isothermal creep variants map to their own tables, one per
                        // case.
                        case (Int32)StepRampType.RAMP_STEP_STRESS_TTS:
                            return _creepTTS;
                            
                        case (Int32)StepRampType.RAMP_ISOTHERMAL_STRESS:
                            return _isoStress;
                    }
                }
                else if (FirstStep.ProcedureType == ProcedureType.INDIRECT_RAMP)
                {
                    // Ramp procedures cover only strain and stress ramp types. Any other value
                    // returns the empty list.
                    switch (FirstStep.RampType)
                    {
                        case (Int32)StepRampType.RAMP_STRAIN:
                            return _strainRamp;

                        case (Int32)StepRampType.RAMP_STRESS:
                            return _stressRamp;
                    }
                }
            }

            // Reached when the procedure is null or has no steps, when its first step's type is
            // not one of the four handled, when the ramp type has no case, or when a case breaks.
            return lstNameReplacements;
        }
    }
}
