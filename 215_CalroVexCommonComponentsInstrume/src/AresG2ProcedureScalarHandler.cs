/*
 * Keeps the dependent scalars of a procedure's scalar bucket consistent: when one scalar changes,
 * its paired unit value, a derived time, a computed strain or a mini-plot image string is
 * recalculated. ProcedureScalarChanged and ProcedureScalarListChanged look the changed id up in
 * fixed id tables. Most of the early branches return, so only the first matching group is handled;
 * the later checks are independent and can each fire. ProcedureCreated and
 * ProcedureGeometryChanged apply fixes to the whole bucket, adding missing scalars and setting
 * values from unit preferences, the instrument and its current geometry. The six static
 * temperature-zone tables are shared by every instance, and the constructor must build their id
 * lists before any dispatch reads them.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// ProcedureScalarHandler is responsible for any special cases of scalar changes on a Procedure.
    /// </summary>
    internal class AresG2ProcedureScalarHandler : RheologyProcedureScalarHandler
    {
        /// <summary>
        /// Groups the scalar ids of one zone of a multi-zone temperature ramp, so the time estimate
        /// can treat every zone the same way. ScalarIds stays null until Initialize runs, and it
        /// captures the id values as they are at that moment, so the id properties must be assigned
        /// before Initialize is called.
        /// </summary>
        private class TempRampMultiZoneScalars
        {
            /// <summary>
            /// Used for membership tests: to detect that a changed scalar belongs to this zone, and
            /// to check that a bucket holds every id of the zone.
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
            /// Marks the zone that counts as active even when its Enabled flag is false, and that
            /// does not add its EquilibrationTime to the estimate.
            /// </summary>
            public bool FirstZone { get; set; }

            /// <summary>
            /// Rebuilds the list from the seven id properties. Calling it again replaces the list
            /// with one that holds the same ids, so constructing several handlers leaves the
            /// content unchanged.
            /// </summary>
            public void Initialize()
            {
                this.ScalarIds = new List<Guid>
                                 {
                                     this.Enabled,
                                     this.Temperature,
                                     this.EndTemperature,
                                     this.RampRate,
                                     this.InheritTemperature,
                                     this.EquilibrationTime,
                                     this.EquilibrationTimeAtEnd
                                 };
            }
        }

        /// <summary>
        /// The units index of the Strain variable preference is cast straight to this type. Any
        /// index other than 0 or 1 matches neither member, so no strain fix is made for it.
        /// </summary>
        private enum StrainIndex : int
        {
            /// <summary>
            /// Strain on an Aether or ARES-G2 will be radians
            /// </summary>
            /// <remarks>NOTE: DO NOT Change this order as the value are "hard-coded".</remarks>
            Strain = 0,
            /// <summary>
            /// Strain on an Aether or ARES-G2 will be a percent
            /// </summary>
            /// <remarks>NOTE: DO NOT Change this order as the value are "hard-coded".</remarks>
            PercentStrain = 1,
        }

        #region Data Members

        /// <summary>
        /// Read on every call for its type, DMA control and limits, which supply the chiller
        /// accessory, the instrument type and the current geometry.
        /// </summary>
        private readonly AresG2Instrument instrument;

        /// <summary>
        /// Each pair holds an absolute strain id at position 0 and its percent counterpart at
        /// position 1. StrainValueChanged converts from whichever member changed into the other, so
        /// swapping the members of a pair would apply the wrong conversion.
        /// </summary>
        private readonly List<GuidPair> strainScalars = new List<GuidPair>
        {
            new GuidPair(RheologyScalarIds.ProcedureOscillatoryStrain, RheologyScalarIds.ProcedureOscillatoryStrainPercent),
            new GuidPair(TartScalarIds.ProcedureOscStrainZero, TartScalarIds.ProcedureOscStrainZeroPercent),
            new GuidPair(RheologyScalarIds.ProcedureEndOscillatoryStrain, RheologyScalarIds.ProcedureEndOscillatoryStrainPercent),
            new GuidPair(RheologyScalarIds.ProcedureOscillatoryStrainIncrement, RheologyScalarIds.ProcedureOscillatoryStrainPercentIncrement),
            new GuidPair(RheologyScalarIds.ProcedureStrain, RheologyScalarIds.ProcedureStrainPercent),
            new GuidPair(RheologyScalarIds.ProcedureAxialStrain, RheologyScalarIds.ProcedureAxialStrainPercent),
            new GuidPair(TartScalarIds.ProcedureAltOrthoStrain, TartScalarIds.ProcedureAltOrthoStrainPercent),
            new GuidPair(TartScalarIds.ProcedureOrthoStrain, TartScalarIds.ProcedureOrthoStrainPercent),
            new GuidPair(TartScalarIds.ProcedureResultantStrain, TartScalarIds.ProcedureResultantStrainPercent),
            new GuidPair(TartScalarIds.ProcedureOrthoStrainRatioIncr, TartScalarIds.ProcedureOrthoStrainRatioPercentIncr),
            new GuidPair(TartScalarIds.ProcedureEndOrthoStrain, TartScalarIds.ProcedureEndOrthoStrainPercent),
            new GuidPair(TartScalarIds.ProcedureOrthoStrainIncrement, TartScalarIds.ProcedureOrthoStrainPercentIncrement),
            new GuidPair(TartScalarIds.ProcedureOrthoStrainRatio, TartScalarIds.ProcedureOrthoStrainRatioPercent),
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
        /// Harmonic amplitude and offset ids whose changes only redraw the multiwave strain mini
        /// plot; no value is converted between the two members.
        /// </summary>
        private readonly List<GuidPair> harmonicScalars = new List<GuidPair>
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
        /// Entries are GuidTriple objects stored as GuidPair, covering a wave, its equation and its
        /// time. A change matched in this table rebuilds the custom-wave mini plot and stops any
        /// further dispatch.
        /// </summary>
        private readonly List<GuidPair> waveScalars = new List<GuidPair>
        {
            new GuidTriple(RheologyScalarIds.ProcedureWave1, RheologyScalarIds.ProcedureWave1Equation, RheologyScalarIds.ProcedureWave1Time),
            new GuidTriple(RheologyScalarIds.ProcedureWave2, RheologyScalarIds.ProcedureWave2Equation, RheologyScalarIds.ProcedureWave2Time),
            new GuidTriple(RheologyScalarIds.ProcedureWave3, RheologyScalarIds.ProcedureWave3Equation, RheologyScalarIds.ProcedureWave3Time),
            new GuidTriple(RheologyScalarIds.ProcedureWave4, RheologyScalarIds.ProcedureWave4Equation, RheologyScalarIds.ProcedureWave4Time),
        };

        /// <summary>
        /// Error-text scalars for the four waves, indexed in step with the errors array that the
        /// wave builder returns, so that array is expected to hold no more entries than this list.
        /// </summary>
        private readonly List<Guid> waveErrorTextGuids = new List<Guid>
        {
            RheologyScalarIds.ProcedureWave1EquationErrorText,
            RheologyScalarIds.ProcedureWave2EquationErrorText,
            RheologyScalarIds.ProcedureWave3EquationErrorText,
            RheologyScalarIds.ProcedureWave4EquationErrorText,
        };

        /// <summary>
        /// Discrete strain lists, with the absolute list first and the percent list second. Edits
        /// to a single element and changes to the whole list go through different methods.
        /// </summary>
        private readonly List<GuidPair> strainListScalars = new List<GuidPair>
        {
            new GuidPair(RheologyScalarIds.ProcedureDiscreteOscillatoryStrains, RheologyScalarIds.ProcedureDiscreteOscillatoryStrainPercents),
            new GuidPair(TartScalarIds.ProcedureDiscreteOrthoStrains, TartScalarIds.ProcedureDiscreteOrthoStrainPercents),
        };

        /// <summary>
        /// Cyclic frequency at position 0 and angular frequency at position 1. The three-argument
        /// FrequencyValueChanged reads and writes these as ValueList and converts every element.
        /// </summary>
        private readonly List<GuidPair> frequencyScalars = new List<GuidPair>
        {
            new GuidPair(RheologyScalarIds.ProcedureFrequency, RheologyScalarIds.ProcedureAngularFrequency),
            new GuidPair(RheologyScalarIds.ProcedureEndFrequency, RheologyScalarIds.ProcedureEndAngularFrequency),
            new GuidPair(RheologyScalarIds.ProcedureFrequencyIncrement, RheologyScalarIds.ProcedureAngularFrequencyIncrement),
        };

        /// <summary>
        /// The discrete frequency list pair, ordered the same way as frequencyScalars.
        /// </summary>
        private readonly List<GuidPair> frequencyListScalars = new List<GuidPair>
        {
            new GuidPair(RheologyScalarIds.ProcedureDiscreteFrequencies, RheologyScalarIds.ProcedureDiscreteAngularFrequencies),
        };

        /// <summary>
        /// Orthogonal-superposition frequency pairs. They are converted like the main frequency
        /// pairs, but a change does not redraw the mini plot, and FixFrequencyValues does not touch
        /// them.
        /// </summary>
        private readonly List<GuidPair> frequencyOspScalars = new List<GuidPair>
        {
            new GuidPair(TartScalarIds.ProcedureOspFreq, TartScalarIds.ProcedureAngularOspFreq),
            new GuidPair(TartScalarIds.ProcedureEndOspFreq, TartScalarIds.ProcedureEndAngularOspFreq),
            new GuidPair(TartScalarIds.ProcedureOspFreqIncrement, TartScalarIds.ProcedureAngularOspFreqIncrement),
        };

        /// <summary>
        /// OSP discrete frequency list, handled on the element and list paths like
        /// frequencyListScalars.
        /// </summary>
        private readonly List<GuidPair> frequencyOspListScalars = new List<GuidPair>
        {
            new GuidPair(TartScalarIds.ProcedureDiscreteOspFreqs, TartScalarIds.ProcedureDiscreteAngularOspFreqs),
        };

        /// <summary>
        /// ProcedureCreated runs the base single-zone ramp-time calculation only when all six ids
        /// are present. A change to any one of them runs TemperatureRampScalarChanged, which then
        /// decides by procedure type and ramp type.
        /// </summary>
        private readonly List<Guid> temperatureRampScalars = new List<Guid>
        {
            RheologyScalarIds.ProcedureTemperature,
            RheologyScalarIds.ProcedureEndTemperature,
            RheologyScalarIds.ProcedureTemperatureRampRate,
            RheologyScalarIds.ProcedureEquilibrationTimeAtEnd,
            RheologyScalarIds.ProcedureInheritTemperature,
            RheologyScalarIds.ProcedureEstimatedTime,
        };

        /// <summary>
        /// Zone 1 is the only zone with FirstZone set, so the multi-zone estimate always counts it
        /// unless it inherits its temperature.
        /// </summary>
        private static readonly TempRampMultiZoneScalars TemperatureRampMultiScalarsZone1 = new TempRampMultiZoneScalars()
        {
            Enabled = TartScalarIds.ProcedureEnableZ1,
            Temperature = TartScalarIds.ProcedureTemperatureZ1,
            EndTemperature = TartScalarIds.ProcedureEndTemperatureZ1,
            RampRate = TartScalarIds.ProcedureTemperatureRampRateZ1,
            EquilibrationTime = TartScalarIds.ProcedureEquilibrationTimeZ1,
            EquilibrationTimeAtEnd = TartScalarIds.ProcedureEquilibrationTimeAtEndZ1,
            InheritTemperature = TartScalarIds.ProcedureInheritTemperatureZ1,
            FirstZone = true,
        };

        /// <summary>
        /// Zones 2 to 6 count only while their Enabled scalar is true. The first disabled zone ends
        /// the summation, so zones after it are ignored even if they are enabled.
        /// </summary>
        private static readonly TempRampMultiZoneScalars TemperatureRampMultiScalarsZone2 = new TempRampMultiZoneScalars()
        {
            Enabled = TartScalarIds.ProcedureEnableZ2,
            Temperature = TartScalarIds.ProcedureTemperatureZ2,
            EndTemperature = TartScalarIds.ProcedureEndTemperatureZ2,
            RampRate = TartScalarIds.ProcedureTemperatureRampRateZ2,
            EquilibrationTime = TartScalarIds.ProcedureEquilibrationTimeZ2,
            EquilibrationTimeAtEnd = TartScalarIds.ProcedureEquilibrationTimeAtEndZ2,
            InheritTemperature = TartScalarIds.ProcedureInheritTemperatureZ2,
        };

        private static readonly TempRampMultiZoneScalars TemperatureRampMultiScalarsZone3 = new TempRampMultiZoneScalars()
        {
            Enabled = TartScalarIds.ProcedureEnableZ3,
            Temperature = TartScalarIds.ProcedureTemperatureZ3,
            EndTemperature = TartScalarIds.ProcedureEndTemperatureZ3,
            RampRate = TartScalarIds.ProcedureTemperatureRampRateZ3,
            EquilibrationTime = TartScalarIds.ProcedureEquilibrationTimeZ3,
            EquilibrationTimeAtEnd = TartScalarIds.ProcedureEquilibrationTimeAtEndZ3,
            InheritTemperature = TartScalarIds.ProcedureInheritTemperatureZ3,
        };

        private static readonly TempRampMultiZoneScalars TemperatureRampMultiScalarsZone4 = new TempRampMultiZoneScalars()
        {
            Enabled = TartScalarIds.ProcedureEnableZ4,
            Temperature = TartScalarIds.ProcedureTemperatureZ4,
            EndTemperature = TartScalarIds.ProcedureEndTemperatureZ4,
            RampRate = TartScalarIds.ProcedureTemperatureRampRateZ4,
            EquilibrationTime = TartScalarIds.ProcedureEquilibrationTimeZ4,
            EquilibrationTimeAtEnd = TartScalarIds.ProcedureEquilibrationTimeAtEndZ4,
            InheritTemperature = TartScalarIds.ProcedureInheritTemperatureZ4,
        };

        private static readonly TempRampMultiZoneScalars TemperatureRampMultiScalarsZone5 = new TempRampMultiZoneScalars()
        {
            Enabled = TartScalarIds.ProcedureEnableZ5,
            Temperature = TartScalarIds.ProcedureTemperatureZ5,
            EndTemperature = TartScalarIds.ProcedureEndTemperatureZ5,
            RampRate = TartScalarIds.ProcedureTemperatureRampRateZ5,
            EquilibrationTime = TartScalarIds.ProcedureEquilibrationTimeZ5,
            EquilibrationTimeAtEnd = TartScalarIds.ProcedureEquilibrationTimeAtEndZ5,
            InheritTemperature = TartScalarIds.ProcedureInheritTemperatureZ5,
        };

        private static readonly TempRampMultiZoneScalars TemperatureRampMultiScalarsZone6 = new TempRampMultiZoneScalars()
        {
            Enabled = TartScalarIds.ProcedureEnableZ6,
            Temperature = TartScalarIds.ProcedureTemperatureZ6,
            EndTemperature = TartScalarIds.ProcedureEndTemperatureZ6,
            RampRate = TartScalarIds.ProcedureTemperatureRampRateZ6,
            EquilibrationTime = TartScalarIds.ProcedureEquilibrationTimeZ6,
            EquilibrationTimeAtEnd = TartScalarIds.ProcedureEquilibrationTimeAtEndZ6,
            InheritTemperature = TartScalarIds.ProcedureInheritTemperatureZ6,
        };

        /// <summary>
        /// Sets the order in which CalculateTempRampMultiTimeEstimate sums the zones, stopping at
        /// the first inactive one. Every handler shares these same static instances.
        /// </summary>
        private readonly List<TempRampMultiZoneScalars> _temperatureRampMultiZones = new List<TempRampMultiZoneScalars>
        {
            TemperatureRampMultiScalarsZone1,
            TemperatureRampMultiScalarsZone2,
            TemperatureRampMultiScalarsZone3,
            TemperatureRampMultiScalarsZone4,
            TemperatureRampMultiScalarsZone5,
            TemperatureRampMultiScalarsZone6,
        };

        /// <summary>
        /// ProcedureFrequency is also the first member of a frequency pair, so a frequency change
        /// both updates the fatigue time and goes on to the frequency branch.
        /// </summary>
        private readonly List<Guid> fatigueScalars = new List<Guid>
        {
            RheologyScalarIds.ProcedureFrequency,
            TartScalarIds.ProcedureFatigueCycles,
            RheologyScalarIds.ProcedureFatigueEstimatedTime,
        };

        /// <summary>
        /// The prestretch length and time are recalculated on creation or a geometry change only
        /// when all three of these are present.
        /// </summary>
        private readonly List<Guid> extensionalPrestretchScalars = new List<Guid>
        {
            RheologyScalarIds.ProcedurePrestretchRate,
            RheologyScalarIds.ProcedureSolidDensity,
            RheologyScalarIds.ProcedureMeltDensity,
        };
        
        /// <summary>
        /// Each id here is also the first member of a strainScalars pair, so the
        /// orthogonal-oscillation update runs only after the strain branch has converted that
        /// value. A change to a percent counterpart does not reach it.
        /// </summary>
        private readonly List<Guid> ospScalars = new List<Guid>
        {
            TartScalarIds.ProcedureOscStrainZero,
            TartScalarIds.ProcedureOrthoStrain,
            TartScalarIds.ProcedureResultantStrain,
            TartScalarIds.ProcedureOrthoStrainRatio,
        };

        /// <summary>
        /// A change to any of these ids recomputes the electric-field total time. Only membership
        /// is tested, so a repeated entry has no effect.
        /// </summary>
        private readonly List<Guid> erScalars = new List<Guid>
        {
            RheologyScalarIds.ProcedureERAltMode,
            RheologyScalarIds.ProcedureERRampType,
            RheologyScalarIds.ProcedureHVDelayTime,
            RheologyScalarIds.ProcedureHVDelayTime,
            RheologyScalarIds.ProcedureHVOnTime,
            RheologyScalarIds.ProcedureERRampTime,
            RheologyScalarIds.ProcedureERHoldTime,
        };

        /// <summary>
        /// Control-parameter scalars whose new integer value is copied into the control proxy
        /// scalar.
        /// </summary>
        private readonly List<Guid> dmaSettingsScalars = new List<Guid>
                                                         {
                                                             TartScalarIds.ProcedureOscCntrlParameter,
                                                             TartScalarIds.ProcedureOscStrainCntrlParameter,
                                                             TartScalarIds.ProcedureOscStressCntrlParameter
                                                         };

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="instrument"></param>
        public AresG2ProcedureScalarHandler(AresG2Instrument instrument)
        {
            this.instrument = instrument;

            // Builds the shared zone id lists. ProcedureScalarChanged and
            // CalculateTemperatureRampTimeIfPresent call methods on these lists, so they must
            // exist before either runs.
            AresG2ProcedureScalarHandler.TemperatureRampMultiScalarsZone1.Initialize();
            AresG2ProcedureScalarHandler.TemperatureRampMultiScalarsZone2.Initialize();
            AresG2ProcedureScalarHandler.TemperatureRampMultiScalarsZone3.Initialize();
            AresG2ProcedureScalarHandler.TemperatureRampMultiScalarsZone4.Initialize();
            AresG2ProcedureScalarHandler.TemperatureRampMultiScalarsZone5.Initialize();
            AresG2ProcedureScalarHandler.TemperatureRampMultiScalarsZone6.Initialize();
        }

        /// <summary>
        /// Called from Procedure when a Procedure Scalar Value changes.  
        /// </summary>
        /// <remarks>
        /// Note: T he scalarBucket scalars have already had their value set so whatever is in 
        ///       the bucket should be considered latest and greatest.
        /// </remarks>
        /// <param name="scalarBucket"></param>
        /// <param name="scalarId"></param>
        public override void ProcedureScalarChanged(ScalarBucket scalarBucket, Guid scalarId, int scalarIndex)
        {
            // Runs first and does not return, because ProcedureFrequency also belongs to
            // frequencyScalars. The fatigue time is recalculated only when all three fatigue
            // scalars exist in the bucket.
            if (this.fatigueScalars.Contains(scalarId) && ProcedureScalarHandlerGeneral.ContainsScalars(this.fatigueScalars, scalarBucket))
                CalculateFatigueTime(scalarBucket);

            // ListIndexOf gives the position of the matching entry in the table, or a negative
            // value when nothing matches. That position is then used to fetch the pair to convert.
            int index = ProcedureScalarHandlerGeneral.ListIndexOf(waveScalars, scalarId);
            if (index >= 0)
            {
                // Custom-wave inputs only affect the arbitrary-wave preview, so dispatch ends
                // here.
                UpdateArbyMiniPlot(scalarBucket);
                return;
            } 
            
            index = ProcedureScalarHandlerGeneral.ListIndexOf(this.harmonicScalars, scalarId);
            if (index >= 0)
            {
                // Harmonic inputs only affect the multiwave strain preview; no unit pair needs
                // converting.
                UpdateStrainMiniPlot(scalarBucket);
                return;
            }
            
            // keep checking the strain scalars before we check for anything relating to time since it's so obtuse
            index = ProcedureScalarHandlerGeneral.ListIndexOf(strainScalars, scalarId);
            // In this branch the preview is rebuilt first, then the counterpart unit value is
            // written. After that, for the four OSP strain ids, the derived orthogonal strains are
            // recomputed.
            if (index >= 0)
            {
                // update strain mini plot
                UpdateStrainMiniPlot(scalarBucket);

                // fix strain values
                StrainValueChanged(scalarId, strainScalars[index], scalarBucket);

                if (ospScalars.Contains(scalarId))
                    OSPScalarChanged(scalarId, scalarBucket);

                return;
            }

            // This is the path for an edit to one element of a discrete strain list. scalarIndex
            // names that element and is passed on for the conversion.
            index = ProcedureScalarHandlerGeneral.ListIndexOf(strainListScalars, scalarId);
            if (index >= 0)
            {
                // fix strain list values
                StrainValueChanged(scalarId, strainListScalars[index], scalarBucket, scalarIndex);

                return;
            }

            // A frequency pair change rebuilds the multiwave preview, then converts every element
            // of the changed scalar into its partner.
            index = ProcedureScalarHandlerGeneral.ListIndexOf(frequencyScalars, scalarId);
            if (index >= 0)
            {
                // update strain mini plot
                UpdateStrainMiniPlot(scalarBucket);

                // fix frequency values
                FrequencyValueChanged(scalarId, frequencyScalars[index], scalarBucket);

                return;
            }

            // An edit to one element of the discrete frequency list; only the indexed element is
            // passed on for conversion.
            index = ProcedureScalarHandlerGeneral.ListIndexOf(frequencyListScalars, scalarId);
            if (index >= 0)
            {
                // fix frequency list values
                FrequencyValueChanged(scalarId, frequencyListScalars[index], scalarBucket, scalarIndex);

                return;
            }

            // This check does not return, so a control-parameter change still runs the independent
            // checks further down.
            if (this.dmaSettingsScalars.Contains(scalarId))
                DMASettingsScalarChanged(scalarId, scalarBucket);

            // OSP frequency changes are converted like the main frequency pairs, but without
            // rebuilding any preview.
            index = ProcedureScalarHandlerGeneral.ListIndexOf(frequencyOspScalars, scalarId);
            if (index >= 0)
            {
                // fix frequency values
                FrequencyValueChanged(scalarId, frequencyOspScalars[index], scalarBucket);

                return;
            }

            index = ProcedureScalarHandlerGeneral.ListIndexOf(frequencyOspListScalars, scalarId);
            if (index >= 0)
            {
                // fix frequency list values
                FrequencyValueChanged(scalarId, frequencyOspListScalars[index], scalarBucket, scalarIndex);

                return;
            } 

            // From here on the checks are independent, so one change can trigger several of the
            // updates below.
            if (temperatureRampScalars.Contains(scalarId))
            {
                // fix temperature ramp values
                TemperatureRampScalarChanged(scalarBucket);
            }

            // A change to any id of any zone recomputes the whole multi-zone estimate, because one
            // zone's Enabled or InheritTemperature flag also decides whether later zones count.
            if (AresG2ProcedureScalarHandler.TemperatureRampMultiScalarsZone1.ScalarIds.Contains(scalarId)
                || AresG2ProcedureScalarHandler.TemperatureRampMultiScalarsZone2.ScalarIds.Contains(scalarId)
                || AresG2ProcedureScalarHandler.TemperatureRampMultiScalarsZone3.ScalarIds.Contains(scalarId)
                || AresG2ProcedureScalarHandler.TemperatureRampMultiScalarsZone4.ScalarIds.Contains(scalarId)
                || AresG2ProcedureScalarHandler.TemperatureRampMultiScalarsZone5.ScalarIds.Contains(scalarId)
                || AresG2ProcedureScalarHandler.TemperatureRampMultiScalarsZone6.ScalarIds.Contains(scalarId))
            {
                // fix temperature ramp multi values
                CalculateTempRampMultiTimeEstimate(scalarBucket);
            }

            //
            // CREEP PRE-TEST FORM-LOAD
            //
            if (scalarId == TartScalarIds.ProcedureCreepFilePath)
            {
                // A change to the creep file path hands the id and the current bucket to the creep
                // pre-test form loader.
                CreepPreTest.HandleFormLoad(scalarId, scalarBucket);
            }

            //
            // Electric Field updates
            //
            if (erScalars.Contains(scalarId))
            {
                // fix electric field total time
                ERTimeScalarChanged(scalarId, scalarBucket);
            }

            // The prestretch outputs are recalculated only for the extension prestretch ramp;
            // ExtensionalPrestretchScalarChanged checks the procedure type and ramp type.
            if (extensionalPrestretchScalars.Contains(scalarId))
            {
                // fix extensional prestretch values
                ExtensionalPrestretchScalarChanged(scalarBucket);
            }
        }

        /// <summary>
        /// Called from Procedure when a Procedure Scalar List Value changes
        /// </summary>
        /// <param name="scalarBucket"></param>
        /// <param name="scalarId"></param>
        public override void ProcedureScalarListChanged(ScalarBucket scalarBucket, Guid scalarId)
        {
            // Changes to a whole list search the same list tables as the single-element path, but
            // go to the list-count methods and never rebuild a preview.
            int index = ProcedureScalarHandlerGeneral.ListIndexOf(strainListScalars, scalarId);
            if (index >= 0)
            {
                // fix strain list values
                StrainListChanged(scalarId, strainListScalars[index], scalarBucket);

                return;
            }
            
            index = ProcedureScalarHandlerGeneral.ListIndexOf(frequencyListScalars, scalarId);
            if (index >= 0)
            {
                // fix frequency list values
                FrequencyListChanged(scalarId, frequencyListScalars[index], scalarBucket);

                return;
            } 
            
            index = ProcedureScalarHandlerGeneral.ListIndexOf(frequencyOspListScalars, scalarId);
            if (index >= 0)
            {
                // fix frequency list values
                FrequencyListChanged(scalarId, frequencyOspListScalars[index], scalarBucket);
            }
        }

        /// <summary>
        /// Update the geometry-dependent procedure scalars
        /// </summary>
        /// <param name="procedure"></param>
        public override void ProcedureGeometryChanged(Procedure procedure)
        {
            // Runs without checking for a variables handler, unlike ProcedureCreated.
            // FixEquilibration runs only on a geometry change, not on creation.
            CalculateExtensionalPrestretchDetailsIfPresent(procedure.ScalarPool.MainBucket);
            FixShearLinearConditioningOptions(procedure);
            FixEquilibration(procedure);
            this.setProcedureDMAChillerAccessory(procedure);
            this.setProcedureInstrumentType(procedure);
            this.setAutoTensionMaskMode(procedure);
        }

        /// <summary>
        /// Fix multi-wave and frequency scalars
        /// </summary>
        /// <param name="procedure"></param>
        public override void ProcedureCreated(Procedure procedure)
        {
            // Every fix below is skipped when the application has no variables handler, including
            // the fixes that do not use it.
            IVariablesHandler variablesHandler = ((IVariablesApp)MainApp.App).VariablesHandler;
            if (variablesHandler != null)
            {
                // The ramp time is estimated before the unit fixes. Those fixes then set the
                // strain controlled variable and the frequency type from the user's unit
                // preferences.
                CalculateTemperatureRampTimeIfPresent(procedure.ScalarPool.MainBucket);
                FixStrainControlledVariable(variablesHandler, procedure.ScalarPool.MainBucket);
                FixFrequencyValues(variablesHandler, procedure.ScalarPool.MainBucket);
                CalculateExtensionalPrestretchDetailsIfPresent(procedure.ScalarPool.MainBucket);
                FixShearLinearConditioningOptions(procedure);
                this.setProcedureDMAChillerAccessory(procedure);
                this.setProcedureInstrumentType(procedure);
                this.setAutoTensionMaskMode(procedure);
            }
        }

        /// <summary>
        /// Sets the linear geometry mode flag from the current geometry. It is true only when both
        /// the stress constant and the strain constant are NaN. When the geometry is a
        /// RheologyGeometry the scalar is added if missing and then set; with any other geometry
        /// nothing changes.
        /// </summary>
        private void FixShearLinearConditioningOptions(Procedure p)
        {
            RheologyGeometry geom = CurrentAresGeom as RheologyGeometry;
            if (geom != null)
            {
                // there really shouldn't be a case of NEITHER being NaN, but fall back option
                bool linearOn = double.IsNaN(geom.StressConstant) && double.IsNaN(geom.StrainConstant);

                if (!p.ScalarPool.MainBucket.Contains(RheologyScalarIds.ProcedureLinearGeometryMode))
                    p.ScalarPool.MainBucket.Add(RheologyScalarIds.ProcedureLinearGeometryMode);

                ((SuperValue)p.ScalarPool.MainBucket[RheologyScalarIds.ProcedureLinearGeometryMode]).SetValue(linearOn);
            }
        }

        /// <summary>
        /// Adds the equilibration scalars that a conditioning procedure needs, without setting
        /// their values. Shear ramps get the displacement rate, tension ramps get the force rate,
        /// and both get the enable flag. Scalars that already exist are left as they are, and
        /// nothing is removed when the ramp type changes.
        /// </summary>
        private void FixEquilibration(Procedure p)
        {
            if (p.ProcedureType == ProcedureType.Conditioning
                && p.RampType == (int)ConditioningRampType.Shear)
            {
                if (!p.ScalarPool.MainBucket.Contains(TartScalarIds.ProcedureEquilEnabled))
                    p.ScalarPool.MainBucket.Add(TartScalarIds.ProcedureEquilEnabled);
                if (!p.ScalarPool.MainBucket.Contains(TartScalarIds.ProcedureEquilDisplRate))
                    p.ScalarPool.MainBucket.Add(TartScalarIds.ProcedureEquilDisplRate);
            }

            if (p.ProcedureType == ProcedureType.Conditioning
                && p.RampType == (int)ConditioningRampType.Tension)
            {
                if (!p.ScalarPool.MainBucket.Contains(TartScalarIds.ProcedureEquilEnabled))
                    p.ScalarPool.MainBucket.Add(TartScalarIds.ProcedureEquilEnabled);
                if (!p.ScalarPool.MainBucket.Contains(TartScalarIds.ProcedureEquilForceRate))
                    p.ScalarPool.MainBucket.Add(TartScalarIds.ProcedureEquilForceRate);
            }
        }

        /// <summary>
        /// Records the chiller accessory as an integer. It stays None unless the instrument is an
        /// NGDMA and has a DMA control.
        /// </summary>
        private void setProcedureDMAChillerAccessory(Procedure p)
        {
            DMAChillerAccessory accessoryId = DMAChillerAccessory.None;
            if (this.instrument.InstrType == TartInstrType.NGDMA &&
                this.instrument.DMAControl != null)
                    accessoryId = this.instrument.DMAControl.ChillerDevice;

            // Added when missing, so the accessory value is present after every call.
            if (!p.ScalarPool.MainBucket.Contains(TartScalarIds.ProcedureDMAChillerAccessory))
                p.ScalarPool.MainBucket.Add(TartScalarIds.ProcedureDMAChillerAccessory);

            ((SuperValue)p.ScalarPool.MainBucket[TartScalarIds.ProcedureDMAChillerAccessory]).SetValue((int)accessoryId);

            // We need to set the ProcedureShowHumidity as well if instrument datum is available
            bool showHumidity = accessoryId == DMAChillerAccessory.RH;
            // Unlike the accessory scalar, ShowHumidity is never added. It is only updated when
            // the procedure already carries it, and it is true only for the RH accessory.
            if (p.ScalarPool.MainBucket.Contains(TartScalarIds.ProcedureShowHumidity))
            {
                ((SuperValue)p.ScalarPool.MainBucket[TartScalarIds.ProcedureShowHumidity]).SetValue(showHumidity);
            }
        }


        /// <summary>
        /// Writes the instrument's type as an integer, or 0 when no instrument was given. The
        /// scalar is added first if it is missing.
        /// </summary>
        private void setProcedureInstrumentType(Procedure p)
        {
            int instrumentType = this.instrument != null ? (int)this.instrument.InstrumentType : 0;

            if (!p.ScalarPool.MainBucket.Contains(RheologyScalarIds.ProcedureInstrumentType))
                p.ScalarPool.MainBucket.Add(RheologyScalarIds.ProcedureInstrumentType);

            ((SuperValue)p.ScalarPool.MainBucket[RheologyScalarIds.ProcedureInstrumentType]).SetValue(instrumentType);
        }

        /// <summary>
        /// Only a DMA instrument whose current geometry is a DMA clamp updates the auto-tension
        /// mask. In every other case an existing mask value is left unchanged and a missing one is
        /// not added.
        /// </summary>
        private void setAutoTensionMaskMode(Procedure p)
        {
            if (this.instrument.InstrumentType == InstrumentType.DMA)
            {
                DMAClampGeometry clampGeom = CurrentAresGeom as DMAClampGeometry;
                if (clampGeom != null)
                {
                    bool canUseAutoTension = DMAClampHelpers.CanUseAutoTension(clampGeom);

                    if (!p.ScalarPool.MainBucket.Contains(RheologyScalarIds.ProcedureAutoTensionMaskMode))
                        p.ScalarPool.MainBucket.Add(RheologyScalarIds.ProcedureAutoTensionMaskMode);

                    ((SuperValue)p.ScalarPool.MainBucket[RheologyScalarIds.ProcedureAutoTensionMaskMode])
                        .SetValue(canUseAutoTension);
                }
            }
        }

        /// <summary>
        /// Aligns the strain controlled variables with the user's strain units, but only when that
        /// preference is percent. With the radians preference the stored values stay as they are.
        /// </summary>
        private static void FixStrainControlledVariable(IVariablesHandler variablesHandler, ScalarBucket scalarBucket)
        {
            if (scalarBucket.Contains(RheologyScalarIds.ProcedureStrainControlledVariable)
                || scalarBucket.Contains(RheologyScalarIds.ProcedureOscillationControlledVariable))
            {
                // Nothing changes when the Strain variable does not expose IVariableSettings.
                IVariableSettings unitsVarSettings = variablesHandler.GetVariable(VariableConstants.Strain) as IVariableSettings;
                if (unitsVarSettings != null)
                {
                    StrainIndex mode = (StrainIndex)unitsVarSettings.GetUnitsIndex(variablesHandler.VariablePreferences);

                    if (mode == StrainIndex.PercentStrain)
                    {
                        FixStrainControlledVariable(mode, RheologyScalarIds.ProcedureStrainControlledVariable, scalarBucket);
                        FixStrainControlledVariable(mode, RheologyScalarIds.ProcedureOscillationControlledVariable, scalarBucket);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the controlled variable to the given strain index only when its current value is 0
        /// or 1, so higher values, which stand for other options, are kept. Example: a current
        /// value of 0 with the percent preference becomes 1, while a current value of 3 stays 3. A
        /// missing scalar is skipped.
        /// </summary>
        private static void FixStrainControlledVariable(StrainIndex indexToSet, Guid controlledVariableId,
                                                        ScalarBucket scalarBucket)
        {
            if (scalarBucket.Contains(controlledVariableId))
            {
                // Do not fix for other non-strain options
                int currentControlledVariable = ((SuperValue)scalarBucket[controlledVariableId]).GetInt();
                if (currentControlledVariable <= 1) // non-OscillatoryStrain and non-OscillatoryStrainString
                {
                    // Set to ScalarValue rather than SetDouble to not cause another valuesetonsetchanged
                    ((SuperValue)scalarBucket[controlledVariableId]).SetValue((int)indexToSet);
                }
            }
        }

        #region Update Mini Plot
        /// <summary>
        /// Rebuilds the custom-wave preview, but only for an Other procedure with the CustomWave
        /// ramp. The image text is cleared and WaveMax is preset before building. On success the
        /// error texts, the comma-joined image and the computed maximum are written; on failure
        /// WaveMax becomes 0 and the image stays empty.
        /// </summary>
        private void UpdateArbyMiniPlot(ScalarBucket scalarBucket)
        {
            var procedureType = (ProcedureType)((SuperValue)scalarBucket[ScalarIds.ProcedureType]).GetInt();

            if (procedureType == ProcedureType.Other)
            {
                var rampType = (OtherRampType)((SuperValue)scalarBucket[ScalarIds.RampType]).GetInt();
                if (rampType == OtherRampType.CustomWave)
                {
                    // if the wave fails to process, don't update the image
                    ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureArbyWaveImageText]).SetValue("");
                    ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureWaveMax]).SetValue(1e35f);

                    ushort[] ymultifft;
                    double calcWave;
                    string[] errors;

                    // Error texts are applied only on success. Each one is written only when its
                    // scalar exists and differs from the new message, so unchanged messages
                    // produce no write.
                    if (ArbyWaveHdlr.BuildArbyWave(scalarBucket, this.CurrentAresGeom, out ymultifft, out calcWave, out errors))
                    {
                        // fix ramp error text - only if value needs to change
                        for (int i = 0; i < errors.Length; i++)
                            if (scalarBucket.Contains(waveErrorTextGuids[i]) && ((SuperValue)scalarBucket[waveErrorTextGuids[i]]).GetString() != errors[i])
                                ((SuperValue)scalarBucket[waveErrorTextGuids[i]]).SetValue(errors[i]);

                        // Joins the samples with commas and no spaces: samples 3, 17 and 42 become
                        // "3,17,42". An empty sample array leaves the text empty.
                        string imageText = "";
                        foreach (ushort us in ymultifft)
                        {
                            if (!string.IsNullOrEmpty(imageText))
                                imageText += ",";
                            imageText += us.ToString();
                        }
                        ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureArbyWaveImageText]).SetValue(imageText);
                        ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureWaveMax]).SetValue(calcWave);
                    }
                    else
                    {
                        ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureWaveMax]).SetValue(0.0);
                    }
                }
            }
        }

        /// <summary>
        /// The same preview pattern for an Oscillation procedure with the Multiwave ramp. It writes
        /// the harmonic strain image text and maximum, and it has no per-wave error texts.
        /// </summary>
        private void UpdateStrainMiniPlot(ScalarBucket scalarBucket)
        {
            var procedureType = (ProcedureType)((SuperValue)scalarBucket[ScalarIds.ProcedureType]).GetInt();

            if (procedureType == ProcedureType.Oscillation)
            {
                var rampType = (OscillationRampType)((SuperValue)scalarBucket[ScalarIds.RampType]).GetInt();
                if (rampType == OscillationRampType.Multiwave)
                {
                    // if the wave fails to process, don't update the image

                    ((SuperValue)scalarBucket[TartScalarIds.ProcedureHarmonicStrainImageText]).SetValue("");
                    ((SuperValue)scalarBucket[TartScalarIds.ProcedureHarmonicStrainMax]).SetValue(1e35f);

                    ushort[] ymultifft;
                    double calcWave;

                    // The multiwave builder returns no error texts. On failure only the maximum is
                    // reset to 0, and the cleared image text stays empty.
                    if (MultiWaveHdlr.BuildMultiWave(scalarBucket, this.CurrentAresGeom, out ymultifft, out calcWave))
                    {
                        //build comma separated string
                        string imageText = "";
                        foreach (ushort us in ymultifft)
                        {
                            if (!string.IsNullOrEmpty(imageText))
                                imageText += ",";
                            imageText += us.ToString();
                        }
                        ((SuperValue)scalarBucket[TartScalarIds.ProcedureHarmonicStrainImageText]).SetValue(imageText);
                        ((SuperValue)scalarBucket[TartScalarIds.ProcedureHarmonicStrainMax]).SetValue(calcWave);
                    }
                    else
                    {
                        ((SuperValue)scalarBucket[TartScalarIds.ProcedureHarmonicStrainMax]).SetValue(0.0);
                    }
                }
            }
        } 
        #endregion
        #region Geometry-Specific Scalar Changed Handling

        #region Strain Scalar

        /// <summary>
        /// MatchingIndex reports which member of the pair is the changed id, and the other member
        /// is overwritten with the converted value. Position 0 goes through StrainToPercentStrain
        /// and position 1 through PercentStrainToStrain. Any other result leaves the bucket
        /// unchanged.
        /// </summary>
        private void StrainValueChanged(Guid scalarId, GuidPair relatedScalars, ScalarBucket scalarBucket)
        {
            switch (relatedScalars.MatchingIndex(scalarId))
            {
                case 0:
                    double strain = ((SuperValue)scalarBucket[relatedScalars[0]]).GetDouble();
                    ((SuperValue)scalarBucket[relatedScalars[1]]).SetNumericValue(StrainToPercentStrain(strain));

                    break;
                case 1:
                    double percentStrain = ((SuperValue)scalarBucket[relatedScalars[1]]).GetDouble();
                    ((SuperValue)scalarBucket[relatedScalars[0]]).SetNumericValue(PercentStrainToStrain(percentStrain));

                    break;
            }
        }

        /// <summary>
        /// The single-element version for discrete strain lists. It passes the source id, the
        /// target id, the conversion and the element index to the base ScalarValueChanged.
        /// </summary>
        private void StrainValueChanged(Guid scalarId, GuidPair relatedScalars, ScalarBucket scalarBucket, int scalarIndex)
        {
            switch (relatedScalars.MatchingIndex(scalarId))
            {
                case 0:
                    base.ScalarValueChanged(relatedScalars[0], relatedScalars[1], StrainToPercentStrain, scalarBucket, scalarIndex);

                    break;
                case 1:
                    base.ScalarValueChanged(relatedScalars[1], relatedScalars[0], PercentStrainToStrain, scalarBucket, scalarIndex);

                    break;
            }
        }

        /// <summary>
        /// For a whole-list change, the changed list is passed first and its partner second to the
        /// base MatchScalarListCount, so the direction follows whichever member changed.
        /// </summary>
        private void StrainListChanged(Guid scalarId, GuidPair relatedScalars, ScalarBucket scalarBucket)
        {
            switch (relatedScalars.MatchingIndex(scalarId))
            {
                case 0:
                    base.MatchScalarListCount(relatedScalars[0], relatedScalars[1], scalarBucket);

                    break;
                case 1:
                    base.MatchScalarListCount(relatedScalars[1], relatedScalars[0], scalarBucket);

                    break;
            }
        } 

        #endregion

        #region Frequency Scalar

        /// <summary>
        /// Chooses the frequency source from the motor current frequency units preference. Units
        /// index 0 makes the angular member (position 1) the source; any other index makes the
        /// cyclic member (position 0) the source. The chosen position is stored as the frequency
        /// type, and every main frequency pair and the discrete list are recomputed from it.
        /// </summary>
        private void FixFrequencyValues(IVariablesHandler variablesHandler, ScalarBucket scalarBucket)
        {
            if (scalarBucket.Contains(RheologyScalarIds.ProcedureFrequencyType))
            {
                IVariableSettings motorCurrFreqVar =
                    variablesHandler.GetVariable(TartVariableConstants.CntrlMotorCurrFreqG) as IVariableSettings;

                if (motorCurrFreqVar != null)
                {
                    // Example: a preference index of 0 gives freqIndex 1, so gp[1] is passed as
                    // the changed id, MatchingIndex returns 1, and the cyclic values are
                    // recomputed from the angular ones.
                    var freqIndex = (motorCurrFreqVar.GetUnitsIndex(variablesHandler.VariablePreferences) == 0 ? 1 : 0);
                    ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureFrequencyType]).SetValue((int)freqIndex);

                    foreach (var gp in this.frequencyScalars)
                    {
                        this.FrequencyValueChanged(gp[(int)freqIndex], gp, scalarBucket);
                    }

                    foreach (var gp in frequencyListScalars)
                    {
                        // The discrete list goes through the all-elements overload here, not the
                        // single-index one, so every element is converted.
                        this.FrequencyValueChanged(gp[(int)freqIndex], gp, scalarBucket);
                    }
                }
            }
        }

        /// <summary>
        /// Converts the changed ValueList into its partner element by element. The loop runs over
        /// the changed list's count and writes each index into the partner list. Case 0 turns
        /// cyclic frequency into angular frequency, and case 1 does the reverse.
        /// </summary>
        private void FrequencyValueChanged(Guid scalarId, GuidPair relatedScalars, ScalarBucket scalarBucket)
        {
            switch (relatedScalars.MatchingIndex(scalarId))
            {
                case 0:
                    for (int i = 0; i < ((ValueList)scalarBucket[scalarId]).Count; i++)
                    {
                        double hertz = ((ValueList)scalarBucket[relatedScalars[0]]).GetDouble(i);
                        ((ValueList)scalarBucket[relatedScalars[1]]).SetValue(i, FrequencyToAngularFrequency(hertz));
                    }

                    break;
                case 1:
                    for (int i = 0; i < ((ValueList)scalarBucket[scalarId]).Count; i++)
                    {
                        double omega = ((ValueList)scalarBucket[relatedScalars[1]]).GetDouble(i);
                        ((ValueList)scalarBucket[relatedScalars[0]]).SetValue(i, AngularFrequencyToFrequency(omega));
                    }

                    break;
            }
        }

        /// <summary>
        /// The single-element version for frequency lists. The base ScalarValueChanged converts the
        /// element at scalarIndex in the direction that MatchingIndex selects.
        /// </summary>
        private void FrequencyValueChanged(Guid scalarId, GuidPair relatedScalars, ScalarBucket scalarBucket, int scalarIndex)
        {
            switch (relatedScalars.MatchingIndex(scalarId))
            {
                case 0:
                    base.ScalarValueChanged(relatedScalars[0], relatedScalars[1], FrequencyToAngularFrequency, scalarBucket, scalarIndex);

                    break;
                case 1:
                    base.ScalarValueChanged(relatedScalars[1], relatedScalars[0], AngularFrequencyToFrequency, scalarBucket, scalarIndex);

                    break;
            }
        }

        /// <summary>
        /// For a whole-list frequency change, the changed list is passed first and its partner
        /// second to MatchScalarListCount.
        /// </summary>
        private void FrequencyListChanged(Guid scalarId, GuidPair relatedScalars, ScalarBucket scalarBucket)
        {
            switch (relatedScalars.MatchingIndex(scalarId))
            {
                case 0:
                    base.MatchScalarListCount(relatedScalars[0], relatedScalars[1], scalarBucket);

                    break;
                case 1:
                    base.MatchScalarListCount(relatedScalars[1], relatedScalars[0], scalarBucket);

                    break;
            }
        } 

        #endregion

        #region TemperatureRamp

        /// <summary>
        /// Runs the base single-zone calculation when all temperature-ramp ids are present. It runs
        /// the multi-zone estimate when the estimated-time scalar is present and any one zone has
        /// its full set of ids.
        /// </summary>
        private void CalculateTemperatureRampTimeIfPresent(ScalarBucket scalarBucket)
        {
            if (ProcedureScalarHandlerGeneral.ContainsScalars(temperatureRampScalars, scalarBucket))
            {
                base.CalculateTemperatureRampTime(scalarBucket);
            }
            if (scalarBucket.Contains(RheologyScalarIds.ProcedureEstimatedTime) &&
                (ProcedureScalarHandlerGeneral.ContainsScalars(TemperatureRampMultiScalarsZone1.ScalarIds, scalarBucket)
                  || ProcedureScalarHandlerGeneral.ContainsScalars(TemperatureRampMultiScalarsZone2.ScalarIds, scalarBucket)
                  || ProcedureScalarHandlerGeneral.ContainsScalars(TemperatureRampMultiScalarsZone3.ScalarIds, scalarBucket)
                  || ProcedureScalarHandlerGeneral.ContainsScalars(TemperatureRampMultiScalarsZone4.ScalarIds, scalarBucket)
                  || ProcedureScalarHandlerGeneral.ContainsScalars(TemperatureRampMultiScalarsZone5.ScalarIds, scalarBucket)
                  || ProcedureScalarHandlerGeneral.ContainsScalars(TemperatureRampMultiScalarsZone6.ScalarIds, scalarBucket)))
            {
                this.CalculateTempRampMultiTimeEstimate(scalarBucket);
            }
        }

        /// <summary>
        /// Recalculates the single-zone ramp time only for these combinations: oscillation
        /// temperature, ramp and dynamic ramps, multiwave of type 2, Other hold and temperature
        /// ramp, step shear or creep ramp and ramp profile, flow ramp, and orthogonal amplitude
        /// sweep. Every other combination leaves the estimated time unchanged.
        /// </summary>
        private void TemperatureRampScalarChanged(ScalarBucket scalarBucket)
        {
            var procedureType = (ProcedureType)((SuperValue)scalarBucket[ScalarIds.ProcedureType]).GetInt();

            if (procedureType == ProcedureType.Oscillation)
            {
                var rampType = (OscillationRampType)((SuperValue)scalarBucket[ScalarIds.RampType]).GetInt();
                if (rampType == OscillationRampType.Temperature)
                    base.CalculateTemperatureRampTime(scalarBucket);
                else if (   rampType == OscillationRampType.Ramp
                         || rampType == OscillationRampType.RampString
                         || rampType == OscillationRampType.Dynamic
                         || rampType == OscillationRampType.DynamicString)
                    base.CalculateTemperatureRampTime(scalarBucket);
                else if (rampType == OscillationRampType.Multiwave)
                {
                    // The multiwave type is read only for multiwave ramps, so other ramps do not
                    // need this scalar in the bucket.
                    int multiwaveType =
                        ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureMultiwaveType]).GetInt();

                    if (multiwaveType == 2)
                        base.CalculateTemperatureRampTime(scalarBucket);
                }
            }
            else if (procedureType == ProcedureType.Other)
            {
                var rampType = (OtherRampType)((SuperValue)scalarBucket[ScalarIds.RampType]).GetInt();

                if (rampType == OtherRampType.Hold
                    || rampType == OtherRampType.TemperatureRamp)
                {
                    base.CalculateTemperatureRampTime(scalarBucket);
                }
            }
            else if (procedureType == ProcedureType.StepShear
                     || procedureType == ProcedureType.StepCreep)
            {
                var rampType = (StepRampType)((SuperValue)scalarBucket[ScalarIds.RampType]).GetInt();

                if (rampType == StepRampType.Ramp
                    || rampType == StepRampType.RampString
                    || rampType == StepRampType.Ramp_Profile
                    || rampType == StepRampType.Ramp_ProfileString)
                {
                    base.CalculateTemperatureRampTime(scalarBucket);
                }
            }
            else if (procedureType == ProcedureType.Flow)
            {
                var rampType = (FlowRampType)((SuperValue)scalarBucket[ScalarIds.RampType]).GetInt();

                if (rampType == FlowRampType.Ramp)
                {
                    base.CalculateTemperatureRampTime(scalarBucket);
                }
            }
            else if (procedureType == ProcedureType.OrthogonalOsc)
            {
                var rampType = (OrthogonalOscRampType)((SuperValue)scalarBucket[ScalarIds.RampType]).GetInt();

                if (rampType == OrthogonalOscRampType.AmplitudeSweep)
                    base.CalculateTemperatureRampTime(scalarBucket);
            }
        }

        /// <summary>
        /// Sums the zone times in table order into ProcedureEstimatedTime. Example: zone 1 from 25
        /// to 125 at rate 10 with an end equilibration of 60 gives 100 / 10 × 60 + 60 = 660, and if
        /// zone 2 is disabled the sum stops there. A zone that inherits its temperature makes the
        /// result NaN.
        /// </summary>
        private void CalculateTempRampMultiTimeEstimate(ScalarBucket scalarBucket)
        {
            double timeEstimate = 0.0;

            foreach (TempRampMultiZoneScalars zoneScalars in _temperatureRampMultiZones)
            {
                if (!AddZoneTimeEstimate(scalarBucket, zoneScalars, ref timeEstimate))
                {
                    break;
                }
            }

            // Totals above 1.0e8 are reported as NaN. NaN fails this comparison, so an estimate
            // that an inheriting zone already made NaN stays NaN.
            if (timeEstimate > 1.0e8)
                timeEstimate = double.NaN;
            ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureEstimatedTime]).SetValue(timeEstimate);
        }

        /// <summary>
        /// Adds one zone's time and returns whether summation should continue. An inactive zone
        /// returns false, and an inheriting zone sets the total to NaN and also returns false. A
        /// zone whose rate is zero or negative adds nothing but still returns true, so later zones
        /// are still counted.
        /// </summary>
        private bool AddZoneTimeEstimate(ScalarBucket scalarBucket, TempRampMultiZoneScalars zoneScalars, ref double timeEstimate)
        {
            bool zoneIsActive = ((SuperValue)scalarBucket[zoneScalars.Enabled]).GetBool() || zoneScalars.FirstZone;
            if (zoneIsActive)
            {
                var inherit = ((SuperValue)scalarBucket[zoneScalars.InheritTemperature]).GetBool();
                if (inherit)
                {
                    timeEstimate = double.NaN;
                    zoneIsActive = false;
                }
                else
                {
                    double zoneRampRate = ((SuperValue)scalarBucket[zoneScalars.RampRate]).GetDouble();
                    if (!DoubleRange.IsValueZero(zoneRampRate) && zoneRampRate > 0.0)
                    {
                        double zoneTemp = ((SuperValue)scalarBucket[zoneScalars.Temperature]).GetDouble();
                        double zoneEndTemp = ((SuperValue)scalarBucket[zoneScalars.EndTemperature]).GetDouble();

                        double zoneEquilibration = ((SuperValue)scalarBucket[zoneScalars.EquilibrationTimeAtEnd]).GetDouble();
                        
                        // The temperature span is taken as an absolute value, so ramping down from
                        // 125 to 25 adds the same time as ramping up.
                        timeEstimate += Math.Abs(zoneEndTemp - zoneTemp) / zoneRampRate * 60d + zoneEquilibration;
                        // The first zone never adds its start equilibration time; every later
                        // active zone with a positive rate adds it.
                        if (!zoneScalars.FirstZone)
                        {
                            double zoneEquilibrationTime = ((SuperValue)scalarBucket[zoneScalars.EquilibrationTime]).GetDouble();
                            timeEstimate += zoneEquilibrationTime;
                        }
                    }
                }
            }
            return zoneIsActive;
        }
        #endregion

        #region Fatigue Scalar

        /// <summary>
        /// Estimated fatigue time is cycles divided by frequency: 1000 cycles at 10 gives 100. A
        /// frequency that NotZeroish treats as zero gives NaN instead of a division. The integer
        /// cycle count is promoted to double before the division.
        /// </summary>
        protected void CalculateFatigueTime(ScalarBucket scalarBucket)
        {
            double freq = ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureFrequency]).GetDouble();
            int cycles = ((SuperValue)scalarBucket[TartScalarIds.ProcedureFatigueCycles]).GetInt();
            double time = freq.NotZeroish() ? cycles / freq : double.NaN;
            ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureFatigueEstimatedTime]).SetValue(time);
        }

        #endregion

        #region Extensional Prestretch
        /// <summary>
        /// Runs only when all three prestretch inputs are present, whatever the procedure type or
        /// ramp type.
        /// </summary>
        private void CalculateExtensionalPrestretchDetailsIfPresent(ScalarBucket scalarBucket)
        {
            if (ProcedureScalarHandlerGeneral.ContainsScalars(extensionalPrestretchScalars, scalarBucket))
            {
                CalculateExtensionalPrestretchDetails(scalarBucket);
            }
        }

        /// <summary>
        /// Computes the prestretch length and time from the rate and the solid-to-melt density
        /// ratio, through the extensional fixture. The ratio defaults to 1.0 unless both densities
        /// are numbers of at least 1.0: 1.5 and 1.2 give 1.25, while 0.9 and 1.2 give 1.0. When the
        /// current geometry is not an AresG2ExtensionalFixture, both outputs are written as NaN.
        /// </summary>
        protected void CalculateExtensionalPrestretchDetails(ScalarBucket scalarBucket)
        {
            double solidDensity = ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureSolidDensity]).GetDouble();
            double meltDensity = ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureMeltDensity]).GetDouble();
            double solidOverMeltDensities = 1.0;
            if (!double.IsNaN(solidDensity)
                && solidDensity >= 1.0
                && !double.IsNaN(meltDensity)
                && meltDensity >= 1.0)
            {
                solidOverMeltDensities = solidDensity / meltDensity;
            }

            double prestretchRate = ((SuperValue)scalarBucket[RheologyScalarIds.ProcedurePrestretchRate]).GetDouble();

            double prestretchTime = double.NaN, prestretchLength = double.NaN;
            AresG2ExtensionalFixture aresGeom = CurrentAresGeom as AresG2ExtensionalFixture;
            if (aresGeom != null)
            {
                prestretchLength = aresGeom.CalculatePrestretchDetails(prestretchRate,
                    solidOverMeltDensities, out prestretchTime);
            }

            ((SuperValue)scalarBucket[RheologyScalarIds.ProcedurePrestretchLength]).SetValue(prestretchLength);
            ((SuperValue)scalarBucket[RheologyScalarIds.ProcedurePrestretchTime]).SetValue(prestretchTime);
        }

        /// <summary>
        /// This property gets the current CurrentGeometry on the TartInstrument level
        /// </summary>
        private IGeometry CurrentAresGeom
        {
            // Read from the instrument limits on every access, so callers get the geometry that is
            // current at call time. The cast requires Limits to implement ITartLimits.
            get
            {
                return ((ITartLimits)instrument.Limits).CurrentGeometry;
            }
        }

        /// <summary>
        /// Recalculates the prestretch outputs only for an Other procedure with the
        /// ExtensionPrestretch ramp; all other procedures leave them unchanged.
        /// </summary>
        private void ExtensionalPrestretchScalarChanged(ScalarBucket scalarBucket)
        {
            var procedureType = (ProcedureType)((SuperValue)scalarBucket[ScalarIds.ProcedureType]).GetInt();

            if (procedureType == ProcedureType.Other)
            {
                var rampType = (OtherRampType)((SuperValue)scalarBucket[ScalarIds.RampType]).GetInt();
                if (rampType == OtherRampType.ExtensionPrestretch)
                {
                    // Only update prestretch output scalars for Extension prestretch ramp
                    CalculateExtensionalPrestretchDetails(scalarBucket);
                }
            }
        }
        #endregion

        #region OSP Scalar
        /// <summary>
        /// Keeps the orthogonal-superposition strains consistent for transient and standard
        /// orthogonal oscillation ramps. In strain mode 1, changes to the two component strains
        /// recompute the resultant and the ratio. In mode 0, changes to the resultant or the ratio
        /// recompute the two components. A change that does not fit the current mode leaves the
        /// other values untouched.
        /// </summary>
        private void OSPScalarChanged(Guid scalarId, ScalarBucket scalarBucket)
        {
            var procedureType = (ProcedureType)((SuperValue)scalarBucket[ScalarIds.ProcedureType]).GetInt();
            if (procedureType == ProcedureType.OrthogonalOsc)
            {
                var rampType = (OrthogonalOscRampType)((SuperValue)scalarBucket[ScalarIds.RampType]).GetInt();
                if (rampType == OrthogonalOscRampType.Transient || rampType == OrthogonalOscRampType.Standard)
                {
                    int ospStrainMode = ((SuperValue)scalarBucket[TartScalarIds.ProcedureOSPStrainMode]).GetInt();
                    if ((scalarId == TartScalarIds.ProcedureOscStrainZero || scalarId == TartScalarIds.ProcedureOrthoStrain) && ospStrainMode == 1 /* RXR_OspStrainMode.RVS */)
                    {
                        // resultant, OrthoRatio : RVS mode
                        double PTheta = ((SuperValue)scalarBucket[TartScalarIds.ProcedureOscStrainZero]).GetDouble();
                        double orthoPTheta = ((SuperValue)scalarBucket[TartScalarIds.ProcedureOrthoStrain]).GetDouble();
                        // Example: components 3 and 4 give a resultant of 5 and a ratio of 4 / 7,
                        // about 0.571. A zero sum sets the ratio to 0 instead of dividing by zero.
                        double result = Math.Sqrt(PTheta * PTheta + orthoPTheta * orthoPTheta);
                        ((SuperValue)scalarBucket[TartScalarIds.ProcedureResultantStrain]).SetValue(result);

                        double total = PTheta + orthoPTheta;
                        double OrthoRatio = (total != 0.0) ? (orthoPTheta / total) : 0.0;
                        ((SuperValue)scalarBucket[TartScalarIds.ProcedureOrthoStrainRatio]).SetValue(OrthoRatio);
                    }
                    else if ((scalarId == TartScalarIds.ProcedureResultantStrain || scalarId == TartScalarIds.ProcedureOrthoStrainRatio) && ospStrainMode == 0 /* RXR_OspStrainMode.ELI */)
                    {
                        // PTheta, Ortho: ELI mode
                        double result = ((SuperValue)scalarBucket[TartScalarIds.ProcedureResultantStrain]).GetDouble();
                        double OrthoRatio = ((SuperValue)scalarBucket[TartScalarIds.ProcedureOrthoStrainRatio]).GetDouble();

                        // Clamping keeps the ratio within 0 to 1, where the denominator 2r² − 2r +
                        // 1 is at least 0.5, so the square root never divides by zero.
                        if (OrthoRatio > 1.0) OrthoRatio = 1.0;
                        else if (OrthoRatio < 0.0) OrthoRatio = 0.0;  // shouldn't actually be needed

                        // The inverse of the mode 1 formulas. Resultant 5 and ratio 4 / 7 give a
                        // denominator of 25 / 49 and PTheta 7. Then (1 − r)·7 = 3 is written to
                        // OscStrainZero and r·7 = 4 to OrthoStrain, recovering the components from
                        // the example above.
                        double PTheta = Math.Sqrt((result * result) / (2.0 * OrthoRatio * OrthoRatio - 2.0 * OrthoRatio + 1.0));
                        double orthoPTheta = (1.0 - OrthoRatio) * PTheta;
                        double oscFB = OrthoRatio * PTheta;

                        ((SuperValue)scalarBucket[TartScalarIds.ProcedureOscStrainZero]).SetValue(orthoPTheta);
                        ((SuperValue)scalarBucket[TartScalarIds.ProcedureOrthoStrain]).SetValue(oscFB);
                    }
                }
            }
        } 
        #endregion

        #region DMA Scalar Changing


        /// <summary>
        /// Copies the integer value of whichever control parameter changed into the control proxy
        /// scalar. This sync is done here rather than inside the proxy's own change handling.
        /// </summary>
        private void DMASettingsScalarChanged(Guid scalarId, ScalarBucket scalarBucket)
        {
            // This scalar "triggers" the other scalar to set off the Proxy changing during the ValueChanged, 
            // so we can't setvalue on the proxy value within the Proxy ValueChanged routine since it will cause an
            // endless decoupled loop.
            int newValue = ((SuperValue)scalarBucket[scalarId]).GetInt();

            // The proxy is written only when the bucket already has it, and the integer is copied
            // unchanged.
            if (scalarBucket.Contains(TartScalarIds.ProcedureOscCntrlProxy))
                ((SuperValue)scalarBucket[TartScalarIds.ProcedureOscCntrlProxy]).SetValue(newValue);
        }
        #endregion

        #region Electric Field (Force Rheometer Only)

        /// <summary>
        /// The total electric-field time starts from the high-voltage delay. In alternating mode
        /// (AltMode 1), ramp type 0 adds one ramp, type 1 adds a ramp and a hold, type 2 adds two
        /// ramps and a hold, and any other type adds nothing. Otherwise the high-voltage on time is
        /// added. Example: delay 5, ramp 10, hold 20 and type 2 give 5 + 20 + 20 = 45.
        /// </summary>
        private void ERTimeScalarChanged(Guid scalarId, ScalarBucket scalarBucket)
        {
            var isAlt = ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureERAltMode]).GetInt() == 1;

            var rampType = ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureERRampType]).GetInt();
            var delayTime = ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureHVDelayTime]).GetDouble();
            if (isAlt)
            {
                var erRampTime = ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureERRampTime]).GetDouble();
                var erHoldTime = ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureERHoldTime]).GetDouble();
                if (rampType == 0)
                    delayTime += erRampTime;
                else if (rampType == 1)
                    delayTime += erRampTime + erHoldTime;
                else if (rampType == 2)
                    delayTime += erRampTime * 2 + erHoldTime;
            }
            else
            {
                // Outside alternating mode the ramp and hold scalars are not read, so the bucket
                // does not need them.
                var erHoldTime = ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureHVOnTime]).GetDouble();
                delayTime += erHoldTime;
            }

            ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureERTotalTime]).SetValue(delayTime);
        }
        #endregion

        #endregion
    }
}
