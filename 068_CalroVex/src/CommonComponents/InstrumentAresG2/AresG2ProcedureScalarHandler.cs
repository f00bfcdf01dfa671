/*
 * Reacts to edits in a procedure's scalar bucket by recomputing the values that depend on the
 * edited one. These are paired strain and percent-strain scalars, paired frequency and
 * angular-frequency scalars, time estimates, orthogonal strain components, waveform preview
 * strings and prestretch details. ProcedureScalarChanged looks the changed id up in the id tables
 * declared at the top and routes it to helpers, so the tables an id appears in decide what gets
 * recalculated; ProcedureScalarListChanged only keeps paired list lengths equal. ProcedureCreated
 * and ProcedureGeometryChanged make sure instrument-dependent scalars exist and are set, using the
 * constructor's instrument and the geometry read from its limits at call time. The six multi-zone
 * temperature tables are static and shared by all instances, and the constructor must run before
 * any notification because it fills their id lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using MultiWaveHdlr = CalroVex.CommonComponents.InstrumentAresG3.MultiWaveHdlr;


namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Class to provide application specific cross scalar value constraint checks
    /// for subclasses that require them
    /// </summary>
    class AresG2ProcedureScalarHandler : RheologyProcedureScalarHandler
    {
        /// <summary>
        /// Supplies the instrument type, the DMA chiller device and, through its limits, the
        /// current geometry; these are read from it on every call rather than cached here.
        /// </summary>
        private readonly AresG2Instrument instrument;
        /// <summary>
        /// Used only by ProcedureCreated, which skips all of its creation-time fixes when this
        /// object's VariablesHandler is null.
        /// </summary>
        private readonly IVariablesApp variablesApp;

        #region Setup Scalar List

        /// <summary>
        /// Mirrors the units index reported for the strain variable, where 0 is plain strain and 1
        /// is percent strain. FixStrainControlledVariable casts both that units index and the
        /// stored controlled-variable value to this enum, so these numbers must stay in step with
        /// both.
        /// </summary>
        private enum StrainIndex
        {
            Strain = 0,
            PercentStrain = 1
        }

        /// <summary>
        /// Each pair holds a strain id at position 0 and its percent-strain counterpart at position
        /// 1, and StrainValueChanged converts from whichever side changed to the other. Membership
        /// here also refreshes the multiwave strain preview. The harmonic strain pairs run from 1
        /// to 16 in the same layout.
        /// </summary>
        private readonly List<GuidPair> strainScalars =
            new List<GuidPair>
            {
                new GuidPair(RheologyScalarIds.ProcedureOscillatoryStrain, RheologyScalarIds.ProcedureOscillatoryStrainPercent),
                new GuidPair(RheologyScalarIds.ProcedureOscStrainZero, RheologyScalarIds.ProcedureOscStrainZeroPercent),
                new GuidPair(RheologyScalarIds.ProcedureEndOscillatoryStrain, RheologyScalarIds.ProcedureEndOscillatoryStrainPercent),
                new GuidPair(RheologyScalarIds.ProcedureOscillatoryStrainIncrement, RheologyScalarIds.ProcedureOscillatoryStrainPercentIncrement),
                new GuidPair(RheologyScalarIds.ProcedureStrain, RheologyScalarIds.ProcedureStrainPercent),
                new GuidPair(RheologyScalarIds.ProcedureAxialStrain, RheologyScalarIds.ProcedureAxialStrainPercent),
                new GuidPair(RheologyScalarIds.ProcedureAltOrthoStrain, RheologyScalarIds.ProcedureAltOrthoStrainPercent),
                new GuidPair(RheologyScalarIds.ProcedureOrthoStrain, RheologyScalarIds.ProcedureOrthoStrainPercent),
                new GuidPair(RheologyScalarIds.ProcedureResultantStrain, RheologyScalarIds.ProcedureResultantStrainPercent),
                new GuidPair(RheologyScalarIds.ProcedureOrthoStrainRatioIncr, RheologyScalarIds.ProcedureOrthoStrainRatioPercentIncr),
                new GuidPair(RheologyScalarIds.ProcedureEndOrthoStrain, RheologyScalarIds.ProcedureEndOrthoStrainPercent),
                new GuidPair(RheologyScalarIds.ProcedureOrthoStrainIncrement, RheologyScalarIds.ProcedureOrthoStrainPercentIncrement),
                new GuidPair(RheologyScalarIds.ProcedureOrthoStrainRatio, RheologyScalarIds.ProcedureOrthoStrainRatioPercent),
                new GuidPair(TartScalarIds.ProcedureHarmonicStrain1, TartScalarIds.ProcedureHarmonicStrainPercent1),
                new GuidPair(TartScalarIds.ProcedureHarmonicStrain2, TartScalarIds.ProcedureHarmonicStrainPercent2),
                new GuidPair(TartScalarIds.ProcedureHarmonicStrain3, TartScalarIds.ProcedureHarmonicStrainPercent3),
                new GuidPair(TartScalarIds.ProcedureHarmonicStrain4, TartScalarIds.ProcedureHarmonicStrainPercent4),
                new GuidPair(TartScalarIds.ProcedureHarmonicStrain5, TartScalarIds.ProcedureHarmonicStrainPercent5),
                new GuidPair(TartScalarIds.ProcedureHarmonicStrain6, TartScalarIds.ProcedureHarmonicStrainPercent6),
                new GuidPair(TartScalarIds.ProcedureHarmonicStrain7, TartScalarIds.ProcedureHarmonicStrainPercent7),
                new GuidPair(TartScalarIds.ProcedureHarmonicStrain8, TartScalarIds.ProcedureHarmonicStrainPercent8),
                new GuidPair(TartScalarIds.ProcedureHarmonicStrain9, TartScalarIds.ProcedureHarmonicStrainPercent9),
                new GuidPair(TartScalarIds.ProcedureHarmonicStrain10, TartScalarIds.ProcedureHarmonicStrainPercent10),
                new GuidPair(TartScalarIds.ProcedureHarmonicStrain11, TartScalarIds.ProcedureHarmonicStrainPercent11),
                new GuidPair(TartScalarIds.ProcedureHarmonicStrain12, TartScalarIds.ProcedureHarmonicStrainPercent12),
                new GuidPair(TartScalarIds.ProcedureHarmonicStrain13, TartScalarIds.ProcedureHarmonicStrainPercent13),
                new GuidPair(TartScalarIds.ProcedureHarmonicStrain14, TartScalarIds.ProcedureHarmonicStrainPercent14),
                new GuidPair(TartScalarIds.ProcedureHarmonicStrain15, TartScalarIds.ProcedureHarmonicStrainPercent15),
                new GuidPair(TartScalarIds.ProcedureHarmonicStrain16, TartScalarIds.ProcedureHarmonicStrainPercent16),
            };
        /// <summary>
        /// Harmonic amplitude and offset ids for harmonics 1 to 16. A change to either member only
        /// refreshes the multiwave strain preview; there is no paired conversion between them.
        /// </summary>
        private readonly List<GuidPair> harmonicScalars =
            new List<GuidPair>
            {
                new GuidPair(TartScalarIds.ProcedureHarmonic1, TartScalarIds.ProcedureHarmonicOffset1),
                new GuidPair(TartScalarIds.ProcedureHarmonic2, TartScalarIds.ProcedureHarmonicOffset2),
                new GuidPair(TartScalarIds.ProcedureHarmonic3, TartScalarIds.ProcedureHarmonicOffset3),
                new GuidPair(TartScalarIds.ProcedureHarmonic4, TartScalarIds.ProcedureHarmonicOffset4),
                new GuidPair(TartScalarIds.ProcedureHarmonic5, TartScalarIds.ProcedureHarmonicOffset5),
                new GuidPair(TartScalarIds.ProcedureHarmonic6, TartScalarIds.ProcedureHarmonicOffset6),
                new GuidPair(TartScalarIds.ProcedureHarmonic7, TartScalarIds.ProcedureHarmonicOffset7),
                new GuidPair(TartScalarIds.ProcedureHarmonic8, TartScalarIds.ProcedureHarmonicOffset8),
                new GuidPair(TartScalarIds.ProcedureHarmonic9, TartScalarIds.ProcedureHarmonicOffset9),
                new GuidPair(TartScalarIds.ProcedureHarmonic10, TartScalarIds.ProcedureHarmonicOffset10),
                new GuidPair(TartScalarIds.ProcedureHarmonic11, TartScalarIds.ProcedureHarmonicOffset11),
                new GuidPair(TartScalarIds.ProcedureHarmonic12, TartScalarIds.ProcedureHarmonicOffset12),
                new GuidPair(TartScalarIds.ProcedureHarmonic13, TartScalarIds.ProcedureHarmonicOffset13),
                new GuidPair(TartScalarIds.ProcedureHarmonic14, TartScalarIds.ProcedureHarmonicOffset14),
                new GuidPair(TartScalarIds.ProcedureHarmonic15, TartScalarIds.ProcedureHarmonicOffset15),
                new GuidPair(TartScalarIds.ProcedureHarmonic16, TartScalarIds.ProcedureHarmonicOffset16),
            };
        /// <summary>
        /// Entries are GuidTriple objects held as GuidPair, grouping the wave, equation and time
        /// ids for waves 1 to 4. An id that ListIndexOf finds here only rebuilds the arbitrary-wave
        /// preview, and this table is checked first in ProcedureScalarChanged, so it takes
        /// precedence over every later table.
        /// </summary>
        private readonly List<GuidPair> waveScalars =
            new List<GuidPair>
            {
                new GuidTriple(RheologyScalarIds.ProcedureWave1, RheologyScalarIds.ProcedureWave1Equation, RheologyScalarIds.ProcedureWave1Time),
                new GuidTriple(RheologyScalarIds.ProcedureWave2, RheologyScalarIds.ProcedureWave2Equation, RheologyScalarIds.ProcedureWave2Time),
                new GuidTriple(RheologyScalarIds.ProcedureWave3, RheologyScalarIds.ProcedureWave3Equation, RheologyScalarIds.ProcedureWave3Time),
                new GuidTriple(RheologyScalarIds.ProcedureWave4, RheologyScalarIds.ProcedureWave4Equation, RheologyScalarIds.ProcedureWave4Time)
            };

        /// <summary>
        /// Error-text ids ordered by wave position. UpdateArbyMiniPlot writes entry i of the error
        /// texts returned by the wave builder into the i-th id here, so the order must match waves
        /// 1 to 4.
        /// </summary>
        private readonly List<Guid> waveErrorTextGuids =
            new List<Guid>
            {
                RheologyScalarIds.ProcedureWave1EquationErrorText,
                RheologyScalarIds.ProcedureWave2EquationErrorText,
                RheologyScalarIds.ProcedureWave3EquationErrorText,
                RheologyScalarIds.ProcedureWave4EquationErrorText
            };

        /// <summary>
        /// List-valued strain pairs with the same layout as strainScalars: plain values at position
        /// 0 and percent values at 1. An element edit converts one element, while a count change
        /// resizes the partner list.
        /// </summary>
        private readonly List<GuidPair> strainListScalars =
            new List<GuidPair>
            {
                new GuidPair(RheologyScalarIds.ProcedureDiscreteOscillatoryStrains, RheologyScalarIds.ProcedureDiscreteOscillatoryStrainPercents),
                new GuidPair(RheologyScalarIds.ProcedureDiscreteOrthoStrains, RheologyScalarIds.ProcedureDiscreteOrthoStrainPercents)
            };

        /// <summary>
        /// Frequency at position 0 and angular frequency at 1. FixFrequencyValues indexes these
        /// pairs by the FrequencyType value it stores, so the position also decides which member is
        /// kept and which is recomputed at creation.
        /// </summary>
        private readonly List<GuidPair> frequencyScalars =
            new List<GuidPair>
            {
                new GuidPair(RheologyScalarIds.ProcedureFrequency, RheologyScalarIds.ProcedureAngularFrequency),
                new GuidPair(RheologyScalarIds.ProcedureEndFrequency, RheologyScalarIds.ProcedureEndAngularFrequency),
                new GuidPair(RheologyScalarIds.ProcedureFrequencyIncrement, RheologyScalarIds.ProcedureAngularFrequencyIncrement)
            };

        /// <summary>
        /// List form of the frequency pair, where element edits convert one element and count
        /// changes resize the partner list.
        /// </summary>
        private readonly List<GuidPair> frequencyListScalars =
            new List<GuidPair>
            {
                new GuidPair(RheologyScalarIds.ProcedureDiscreteFrequencies, RheologyScalarIds.ProcedureDiscreteAngularFrequencies)
            };

        /// <summary>
        /// Osp frequency pairs in the same layout as frequencyScalars. They are converted when
        /// edited in ProcedureScalarChanged, but FixFrequencyValues does not loop over this table.
        /// </summary>
        private readonly List<GuidPair> frequencyOspScalars =
            new List<GuidPair>
            {
                new GuidPair(RheologyScalarIds.ProcedureOspFreq, RheologyScalarIds.ProcedureAngularOspFreq),
                new GuidPair(RheologyScalarIds.ProcedureEndOspFreq, RheologyScalarIds.ProcedureEndAngularOspFreq),
                new GuidPair(RheologyScalarIds.ProcedureOspFreqIncrement, RheologyScalarIds.ProcedureAngularOspFreqIncrement)
            };

        /// <summary>
        /// List form of the Osp frequency pair, handled like frequencyListScalars for both element
        /// and count changes.
        /// </summary>
        private readonly List<GuidPair> frequencyOspListScalars =
            new List<GuidPair>
            {
                new GuidPair(RheologyScalarIds.ProcedureDiscreteOspFreqs, RheologyScalarIds.ProcedureDiscreteAngularOspFreqs)
            };

        /// <summary>
        /// Ids of a single-zone temperature ramp. An edit to any of them runs
        /// TemperatureRampScalarChanged, and at creation CalculateTemperatureRampTimeIfPresent
        /// computes the ramp time only when ContainsScalars accepts this set for the bucket.
        /// </summary>
        private readonly List<Guid> temperatureRampScalars =
            new List<Guid>
            {
                RheologyScalarIds.ProcedureTemperature,
                RheologyScalarIds.ProcedureEndTemperature,
                RheologyScalarIds.ProcedureTemperatureRampRate,
                RheologyScalarIds.ProcedureEquilibrationTimeAtEnd,
                RheologyScalarIds.ProcedureInheritTemperature,
                RheologyScalarIds.ProcedureEstimatedTime
            };

        /// <summary>
        /// Zone 1 is the only table with FirstZone set. AddZoneTimeEstimate treats it as enabled
        /// whatever its Enabled scalar holds and does not add its start equilibration time. All
        /// zone tables are static, so every handler instance shares these objects.
        /// </summary>
        private static readonly TempRampMultiZoneScalars TemperatureRampMultiScalarsZone1 = new TempRampMultiZoneScalars
        {
            Enabled = TartScalarIds.ProcedureEnableZ1,
            Temperature = TartScalarIds.ProcedureTemperatureZ1,
            EndTemperature = TartScalarIds.ProcedureEndTemperatureZ1,
            RampRate = TartScalarIds.ProcedureTemperatureRampRateZ1,
            EquilibrationTime = TartScalarIds.ProcedureEquilibrationTimeZ1,
            EquilibrationTimeAtEnd = TartScalarIds.ProcedureEquilibrationTimeAtEndZ1,
            InheritTemperature = TartScalarIds.ProcedureInheritTemperatureZ1,
            FirstZone = true
        };
        /// <summary>
        /// Zones 2 to 6 use the same layout with their own ids and FirstZone left false. Each of
        /// them counts only when its Enabled scalar is true, and each adds its start equilibration
        /// time to the estimate.
        /// </summary>
        private static readonly TempRampMultiZoneScalars TemperatureRampMultiScalarsZone2 = new TempRampMultiZoneScalars
        {
            Enabled = TartScalarIds.ProcedureEnableZ2,
            Temperature = TartScalarIds.ProcedureTemperatureZ2,
            EndTemperature = TartScalarIds.ProcedureEndTemperatureZ2,
            RampRate = TartScalarIds.ProcedureTemperatureRampRateZ2,
            EquilibrationTime = TartScalarIds.ProcedureEquilibrationTimeZ2,
            EquilibrationTimeAtEnd = TartScalarIds.ProcedureEquilibrationTimeAtEndZ2,
            InheritTemperature = TartScalarIds.ProcedureInheritTemperatureZ2
        };
        private static readonly TempRampMultiZoneScalars TemperatureRampMultiScalarsZone3 = new TempRampMultiZoneScalars
        {
            Enabled = TartScalarIds.ProcedureEnableZ3,
            Temperature = TartScalarIds.ProcedureTemperatureZ3,
            EndTemperature = TartScalarIds.ProcedureEndTemperatureZ3,
            RampRate = TartScalarIds.ProcedureTemperatureRampRateZ3,
            EquilibrationTime = TartScalarIds.ProcedureEquilibrationTimeZ3,
            EquilibrationTimeAtEnd = TartScalarIds.ProcedureEquilibrationTimeAtEndZ3,
            InheritTemperature = TartScalarIds.ProcedureInheritTemperatureZ3
        };
        private static readonly TempRampMultiZoneScalars TemperatureRampMultiScalarsZone4 = new TempRampMultiZoneScalars
        {
            Enabled = TartScalarIds.ProcedureEnableZ4,
            Temperature = TartScalarIds.ProcedureTemperatureZ4,
            EndTemperature = TartScalarIds.ProcedureEndTemperatureZ4,
            RampRate = TartScalarIds.ProcedureTemperatureRampRateZ4,
            EquilibrationTime = TartScalarIds.ProcedureEquilibrationTimeZ4,
            EquilibrationTimeAtEnd = TartScalarIds.ProcedureEquilibrationTimeAtEndZ4,
            InheritTemperature = TartScalarIds.ProcedureInheritTemperatureZ4
        };
        private static readonly TempRampMultiZoneScalars TemperatureRampMultiScalarsZone5 = new TempRampMultiZoneScalars
        {
            Enabled = TartScalarIds.ProcedureEnableZ5,
            Temperature = TartScalarIds.ProcedureTemperatureZ5,
            EndTemperature = TartScalarIds.ProcedureEndTemperatureZ5,
            RampRate = TartScalarIds.ProcedureTemperatureRampRateZ5,
            EquilibrationTime = TartScalarIds.ProcedureEquilibrationTimeZ5,
            EquilibrationTimeAtEnd = TartScalarIds.ProcedureEquilibrationTimeAtEndZ5,
            InheritTemperature = TartScalarIds.ProcedureInheritTemperatureZ5
        };
        private static readonly TempRampMultiZoneScalars TemperatureRampMultiScalarsZone6 = new TempRampMultiZoneScalars
        {
            Enabled = TartScalarIds.ProcedureEnableZ6,
            Temperature = TartScalarIds.ProcedureTemperatureZ6,
            EndTemperature = TartScalarIds.ProcedureEndTemperatureZ6,
            RampRate = TartScalarIds.ProcedureTemperatureRampRateZ6,
            EquilibrationTime = TartScalarIds.ProcedureEquilibrationTimeZ6,
            EquilibrationTimeAtEnd = TartScalarIds.ProcedureEquilibrationTimeAtEndZ6,
            InheritTemperature = TartScalarIds.ProcedureInheritTemperatureZ6
        };

        /// <summary>
        /// Groups the ids of one zone of a multi-zone temperature ramp. ScalarIds stays null until
        /// Initialize runs, and the membership tests in ProcedureScalarChanged and
        /// CalculateTemperatureRampTimeIfPresent read it.
        /// </summary>
        private class TempRampMultiZoneScalars
        {
            /// <summary>
            /// Filled by Initialize from the seven id properties below; the private setter keeps
            /// callers outside this class from replacing it.
            /// </summary>
            public List<Guid> ScalarIds { get; private set; }
            public Guid Enabled { get; set; }
            public Guid Temperature { get; set; }
            public Guid EndTemperature { get; set; }
            public Guid RampRate { get; set; }
            public Guid InheritTemperature { get; set; }
            public Guid EquilibrationTime { get; set; }
            public Guid EquilibrationTimeAtEnd { get; set; }
            /// <summary>
            /// True only for zone 1, which AddZoneTimeEstimate always treats as enabled and which
            /// skips the start equilibration term.
            /// </summary>
            public bool FirstZone { get; set; }

            /// <summary>
            /// Copies the seven id properties into ScalarIds, so it must run after the object
            /// initializer has set them. Calling it again replaces the list with a new one holding
            /// the same ids.
            /// </summary>
            public void Initialize()
            {
                ScalarIds = new List<Guid>
                {
                    Enabled ,
                    Temperature, 
                    EndTemperature , 
                    RampRate, 
                    InheritTemperature,
                    EquilibrationTime ,
                    EquilibrationTimeAtEnd
                };
            }
        }

        /// <summary>
        /// Zones in execution order. CalculateTempRampMultiTimeEstimate walks them in this order
        /// and stops at the first zone that is disabled or inherits its temperature, so later zones
        /// are never counted after that point.
        /// </summary>
        private readonly List<TempRampMultiZoneScalars> _temperatureRampMultiZones =
            new List<TempRampMultiZoneScalars>
            {
                TemperatureRampMultiScalarsZone1,
                TemperatureRampMultiScalarsZone2,
                TemperatureRampMultiScalarsZone3,
                TemperatureRampMultiScalarsZone4,
                TemperatureRampMultiScalarsZone5,
                TemperatureRampMultiScalarsZone6
            };

        /// <summary>
        /// ProcedureFrequency also sits in frequencyScalars, so a frequency edit both recomputes
        /// the fatigue time and converts the frequency pair in the same call.
        /// </summary>
        private readonly List<Guid> fatigueScalars =
            new List<Guid>
            {
                RheologyScalarIds.ProcedureFrequency,
                TartScalarIds.ProcedureFatigueCycles,
                RheologyScalarIds.ProcedureFatigueEstimatedTime
            };

        /// <summary>
        /// Inputs to the prestretch length and time. ContainsScalars must accept this set before
        /// CalculateExtensionalPrestretchDetailsIfPresent computes anything.
        /// </summary>
        private readonly List<Guid> extensionalPrestretchScalars =
            new List<Guid>
            {
                RheologyScalarIds.ProcedurePrestretchRate,
                RheologyScalarIds.ProcedureSolidDensity,
                RheologyScalarIds.ProcedureMeltDensity
            };

        /// <summary>
        /// Every id here is also in strainScalars, so OSPScalarChanged is reached only from the
        /// strain branch, after the percent counterpart of the edited value has been updated.
        /// </summary>
        private readonly List<Guid> ospScalars =
            new List<Guid>
            {
                RheologyScalarIds.ProcedureOscStrainZero,
                RheologyScalarIds.ProcedureOrthoStrain,
                RheologyScalarIds.ProcedureResultantStrain,
                RheologyScalarIds.ProcedureOrthoStrainRatio
            };

        /// <summary>
        /// Inputs to the total ER time. An edit to any of them recomputes ProcedureERTotalTime,
        /// which is not itself in this list.
        /// </summary>
        private readonly List<Guid> erScalars =
            new List<Guid>
            {
                RheologyScalarIds.ProcedureERAltMode,
                RheologyScalarIds.ProcedureERRampType,
                RheologyScalarIds.ProcedureHVDelayTime,
                RheologyScalarIds.ProcedureHVDelayTime,
                RheologyScalarIds.ProcedureHVOnTime,
                RheologyScalarIds.ProcedureERRampTime,
                RheologyScalarIds.ProcedureERHoldTime
            };

        /// <summary>
        /// The three oscillation control parameter ids. DMASettingsScalarChanged copies whichever
        /// one was edited into one shared proxy scalar, so the last one edited wins.
        /// </summary>
        private readonly List<Guid> dmaSettingsScalars =
            new List<Guid>
            {
                TartScalarIds.ProcedureOscCntrlParameter,
                TartScalarIds.ProcedureOscStrainCntrlParameter,
                TartScalarIds.ProcedureOscStressCntrlParameter
            };

        /// <summary>
        /// A multiwave type change re-runs the temperature ramp decision, because Multiwave and
        /// ARBYDMA ramps only count as temperature ramps for the TemperatureRamp multiwave type.
        /// </summary>
        private readonly List<Guid> multiwaveScalars =
            new List<Guid>
            {
                RheologyScalarIds.ProcedureMultiwaveType
            };
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public AresG2ProcedureScalarHandler(AresG2Instrument instrument, IVariablesApp variablesApp)
        {
            this.instrument = instrument;
            this.variablesApp = variablesApp;
            // The zone tables are static, so each construction rebuilds their id lists. Those
            // lists must be in place before ProcedureScalarChanged or ProcedureCreated test
            // membership in them.
            TemperatureRampMultiScalarsZone1.Initialize();
            TemperatureRampMultiScalarsZone2.Initialize();
            TemperatureRampMultiScalarsZone3.Initialize();
            TemperatureRampMultiScalarsZone4.Initialize();
            TemperatureRampMultiScalarsZone5.Initialize();
            TemperatureRampMultiScalarsZone6.Initialize();
        }

        /// <summary>
        /// Handler for when a single value has changed within a procedure
        /// </summary>
        /// <param name="scalarBucket">The procedure's scalar bucket</param>
        /// <param name="scalarId">Id of the changed scalar</param>
        /// <param name="scalarIndex">Index of array value changed.  Will be -1 for a non array changed.</param>
        public override void ProcedureScalarChanged(ScalarBucket scalarBucket, Guid scalarId, int scalarIndex)
        {
            // Runs for every change, whatever the id, before any of the routing below.
            ProcedureWaveEquationPersistence.TryPersistCanonicalEquationString(scalarBucket, scalarId);

            // Guarded twice: the changed id must be a fatigue input and ContainsScalars must
            // accept the fatigue set for this bucket. Procedures without the fatigue scalars are
            // left untouched.
            if (fatigueScalars.Contains(scalarId) && ContainsScalars(fatigueScalars, scalarBucket))
               CalculateFatigueTime(scalarBucket);

            // Independent of the chain below: a multiwave type change re-evaluates the ramp time
            // and then still goes through the lookups.
            if (multiwaveScalars.Contains(scalarId))
            {              
                TemperatureRampScalarChanged(scalarBucket);
            }
			
            // The lookups below form one chain. The first table containing the id decides the
            // handling and later tables are not checked, in this order: waves, harmonics, strain
            // pairs, strain lists, frequency pairs, frequency lists, Osp frequency pairs and Osp
            // frequency lists.
            int scalarIndexInWaveList = ProcedureScalarHandlerGeneral.ListIndexOf(waveScalars, scalarId);
            if (scalarIndexInWaveList >= 0)
            {
                UpdateArbyMiniPlot(scalarBucket);
            }
            else if (ProcedureScalarHandlerGeneral.ListIndexOf(harmonicScalars, scalarId) >= 0)
            {
                // Harmonic amplitudes and offsets feed only the multiwave strain preview, so
                // nothing else is recalculated for them.
                UpdateStrainMiniPlot(scalarBucket);
            }
            else
            {
                // ListIndexOf gives the position of the matching pair in the table, so the pair
                // itself can be passed on. StrainValueChanged then works out which side of that
                // pair changed.
                int scalarStrainIndex = ProcedureScalarHandlerGeneral.ListIndexOf(strainScalars, scalarId);
                if (scalarStrainIndex >= 0)
                {
                    // Strain amplitudes feed the multiwave preview, so it is rebuilt before the
                    // paired value is converted.
                    UpdateStrainMiniPlot(scalarBucket);
                    StrainValueChanged(scalarId, strainScalars[scalarStrainIndex], scalarBucket);

                    if (ospScalars.Contains(scalarId))
                        OSPScalarChanged(scalarId, scalarBucket);
                }
                else
                {
                    // A single element of a strain list changed; scalarIndex picks the element
                    // that gets converted.
                    int scalarStrainListIndex = ProcedureScalarHandlerGeneral.ListIndexOf(strainListScalars, scalarId);
                    if (scalarStrainListIndex >= 0)
                    {
                        StrainValueChanged(scalarId, strainListScalars[scalarStrainListIndex], scalarBucket, scalarIndex);
                    }
                    else
                    {
                        int scalarFrequencyIndex = ProcedureScalarHandlerGeneral.ListIndexOf(frequencyScalars, scalarId);
                        if (scalarFrequencyIndex >= 0)
                        {
                            // Frequency edits also refresh the multiwave strain preview, just as
                            // strain edits do.
                            UpdateStrainMiniPlot(scalarBucket);

                            FrequencyValueChanged(scalarId, frequencyScalars[scalarFrequencyIndex], scalarBucket);
                        }
                        else
                        {
                            int scalarFrequencyListIndex = ProcedureScalarHandlerGeneral.ListIndexOf(frequencyListScalars, scalarId);
                            if (scalarFrequencyListIndex >= 0)
                            {
                                // Element-wise conversion for the frequency list, limited to the
                                // element at scalarIndex.
                                FrequencyValueChanged(scalarId, frequencyListScalars[scalarFrequencyListIndex], scalarBucket, scalarIndex);
                            }
                            else
                            {
                                // Reached only for ids missed by all earlier tables. The Osp
                                // lookups below still run after this check whether or not it
                                // matched.
                                if (dmaSettingsScalars.Contains(scalarId))
                                    DMASettingsScalarChanged(scalarId, scalarBucket);

                                int scalarFrequencyOspIndex = ProcedureScalarHandlerGeneral.ListIndexOf(frequencyOspScalars, scalarId);
                                if (scalarFrequencyOspIndex >= 0)
                                {
                                    // Osp frequency pairs use the same whole-scalar conversion as
                                    // the plain frequency pairs.
                                    FrequencyValueChanged(scalarId, frequencyOspScalars[scalarFrequencyOspIndex], scalarBucket);
                                }
                                else
                                {
                                    int scalarFrequencyOspListIndex = ProcedureScalarHandlerGeneral.ListIndexOf(frequencyOspListScalars, scalarId);
                                    if (scalarFrequencyOspListIndex >= 0)
                                    {
                                        FrequencyValueChanged(scalarId, frequencyOspListScalars[scalarFrequencyOspListIndex], scalarBucket, scalarIndex);
                                    }
                                    else
                                    {
                                        // From here on the checks are not exclusive, so one id can
                                        // trigger several of the following updates.
                                        if (temperatureRampScalars.Contains(scalarId))
                                        {
                                            TemperatureRampScalarChanged(scalarBucket);
                                        }

                                        // An id from any zone re-estimates the whole multi-zone
                                        // time, since the estimate sums the zones in order.
                                        if (TemperatureRampMultiScalarsZone1.ScalarIds.Contains(scalarId) ||
                                            TemperatureRampMultiScalarsZone2.ScalarIds.Contains(scalarId) ||
                                            TemperatureRampMultiScalarsZone3.ScalarIds.Contains(scalarId) ||
                                            TemperatureRampMultiScalarsZone4.ScalarIds.Contains(scalarId) ||
                                            TemperatureRampMultiScalarsZone5.ScalarIds.Contains(scalarId) ||
                                            TemperatureRampMultiScalarsZone6.ScalarIds.Contains(scalarId))
                                            CalculateTempRampMultiTimeEstimate(scalarBucket);

                                        // Only this file path id triggers the creep pre-test form
                                        // load handling.
                                        if (scalarId == TartScalarIds.ProcedureCreepFilePath)
                                        {
                                            CreepPreTest.HandleFormLoad(scalarId, scalarBucket);
                                        }

                                        if (erScalars.Contains((scalarId)))
                                        {
                                            // Any ER input recomputes the total ER time from all
                                            // the ER inputs, not just the one that changed.
                                            ERTimeScalarChanged(scalarId, scalarBucket);
                                        }

                                        if (extensionalPrestretchScalars.Contains((scalarId)))
                                        {
                                            // Recomputes only for Other procedures on the
                                            // Extensional ramp; see
                                            // ExtensionalPrestretchScalarChanged.
                                            ExtensionalPrestretchScalarChanged(scalarBucket);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handler for when a list (array of scalar) value has changed (and not in its value)
        /// </summary>
        /// <param name="scalarBucket">The procedure's scalar bucket</param>
        /// <param name="scalarId">Id of the changed scalar</param>
        public override void ProcedureScalarListChanged(ScalarBucket scalarBucket, Guid scalarId)
        {
            // strain controlled ramp respective scalar lists
            int scalarIndex = ProcedureScalarHandlerGeneral.ListIndexOf(strainListScalars, scalarId);
            // Only the element count of a list changed. MatchScalarListCount receives the changed
            // list first and its partner second, keeping paired lists the same length. Ids found
            // in none of the three list tables are ignored.
            if (scalarIndex >= 0)
            {
                StrainListChanged(scalarId, strainListScalars[scalarIndex], scalarBucket);
            }
            else
            {
                scalarIndex = ProcedureScalarHandlerGeneral.ListIndexOf(frequencyListScalars, scalarId);
                if (scalarIndex >= 0)
                {
                    // The frequency and Osp frequency lists are resized the same way as the strain
                    // lists.
                    FrequencyListChanged(scalarId, frequencyListScalars[scalarIndex], scalarBucket);
                }
                else
                {
                    scalarIndex = ProcedureScalarHandlerGeneral.ListIndexOf(frequencyOspListScalars, scalarId);
                    if (scalarIndex >= 0)
                    {
                        FrequencyListChanged(scalarId, frequencyOspListScalars[scalarIndex], scalarBucket);
                    }
                }
            }
        }


        /// <summary>
        /// Method that is called when then geometry is changed.
        /// </summary>
        /// <param name="procedure">The procedure being changed.</param>
        public override void ProcedureGeometryChanged(IProcedure procedure)
        {
            // Refreshes values that depend on the mounted geometry: prestretch details depend on
            // the extensional fixture, the linear mode on the geometry constants and the
            // auto-tension mask on the clamp type. Unlike ProcedureCreated, this also runs
            // FixEquilibration, and it does not recompute temperature times or preferred units.
            CalculateExtensionalPrestretchDetailsIfPresent(procedure.ScalarPool.MainBucket);
            FixShearLinearConditioningOptions(procedure);
            FixEquilibration(procedure);
            setProcedureDMAChillerAccessory(procedure);
            setProcedureInstrumentType(procedure);
            setAutoTensionMaskMode(procedure);
        }

        /// <summary>
        /// Applies creation-time fixes only when VariablesHandler is present. With no handler none
        /// of them run, including those that do not use the handler.
        /// </summary>
        public override void ProcedureCreated(IProcedure procedure)
        {
            var variablesHandler = this.variablesApp.VariablesHandler;
            if (variablesHandler != null)
            {
                // Time estimates are computed first, before units are switched and instrument
                // scalars are set.
                CalculateTemperatureRampTimeIfPresent(procedure.ScalarPool.MainBucket);
                FixStrainControlledVariable(variablesHandler, procedure.ScalarPool.MainBucket);
                FixFrequencyValues(variablesHandler, procedure.ScalarPool.MainBucket);
                CalculateExtensionalPrestretchDetailsIfPresent(procedure.ScalarPool.MainBucket);
                FixShearLinearConditioningOptions(procedure);
                setProcedureDMAChillerAccessory(procedure);
                setProcedureInstrumentType(procedure);
                setAutoTensionMaskMode(procedure);
            }
        }


        private void FixShearLinearConditioningOptions(IProcedure p)
        {
            // Geometries that are not RheologyGeometry, including a null geometry, leave the
            // bucket untouched.
            CalroVex.CommonComponents.RheologyGeneral.Geometries.RheologyGeometry geo = CurrentAresGeom as CalroVex.CommonComponents.RheologyGeneral.Geometries.RheologyGeometry;
            if (geo != null)
            {
                // The mode is true only when both the stress and strain constants are NaN; if
                // either is a number it is false. The scalar is added first if it is missing, so
                // it always exists afterwards.
                bool linkedLimit = double.IsNaN(geo.StressConstant) && double.IsNaN(geo.StrainConstant);

                if (!p.ScalarPool.MainBucket.Contains(RheologyScalarIds.ProcedureLinearGeometryMode))
                    p.ScalarPool.MainBucket.Add(RheologyScalarIds.ProcedureLinearGeometryMode);
                p.ScalarPool.MainBucket[RheologyScalarIds.ProcedureLinearGeometryMode].SetValue(linkedLimit);
            }
        }
        /// <summary>
        /// For rotation procedures, ensures the equilibration scalars needed by the ramp type
        /// exist. FRCE ramps get the enabled flag and displacement rate, and DISP ramps get the
        /// enabled flag and force rate. Existing values are kept, and other procedure or ramp types
        /// are left unchanged.
        /// </summary>
        private void FixEquilibration(IProcedure p)
        {
            if ((p.ProcedureType == ProcedureType.Rotation) && (p.RampType == (int)RotationRampType.FRCE))
            {
                if(!p.ScalarPool.MainBucket.Contains(TartScalarIds.ProcedureEquilEnabled))
                    p.ScalarPool.MainBucket.Add(TartScalarIds.ProcedureEquilEnabled);
                if (!p.ScalarPool.MainBucket.Contains(TartScalarIds.ProcedureEquilDisplRate))
                    p.ScalarPool.MainBucket.Add(TartScalarIds.ProcedureEquilDisplRate);


            }
            if ((p.ProcedureType == ProcedureType.Rotation) && (p.RampType == (int)RotationRampType.DISP))
            {
                if (!p.ScalarPool.MainBucket.Contains(TartScalarIds.ProcedureEquilEnabled))
                    p.ScalarPool.MainBucket.Add(TartScalarIds.ProcedureEquilEnabled);

                if (!p.ScalarPool.MainBucket.Contains(TartScalarIds.ProcedureEquilForceRate))
                    p.ScalarPool.MainBucket.Add(TartScalarIds.ProcedureEquilForceRate);
            }
        }

        private void setProcedureDMAChillerAccessory(IProcedure p)
        {
            // The chiller is taken from the DMA control only on an NGDMA instrument that has one;
            // every other case stores None.
            DMAChillerAccessory v = DMAChillerAccessory.None;
            if (instrument.InstrType == TartInstrType.NGDMA && instrument.DMAControl != null)
                v = instrument.DMAControl.ChillerDevice;

            if (!p.ScalarPool.MainBucket.Contains(TartScalarIds.ProcedureDMAChillerAccessory))
                p.ScalarPool.MainBucket.Add(TartScalarIds.ProcedureDMAChillerAccessory);
            // Stored as the enum's integer value and added to the bucket first if it is missing.
            p.ScalarPool.MainBucket[TartScalarIds.ProcedureDMAChillerAccessory].SetValue((int)v);

            // The show-humidity flag is updated only when the bucket already has it, never added,
            // and it is true only for the RH accessory.
            bool meas_humidity = (v == DMAChillerAccessory.RH);
            if (p.ScalarPool.MainBucket.Contains(TartScalarIds.ProcedureShowHumidity))
            {
                p.ScalarPool.MainBucket[TartScalarIds.ProcedureShowHumidity].SetValue(meas_humidity);
            }
        }

        private void setProcedureInstrumentType(IProcedure p)
        {
            // Falls back to InstrumentType.None when no instrument was supplied.
            int i = instrument != null ? (int)instrument.InstrumentType : (int)InstrumentType.None;
            if (!p.ScalarPool.MainBucket.Contains(RheologyScalarIds.ProcedureInstrumentType))
                p.ScalarPool.MainBucket.Add(RheologyScalarIds.ProcedureInstrumentType);
            p.ScalarPool.MainBucket[RheologyScalarIds.ProcedureInstrumentType].SetValue(i);
        }

        private void setAutoTensionMaskMode(IProcedure p)
        {
            // Only DMA instruments with a DMAClampGeometry mounted are handled; in all other cases
            // the auto-tension mask scalar is neither added nor changed.
            if (instrument.InstrumentType == InstrumentType.DMA)
            {
                RheologyGeometry geo = CurrentAresGeom as RheologyGeometry;
                DMAClampGeometry dgeo = CurrentAresGeom as DMAClampGeometry;
                if (dgeo != null)
                {
                    // Whether auto-tension is allowed depends only on the clamp geometry, as
                    // judged by DMAClampHelpers.
                    bool canUseAutoTensionFor = DMAClampHelpers.CanUseAutoTension(dgeo);
                    if (!p.ScalarPool.MainBucket.Contains(RheologyScalarIds.ProcedureAutoTensionMaskMode))
                        p.ScalarPool.MainBucket.Add(RheologyScalarIds.ProcedureAutoTensionMaskMode);
                    p.ScalarPool.MainBucket[RheologyScalarIds.ProcedureAutoTensionMaskMode].SetValue(canUseAutoTensionFor);
                }
            }
        }

        #region Set Value if Changed

        /// <summary>
        /// Runs at creation. When the preferred strain units are percent, it switches the
        /// controlled-variable scalars from strain to percent strain; with plain strain preferred
        /// nothing changes. Nothing happens unless the bucket holds at least one of the two
        /// controlled-variable ids.
        /// </summary>
        private static void FixStrainControlledVariable(IVariablesHandler variablesHandler, ScalarBucket scalarBucket)
        {
            if (scalarBucket.Contains(RheologyScalarIds.ProcedureStrainControlledVariable) ||
                scalarBucket.Contains(RheologyScalarIds.ProcedureOscillationControlledVariable))
            {
                var sv = variablesHandler.GetVariable(VariableConstants.Strain) as IVariableSettings;
                if (sv != null)
                {
                    // The units index from the preferences is cast straight to StrainIndex, so
                    // index 1 means percent strain.
                    StrainIndex index = (StrainIndex)sv.GetUnitsIndex(variablesHandler.VariablePreferences, null);
                    if (index == StrainIndex.PercentStrain)
                    {
                        FixStrainControlledVariable(index, RheologyScalarIds.ProcedureStrainControlledVariable, scalarBucket);
                        FixStrainControlledVariable(index, RheologyScalarIds.ProcedureOscillationControlledVariable, scalarBucket);
                    }
                }
            }
        }

        private static void FixStrainControlledVariable(StrainIndex indexToSet, Guid controlledVariableId, ScalarBucket scalarBucket)
        {
            if (scalarBucket.Contains(controlledVariableId))
            {
                // A stored 0 (strain) or 1 (percent strain) both become 1, and any larger value is
                // kept as it is. Ids missing from the bucket are skipped.
                int i = ((SuperValue)scalarBucket[controlledVariableId]).GetInt();
                if (i <= (int)StrainIndex.PercentStrain)
                {
                    ((SuperValue)scalarBucket[controlledVariableId]).SetValue((int)StrainIndex.PercentStrain);
                }
            }
        }

        /// <summary>
        /// Calculates & updates the arby waveform image string.
        /// </summary>
        /// <param name="scalarBucket"></param>
        private void UpdateArbyMiniPlot(ScalarBucket scalarBucket)
        {
            // Only Other procedures with NATIVEARBYDMA or ARBYDMA ramps get a preview; every other
            // type leaves the preview scalars untouched.
            ProcedureType type = (ProcedureType)((SuperValue)scalarBucket[ScalarIds.ProcedureType]).GetInt();
            if (type == ProcedureType.Other)
            {
                OtherRampType rampType = (OtherRampType)((SuperValue)scalarBucket[ScalarIds.RampType]).GetInt();
                if (rampType == OtherRampType.NATIVEARBYDMA || rampType == OtherRampType.ARBYDMA)
                {
                    ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureArbyWaveImageText]).SetValue("");
                    ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureWaveMax]).SetValue(1e35f);

                    // The image text is cleared and the maximum set to 1e35 before the build, so a
                    // failed build ends with an empty image and a maximum of 0.
                    ushort[] waveValues;
                    double maxValue;
                    string[] errorText;
                    if (ArbyWaveHdlr.BuildArbyWave(scalarBucket, CurrentAresGeom, out waveValues, out maxValue, out errorText))
                    {
                        // Entry i goes to the i-th wave's error-text id, written only when the
                        // bucket has that id and the text differs from the stored one. The id list
                        // holds four entries.
                        for (int i = 0; i < errorText.Length; i++)
                            if (scalarBucket.Contains(waveErrorTextGuids[i]) && ((SuperValue)scalarBucket[waveErrorTextGuids[i]]).GetString() != errorText[i])
                                ((SuperValue)scalarBucket[waveErrorTextGuids[i]]).SetValue(errorText[i]);

                        // Joins the samples with commas and no spaces: for example 3, 7 and 12
                        // give "3,7,12". An empty sample array gives an empty string.
                        string imageText = "";
                        foreach (ushort value in waveValues)
                        {
                            if (!String.IsNullOrEmpty(imageText)) imageText += ",";
                            imageText += value.ToString();
                        }

                        ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureArbyWaveImageText]).SetValue(imageText);
                        ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureWaveMax]).SetValue(maxValue);
                    }
                    else
                    {
                        ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureWaveMax]).SetValue(0.0);
                    }
                }
            }
        }

        /// <summary>
        /// Calculates & updates the strain waveform image string.
        /// </summary>
        /// <param name="scalarBucket"></param>
        private void UpdateStrainMiniPlot(ScalarBucket scalarBucket)
        {
            // Only Oscillation procedures on the Multiwave ramp get a harmonic strain preview. The
            // flow mirrors UpdateArbyMiniPlot, except that there are no error texts.
            ProcedureType type = (ProcedureType)((SuperValue)scalarBucket[ScalarIds.ProcedureType]).GetInt();
            if (type == ProcedureType.Oscillation)
            {
                OscillationRampType rampType = (OscillationRampType)((SuperValue)scalarBucket[ScalarIds.RampType]).GetInt();
                if (rampType == OscillationRampType.Multiwave)
                {
                    ((SuperValue)scalarBucket[TartScalarIds.ProcedureHarmonicStrainImageText]).SetValue("");
                    ((SuperValue)scalarBucket[TartScalarIds.ProcedureHarmonicStrainMax]).SetValue(1e35f);

                    ushort[] waveValues;
                    double maxValue;
                    // Uses the multiwave builder imported under the MultiWaveHdlr alias, passing
                    // it the current geometry.
                    if (MultiWaveHdlr.BuildMultiWave(scalarBucket, CurrentAresGeom, out waveValues, out maxValue))
                    {
                        string imageText = "";
                        foreach (ushort value in waveValues)
                        {
                            if (!String.IsNullOrEmpty(imageText)) imageText += ",";
                            imageText += value.ToString();
                        }

                        ((SuperValue)scalarBucket[TartScalarIds.ProcedureHarmonicStrainImageText]).SetValue(imageText);
                        ((SuperValue)scalarBucket[TartScalarIds.ProcedureHarmonicStrainMax]).SetValue(maxValue);
                    }
                    else
                    {
                        ((SuperValue)scalarBucket[TartScalarIds.ProcedureHarmonicStrainMax]).SetValue(0.0);
                    }
                }
            }
        }
        #endregion

        #region Set Linked Scalar Values

        /// <summary>
        /// MatchingIndex tells which side of the pair changed. A result of 0 means strain changed,
        /// so percent strain is recomputed; 1 means percent strain changed, so strain is
        /// recomputed. Any other result leaves both unchanged.
        /// </summary>
        private void StrainValueChanged(Guid scalarId, GuidPair relatedScalars, ScalarBucket scalarBucket)
        {
            switch (relatedScalars.MatchingIndex(scalarId))
            {
                case 0:
                    {
                        double value = ((SuperValue)scalarBucket[relatedScalars[0]]).GetDouble();
                        ((SuperValue)scalarBucket[relatedScalars[1]]).SetNumericValue(StrainToPercentStrain(value));
                    }
                    break;
                case 1:
                    {
                        double value = ((SuperValue)scalarBucket[relatedScalars[1]]).GetDouble();
                        ((SuperValue)scalarBucket[relatedScalars[0]]).SetNumericValue(PercentStrainToStrain(value));
                    }
                    break;
            }
        }

        /// <summary>
        /// Element-wise version for list scalars. ScalarValueChanged receives the source id, target
        /// id, conversion function and element index, so only that one element is converted.
        /// </summary>
        private void StrainValueChanged(Guid scalarId, GuidPair relatedScalars, ScalarBucket scalarBucket, int scalarIndex)
        {
            switch (relatedScalars.MatchingIndex(scalarId))
            {
                case 0:
                    {
                        ScalarValueChanged(relatedScalars[0], relatedScalars[1], StrainToPercentStrain, scalarBucket, scalarIndex);
                    }
                    break;
                case 1:
                    {
                        ScalarValueChanged(relatedScalars[1], relatedScalars[0], PercentStrainToStrain, scalarBucket, scalarIndex);
                    }
                    break;
            }
        }

        /// <summary>
        /// Count-only change: the list that changed is passed first, so the partner list takes its
        /// length.
        /// </summary>
        private void StrainListChanged(Guid scalarId, GuidPair relatedScalars, ScalarBucket scalarBucket)
        {
            switch (relatedScalars.MatchingIndex(scalarId))
            {
                case 0:
                    {
                        MatchScalarListCount(relatedScalars[0], relatedScalars[1], scalarBucket);
                    }
                    break;
                case 1:
                    {
                        MatchScalarListCount(relatedScalars[1], relatedScalars[0], scalarBucket);
                    }
                    break;
            }
        }

        /// <summary>
        /// At creation, stores the preferred frequency unit in ProcedureFrequencyType. It uses
        /// Hertz when the motor frequency variable's units index is Hertz, and radians per second
        /// for any other index. The unit value then picks the member of each pair treated as the
        /// source, so values in the preferred unit are kept and the other unit is recalculated.
        /// </summary>
        private void FixFrequencyValues(IVariablesHandler variablesHandler, ScalarBucket scalarBucket)
        {
            if (scalarBucket.Contains(RheologyScalarIds.ProcedureFrequencyType))
            {
                var sv = variablesHandler.GetVariable(TartVariableConstants.CntrlMotorCurrFreqG) as IVariableSettings;
                if (sv != null)
                {
                    // Any index other than Hertz, including an unknown one, maps to radians per
                    // second.
                    int unit = (sv.GetUnitsIndex(variablesHandler.VariablePreferences, null) == (int)TartVariableConstants.IndexFrequency.Hertz)
                        ? (int)RheologyConstants.FrequencyType.Hertz
                        : (int)RheologyConstants.FrequencyType.RadiansPerSecond;

                    ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureFrequencyType]).SetValue(unit);

                    // gp[unit] is passed as the changed id, so the conversion runs from the member
                    // at position unit toward the other member of the pair.
                    foreach (GuidPair gp in frequencyScalars)
                    {
                        FrequencyValueChanged(gp[unit], gp, scalarBucket);
                    }

                    foreach (GuidPair gp in frequencyListScalars)
                    {
                        FrequencyValueChanged(gp[unit], gp, scalarBucket);
                    }

                    foreach (GuidPair gp in frequencyOspListScalars)
                    {
                        FrequencyValueChanged(gp[unit], gp, scalarBucket);
                    }
                }
            }
        }

        /// <summary>
        /// Whole-scalar conversion. It casts both sides to ValueList and converts every element,
        /// taking the loop count from the changed scalar, so the partner must have at least that
        /// many elements.
        /// </summary>
        private void FrequencyValueChanged(Guid scalarId, GuidPair relatedScalars, ScalarBucket scalarBucket)
        {
            switch (relatedScalars.MatchingIndex(scalarId))
            {
                case 0:
                    {
                        for (int i = 0; i < ((ValueList)scalarBucket[scalarId]).Count; i++)
                        {

                            double value = ((ValueList)scalarBucket[relatedScalars[0]]).GetDouble(i);
                            ((ValueList)scalarBucket[relatedScalars[1]]).SetValue(i, FrequencyToAngularFrequency(value));
                        }
                    }
                    break;
                case 1:
                    {
                        for (int i = 0; i < ((ValueList)scalarBucket[scalarId]).Count; i++)
                        {
                            double value = ((ValueList)scalarBucket[relatedScalars[1]]).GetDouble(i);
                            ((ValueList)scalarBucket[relatedScalars[0]]).SetValue(i, AngularFrequencyToFrequency(value));
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Element-wise conversion through ScalarValueChanged, touching only the element at
        /// scalarIndex.
        /// </summary>
        private void FrequencyValueChanged(Guid scalarId, GuidPair relatedScalars, ScalarBucket scalarBucket, int scalarIndex)
        {
            switch (relatedScalars.MatchingIndex(scalarId))
            {
                case 0:
                    {
                        ScalarValueChanged(relatedScalars[0], relatedScalars[1], FrequencyToAngularFrequency, scalarBucket, scalarIndex);
                    }
                    break;

                case 1:
                    {
                        ScalarValueChanged(relatedScalars[1], relatedScalars[0], AngularFrequencyToFrequency, scalarBucket, scalarIndex);
                    }
                    break;
            }
        }

        /// <summary>
        /// Count-only change for frequency lists; the changed list's length is copied to its
        /// partner.
        /// </summary>
        private void FrequencyListChanged(Guid scalarId, GuidPair relatedScalars, ScalarBucket scalarBucket)
        {
            switch (relatedScalars.MatchingIndex(scalarId))
            {
                case 0:
                    {
                        MatchScalarListCount(relatedScalars[0], relatedScalars[1], scalarBucket);
                    }
                    break;
                case 1:
                    {
                        MatchScalarListCount(relatedScalars[1], relatedScalars[0], scalarBucket);
                    }
                    break;
            }
        }
        #endregion

        #region Calculate Time of Execution (for a quick info message, etc.)



        /// <summary>
        /// Creation-time estimates. The single-zone ramp time is computed when its scalar set is
        /// present, and the multi-zone estimate when ProcedureEstimatedTime exists and any zone's
        /// set passes ContainsScalars. Both can run for the same bucket.
        /// </summary>
        private void CalculateTemperatureRampTimeIfPresent(ScalarBucket scalarBucket)
        {
            if (ContainsScalars(temperatureRampScalars, scalarBucket))
            {
                CalculateTemperatureRampTime(scalarBucket);
            }

            if (scalarBucket.Contains(RheologyScalarIds.ProcedureEstimatedTime) &&
                (ContainsScalars(TemperatureRampMultiScalarsZone1.ScalarIds, scalarBucket) ||
                 ContainsScalars(TemperatureRampMultiScalarsZone2.ScalarIds, scalarBucket) ||
                 ContainsScalars(TemperatureRampMultiScalarsZone3.ScalarIds, scalarBucket) ||
                 ContainsScalars(TemperatureRampMultiScalarsZone4.ScalarIds, scalarBucket) ||
                 ContainsScalars(TemperatureRampMultiScalarsZone5.ScalarIds, scalarBucket)||
                 ContainsScalars(TemperatureRampMultiScalarsZone6.ScalarIds, scalarBucket)))
                CalculateTempRampMultiTimeEstimate(scalarBucket);
        }

        private void TemperatureRampScalarChanged(ScalarBucket scalarBucket)
        {
            // Decides from the procedure type and ramp type whether the single-zone ramp time
            // applies. For every combination not listed below, the estimate is left as it is.
            ProcedureType type = (ProcedureType)((SuperValue)scalarBucket[ScalarIds.ProcedureType]).GetInt();

            if (type == ProcedureType.Oscillation)
            {
                OscillationRampType rampType = (OscillationRampType)((SuperValue)scalarBucket[ScalarIds.RampType]).GetInt();
                // TIME_STRAIN, TIME_STRESS, TIME_TORQUE, FREQUENCY_STRESS and FREQUENCY_TORQUE
                // oscillation ramps always recompute.
                if (rampType == OscillationRampType.TIME_STRAIN)
                    CalculateTemperatureRampTime(scalarBucket);
                else if (rampType == OscillationRampType.TIME_STRESS || rampType == OscillationRampType.TIME_TORQUE || rampType == OscillationRampType.FREQUENCY_STRESS || rampType == OscillationRampType.FREQUENCY_TORQUE)
                {
                    CalculateTemperatureRampTime(scalarBucket);
                }
                else if (rampType == OscillationRampType.Multiwave)
                {
                    // A Multiwave oscillation counts only when the multiwave type is
                    // TemperatureRamp.
                    int mwrt = (int)((SuperValue)scalarBucket[RheologyScalarIds.ProcedureMultiwaveType]).GetInt();
                    if (mwrt == (int)MultiWaveRampType.TemperatureRamp)
                        CalculateTemperatureRampTime(scalarBucket);
                }
            }
            if (type == ProcedureType.Other)
            {
                OtherRampType rampType = (OtherRampType)((SuperValue)scalarBucket[ScalarIds.RampType]).GetInt();
                // CONST and GAP_NORMAL always count, while ARBYDMA counts only with the
                // TemperatureRamp multiwave type; NATIVEARBYDMA is not included.
                if (rampType == OtherRampType.CONST || rampType == OtherRampType.GAP_NORMAL || rampType == OtherRampType.ARBYDMA)
                {
                    bool calc = false;
                    if (rampType == OtherRampType.ARBYDMA)
                    {
                        int mwrt = (int)((SuperValue)scalarBucket[RheologyScalarIds.ProcedureMultiwaveType]).GetInt();
                        if (mwrt == (int)MultiWaveRampType.TemperatureRamp)
                        {
                            calc = true;
                        }
                    }
                    else
                    {
                        calc = true;
                    }

                    if (calc)
                    {
                        CalculateTemperatureRampTime(scalarBucket);
                    }
                }
            }

            // Step and Transient procedures share StepRampType, and only the creep and N1 ramps
            // recompute the time.
            if (type == ProcedureType.Step || type == ProcedureType.Transient)
            {
                StepRampType rampType = (StepRampType)((SuperValue)scalarBucket[ScalarIds.RampType]).GetInt();
                if (rampType == StepRampType.Creep ||
                    rampType == StepRampType.CREEP_RECOVERY ||
                    rampType == StepRampType.N1_AUTO ||
                    rampType == StepRampType.N1_DYNAMIC)
                {
                    CalculateTemperatureRampTime(scalarBucket);
                }
            }

            if (type == ProcedureType.Flow)
            {
                FlowRampType rampType = (FlowRampType)((SuperValue)scalarBucket[ScalarIds.RampType]).GetInt();
                if (rampType == FlowRampType.RATE)
                {
                    CalculateTemperatureRampTime(scalarBucket);
                }
            }

            if(type == ProcedureType.TestOrthoMode)
            {
                OrthogonalOscRampType rampType = (OrthogonalOscRampType)((SuperValue)scalarBucket[ScalarIds.RampType]).GetInt();
                if(rampType == OrthogonalOscRampType.OrthoTempRamp)
                {
                    CalculateTemperatureRampTime(scalarBucket);
                }
            }
        }


        /// <summary>
        /// Sums zone estimates in table order, stopping at the first zone AddZoneTimeEstimate
        /// reports as not enabled. For example, zone 1 from 25 to 125 at rate 5 gives 100 / 5 × 60
        /// = 1200 plus 60 of end equilibration, which is 1260. An enabled zone 2 from 125 back to
        /// 25 at rate 10 adds 600 plus 30 of start equilibration, giving 1890 in total.
        /// </summary>
        private void CalculateTempRampMultiTimeEstimate(ScalarBucket scalarBucket)
        {
            double timeEstimate = 0;

            foreach (TempRampMultiZoneScalars zoneScalars in _temperatureRampMultiZones)
            {
                if (!AddZoneTimeEstimate(scalarBucket, zoneScalars, ref timeEstimate))
                {
                    break;
                }
            }

            // Totals above 1e8 are reported as NaN. A NaN from an inherited temperature stays NaN,
            // since the comparison with NaN is false.
            if (timeEstimate > 1e8) timeEstimate = double.NaN;
            ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureEstimatedTime]).SetValue(timeEstimate);
        }

        /// <summary>
        /// Adds the estimated time for a zone to <paramref name="timeEstimate"/>.
        /// </summary>
        private bool AddZoneTimeEstimate(ScalarBucket scalarBucket, TempRampMultiZoneScalars zoneScalars, ref double timeEstimate)
        {
            // The return value tells the caller whether to continue: it is false for a disabled
            // zone and for one that inherits its temperature.
            bool zoneEnabled = ((SuperValue)scalarBucket[zoneScalars.Enabled]).GetBool() || zoneScalars.FirstZone;

            if (zoneEnabled)
            {
                bool inheritTemperature = ((SuperValue)scalarBucket[zoneScalars.InheritTemperature]).GetBool();
                // An inherited start temperature makes the whole estimate NaN and stops the walk,
                // discarding any time already summed from earlier zones.
                if (inheritTemperature)
                {
                    timeEstimate = double.NaN;
                    //the time estimate has been removed since there is no way to calculate it at this point.
                    zoneEnabled = false;
                }
                else
                {
                    double rampRate = ((SuperValue)scalarBucket[zoneScalars.RampRate]).GetDouble();
                    // Zero, near-zero or negative rates add nothing, but the zone still counts as
                    // enabled, so later zones are visited.
                    if (!DoubleRange.IsValueZero(rampRate) && rampRate > 0.0)
                    {
                        double startTemp = ((SuperValue)scalarBucket[zoneScalars.Temperature]).GetDouble();
                        double endTemp = ((SuperValue)scalarBucket[zoneScalars.EndTemperature]).GetDouble();
                        double endTempEquilibrationTime = ((SuperValue)scalarBucket[zoneScalars.EquilibrationTimeAtEnd]).GetDouble();
                        // The ramp uses the absolute span, so heating and cooling by the same
                        // amount cost the same. For example, 150 down to 50 at rate 20 gives 100 /
                        // 20 × 60 = 300.
                        timeEstimate += Math.Abs(endTemp - startTemp) / rampRate * 60.0 + endTempEquilibrationTime;

                        // Only zones after the first add equilibration time at their start
                        // temperature.
                        if (!zoneScalars.FirstZone)
                        {
                            double equilibrationTimeAtStart = ((SuperValue)scalarBucket[zoneScalars.EquilibrationTime]).GetDouble();
                            timeEstimate += equilibrationTimeAtStart;
                        }
                    }
                }
            }
            return zoneEnabled;
        }

        protected void CalculateFatigueTime(ScalarBucket scalarBucket)
        {
            double f = ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureFrequency]).GetDouble();
            int n = ((SuperValue)scalarBucket[TartScalarIds.ProcedureFatigueCycles]).GetInt();

            // Fatigue time is cycles divided by frequency: 1000 cycles at 10 gives 100. A
            // frequency that NotZeroish rejects yields NaN instead of a division.
            double rampDuration = f.NotZeroish() ? n / f : double.NaN;
            ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureFatigueEstimatedTime]).SetValue(rampDuration);
        }

        #endregion

        #region Set Other Scalar Value

        private void CalculateExtensionalPrestretchDetailsIfPresent(ScalarBucket scalarBucket)
        {
            // Runs the calculation only when ContainsScalars accepts the prestretch inputs,
            // whatever the procedure or ramp type.
            if (ContainsScalars(extensionalPrestretchScalars, scalarBucket))
            {
                CalculateExtensionalPrestretchDetails(scalarBucket);
            }
        }

        protected void CalculateExtensionalPrestretchDetails(ScalarBucket scalarBucket)
        {
            double solidDensity = ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureSolidDensity]).GetDouble();
            double meltDensity = ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureMeltDensity]).GetDouble();
            double grossToNetLengthRatio = 1.0;
            // The gross-to-net ratio is solid over melt density only when both are numbers of at
            // least 1.0: for example, 1.2 and 1.0 give 1.2. A NaN or a value below 1.0 leaves the
            // ratio at 1.0.
            if (!double.IsNaN(solidDensity) && solidDensity >= 1.0 && !double.IsNaN(meltDensity) && meltDensity >= 1.0)
            {
                grossToNetLengthRatio = solidDensity / meltDensity;
            }

            double prestretchRate = ((SuperValue)scalarBucket[RheologyScalarIds.ProcedurePrestretchRate]).GetDouble();

            double prestretchTime = double.NaN;
            double prestretchLength = double.NaN;
            // Length and time stay NaN unless the current geometry is an AresG2ExtensionalFixture.
            // Both are written to the bucket in every case.
            AresG2ExtensionalFixture ext = CurrentAresGeom as AresG2ExtensionalFixture;
            if (ext != null)
            {
                prestretchLength = ext.CalculatePrestretchDetails(prestretchRate, grossToNetLengthRatio, out prestretchTime);
            }

            ((SuperValue)scalarBucket[RheologyScalarIds.ProcedurePrestretchLength]).SetValue(prestretchLength);
            ((SuperValue)scalarBucket[RheologyScalarIds.ProcedurePrestretchTime]).SetValue(prestretchTime);

        }

        private IGeometry CurrentAresGeom
        {
            get
            {
                // The geometry is re-read on each access, so every caller sees the geometry that
                // is current at call time.
                return (this.instrument.Limits as ITartLimits).CurrentGeometry;
            }
        }


        #endregion

        #region Update VariablesHandler

        private void ExtensionalPrestretchScalarChanged(ScalarBucket scalarBucket)
        {
            // Unlike CalculateExtensionalPrestretchDetailsIfPresent, which checks scalar presence,
            // this recomputes only for Other procedures on the Extensional ramp.
            ProcedureType type = (ProcedureType)((SuperValue)scalarBucket[ScalarIds.ProcedureType]).GetInt();

            if (type == ProcedureType.Other)
            {
                OtherRampType rampType = (OtherRampType)((SuperValue)scalarBucket[ScalarIds.RampType]).GetInt();
                if (rampType == OtherRampType.Extensional)
                {
                    CalculateExtensionalPrestretchDetails(scalarBucket);
                }
            }
        }

        private void OSPScalarChanged(Guid scalarId, ScalarBucket scalarBucket)
        {
            ProcedureType type = (ProcedureType)((SuperValue)scalarBucket[ScalarIds.ProcedureType]).GetInt();
            // Only TestOrthoMode procedures on OrthoTempRamp or TIME ramps are handled.
            if (type == ProcedureType.TestOrthoMode)
            {
                OrthogonalOscRampType rampType = (OrthogonalOscRampType)((SuperValue)scalarBucket[ScalarIds.RampType]).GetInt();
                if ((rampType == OrthogonalOscRampType.OrthoTempRamp || rampType == OrthogonalOscRampType.TIME))
                {
                    // The strain mode decides which values are inputs. In Ortho_Strain mode the
                    // two components drive the resultant and ratio, and in Resultant_Strain mode
                    // the reverse. Edits to ids that are inputs only in the other mode change
                    // nothing.
                    int ospStrainMode = ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureOSPStrainMode]).GetInt();
                    if ((scalarId == RheologyScalarIds.ProcedureOscStrainZero || scalarId == RheologyScalarIds.ProcedureOrthoStrain) && ospStrainMode == (int)OSPStrainMode.Ortho_Strain)
                    {
                        double oscStrain = ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureOscStrainZero]).GetDouble();
                        double orthoStrain = ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureOrthoStrain]).GetDouble();

                        // For example, oscillatory 3 and orthogonal 4 give resultant 5 and ratio 4
                        // / 7, about 0.571. A zero sum gives a ratio of 0 instead of dividing by
                        // zero.
                        double resultantStrain = Math.Sqrt((oscStrain * oscStrain) + (orthoStrain * orthoStrain));
                        ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureResultantStrain]).SetValue(resultantStrain);

                        double sum = oscStrain + orthoStrain;
                        double orthoStrainRatio = (sum) != 0d ? orthoStrain / (sum) : 0d;
                        ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureOrthoStrainRatio]).SetValue(orthoStrainRatio);
                    }
                    else if ((scalarId == RheologyScalarIds.ProcedureResultantStrain || scalarId == RheologyScalarIds.ProcedureOrthoStrainRatio) && ospStrainMode == (int)OSPStrainMode.Resultant_Strain)
                    {
                        double resultantStrain = ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureResultantStrain]).GetDouble();
                        double orthoStrainRatio = ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureOrthoStrainRatio]).GetDouble();

                        // The ratio is clamped to the range 0 to 1 before splitting the resultant
                        // into components.
                        if (orthoStrainRatio > 1.0)
                            orthoStrainRatio = 1.0;
                        else if (orthoStrainRatio < 0.0)
                            orthoStrainRatio = 0.0;

                        // The denominator equals r² + (1 − r)², which is at least 0.5, so it is
                        // never zero. The components satisfy osc² + ortho² = resultant² and ortho
                        // / (osc + ortho) = r. For example, resultant 5 and ratio 0.5 give base
                        // √50 ≈ 7.071 and both components ≈ 3.536.
                        double baseVal = Math.Sqrt((resultantStrain * resultantStrain) / ((2 * orthoStrainRatio * orthoStrainRatio) - (2 * orthoStrainRatio) + 1));
                        double osc_strain = (1 - orthoStrainRatio) * baseVal;
                        double orthoStrain = (orthoStrainRatio) * baseVal;
                        ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureOscStrainZero]).SetValue(osc_strain);
                        ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureOrthoStrain]).SetValue(orthoStrain);
                    }
                }
            }
        }


        private void ERTimeScalarChanged(Guid scalarId, ScalarBucket scalarBucket)
        {
            // Total ER time is the high-voltage delay plus either a ramp-based amount in alternate
            // mode or the on time otherwise.
            bool er_alt = ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureERAltMode]).GetInt() == (int)ERAltModeTypes.AlternateMode;
            int erMode = ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureERRampType]).GetInt();

            double erTime = ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureHVDelayTime]).GetDouble();
            if (er_alt)
            {
                double rampTime = ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureERRampTime]).GetDouble();
                double holdTime = ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureERHoldTime]).GetDouble();

                // For example, delay 2, ramp 5 and hold 10 give 7 for HVUp, 17 for HVUpHold, and 2
                // + 2 × 5 + 10 = 22 for HVUpHoldDown, where the ramp is counted once up and once
                // down. Any other ramp type in alternate mode leaves just the delay.
                if (erMode == (int)ERRampTypes.HVUp)
                    erTime += rampTime;
                else if (erMode == (int)ERRampTypes.HVUpHold)
                    erTime += rampTime + holdTime;
                else if (erMode == (int)ERRampTypes.HVUpHoldDown)
                    erTime += 2 * rampTime + holdTime;
            }
            else
            {
                // Outside alternate mode the ramp and hold times are ignored; for example, delay 2
                // with on time 8 gives 10.
                double onTime = ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureHVOnTime]).GetDouble();
                erTime += onTime;
            }
            ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureERTotalTime]).SetValue(erTime);
        }

        private void DMASettingsScalarChanged(Guid scalarId, ScalarBucket scalarBucket)
        {
            // Copies the edited parameter's integer value into ProcedureOscCntrlProxy when that
            // scalar exists. All three DMA setting ids share this one proxy.
            int v = ((SuperValue)scalarBucket[scalarId]).GetInt();

            if (scalarBucket.Contains(TartScalarIds.ProcedureOscCntrlProxy))
                ((SuperValue)scalarBucket[TartScalarIds.ProcedureOscCntrlProxy]).SetValue(v);
        }

        #endregion

    }

}
