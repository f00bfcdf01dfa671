using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Conditioning;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Flow;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.CommonComponents.InstrumentAR.Orthogonal;
using CalroVex.CommonComponents.InstrumentAR.OtherSteps;
using CalroVex.CommonComponents.InstrumentAR.GeometrySupport;
using CalroVex.CommonComponents.InstrumentAR.Creep;
using CalroVex.CommonComponents.InstrumentAR.Powder;
using static CalroVex.CommonComponents.InstrumentAR.ArInstrumentConversion;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Implementation of signal and scalar glue matching up scalar values, defining special interactions
    /// like A & B temperatures in a temperature ramp.
    /// </summary>
    public class ArProcedureScalarHandler : RheologyProcedureScalarHandler
    {
        /// <summary>
        /// Sample compression mode scalar value for a plain (uncompressed) load (value of our own
        /// choosing; 0 is SampleCompressionMode.None).
        /// </summary>
        public enum ProcedureSampleCompressionMode
        {
            Normal = 0,
        }

        #region Guid Pairs / Triples

        public static GuidPair OscillatoryTorqueScalars = new GuidPair(RheologyScalarIds.ProcedureOscillatoryTorque, RheologyScalarIds.ProcedureOscillatoryStress);
        public static GuidPair ManualOscillatoryTorqueScalars = new GuidPair(RheologyScalarIds.ManualOscillatoryTorque, RheologyScalarIds.ManualOscillatoryStress);
        public static GuidPair EndOscillatoryTorqueScalars = new GuidPair(RheologyScalarIds.ProcedureEndOscillatoryTorque, RheologyScalarIds.ProcedureEndOscillatoryStress);
        public static GuidPair TorqueScalars = new GuidPair(RheologyScalarIds.ProcedureTorque, RheologyScalarIds.ProcedureStress);
        public static GuidPair EndTorqueScalars = new GuidPair(RheologyScalarIds.ProcedureEndTorque, RheologyScalarIds.ProcedureEndStress);
        public static GuidPair PreshearTorqueScalars = new GuidPair(RheologyScalarIds.ProcedurePreshearTorque, RheologyScalarIds.ProcedurePreshearStress);
        public static GuidPair DiscreteOscillatoryTorqueScalars = new GuidPair(RheologyScalarIds.ProcedureDiscreteOscillatoryTorques, RheologyScalarIds.ProcedureDiscreteOscillatoryStresses);
        public static GuidPair EnteredTorqueScalars = new GuidPair(ARScalarIds.ARTorqueEntered, ARScalarIds.ARStressEntered);
        
        public static GuidPair PreshearVelocityScalars = new GuidPair(RheologyScalarIds.ProcedurePreshearVelocity, RheologyScalarIds.ProcedurePreshearRate);
        public static GuidPair AngularVelocityScalars = new GuidPair(RheologyScalarIds.ProcedureAngularVelocity, RheologyScalarIds.ProcedureShearRate);
        public static GuidPair EndAngularVelocityScalars = new GuidPair(RheologyScalarIds.ProcedureEndAngularVelocity, RheologyScalarIds.ProcedureEndShearRate);
        public static GuidPair EnteredVelocityScalars = new GuidPair(ARScalarIds.ARVelocityEntered, ARScalarIds.ARShearRateEntered);

        public static GuidTriple OscillatoryDisplacementScalars = new GuidTriple(RheologyScalarIds.ProcedureOscillatoryDisplacement, RheologyScalarIds.ProcedureOscillatoryStrain, RheologyScalarIds.ProcedureOscillatoryStrainPercent);
        public static GuidTriple ManualOscillatoryDisplacementScalars = new GuidTriple(RheologyScalarIds.ManualOscillatoryDisplacement, RheologyScalarIds.ManualOscillatoryStrain, RheologyScalarIds.ManualOscillatoryStrainPercent);
        public static GuidTriple EndOscillatoryDisplacementScalars = new GuidTriple(RheologyScalarIds.ProcedureEndOscillatoryDisplacement, RheologyScalarIds.ProcedureEndOscillatoryStrain, RheologyScalarIds.ProcedureEndOscillatoryStrainPercent);
        public static GuidTriple OscillatoryMapDisplacementScalars = new GuidTriple(ARScalarIds.OscMapDisplacement, ARScalarIds.OscMapStrain, ARScalarIds.OscMapStrainPercent);
        public static GuidTriple OscillatoryMapEndDisplacementScalars = new GuidTriple(ARScalarIds.OscMapEndDisplacement, ARScalarIds.OscMapEndStrain, ARScalarIds.OscMapEndStrainPercent);
        public static GuidTriple DisplacementScalars = new GuidTriple(RheologyScalarIds.ProcedureDisplacement, RheologyScalarIds.ProcedureStrain, RheologyScalarIds.ProcedureStrainPercent);
        public static GuidTriple EnteredDisplacementScalars = new GuidTriple(ARScalarIds.ARDisplacementEntered, ARScalarIds.ARStrainEntered, ARScalarIds.ARStrainPercentEntered);
        public static GuidTriple DiscreteOscillatoryDisplacementScalars = new GuidTriple(RheologyScalarIds.ProcedureDiscreteOscillatoryDisplacements, RheologyScalarIds.ProcedureDiscreteOscillatoryStrains, RheologyScalarIds.ProcedureDiscreteOscillatoryStrainPercents);

        public static GuidTriple OscillatoryAxialDisplacementScalars = new GuidTriple(ARScalarIds.ArProcedureOscillatoryAxialDisplacement, ARScalarIds.ArProcedureOscillatoryAxialStrain, ARScalarIds.ArProcedureOscillatoryAxialStrainPercent);
        public static GuidTriple EndOscillatoryAxialDisplacementScalars = new GuidTriple(ARScalarIds.ArProcedureEndOscillatoryAxialDisplacement, ARScalarIds.ArProcedureEndOscillatoryAxialStrain, ARScalarIds.ArProcedureEndOscillatoryAxialStrainPercent);
        public static GuidTriple OscillatoryAxialDisplacementIncrementScalars = new GuidTriple(ARScalarIds.ArProcedureOscillatoryAxialDisplacementIncrement, ARScalarIds.ArProcedureOscillatoryAxialStrainIncrement, ARScalarIds.ArProcedureOscillatoryAxialStrainPercentIncrement);
        public static GuidTriple AxialDisplacementScalars = new GuidTriple(ARScalarIds.ArProcedureAxialDisplacement, RheologyScalarIds.ProcedureAxialStrain, RheologyScalarIds.ProcedureAxialStrainPercent);
        public static GuidTriple DiscreteOscillatoryAxialDisplacementScalars = new GuidTriple(ARScalarIds.ArProcedureDiscreteOscillatoryAxialDisplacements, ARScalarIds.ArProcedureDiscreteOscillatoryAxialStrains, ARScalarIds.ArProcedureDiscreteOscillatoryAxialStrainPercents);

        public static GuidTriple AutoStrainAdjustMinDisplacementScalars = new GuidTriple(ARScalarIds.ArProcedureMinDisplacement, ARScalarIds.ArProcedureMinStrain, ARScalarIds.ArProcedureMinStrainPercent);
        public static GuidTriple AutoStrainAdjustMaxDisplacementScalars = new GuidTriple(ARScalarIds.ArProcedureMaxDisplacement, ARScalarIds.ArProcedureMaxStrain, ARScalarIds.ArProcedureMaxStrainPercent);
        public static GuidPair AutoStrainAdjustMinTorqueScalars = new GuidPair(RheologyScalarIds.ProcedureMinTorque, ARScalarIds.ArProcedureMinStress);
        public static GuidPair AutoStrainAdjustMaxTorqueScalars = new GuidPair(RheologyScalarIds.ProcedureMaxTorque, ARScalarIds.ArProcedureMaxStress);
    
        public static GuidTriple OscTerminationScalars = new GuidTriple(ARScalarIds.ARProcedureOscTerminationVariables, ARScalarIds.ARProcedureOscTerminationVariable, RheologyScalarIds.ProcedureTerminationComparisonValue);
        public static GuidTriple OscEquilibriumScalars = new GuidTriple(ARScalarIds.ARProcedureOscEquilibriumVariables, ARScalarIds.ARProcedureOscEquilibriumVariable, Guid.Empty);
        public static GuidTriple OscStepRepeatScalars = new GuidTriple(ARScalarIds.ARProcedureOscRepeatScalars, ARScalarIds.ARProcedureRepeatScalarId, RheologyScalarIds.TartProcRepeatOpValue);
        public static GuidTriple OscStepRepeatScalarsNoTemperature = new GuidTriple(ARScalarIds.ARProcedureOscRepeatScalarsNoTemperature, ARScalarIds.ARProcedureRepeatScalarId, RheologyScalarIds.TartProcRepeatOpValue);
        public static GuidTriple OscStepRepeatScalarsNoFrequency = new GuidTriple(ARScalarIds.ARProcedureOscRepeatScalarsNoFrequency, ARScalarIds.ARProcedureRepeatScalarId, RheologyScalarIds.TartProcRepeatOpValue);
        public static GuidTriple OscStepRepeatScalarsAmplitudeSweep = new GuidTriple(ARScalarIds.ARProcedureOscRepeatScalarsAmplitudeSweep, ARScalarIds.ARProcedureRepeatScalarId, RheologyScalarIds.TartProcRepeatOpValue);
        public static GuidTriple FlowTerminationScalars = new GuidTriple(ARScalarIds.ARProcedureFlowTerminationVariables, ARScalarIds.ARProcedureFlowTerminationVariable, RheologyScalarIds.ProcedureTerminationComparisonValue);
        public static GuidTriple FlowEquilibriumScalars = new GuidTriple(ARScalarIds.ARProcedureFlowEquilibriumVariables, ARScalarIds.ARProcedureFlowEquilibriumVariable, Guid.Empty);
        public static GuidTriple FlowStepRepeatScalars = new GuidTriple(ARScalarIds.ARProcedureFlowRepeatScalars, ARScalarIds.ARProcedureRepeatScalarId, RheologyScalarIds.TartProcRepeatOpValue);
        public static GuidTriple FlowStepRepeatScalarsNoTemperature = new GuidTriple(ARScalarIds.ARProcedureFlowRepeatScalarsNoTemperature, ARScalarIds.ARProcedureRepeatScalarId, RheologyScalarIds.TartProcRepeatOpValue);
        public static GuidTriple FlowStepRepeatScalarsAmplitude = new GuidTriple(ARScalarIds.ARProcedureFlowRepeatScalarsAmplitude, ARScalarIds.ARProcedureRepeatScalarId, RheologyScalarIds.TartProcRepeatOpValue);
        public static GuidTriple StepTerminationScalars = new GuidTriple(ARScalarIds.ARProcedureStepTerminationVariables, ARScalarIds.ARProcedureStepTerminationVariable, RheologyScalarIds.ProcedureTerminationComparisonValue);
        public static GuidTriple StepEquilibriumScalars = new GuidTriple(ARScalarIds.ARProcedureStepEquilibriumVariables, ARScalarIds.ARProcedureStepEquilibriumVariable, Guid.Empty);
        public static GuidTriple CreepStepRepeatScalars = new GuidTriple(ARScalarIds.ARProcedureCreepRepeatScalars, ARScalarIds.ARProcedureRepeatScalarId, RheologyScalarIds.TartProcRepeatOpValue);
        public static GuidTriple StressRelaxationStepRepeatScalars = new GuidTriple(ARScalarIds.ARProcedureStressRelaxationRepeatScalars, ARScalarIds.ARProcedureRepeatScalarId, RheologyScalarIds.TartProcRepeatOpValue);
        public static GuidTriple StressGrowthStepRepeatScalars = new GuidTriple(ARScalarIds.ARProcedureStressGrowthRepeatScalars, ARScalarIds.ARProcedureRepeatScalarId, RheologyScalarIds.TartProcRepeatOpValue);
        public static GuidTriple AxialTerminationScalars = new GuidTriple(ARScalarIds.ARProcedureAxialTerminationVariables, ARScalarIds.ARProcedureAxialTerminationVariable, RheologyScalarIds.ProcedureTerminationComparisonValue);
        public static GuidTriple AxialEquilibriumScalars = new GuidTriple(ARScalarIds.ARProcedureAxialEquilibriumVariables, ARScalarIds.ARProcedureAxialEquilibriumVariable, Guid.Empty);
        public static GuidTriple AxialStepRepeatScalars = new GuidTriple(ARScalarIds.ARProcedureAxialRepeatScalars, ARScalarIds.ARProcedureRepeatScalarId, RheologyScalarIds.TartProcRepeatOpValue);
        public static GuidTriple ExtensionalTerminationScalars = new GuidTriple(ARScalarIds.ARProcedureExtensionalTerminationVariables, ARScalarIds.ARProcedureExtensionalTerminationVariable, RheologyScalarIds.ProcedureTerminationComparisonValue);
        public static GuidTriple ExtensionalEquilibriumScalars = new GuidTriple(ARScalarIds.ARProcedureExtensionalEquilibriumVariables, ARScalarIds.ARProcedureExtensionalEquilibriumVariable, Guid.Empty);
        public static GuidTriple ExtensionalStepRepeatScalars = new GuidTriple(ARScalarIds.ARProcedureExtensionalRepeatScalars, ARScalarIds.ARProcedureRepeatScalarId, RheologyScalarIds.TartProcRepeatOpValue);
        public static GuidTriple DielectricTerminationScalars = new GuidTriple(ARScalarIds.ARProcedureDielectricTerminationVariables, ARScalarIds.ARProcedureDielectricTerminationVariable, RheologyScalarIds.ProcedureTerminationComparisonValue);
        public static GuidTriple DielectricEquilibriumScalars = new GuidTriple(ARScalarIds.ARProcedureDielectricEquilibriumVariables, ARScalarIds.ARProcedureDielectricEquilibriumVariable, Guid.Empty);
        public static GuidTriple DielectricStepRepeatScalars = new GuidTriple(ARScalarIds.ARProcedureDielectricRepeatScalars, ARScalarIds.ARProcedureRepeatScalarId, RheologyScalarIds.TartProcRepeatOpValue);
        public static GuidTriple DielectricDmaTerminationScalars = new GuidTriple(ARScalarIds.ARProcedureDielectricDmaTerminationVariables, ARScalarIds.ARProcedureDielectricDmaTerminationVariable, RheologyScalarIds.ProcedureTerminationComparisonValue);
        public static GuidTriple DielectricDmaEquilibriumScalars = new GuidTriple(ARScalarIds.ARProcedureDielectricDmaEquilibriumVariables, ARScalarIds.ARProcedureDielectricDmaEquilibriumVariable, Guid.Empty);
        public static GuidTriple DielectricDmaStepRepeatScalars = new GuidTriple(ARScalarIds.ARProcedureDielectricDmaRepeatScalars, ARScalarIds.ARProcedureRepeatScalarId, RheologyScalarIds.TartProcRepeatOpValue);
        public static GuidTriple TempRampIsoStrainTerminationScalars = new GuidTriple(ARScalarIds.ARProcedureTempRampIsoStrainTerminationVariables, ARScalarIds.ARProcedureTempRampIsoStrainTerminationVariable, RheologyScalarIds.ProcedureTerminationComparisonValue);
        public static GuidTriple TempRampIsoStrainEquilibriumScalars = new GuidTriple(ARScalarIds.ARProcedureTempRampIsoStrainEquilibriumVariables, ARScalarIds.ARProcedureTempRampIsoStrainEquilibriumVariable, Guid.Empty);
        public static GuidTriple TempRampIsoStrainStepRepeatScalars = new GuidTriple(ARScalarIds.ARProcedureTempRampIsoStrainRepeatScalars, ARScalarIds.ARProcedureRepeatScalarId, RheologyScalarIds.TartProcRepeatOpValue);
        public static GuidTriple ArbitraryWaveTerminationScalars = new GuidTriple(ARScalarIds.ARProcedureArbyWaveTerminationVariables, ARScalarIds.ARProcedureArbyWaveTerminationVariable, RheologyScalarIds.ProcedureTerminationComparisonValue);
        public static GuidTriple ArbitraryWaveEquilibriumScalars = new GuidTriple(ARScalarIds.ARProcedureArbyWaveEquilibriumVariables, ARScalarIds.ARProcedureArbyWaveEquilibriumVariable, Guid.Empty);
        public static GuidTriple ArbitraryWaveStepRepeatScalars = new GuidTriple(ARScalarIds.ARProcedureArbyWaveRepeatScalars, ARScalarIds.ARProcedureRepeatScalarId, RheologyScalarIds.TartProcRepeatOpValue);
        public static GuidPair ConstantForceScalars = new GuidPair(RheologyScalarIds.ProcedureConstantForce, RheologyScalarIds.ProcedureConstantStress);
        public static GuidTriple OSPTerminationScalars = new GuidTriple(ARScalarIds.ARProcedureOSP2DTerminationVariables, ARScalarIds.ARProcedureOSP2DTerminationVariable, RheologyScalarIds.ProcedureTerminationComparisonValue);
        public static GuidTriple OSPEquilibriumScalars = new GuidTriple(ARScalarIds.ARProcedureOSP2DEquilibriumVariables, ARScalarIds.ARProcedureOSP2DEquilibriumVariable, Guid.Empty);
        public static GuidTriple OSPFlowTerminationScalars = new GuidTriple(ARScalarIds.ARProcedureOSPFlowTerminationVariables, ARScalarIds.ARProcedureOSPFlowTerminationVariable, RheologyScalarIds.ProcedureTerminationComparisonValue);
        public static GuidTriple OSPFlowEquilibriumScalars = new GuidTriple(ARScalarIds.ARProcedureOSPFlowEquilibriumVariables, ARScalarIds.ARProcedureOSPFlowEquilibriumVariable, Guid.Empty);

        public static readonly GuidTriple Osp2DShearDisplacementScalars = new GuidTriple(OrthogonalStepScalars.Osp2DShearDisplacementId, OrthogonalStepScalars.Osp2DShearStrainId, OrthogonalStepScalars.Osp2DShearStrainPercentId);
        public static readonly GuidTriple EndOsp2DShearDisplacementScalars = new GuidTriple(OrthogonalStepScalars.EndOsp2DShearDisplacementId, OrthogonalStepScalars.EndOsp2DShearStrainId, OrthogonalStepScalars.EndOsp2DShearStrainPercentId);
        public static readonly GuidTriple Osp2DShearDisplacementIncrementScalars = new GuidTriple(OrthogonalStepScalars.Osp2DShearDisplacementIncrementId, OrthogonalStepScalars.Osp2DShearStrainIncrementId, OrthogonalStepScalars.Osp2DShearStrainPercentIncrementId);
        public static readonly GuidTriple DiscreteOsp2DShearDisplacementsScalars = new GuidTriple(OrthogonalStepScalars.Osp2DDiscreteShearDisplacementsId, OrthogonalStepScalars.Osp2DDiscreteShearStrainsId, OrthogonalStepScalars.Osp2DDiscreteShearStrainPercentsId);
        public static readonly GuidTriple Osp2DAxialDisplacementScalars = new GuidTriple(OrthogonalStepScalars.Osp2DAxialDisplacementId, OrthogonalStepScalars.Osp2DAxialStrainId, OrthogonalStepScalars.Osp2DAxialStrainPercentId);
        public static readonly GuidTriple EndOsp2DAxialDisplacementScalars = new GuidTriple(OrthogonalStepScalars.EndOsp2DAxialDisplacementId, OrthogonalStepScalars.EndOsp2DAxialStrainId, OrthogonalStepScalars.EndOsp2DAxialStrainPercentId);
        public static readonly GuidTriple Osp2DAxialDisplacementIncrementScalars = new GuidTriple(OrthogonalStepScalars.Osp2DAxialDisplacementIncrementId, OrthogonalStepScalars.Osp2DAxialStrainIncrementId, OrthogonalStepScalars.Osp2DAxialStrainPercentIncrementId);
        public static readonly GuidTriple DiscreteOsp2DAxialDisplacementsScalars = new GuidTriple(OrthogonalStepScalars.Osp2DDiscreteAxialDisplacementsId, OrthogonalStepScalars.Osp2DDiscreteAxialStrainsId, OrthogonalStepScalars.Osp2DDiscreteAxialStrainPercentsId);
        #endregion
        #region Procedure Lists
        private readonly ArInstrument _instrument;
        /// <summary>
        /// Each pair lists the torque id first and the stress id second. The conversion methods
        /// rely on that index order.
        /// </summary>
        private readonly List<GuidPair> _torqueScalars = new List<GuidPair> { OscillatoryTorqueScalars, EndOscillatoryTorqueScalars, TorqueScalars, EndTorqueScalars, PreshearTorqueScalars, EnteredTorqueScalars, ManualOscillatoryTorqueScalars, AutoStrainAdjustMinTorqueScalars, AutoStrainAdjustMaxTorqueScalars };
        private readonly List<GuidPair> _torqueListScalars = new List<GuidPair> { DiscreteOscillatoryTorqueScalars };
        /// <summary>
        /// Each triple lists displacement, strain and percent strain in that order. The switch
        /// cases use these positions.
        /// </summary>
        private readonly List<GuidTriple> _displacementScalars = new List<GuidTriple> { OscillatoryDisplacementScalars, EndOscillatoryDisplacementScalars, OscillatoryMapDisplacementScalars, OscillatoryMapEndDisplacementScalars, DisplacementScalars, EnteredDisplacementScalars, ManualOscillatoryDisplacementScalars, AutoStrainAdjustMinDisplacementScalars, AutoStrainAdjustMaxDisplacementScalars, Osp2DShearDisplacementScalars, EndOsp2DShearDisplacementScalars };
        private readonly List<GuidTriple> _displacementListScalars = new List<GuidTriple> { DiscreteOscillatoryDisplacementScalars, DiscreteOsp2DShearDisplacementsScalars };
        private readonly List<GuidTriple> _axialDisplacementScalars = new List<GuidTriple> { OscillatoryAxialDisplacementScalars, EndOscillatoryAxialDisplacementScalars, OscillatoryAxialDisplacementIncrementScalars, AxialDisplacementScalars, Osp2DAxialDisplacementScalars, EndOsp2DAxialDisplacementScalars, Osp2DAxialDisplacementIncrementScalars};
        private readonly List<GuidTriple> _axialDisplacementListScalars = new List<GuidTriple> { DiscreteOscillatoryAxialDisplacementScalars, DiscreteOsp2DAxialDisplacementsScalars };
        private readonly List<GuidPair> _velocityScalars = new List<GuidPair> { PreshearVelocityScalars, AngularVelocityScalars, EndAngularVelocityScalars, EnteredVelocityScalars };
        /// <summary>
        /// Each pair lists the hertz frequency first and the angular frequency second. The first id
        /// of a start frequency also decides whether times update.
        /// </summary>
        private readonly List<GuidPair> _frequencyScalars = new List<GuidPair> { new GuidPair(RheologyScalarIds.ProcedureFrequency, RheologyScalarIds.ProcedureAngularFrequency), new GuidPair(RheologyScalarIds.ProcedureEndFrequency, RheologyScalarIds.ProcedureEndAngularFrequency), new GuidPair(RheologyScalarIds.ProcedureFrequencyIncrement, RheologyScalarIds.ProcedureAngularFrequencyIncrement), new GuidPair(ARScalarIds.OscMapFrequency, ARScalarIds.OscMapAngularFrequency), new GuidPair(ARScalarIds.OscMapEndFrequency, ARScalarIds.OscMapEndAngularFrequency), new GuidPair(RheologyScalarIds.ProcedureOspFreq, RheologyScalarIds.ProcedureAngularOspFreq), new GuidPair(RheologyScalarIds.ProcedureEndOspFreq, RheologyScalarIds.ProcedureEndAngularOspFreq), new GuidPair(RheologyScalarIds.ProcedureOspFreqIncrement, RheologyScalarIds.ProcedureAngularOspFreqIncrement) };
        private readonly List<GuidPair> _frequencyListScalars = new List<GuidPair> { new GuidPair(RheologyScalarIds.ProcedureDiscreteFrequencies, RheologyScalarIds.ProcedureDiscreteAngularFrequencies), new GuidPair(RheologyScalarIds.ProcedureDiscreteOspFreqs, RheologyScalarIds.ProcedureDiscreteAngularOspFreqs) };
        /// <summary>
        /// Each triple lists the time-or-cycles selector, the time and the cycles, matching the
        /// index cases in OscillationTimeValueChanged.
        /// </summary>
        private readonly List<GuidTriple> _oscillationTimeScalars = new List<GuidTriple> { new GuidTriple (ARScalarIds.ARProcedureOscillationConditioningType, ARScalarIds.ARProcedureConditioningTime, ARScalarIds.ARProcedureConditioningCycles), new GuidTriple(ARScalarIds.ARProcedureOscillationSamplingType, ARScalarIds.ARProcedureSamplingTime, ARScalarIds.ARProcedureSamplingCycles) };
        
        private readonly List<GuidPair> _normalForceScalars = new List<GuidPair> { new GuidPair(ARScalarIds.ARProcedureNormalForce, ARScalarIds.ARProcedureNormalStress) };
        private readonly List<GuidPair> _forceScalars = new List<GuidPair> { ConstantForceScalars };
        /// <summary>
        /// ContainsScalars requires every id here to be present before a ramp time is calculated on
        /// creation.
        /// </summary>
        private readonly List<Guid> _temperatureRampScalars = new List<Guid> { RheologyScalarIds.ProcedureTemperature, RheologyScalarIds.ProcedureEndTemperature, RheologyScalarIds.ProcedureTemperatureRampRate, RheologyScalarIds.ProcedureEquilibrationTimeAtEnd, ARScalarIds.ARProcedureTemperatureRampTimeType, ARScalarIds.ARProcedureInheritTemperature, RheologyScalarIds.ProcedureInheritTemperature };

        /// <summary>
        /// Each triple lists the selector list, the chosen variable id and the comparison value. An
        /// empty third id marks an equilibrium triple.
        /// </summary>
        private readonly List<GuidTriple> _stepTerminationScalars = new List<GuidTriple> { OscTerminationScalars, OscEquilibriumScalars, FlowTerminationScalars, FlowEquilibriumScalars, StepTerminationScalars, StepEquilibriumScalars, AxialTerminationScalars, AxialEquilibriumScalars,
                                                                                       ExtensionalTerminationScalars, ExtensionalEquilibriumScalars, DielectricTerminationScalars, DielectricEquilibriumScalars, DielectricDmaTerminationScalars, DielectricDmaEquilibriumScalars,
                                                                                       TempRampIsoStrainTerminationScalars, TempRampIsoStrainEquilibriumScalars, ArbitraryWaveTerminationScalars, ArbitraryWaveEquilibriumScalars, OSPTerminationScalars, OSPEquilibriumScalars,
                                                                                       DielectricFlowTerminationScalars, DielectricFlowEquilibriumScalars
        };
        /// <summary>
        /// All repeat triples share the same repeat variable and value ids. Only the selector list
        /// differs between step kinds.
        /// </summary>
        private readonly List<GuidTriple> _stepRepeatScalars = new List<GuidTriple> { OscStepRepeatScalars, OscStepRepeatScalarsNoTemperature, OscStepRepeatScalarsNoFrequency, OscStepRepeatScalarsAmplitudeSweep, 
                                                                                                                FlowStepRepeatScalars, FlowStepRepeatScalarsNoTemperature, FlowStepRepeatScalarsAmplitude, 
                                                                                                                StressGrowthStepRepeatScalars, StressRelaxationStepRepeatScalars, CreepStepRepeatScalars, 
                                                                                                                AxialStepRepeatScalars, ExtensionalStepRepeatScalars, 
                                                                                                                DielectricStepRepeatScalars, 
                                                                                                                DielectricDmaStepRepeatScalars, 
                                                                                                                TempRampIsoStrainStepRepeatScalars, 
                                                                                                                ArbitraryWaveStepRepeatScalars };

        public static GuidTriple DielectricFlowTerminationScalars = new GuidTriple(ARScalarIds.ARProcedureDielectricFlowTerminationVariables, ARScalarIds.ARProcedureDielectricFlowTerminationVariable, RheologyScalarIds.ProcedureTerminationComparisonValue);
        public static GuidTriple DielectricFlowEquilibriumScalars = new GuidTriple(ARScalarIds.ARProcedureDielectricFlowEquilibriumVariables, ARScalarIds.ARProcedureDielectricFlowEquilibriumVariable, Guid.Empty);

        public ReadOnlyCollection<GuidTriple> StepRepeatScalars
        {
            // A new read-only wrapper is returned on each call, so callers cannot change the list.
            get { return new ReadOnlyCollection<GuidTriple>(_stepRepeatScalars); }
        }
        #endregion

        public ArProcedureScalarHandler(ArInstrument instrument)
        {
            _instrument = instrument;
        }

        /// <summary>
        /// The arinstrument controlling this scalar handler.
        /// </summary>
        public ArInstrument Instrument
        {
            get { return _instrument; }
        }

        /// <summary>
        /// Called when a scalar is changed in a scalar bucket handled by this scalar handler
        /// </summary>
        /// <param name="scalarBucket">The scalar bucket containing the scalar</param>
        /// <param name="scalarId">The scalar ID whose value changed</param>
        /// <param name="scalarIndex">The index in a scalar list that the changed value exists at. -1 if the value is not in a scalar list</param>
        public override void ProcedureScalarChanged(ScalarBucket scalarBucket, Guid scalarId, int scalarIndex)
        {
            // The ramp type is read before the procedure type because both select the step
            // handler. Its meaning depends on the procedure type.
            int rampType = scalarBucket[ScalarIds.RampType].GetInt();
            ProcedureType procType = (ProcedureType)scalarBucket[ScalarIds.ProcedureType].GetInt();
            // A default procedure type has no step handler, so the change is ignored.
            if (procType != default(ProcedureType))
            {
                // instantiate the step handler for this procedure if needed
                StepScalarHandler procSpecificScalarHandler = CreateStepHandler(procType, rampType);
                if (procSpecificScalarHandler != null)
                    procSpecificScalarHandler.ProcedureScalarChanged(scalarBucket, scalarId, scalarIndex);
            }
        }

        /// <summary>
        /// Called when a scalar list is changed in a scalar bucket handle by this scalar handler
        /// </summary>
        /// <param name="scalarBucket">The scalar bucket containing the scalar</param>
        /// <param name="scalarId">The scalar ID whose value changed</param>
        public override void ProcedureScalarListChanged(ScalarBucket scalarBucket, Guid scalarId)
        {
            int rampType = scalarBucket[ScalarIds.RampType].GetInt();
            ProcedureType procType = (ProcedureType)scalarBucket[ScalarIds.ProcedureType].GetInt();
            if (procType != default(ProcedureType))
            {
                // instantiate the step handler for this procedure if needed
                StepScalarHandler procSpecificScalarHandler = CreateStepHandler(procType, rampType);
                if (procSpecificScalarHandler != null)
                    procSpecificScalarHandler.ProcedureScalarListChanged(scalarBucket, scalarId);
            }
        }

        /// <summary>
        /// The equivalent of procedure scalar changed for the control panel
        /// </summary>
        /// <param name="scalarBucket">The scalar bucket whose scalars were changed</param>
        /// <param name="scalarId">The scalar id of the scalar changed</param>
        public void ControlPanelScalarChanged(ScalarBucket scalarBucket, Guid scalarId)
        {
            // The lookups run in a fixed order, and the first group that contains the id handles
            // it. An id found in no group changes nothing.
            int index = IndexOfDisplacementScalar(scalarId);
            if (index >= 0)
                ControlPanelDisplacementValueChanged(scalarId, _displacementScalars[index], scalarBucket);
            else
            {
                index = IndexOfAxialDisplacementScalar(scalarId);
                if (index >= 0)
                    ControlPanelDisplacementValueChanged(scalarId, _axialDisplacementScalars[index], scalarBucket);
                else
                {
                    index = IndexOfTorqueScalar(scalarId);
                    if (index >= 0)
                        ControlPanelTorqueValueChanged(scalarId, _torqueScalars[index], scalarBucket);
                    else
                    {
                        index = IndexOfFrequencyScalar(scalarId);
                        if (index >= 0)
                            FrequencyValueChanged(scalarId, _frequencyScalars[index], scalarBucket);
                        else
                        {
                            index = IndexOfVelocityScalar(scalarId);
                            if (index >= 0)
                                ControlPanelVelocityValueChanged(scalarId, _velocityScalars[index], scalarBucket);
                            else
                            {
                                // normal force
                                index = IndexOfNormalForceScalar(scalarId);
                                if (index >= 0)
                                    NormalForceValueChanged(scalarId, _normalForceScalars[index], scalarBucket);
                                else
                                {
                                    // linear force
                                    index = IndexOfForceScalar(scalarId);
                                    if (index >= 0)
                                        ForceValueChanged(scalarId, _forceScalars[index], scalarBucket);
                                    else
                                    {
                                        index = IndexOfOscillationTimeScalar(scalarId);
                                        if(index >= 0)
                                            OscillationTimeValueChanged(scalarId, _oscillationTimeScalars[index], scalarBucket);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called when a the geometry selection on a procedure was changed
        /// </summary>
        /// <param name="procedure">The procedure that had the geometry changed</param>
        public override void ProcedureGeometryChanged(IProcedure procedure)
        {
            // The normal force flag and the linear mode are refreshed before the step handler
            // runs, so the handler sees values for the new geometry.
            UpdateNormalForceSupportedScalar(procedure);
            FixShearLinearSetting(procedure);
            var handler = CreateStepHandler(procedure.ProcedureType, procedure.RampType);
            // A null handler comes from procedure and ramp types that have no step-specific rules.
            if (handler != null) //null for procedures that don't update
                handler.ProcedureGeometryChanged(procedure.ScalarPool.MainBucket);
        }

        /// <summary>
        /// Handles when a geometry / accessories is changed on the procedure and any scalar transformations for steps must be applied
        /// </summary>
        public void AccessoriesDeviceChanged(IProcedure procedure)
        {
            var handler = CreateStepHandler(procedure.ProcedureType, procedure.RampType);
            if (handler != null) //null for procedures that don't update
                handler.AccessoriesDeviceChanged(procedure.ScalarPool.MainBucket);
        }

        /// <summary>
        /// Reset procedure backward compatible parameters to the defaults
        /// Support to convert specific parameters if the fixture is changed or accessories are changed,
        /// calculation for the converted parameters is used in cloning from the specific UI environment
        /// </summary>
        /// <param name="procedure"></param>
        public void ResetProcedureDefaults(IProcedure procedure)
        {
            // The same order as a geometry change applies, so the defaults are reset against the
            // current geometry flags.
            UpdateNormalForceSupportedScalar(procedure);
            FixShearLinearSetting(procedure);
            var handler = CreateStepHandler(procedure.ProcedureType, procedure.RampType);
            if (handler != null) //null for procedures that don't update
                handler.ResetProcedureDefaults(procedure.ScalarPool.MainBucket);
        }

        /// <summary>
        /// Called when a procedure is created
        /// </summary>
        /// <param name="procedure">The procedure that was created</param>
        public override void ProcedureCreated(IProcedure procedure)
        {
            // The common geometry scalars are set first so that the temperature ramp time and the
            // step handler both read current values.
            UpdateNormalForceSupportedScalar(procedure);
            FixShearLinearSetting(procedure);
            switch (procedure.ProcedureType)
            {
                case ProcedureType.Oscillation:
                    // special temperature ramp case
                    if (ContainsScalars(_temperatureRampScalars, procedure.ScalarPool.MainBucket))
                    {
                        CalculateOscillationTemperatureRampTime(procedure.ScalarPool.MainBucket);
                    }
                    break;
                case ProcedureType.Flow:
                case ProcedureType.Other:
                    // special temperature ramp case
                    if (ContainsScalars(_temperatureRampScalars, procedure.ScalarPool.MainBucket))
                    {
                        CalculateTemperatureRampTime(procedure.ScalarPool.MainBucket);
                    }
                    break;
            }
            // instantiate the step handler for this procedure if needed
            StepScalarHandler stepScalarHandler = CreateStepHandler(procedure.ProcedureType, procedure.RampType);
            if (stepScalarHandler != null)
                stepScalarHandler.ProcedureCreated(procedure.ScalarPool.MainBucket);
        }

        /// <summary>
        /// The linear shear geometry attribute has been included in procedures
        /// </summary>
        /// <param name="procedure">The procedure we are fixing the shear mode for</param>
        /// Pass the updated geometry if we are reading the .ARS/.ARU and the updated geometry 
        /// but not yet change the instrument current geometry
        /// Instrument.IsLinearGeometry is used if geometry parameter is null
        public void FixShearLinearSetting(IHasScalars procedure, IGeometry geometry = null)
        {
            // A geometry passed in wins over the instrument's current one, so a file can be fixed
            // up against its own geometry before the instrument switches to it.
            bool isLinearGeometry = geometry != null ? ArInstrument.GetIsLinearGeometry(geometry) : Instrument.IsLinearGeometry;
            // The scalar is added when missing so that procedures saved without it still receive
            // the mode.
            if (!procedure.ScalarPool.MainBucket.Contains(RheologyScalarIds.ProcedureLinearGeometryMode))
                procedure.ScalarPool.MainBucket.Add(RheologyScalarIds.ProcedureLinearGeometryMode);
            procedure.ScalarPool.MainBucket[RheologyScalarIds.ProcedureLinearGeometryMode].SetValue(isLinearGeometry);

            //Use current geometry
            double linearStressConstant = double.NaN;
            //Use specified geometry
            if (geometry != null && geometry is RheologyGeometry)
                linearStressConstant = (geometry as RheologyGeometry).LinearStressConstant;   
            else if (Instrument.CurrentGeometry != null)
                linearStressConstant = Instrument.CurrentGeometry.LinearStressConstant;

            // Axial stress can only be controlled when the linear stress constant is a real,
            // non-zero number. A zero constant would make force-to-stress conversion meaningless.
            bool canControlAxialStress = !double.IsNaN(linearStressConstant) && linearStressConstant != 0;

            if (!procedure.ScalarPool.MainBucket.Contains(ARScalarIds.ARProcedureCanControlAxialStress))
                procedure.ScalarPool.MainBucket.Add(ARScalarIds.ARProcedureCanControlAxialStress);
            procedure.ScalarPool.MainBucket[ARScalarIds.ARProcedureCanControlAxialStress].SetValue(canControlAxialStress);            
        }

        /// <summary>
        /// The displacement scalars have changed - update their partners
        /// </summary>
        /// <param name="scalarId">The scalar ID of the paramtere that chnaged</param>
        /// <param name="relatedScalars">Set of related scalars, which contains the scalar Id</param>
        /// <param name="scalarBucket">The scalar bucket that has the scalars and will be updated</param>
        public void DisplacementValueChanged(Guid scalarId, GuidTriple relatedScalars, ScalarBucket scalarBucket)
        {
            // Shear displacement and strain are only linked for rotational geometries, or for OSP
            // geometries, which also carry a shear axis. On a linear geometry the three values are
            // left as entered.
            if (!_instrument.IsLinearGeometry || _instrument.IsOspGeometry)
            {
                switch (relatedScalars.MatchingIndex(scalarId))
                {
                    // Index 0 is displacement, 1 is strain and 2 is percent strain. An id outside
                    // the triple changes nothing.
                    case 0:
                        double allValue0 = scalarBucket[relatedScalars[0]].GetDouble();
                        scalarBucket[relatedScalars[1]].SetNumericValue(ArInstrumentConversion.DisplacementToStrain(allValue0, _instrument));
                        scalarBucket[relatedScalars[2]].SetNumericValue(ArInstrumentConversion.DisplacementToPercentStrain(allValue0, _instrument));
                        break;
                    case 1:
                        double allValue1 = scalarBucket[relatedScalars[1]].GetDouble();
                        scalarBucket[relatedScalars[0]].SetNumericValue(ArInstrumentConversion.StrainToDisplacement(allValue1, _instrument));
                        // Percent strain is strain times 100. For example, a strain of 0.02 gives
                        // 2 %.
                        scalarBucket[relatedScalars[2]].SetNumericValue(StrainToPercentStrain(allValue1));
                        break;
                    case 2:
                        double allValue2 = scalarBucket[relatedScalars[2]].GetDouble();
                        scalarBucket[relatedScalars[0]].SetNumericValue(ArInstrumentConversion.PercentStrainToDisplacement(allValue2, _instrument));
                        scalarBucket[relatedScalars[1]].SetNumericValue(PercentStrainToStrain(allValue2));
                        break;
                }
            }
        }

        /// <summary>
        /// The displacement scalars have changed - update their partners
        /// using the static/snapshot instance of the ARInstrument object
        /// </summary>
        /// <param name="scalarId">The scalar ID of the paramtere that chnaged</param>
        /// <param name="relatedScalars">Set of related scalars, which contains the scalar Id</param>
        /// <param name="scalarBucket">The scalar bucket that has the scalars and will be updated</param>
        public void ControlPanelDisplacementValueChanged(Guid scalarId, GuidTriple relatedScalars, ScalarBucket scalarBucket)
        {
            // The control panel converts through a gap wrapper over the instrument rather than
            // through the procedure conversions. When the wrapper is not valid, the partner values
            // are left unchanged.
            var wrapper = new ArGeometryGapWrapper(_instrument);

            if (wrapper.IsValid)
            {
                switch (relatedScalars.MatchingIndex(scalarId))
                {
                    case 0:
                        double allValue0 = scalarBucket[relatedScalars[0]].GetDouble();
                        scalarBucket[relatedScalars[1]].SetNumericValue(wrapper.DisplacementToStrain(allValue0));
                        scalarBucket[relatedScalars[2]].SetNumericValue(wrapper.DisplacementToPercentStrain(allValue0));
                        break;
                    case 1:
                        double allValue1 = scalarBucket[relatedScalars[1]].GetDouble();
                        scalarBucket[relatedScalars[0]].SetNumericValue(wrapper.StrainToDisplacement(allValue1));
                        scalarBucket[relatedScalars[2]].SetNumericValue(StrainToPercentStrain(allValue1));
                        break;
                    case 2:
                        double allValue2 = scalarBucket[relatedScalars[2]].GetDouble();
                        scalarBucket[relatedScalars[0]].SetNumericValue(wrapper.PercentStrainToDisplacement(allValue2));
                        scalarBucket[relatedScalars[1]].SetNumericValue(PercentStrainToStrain(allValue2));
                        break;
                }
            }
        }

        /// <summary>
        /// The displacement scalars have changed - update their partners
        /// </summary>
        /// <param name="scalarId">The scalar ID of the paramtere that chnaged</param>
        /// <param name="relatedScalars">Set of related scalars, which contains the scalar Id</param>
        /// <param name="scalarBucket">The scalar bucket that has the scalars and will be updated</param>
        /// <param name="scalarIndex">The index in the scalar list that the scalar is located in</param>
        public void DisplacementValueChanged(Guid scalarId, GuidTriple relatedScalars, ScalarBucket scalarBucket, int scalarIndex)
        {
            if (!_instrument.IsLinearGeometry || _instrument.IsOspGeometry)
            {
                switch (relatedScalars.MatchingIndex(scalarId))
                {
                    case 0:
                        base.ScalarValueChanged(relatedScalars[0], relatedScalars[1], _instrument.DisplacementToStrain, scalarBucket, scalarIndex);
                        base.ScalarValueChanged(relatedScalars[0], relatedScalars[2], _instrument.DisplacementToPercentStrain, scalarBucket, scalarIndex);
                        break;
                    case 1:
                        base.ScalarValueChanged(relatedScalars[1], relatedScalars[0], _instrument.StrainToDisplacement, scalarBucket, scalarIndex);
                        base.ScalarValueChanged(relatedScalars[1], relatedScalars[2], StrainToPercentStrain, scalarBucket, scalarIndex);
                        break;
                    case 2:
                        base.ScalarValueChanged(relatedScalars[2], relatedScalars[0], _instrument.PercentStrainToDisplacement, scalarBucket, scalarIndex);
                        base.ScalarValueChanged(relatedScalars[2], relatedScalars[1], PercentStrainToStrain, scalarBucket, scalarIndex);
                        break;
                }
            }
        }

        public void DisplacementListChanged(Guid scalarId, GuidTriple relatedScalars, ScalarBucket scalarBucket)
        {
            // List counts and list values skip the OSP exception used for single values, so OSP
            // discrete shear lists are matched only when the geometry is not linear.
            if (!_instrument.IsLinearGeometry)
            {
                switch (relatedScalars.MatchingIndex(scalarId))
                {
                    case 0:
                        base.MatchScalarListCount(relatedScalars[0], relatedScalars[1], scalarBucket);
                        base.MatchScalarListCount(relatedScalars[0], relatedScalars[2], scalarBucket);
                        break;
                    case 1:
                        base.MatchScalarListCount(relatedScalars[1], relatedScalars[0], scalarBucket);
                        base.MatchScalarListCount(relatedScalars[1], relatedScalars[2], scalarBucket);
                        break;
                    case 2:
                        base.MatchScalarListCount(relatedScalars[2], relatedScalars[0], scalarBucket);
                        base.MatchScalarListCount(relatedScalars[2], relatedScalars[1], scalarBucket);
                        break;
                }
            }
        }

        public void DisplacementListValueChanged(Guid scalarId, GuidTriple relatedScalars, ScalarBucket scalarBucket)
        {
            if (!_instrument.IsLinearGeometry)
            {
                switch (relatedScalars.MatchingIndex(scalarId))
                {
                    case 0:
                        base.ScalarListValueChanged(relatedScalars[0], relatedScalars[1], _instrument.DisplacementToStrain, scalarBucket);
                        base.ScalarListValueChanged(relatedScalars[0], relatedScalars[2], _instrument.DisplacementToPercentStrain, scalarBucket);
                        break;
                    case 1:
                        base.ScalarListValueChanged(relatedScalars[1], relatedScalars[0], _instrument.StrainToDisplacement, scalarBucket);
                        base.ScalarListValueChanged(relatedScalars[1], relatedScalars[2], StrainToPercentStrain, scalarBucket);
                        break;
                    case 2:
                        base.ScalarListValueChanged(relatedScalars[2], relatedScalars[0], _instrument.PercentStrainToDisplacement, scalarBucket);
                        base.ScalarListValueChanged(relatedScalars[2], relatedScalars[1], PercentStrainToStrain, scalarBucket);
                        break;
                }
            }
        }

        /// <summary>
        /// The axial displacement scalars have changed - update their partners
        /// </summary>
        /// <param name="scalarId">The scalar ID of the paramtere that chnaged</param>
        /// <param name="relatedScalars">Set of related scalars, which contains the scalar Id</param>
        /// <param name="scalarBucket">The scalar bucket that has the scalars and will be updated</param>
        public void AxialDisplacementValueChanged(Guid scalarId, GuidTriple relatedScalars, ScalarBucket scalarBucket)
        {
            // This is the reverse of the shear rule: axial values are linked on linear or OSP
            // geometries only.
            if (_instrument.IsLinearGeometry || _instrument.IsOspGeometry)
            {
                switch (relatedScalars.MatchingIndex(scalarId))
                {
                    case 0:
                        double allValue0 = scalarBucket[relatedScalars[0]].GetDouble();
                        scalarBucket[relatedScalars[1]].SetNumericValue(ArInstrumentConversion.AxialDisplacementToStrain(allValue0, _instrument));
                        scalarBucket[relatedScalars[2]].SetNumericValue(ArInstrumentConversion.AxialDisplacementToPercentStrain(allValue0, _instrument));
                        break;
                    case 1:
                        double allValue1 = scalarBucket[relatedScalars[1]].GetDouble();
                        scalarBucket[relatedScalars[0]].SetNumericValue(ArInstrumentConversion.AxialStrainToDisplacement(allValue1, _instrument));
                        scalarBucket[relatedScalars[2]].SetNumericValue(StrainToPercentStrain(allValue1));
                        break;
                    case 2:
                        double allValue2 = scalarBucket[relatedScalars[2]].GetDouble();
                        scalarBucket[relatedScalars[0]].SetNumericValue(ArInstrumentConversion.AxialPercentStrainToDisplacement(allValue2, _instrument));
                        scalarBucket[relatedScalars[1]].SetNumericValue(PercentStrainToStrain(allValue2));
                        break;
                }
            }
        }

        /// <summary>
        /// The displacement scalars have changed - update their partners
        /// </summary>
        /// <param name="scalarId">The scalar ID of the paramtere that chnaged</param>
        /// <param name="relatedScalars">Set of related scalars, which contains the scalar Id</param>
        /// <param name="scalarBucket">The scalar bucket that has the scalars and will be updated</param>
        /// <param name="scalarIndex">The index in the scalar list that the scalar is located in</param>
        public void AxialDisplacementValueChanged(Guid scalarId, GuidTriple relatedScalars, ScalarBucket scalarBucket, int scalarIndex)
        {
            if (_instrument.IsLinearGeometry || _instrument.IsOspGeometry)
            {
                switch (relatedScalars.MatchingIndex(scalarId))
                {
                    case 0:
                        base.ScalarValueChanged(relatedScalars[0], relatedScalars[1], _instrument.AxialDisplacementToStrain, scalarBucket, scalarIndex);
                        base.ScalarValueChanged(relatedScalars[0], relatedScalars[2], _instrument.AxialDisplacementToPercentStrain, scalarBucket, scalarIndex);
                        break;
                    case 1:
                        base.ScalarValueChanged(relatedScalars[1], relatedScalars[0], _instrument.AxialStrainToDisplacement, scalarBucket, scalarIndex);
                        base.ScalarValueChanged(relatedScalars[1], relatedScalars[2], StrainToPercentStrain, scalarBucket, scalarIndex);
                        break;
                    case 2:
                        base.ScalarValueChanged(relatedScalars[2], relatedScalars[0], _instrument.AxialPercentStrainToDisplacement, scalarBucket, scalarIndex);
                        base.ScalarValueChanged(relatedScalars[2], relatedScalars[1], PercentStrainToStrain, scalarBucket, scalarIndex);
                        break;
                }
            }
        }

        public void AxialDisplacementListChanged(Guid scalarId, GuidTriple relatedScalars, ScalarBucket scalarBucket)
        {
            // Axial lists are matched only on linear geometries, without the OSP case used for
            // single axial values.
            if (_instrument.IsLinearGeometry)
            {
                switch (relatedScalars.MatchingIndex(scalarId))
                {
                    case 0:
                        base.MatchScalarListCount(relatedScalars[0], relatedScalars[1], scalarBucket);
                        base.MatchScalarListCount(relatedScalars[0], relatedScalars[2], scalarBucket);
                        break;
                    case 1:
                        base.MatchScalarListCount(relatedScalars[1], relatedScalars[0], scalarBucket);
                        base.MatchScalarListCount(relatedScalars[1], relatedScalars[2], scalarBucket);
                        break;
                    case 2:
                        base.MatchScalarListCount(relatedScalars[2], relatedScalars[0], scalarBucket);
                        base.MatchScalarListCount(relatedScalars[2], relatedScalars[1], scalarBucket);
                        break;
                }
            }            
        }

        public void AxialDisplacementListValueChanged(Guid scalarId, GuidTriple relatedScalars, ScalarBucket scalarBucket)
        {
            if (_instrument.IsLinearGeometry)
            {
                switch (relatedScalars.MatchingIndex(scalarId))
                {
                    case 0:
                        base.ScalarListValueChanged(relatedScalars[0], relatedScalars[1], _instrument.AxialDisplacementToStrain, scalarBucket);
                        base.ScalarListValueChanged(relatedScalars[0], relatedScalars[2], _instrument.AxialDisplacementToPercentStrain, scalarBucket);
                        break;
                    case 1:
                        base.ScalarListValueChanged(relatedScalars[1], relatedScalars[0], _instrument.AxialStrainToDisplacement, scalarBucket);
                        base.ScalarListValueChanged(relatedScalars[1], relatedScalars[2], StrainToPercentStrain, scalarBucket);
                        break;
                    case 2:
                        base.ScalarListValueChanged(relatedScalars[2], relatedScalars[0], _instrument.AxialPercentStrainToDisplacement, scalarBucket);
                        base.ScalarListValueChanged(relatedScalars[2], relatedScalars[1], PercentStrainToStrain, scalarBucket);
                        break;
                }
            }            
        }

        /// <summary>
        /// The torque-stress scalars have changed - update their partners
        /// </summary>
        /// <param name="scalarId">The scalar ID of the paramtere that chnaged</param>
        /// <param name="relatedScalars">Set of related scalars, which contains the scalar Id</param>
        /// <param name="scalarBucket">The scalar bucket that has the scalars and will be updated</param>
        public void TorqueValueChanged(Guid scalarId, GuidPair relatedScalars, ScalarBucket scalarBucket)
        {
            // Torque and stress are not linked on linear geometries, where force and stress pairs
            // are used instead.
            if (!_instrument.IsLinearGeometry)
            {
                switch (relatedScalars.MatchingIndex(scalarId))
                {
                    case 0:
                        double value0 = scalarBucket[relatedScalars[0]].GetDouble();
                        scalarBucket[relatedScalars[1]].SetNumericValue(ArInstrumentConversion.TorqueToStress(value0, _instrument));
                        break;
                    case 1:
                        double value1 = scalarBucket[relatedScalars[1]].GetDouble();
                        scalarBucket[relatedScalars[0]].SetNumericValue(ArInstrumentConversion.StressToTorque(value1, _instrument));
                        break;
                }

                // The creep recovery flag is refreshed after either side of the pair changes, so
                // editing stress also re-evaluates recovery from the recalculated torque.
                FixCreepRecoveryScalar(relatedScalars, scalarBucket);
            }
        }

        /// <summary>
        /// The torque-stress scalars have changed - update their partners
        /// </summary>
        /// <param name="scalarId">The scalar ID of the paramtere that chnaged</param>
        /// <param name="relatedScalars">Set of related scalars, which contains the scalar Id</param>
        /// <param name="scalarBucket">The scalar bucket that has the scalars and will be updated</param>
        public void ControlPanelTorqueValueChanged(Guid scalarId, GuidPair relatedScalars, ScalarBucket scalarBucket)
        {
            var wrapper = new ArGeometryGapWrapper(_instrument);

            if (wrapper.IsValid)
            {
                switch (relatedScalars.MatchingIndex(scalarId))
                {
                    case 0:
                        double value0 = scalarBucket[relatedScalars[0]].GetDouble();
                        scalarBucket[relatedScalars[1]].SetNumericValue(wrapper.TorqueToStress(value0));
                        break;
                    case 1:
                        double value1 = scalarBucket[relatedScalars[1]].GetDouble();
                        scalarBucket[relatedScalars[0]].SetNumericValue(wrapper.StressToTorque(value1));
                        break;
                }
            }

        }

        /// <summary>
        /// The torque-stress scalars have changed - update their partners
        /// </summary>
        /// <param name="scalarId">The scalar ID of the paramtere that chnaged</param>
        /// <param name="relatedScalars">Set of related scalars, which contains the scalar Id</param>
        /// <param name="scalarBucket">The scalar bucket that has the scalars and will be updated</param>
        /// <param name="scalarIndex">The index in the scalar list that the scalar is located in</param>
        public void TorqueValueChanged(Guid scalarId, GuidPair relatedScalars, ScalarBucket scalarBucket, int scalarIndex)
        {
            if (!_instrument.IsLinearGeometry)
            {
                switch (relatedScalars.MatchingIndex(scalarId))
                {
                    case 0:
                        base.ScalarValueChanged(relatedScalars[0], relatedScalars[1], _instrument.TorqueToStress, scalarBucket, scalarIndex);
                        break;
                    case 1:
                        base.ScalarValueChanged(relatedScalars[1], relatedScalars[0], _instrument.StressToTorque, scalarBucket, scalarIndex);
                        break;
                }
            }
        }

        /// <summary>
        /// The torque list scalars have changed - update their partners
        /// </summary>
        /// <param name="scalarId">The scalar ID of the paramtere that chnaged</param>
        /// <param name="relatedScalars">Set of related scalars, which contains the scalar Id</param>
        /// <param name="scalarBucket">The scalar bucket that has the scalars and will be updated</param>
        public void TorqueListValueChanged(Guid scalarId, GuidPair relatedScalars, ScalarBucket scalarBucket)
        {
            if (!_instrument.IsLinearGeometry)
            {
                switch (relatedScalars.MatchingIndex(scalarId))
                {
                    case 0:
                        base.ScalarListValueChanged(relatedScalars[0], relatedScalars[1], _instrument.TorqueToStress, scalarBucket);
                        break;
                    case 1:
                        base.ScalarListValueChanged(relatedScalars[1], relatedScalars[0], _instrument.StressToTorque, scalarBucket);
                        break;
                }
            }
        }

        /// <summary>
        /// The torque list size has changed - update its partners
        /// </summary>
        /// <param name="scalarId">The scalar ID of the paramtere that chnaged</param>
        /// <param name="relatedScalars">Set of related scalars, which contains the scalar Id</param>
        /// <param name="scalarBucket">The scalar bucket that has the scalars and will be updated</param>
        public void TorqueListChanged(Guid scalarId, GuidPair relatedScalars, ScalarBucket scalarBucket)
        {
            if (!_instrument.IsLinearGeometry)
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
        }

        /// <summary>
        /// The velocity-shear rate scalars have changed - update their partners
        /// </summary>
        /// <param name="scalarId">The scalar ID of the paramtere that chnaged</param>
        /// <param name="relatedScalars">Set of related scalars, which contains the scalar Id</param>
        /// <param name="scalarBucket">The scalar bucket that has the scalars and will be updated</param>
        public void VelocityValueChanged(Guid scalarId, GuidPair relatedScalars, ScalarBucket scalarBucket)
        {
            switch (relatedScalars.MatchingIndex(scalarId))
            {
                case 0:
                    double value0 = scalarBucket[relatedScalars[0]].GetDouble();
                    scalarBucket[relatedScalars[1]].SetNumericValue(ArInstrumentConversion.VelocityToShearRate(value0, _instrument));
                    break;
                case 1:
                    double value1 = scalarBucket[relatedScalars[1]].GetDouble();
                    // A NaN shear rate is first rebuilt from the velocity, so the velocity written
                    // back afterwards is a real number rather than NaN.
                    if (double.IsNaN(value1))
                    {
                        // make sure we set an arbitrary value so we can calculate torque/displacement.
                        // When changing between electrode types it is necessary to calculate in terms of a 
                        // regular geometry. Therefore, when an electrode with "NaN" velocity volume is in use, use
                        // the normal "velocity" entry box to calculate the shear rate and velocity. If we don't do this
                        // the shear rate entry box will contain an invalid value
                        double value = scalarBucket[relatedScalars[0]].GetDouble();
                        scalarBucket[relatedScalars[1]].SetNumericValue(ArInstrumentConversion.VelocityToShearRate(value, _instrument));
                    }
                    // The shear rate is re-read because the branch above may have replaced it.
                    value1 = scalarBucket[relatedScalars[1]].GetDouble();
                    scalarBucket[relatedScalars[0]].SetNumericValue(ArInstrumentConversion.ShearRateToVelocity(value1, _instrument));
                    break;
            }
        }
        /// <summary>
        /// The velocity-shear rate scalars have changed - update their partners
        /// </summary>
        /// <param name="scalarId">The scalar ID of the paramtere that chnaged</param>
        /// <param name="relatedScalars">Set of related scalars, which contains the scalar Id</param>
        /// <param name="scalarBucket">The scalar bucket that has the scalars and will be updated</param>
        public void ControlPanelVelocityValueChanged(Guid scalarId, GuidPair relatedScalars, ScalarBucket scalarBucket)
        {
            var wrapper = new ArGeometryGapWrapper(_instrument);

            if (wrapper.IsValid)
            {
                switch (relatedScalars.MatchingIndex(scalarId))
                {
                    case 0:
                        double value0 = scalarBucket[relatedScalars[0]].GetDouble();
                        scalarBucket[relatedScalars[1]].SetNumericValue(wrapper.VelocityToShearRate(value0));
                        break;
                    case 1:
                        double value1 = scalarBucket[relatedScalars[1]].GetDouble();
                        scalarBucket[relatedScalars[0]].SetNumericValue(wrapper.ShearRateToVelocity(value1));
                        break;
                }
            }
        }

        /// <summary>
        /// Gets the index where the scalar id exists in the constant list of displacement scalars for ar
        /// </summary>
        /// <param name="scalarId">The scalar id to look for</param>
        /// <returns>The index or an index < 0</returns>
        public int IndexOfDisplacementScalar(Guid scalarId)
        {
            // A negative result means the id is in none of the displacement triples.
            return ProcedureScalarHandlerGeneral.ListIndexOf(_displacementScalars, scalarId);
        }

        /// <summary>
        /// Gets the scalar grouping defining mapping a scalar from 'all' (ex. displacement) to other step matched ids (ex. strain, strain %)
        /// </summary>
        /// <param name="scalarId">The scalar Id to query against</param>
        /// <param name="index">The index queried into</param>
        /// <returns>The step matched ids for a scalar</returns>
        public GuidTriple GetDisplacementDefinition(Guid scalarId, out int index)
        {
            // The index is still written as a negative value when null is returned, so callers can
            // test either one.
            index = IndexOfDisplacementScalar(scalarId);
            if (index >= 0)
                return _displacementScalars[index];
            return null;
        }

        /// <summary>
        /// Gets the index where the scalar id exists in the constant list of displacement list scalars for ar
        /// </summary>
        /// <param name="scalarId">The scalar id to look for</param>
        /// <returns>The index or an index < 0</returns>
        public int IndexOfDisplacementListScalar(Guid scalarId)
        {
            return ProcedureScalarHandlerGeneral.ListIndexOf(_displacementListScalars, scalarId);
        }

        /// <summary>
        /// Gets the scalar grouping defining mapping a scalar list from 'all' (ex. displacement) to other step matched ids (ex. strain, strain %) (List scalars)
        /// </summary>
        /// <param name="scalarId">The scalar Id to query against</param>
        /// <param name="index">The index queried into</param>
        /// <returns>The step matched ids for a scalar</returns>
        public GuidTriple GetDisplacementListDefinition(Guid scalarId, out int index)
        {
            index = IndexOfDisplacementListScalar(scalarId);
            if (index >= 0)
                return _displacementListScalars[index];
            return null;
        }

        /// <summary>
        /// Gets the list of scalar mapped by scalarIds
        /// </summary>
        /// <param name="scalarId">The scalar id to look for</param>
        /// <returns>The index or an index < 0</returns>
        public int IndexOfAxialDisplacementScalar(Guid scalarId)
        {
            return ProcedureScalarHandlerGeneral.ListIndexOf(_axialDisplacementScalars, scalarId);
        }

        /// <summary>
        /// Gets the scalar grouping defining mapping a scalar from 'all' (ex. mm) to other step matched ids (ex. mm/mm, %)
        /// </summary>
        /// <param name="scalarId">The scalar Id to query against</param>
        /// <param name="index">The index queried into</param>
        /// <returns>The step matched ids for a scalar</returns>
        public GuidTriple GetAxialDisplacementDefinition(Guid scalarId, out int index)
        {
            index = IndexOfAxialDisplacementScalar(scalarId);
            if (index >= 0)
                return _axialDisplacementScalars[index];
            return null;
        }

        /// <summary>
        /// Gets the index where the scalar id exists in the constant list of displacement list scalars for ar
        /// </summary>
        /// <param name="scalarId">The scalar id to look for</param>
        /// <returns>The index or an index < 0</returns>
        public int IndexOfAxialDisplacementListScalar(Guid scalarId)
        {
            return ProcedureScalarHandlerGeneral.ListIndexOf(_axialDisplacementListScalars, scalarId);
        }

        /// <summary>
        /// Gets the scalar grouping defining mapping a scalar from 'all' (ex. mm) to other step matched ids (ex. mm/mm, %)
        /// </summary>
        /// <param name="scalarId">The scalar Id to query against</param>
        /// <param name="index">The index queried into</param>
        /// <returns>The step matched ids for a scalar</returns>
        public GuidTriple GetAxialDisplacementListDefinition(Guid scalarId, out int index)
        {
            index = IndexOfAxialDisplacementListScalar(scalarId);
            if (index >= 0)
                return _axialDisplacementListScalars[index];
            return null;
        }

        /// <summary>
        /// Gets the index where the scalar id exists in the constant list of torque scalars for ar
        /// </summary>
        /// <param name="scalarId">The scalar id to look for</param>
        /// <returns>The index or an index < 0</returns>
        public int IndexOfTorqueScalar(Guid scalarId)
        {
            return ProcedureScalarHandlerGeneral.ListIndexOf(_torqueScalars, scalarId);
        }

        /// <summary>
        /// Gets the scalar grouping defining mapping a scalar from torque to other step matched ids (stress)
        /// </summary>
        /// <param name="scalarId">The scalar Id to query against</param>
        /// <param name="index">The index queried into</param>
        /// <returns>The step matched ids for a scalar</returns>
        public GuidPair GetTorqueDefinition(Guid scalarId, out int index)
        {
            index = IndexOfTorqueScalar(scalarId);
            if (index >= 0)
                return _torqueScalars[index];
            return null;
        }

        /// <summary>
        /// Gets the index where the scalar id exists in the constant list of torque list scalars for ar
        /// </summary>
        /// <param name="scalarId">The scalar id to look for</param>
        /// <returns>The index or an index < 0</returns>
        public int IndexOfTorqueListScalar(Guid scalarId)
        {
            return ProcedureScalarHandlerGeneral.ListIndexOf(_torqueListScalars, scalarId);
        }

        /// <summary>
        /// Gets the scalar grouping defining mapping a scalar list from torque to other step matched ids (stress)
        /// </summary>
        /// <param name="scalarId">The scalar Id to query against</param>
        /// <param name="index">The index queried into</param>
        /// <returns>The step matched ids for a scalar</returns>
        public GuidPair GetTorqueListDefinition(Guid scalarId, out int index)
        {
            index = IndexOfTorqueListScalar(scalarId);
            if (index >= 0)
                return _torqueListScalars[index];
            return null;
        }

        /// <summary>
        /// Gets the index where the scalar id exists in the constant list of frequency scalars for ar
        /// </summary>
        /// <param name="scalarId">The scalar id to look for</param>
        /// <returns>The index or an index < 0</returns>
        public int IndexOfFrequencyScalar(Guid scalarId)
        {
            return ProcedureScalarHandlerGeneral.ListIndexOf(_frequencyScalars, scalarId);
        }

        /// <summary>
        /// Gets the scalar grouping defining mapping a scalar from frequency to other step matched ids (angular frequency)
        /// </summary>
        /// <param name="scalarId">The scalar Id to query against</param>
        /// <param name="index">The index queried into</param>
        /// <returns>The step matched ids for a scalar</returns>
        public GuidPair GetFrequencyDefinition(Guid scalarId, out int index)
        {
            index = IndexOfFrequencyScalar(scalarId);
            if (index >= 0)
                return _frequencyScalars[index];
            return null;
        }

        /// <summary>
        /// Gets the index where the scalar id exists in the constant list of frequency scalars for ar
        /// </summary>
        /// <param name="scalarId">The scalar id to look for</param>
        /// <returns>The index or an index < 0</returns>
        public int IndexOfFrequencyListScalar(Guid scalarId)
        {
            return ProcedureScalarHandlerGeneral.ListIndexOf(_frequencyListScalars, scalarId);
        }

        /// <summary>
        /// Gets the scalar grouping defining mapping a scalar lust from frequency to other step matched ids (angular frequency)
        /// </summary>
        /// <param name="scalarId">The scalar Id to query against</param>
        /// <param name="index">The index queried into</param>
        /// <returns>The step matched ids for a scalar</returns>
        public GuidPair GetFrequencyListDefinition(Guid scalarId, out int index)
        {
            index = IndexOfFrequencyListScalar(scalarId);
            if (index >= 0)
                return _frequencyListScalars[index];
            return null;
        }

        /// <summary>
        /// Gets the index where the scalar id exists in the constant list of velocity scalars for ar
        /// </summary>
        /// <param name="scalarId">The scalar id to look for</param>
        /// <returns>The index or an index < 0</returns>
        public int IndexOfVelocityScalar(Guid scalarId)
        {
            return ProcedureScalarHandlerGeneral.ListIndexOf(_velocityScalars, scalarId);
        }

        /// <summary>
        /// Gets the scalar grouping defining mapping a scalar from velocity to other step matched ids (shear rate)
        /// </summary>
        /// <param name="scalarId">The scalar Id to query against</param>
        /// <param name="index">The index queried into</param>
        /// <returns>The step matched ids for a scalar</returns>
        public GuidPair GetVelocityDefinition(Guid scalarId, out int index)
        {
            index = IndexOfVelocityScalar(scalarId);
            if (index >= 0)
                return _velocityScalars[index];
            return null;
        }

        /// <summary>
        /// Gets the index where the scalar id exists in the constant list of normal force scalars for ar
        /// </summary>
        /// <param name="scalarId">The scalar id to look for</param>
        /// <returns>The index or an index < 0</returns>
        public int IndexOfNormalForceScalar(Guid scalarId)
        {
            return ProcedureScalarHandlerGeneral.ListIndexOf(_normalForceScalars, scalarId);
        }

        /// <summary>
        /// Gets the scalar grouping defining mapping a scalar from normal force to other step matched ids (normal stress)
        /// </summary>
        /// <param name="scalarId">The scalar Id to query against</param>
        /// <param name="index">The index queried into</param>
        /// <returns>The step matched ids for a scalar</returns>
        public GuidPair GetNormalForceDefinition(Guid scalarId, out int index)
        {
            index = IndexOfNormalForceScalar(scalarId);
            if (index >= 0)
                return _normalForceScalars[index];
            return null;
        }

        /// <summary>
        /// Gets the index where the scalar id exists in the constant list of force scalars for ar
        /// </summary>
        /// <param name="scalarId">The scalar id to look for</param>
        /// <returns>The index or an index < 0</returns>
        public int IndexOfForceScalar(Guid scalarId)
        {
            return ProcedureScalarHandlerGeneral.ListIndexOf(_forceScalars, scalarId);
        }

        /// <summary>
        /// Gets the scalar grouping defining mapping a scalar from force to other step matched ids (stress)
        /// </summary>
        /// <param name="scalarId">The scalar Id to query against</param>
        /// <param name="index">The index queried into</param>
        /// <returns>The step matched ids for a scalar</returns>
        public GuidPair GetForceDefinition(Guid scalarId, out int index)
        {
            index = IndexOfForceScalar(scalarId);
            if (index >= 0)
                return _forceScalars[index];
            return null;
        }

        public int IndexOfOscillationTimeScalar(Guid scalarId)
        {
            return ProcedureScalarHandlerGeneral.ListIndexOf(_oscillationTimeScalars, scalarId);
        }

        public GuidPair GetOscillationTimeDefinition(Guid scalarId, out int index)
        {
            index = IndexOfOscillationTimeScalar(scalarId);
            if (index >= 0)
                return _oscillationTimeScalars[index];
            return null;
        }

        /// <summary>
        /// Test if a scalar id controls a temperature ramp
        /// </summary>
        /// <param name="scalarId">The scalar id to test</param>
        /// <returns>True if the ramp controls are temperature</returns>
        public bool IsTemperatureRampScalar(Guid scalarId)
        {
            // This is a plain membership test and does not check the procedure or ramp type.
            return _temperatureRampScalars.Contains(scalarId);
        }

        /// <summary>
        /// Gets the index where the scalar id exists in the constant list of step termination scalars for ar
        /// </summary>
        /// <param name="scalarId">The scalar id to look for</param>
        /// <returns>The index or an index < 0</returns>
        public GuidTriple GetStepTerminatonDefinition(Guid scalarId, out int index)
        {
            index = ProcedureScalarHandlerGeneral.ListIndexOf(_stepTerminationScalars, scalarId);
            if (index >= 0)
                return _stepTerminationScalars[index];
            return null;
        }

        /// <summary>
        /// Gets the index where the scalar id exists in the constant list of step repeat scalars for ar
        /// </summary>
        /// <param name="scalarId">The scalar id to look for</param>
        /// <returns>The index or an index < 0</returns>
        public GuidTriple GetStepRepeatDefinition(Guid scalarId, out int index)
        {
            index = ProcedureScalarHandlerGeneral.ListIndexOf(_stepRepeatScalars, scalarId);
            if (index >= 0)
                return _stepRepeatScalars[index];
            return null;
        }

        /// <summary>
        /// Implemented by each handler to let the temperature ramp know if it should inherit temperature or not
        /// </summary>
        /// <param name="scalarBucket">The scalar bucket containing the assorted controls for the procedure</param>
        /// <returns>True if the procedure is supposed to inherit temperature</returns>
        protected override bool GetDoInheritTemperatureForRamp(ScalarBucket scalarBucket)
        {
            // Any non-zero value counts as inheriting the temperature.
            return scalarBucket[ARScalarIds.ARProcedureInheritTemperature].GetInt() != 0;
        }

        /// <summary>
        /// Fixes the creep/recovery state in the creep step when the torque scalar changes
        /// </summary>
        /// <param name="relatedScalars">The related scalars for the creep procedure</param>
        /// <param name="scalarBucket">The bucket to get/set values from/to</param>
        private static void FixCreepRecoveryScalar(GuidPair relatedScalars, ScalarBucket scalarBucket)
        {
            // if the id is the torque Id, and if the ramp is controlled by a creep ramp
            if (relatedScalars[0] == RheologyScalarIds.ProcedureTorque)
            {
                // Buckets without the type scalars, such as control panel buckets, are skipped
                // before any lookup that could fail.
                if (scalarBucket.Contains(ScalarIds.ProcedureType) && scalarBucket.Contains(ScalarIds.RampType))
                {
                    if (scalarBucket[ScalarIds.ProcedureType].GetInt() == (int)ProcedureType.Step && scalarBucket[ScalarIds.RampType].GetInt() == (int)StepRampType.Creep)
                    {
                        // The recovery state depends only on the torque value, so it must be set
                        // after the torque has been recalculated.
                        scalarBucket[ARScalarIds.ARProcedureIsRecovery].SetValue(CreepStep.GetIsRecoveryStep(scalarBucket[RheologyScalarIds.ProcedureTorque].GetDouble()));
                    }
                }
            }
        }

        /// <summary>
        /// Calculates the frequency-angular frequency conversion
        /// </summary>
        /// <param name="scalarId">The scalar id that was updated</param>
        /// <param name="relatedScalars">The frequency definition scalars</param>
        /// <param name="scalarBucket">The bucket to look in</param>
        public void FrequencyValueChanged(Guid scalarId, GuidPair relatedScalars, ScalarBucket scalarBucket)
        {
            switch (relatedScalars.MatchingIndex(scalarId))
            {
                case 0:
                    {
                        double value0 = scalarBucket[relatedScalars[0]].GetDouble();
                        // Angular frequency is 2π times the frequency. For example, 1 Hz becomes
                        // about 6.283 rad/s.
                        scalarBucket[relatedScalars[1]].SetNumericValue(FrequencyToAngularFrequency(value0));
                        //Also update the time (if necessary)
                        if (relatedScalars.Guid1 == RheologyScalarIds.ProcedureFrequency 
                            || relatedScalars.Guid1 == ARScalarIds.OscMapFrequency
                            || relatedScalars.Guid1 == RheologyScalarIds.ProcedureOspFreq)
                        {
                            UpdateSettleAndSampleTimes(value0, scalarBucket);
                        }
                    }
                    break;
                case 1:
                    {
                        double value1 = scalarBucket[relatedScalars[1]].GetDouble();
                        scalarBucket[relatedScalars[0]].SetNumericValue(AngularFrequencyToFrequency(value1));
                        //Also update the time (if necessary)
                        if (relatedScalars.Guid1 == RheologyScalarIds.ProcedureFrequency
                            || relatedScalars.Guid1 == ARScalarIds.OscMapFrequency 
                            || relatedScalars.Guid1 == RheologyScalarIds.ProcedureOspFreq)
                        {
                            // The hertz value is recomputed from the entered angular value rather
                            // than read back from the bucket. Both give the same number.
                            UpdateSettleAndSampleTimes(AngularFrequencyToFrequency(value1), scalarBucket);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Calculates the frequency-angular frequency conversion based on a scalar value at a location in a scalar list
        /// </summary>
        /// <param name="scalarId">The scalar id that was updated</param>
        /// <param name="relatedScalars">The frequency definition scalars</param>
        /// <param name="scalarBucket">The bucket to look in</param>
        /// <param name="scalarIndex">The index in the scalar list that the value changed in</param>
        public void FrequencyValueChanged(Guid scalarId, GuidPair relatedScalars, ScalarBucket scalarBucket, int scalarIndex)
        {
            switch (relatedScalars.MatchingIndex(scalarId))
            {
                case 0:
                    base.ScalarValueChanged(relatedScalars[0], relatedScalars[1], FrequencyToAngularFrequency, scalarBucket, scalarIndex);
                    // Only the first discrete frequency drives the settle and sample times, which
                    // matches OscillationTimeValueChanged reading element 0.
                    if (relatedScalars.Guid1 == RheologyScalarIds.ProcedureDiscreteFrequencies && scalarIndex == 0)
                    {
                        // This bound check skips the time update when the list is still empty or
                        // shorter than the edited index.
                        if (scalarIndex < scalarBucket[RheologyScalarIds.ProcedureDiscreteFrequencies].Count)
                            UpdateSettleAndSampleTimes(scalarBucket[RheologyScalarIds.ProcedureDiscreteFrequencies].GetDouble(scalarIndex), scalarBucket);
                    }
                    break;
                case 1:
                    base.ScalarValueChanged(relatedScalars[1], relatedScalars[0], AngularFrequencyToFrequency, scalarBucket, scalarIndex);
                    // In the angular case the hertz list is read after the base call has written
                    // the converted value, so this update must stay after the call.
                    if (relatedScalars.Guid1 == RheologyScalarIds.ProcedureDiscreteFrequencies && scalarIndex == 0)
                    {
                        if (scalarIndex < scalarBucket[RheologyScalarIds.ProcedureDiscreteFrequencies].Count)
                            UpdateSettleAndSampleTimes(scalarBucket[RheologyScalarIds.ProcedureDiscreteFrequencies].GetDouble(scalarIndex), scalarBucket);
                    }
                    break;
            }
        }

        /// <summary>
        /// Calculates the frequency-angular frequency conversion
        /// </summary>
        /// <param name="scalarId">The scalar id that was updated</param>
        /// <param name="relatedScalars">The frequency definition scalars</param>
        /// <param name="scalarBucket">The bucket to look in</param>
        public void FrequencyListChanged(Guid scalarId, GuidPair relatedScalars, ScalarBucket scalarBucket)
        {
            switch (relatedScalars.MatchingIndex(scalarId))
            {
                case 0:
                    MatchScalarListCountAndValue(relatedScalars[0], relatedScalars[1], scalarBucket);
                    break;
                case 1:
                    MatchScalarListCountAndValue(relatedScalars[1], relatedScalars[0], scalarBucket);
                    break;
            }
        }

        protected void MatchScalarListCountAndValue(Guid idSource, Guid idUpdate, ScalarBucket scalarBucket)
        {
            int updateCount = scalarBucket[idUpdate].Count;
            int sourceCount = scalarBucket[idSource].Count;
            // Entries are appended from the source index onwards, so existing update entries keep
            // their values and only the new tail is converted.
            while (updateCount < sourceCount)
            {
                double value = double.NaN;
                // Only the four discrete frequency and angular-frequency pairings convert values.
                // Any other pairing pads the list with defaults instead.
                if (idSource == RheologyScalarIds.ProcedureDiscreteAngularFrequencies && idUpdate == RheologyScalarIds.ProcedureDiscreteFrequencies)
                {
                    value = AngularFrequencyToFrequency(scalarBucket[idSource].GetDouble(updateCount));
                }
                else if (idSource == RheologyScalarIds.ProcedureDiscreteFrequencies && idUpdate == RheologyScalarIds.ProcedureDiscreteAngularFrequencies)
                {
                    value = FrequencyToAngularFrequency(scalarBucket[idSource].GetDouble(updateCount));
                }
                else if (idSource == RheologyScalarIds.ProcedureDiscreteAngularOspFreqs && idUpdate == RheologyScalarIds.ProcedureDiscreteOspFreqs)
                {
                    value = AngularFrequencyToFrequency(scalarBucket[idSource].GetDouble(updateCount));
                }
                else if (idSource == RheologyScalarIds.ProcedureDiscreteOspFreqs && idUpdate == RheologyScalarIds.ProcedureDiscreteAngularOspFreqs)
                {
                    value = FrequencyToAngularFrequency(scalarBucket[idSource].GetDouble(updateCount));
                }

                // NaN is the marker that no conversion applied. A source value that is itself NaN
                // also falls through to a default entry.
                if (double.IsNaN(value))
                    scalarBucket[idUpdate].AddDefaultValue();
                else
                    scalarBucket[idUpdate].Add(value);
                updateCount++;
            }
            // Setting the count last also trims the update list when it was longer than the
            // source, so both lists always end with equal length.
            scalarBucket[idUpdate].Count = sourceCount;
        }

        private static void UpdateSettleAndSampleTimes(double frequencyHz, ScalarBucket scalarBucket)
        {
            // Sampling is updated before conditioning. Both pairs are independent, so the order
            // only matters for which one is written first.
            UpdateSettleOrSampleTimes(frequencyHz, ARScalarIds.ARProcedureOscillationSamplingType, ARScalarIds.ARProcedureSamplingTime, ARScalarIds.ARProcedureSamplingCycles, scalarBucket);
            UpdateSettleOrSampleTimes(frequencyHz, ARScalarIds.ARProcedureOscillationConditioningType, ARScalarIds.ARProcedureConditioningTime, ARScalarIds.ARProcedureConditioningCycles, scalarBucket);
        }

        private static void UpdateSettleOrSampleTimes(double frequencyHz, Guid idTimeOrCycles, Guid idTime, Guid idCycles, ScalarBucket scalarBucket)
        {
            // Cycles and time are only tied together outside force-controlled temperature ramps,
            // and only for a non-zero frequency, so a zero frequency never turns into a division
            // or a zero cycle count.
            if ((scalarBucket[ScalarIds.RampType].GetInt() != (int)OscillationRampType.TemperatureRampForce) && frequencyHz.NotZeroish())
            {
                int enumValue = scalarBucket[idTimeOrCycles].GetInt();
                // A type value of zero means the time was entered and is kept. Any other value
                // keeps the cycle count and derives the time from it.
                if (enumValue == 0) //Time based
                {
                    //Time stays fixed, update cycles
                    scalarBucket[idCycles].SetNumericValue(frequencyHz * scalarBucket[idTime].GetDouble());
                }
                else
                {
                    //Cycles stay fixed, update the time
                    scalarBucket[idTime].SetNumericValue(OscillationStep.CalculateTime(0, scalarBucket[idCycles].GetDouble(), frequencyHz));
                }
            }
        }

        public void OscillationTimeValueChanged(Guid scalarId, GuidPair relatedScalars, ScalarBucket scalarBucket)
        {
            // Force-controlled temperature ramps leave time and cycles untouched, which matches
            // the rule in UpdateSettleOrSampleTimes.
            bool isTemperatureRampForce = scalarBucket[ScalarIds.RampType].GetInt() == (int)OscillationRampType.TemperatureRampForce;

            if (!isTemperatureRampForce)
            {               
                FrequencyRampType freqType = OscillationStep.ConvertFrequencyRampTypeEntered(scalarBucket);

                #region Get Frequency
                double hertzFrequency;
                ProcedureType procType = (ProcedureType)scalarBucket[ScalarIds.ProcedureType].GetInt();
                // Frequency type zero means the procedure is entered in hertz. Any other value
                // reads the angular form and converts it, so the time and cycle maths always works
                // in hertz.
                if (scalarBucket[RheologyScalarIds.ProcedureFrequencyType].GetInt() == 0)    //Hertz frequency
                {
                    //OSP frequency
                    if (procType == ProcedureType.OrthogonalOsc)
                    {
                        // Discrete ramps take their first listed frequency, so the list must hold
                        // at least one value before time or cycles are edited.
                        hertzFrequency = freqType == FrequencyRampType.Discrete ? scalarBucket[RheologyScalarIds.ProcedureDiscreteOspFreqs].GetDouble(0) : scalarBucket[RheologyScalarIds.ProcedureOspFreq].GetDouble();
                    }
                    else
                    {
                        hertzFrequency = freqType == FrequencyRampType.Discrete ? scalarBucket[RheologyScalarIds.ProcedureDiscreteFrequencies].GetDouble(0) : scalarBucket[RheologyScalarIds.ProcedureFrequency].GetDouble();
                    }
                }
                else
                {
                    //Radians frequency
                    double radianFrequency;
                    //OSP frequency
                    if (procType == ProcedureType.OrthogonalOsc)
                    {
                        radianFrequency = freqType == FrequencyRampType.Discrete ? scalarBucket[RheologyScalarIds.ProcedureDiscreteAngularOspFreqs].GetDouble(0) : scalarBucket[RheologyScalarIds.ProcedureAngularOspFreq].GetDouble();
                    }
                    else
                    {
                        radianFrequency = freqType == FrequencyRampType.Discrete ? scalarBucket[RheologyScalarIds.ProcedureDiscreteAngularFrequencies].GetDouble(0) : scalarBucket[RheologyScalarIds.ProcedureAngularFrequency].GetDouble();
                    }
                    // This divides the angular value by 2π. For example, 6.283 rad/s becomes 1 Hz.
                    hertzFrequency = AngularFrequencyToFrequency(radianFrequency);
                }
                #endregion

                Guid timeScalarId = relatedScalars[1];
                Guid cyclesScalarId = relatedScalars[2];
                // Index 0 of the triple is the time-or-cycles selector. A change to the selector
                // itself recalculates nothing, and neither does an id that is not in the triple.
                switch (relatedScalars.MatchingIndex(scalarId))
                {
                    case 1:     //Changed time
                        // The same cycles = frequency × time rule applies here. For example, 0.5
                        // Hz held for 20 s gives 10 cycles.
                        scalarBucket[cyclesScalarId].SetNumericValue(hertzFrequency * scalarBucket[timeScalarId].GetDouble());
                        break;
                    case 2:     //Changed cycles
                        scalarBucket[timeScalarId].SetNumericValue(OscillationStep.CalculateTime(0, scalarBucket[cyclesScalarId].GetDouble(), hertzFrequency));
                        break;
                }
            }
        }

        public static void StepTerminationScalarChanged(Guid scalarId, GuidTriple relatedScalars, ScalarBucket scalarBucket)
        {
            // Only a change to the selector, index 0, picks the variable. Editing the chosen
            // variable or the comparison value has no effect here.
            if(relatedScalars.MatchingIndex(scalarId) == 0)
            {
                int selectorValue = scalarBucket[relatedScalars.Guid1].GetInt();
                // A selector that is not bound to a variable is left alone, and so is a variable
                // that is not a list.
                if (scalarBucket[relatedScalars.Guid1].VariableId != Guid.Empty)
                {
                    var variable = ApplicationHelper.VariablesHandler.GetVariable(scalarBucket[relatedScalars.Guid1].VariableId);
                    if (variable != null)
                    {
                        if (variable.IsVariableList)
                        {
                            var ids = variable.GetVariableIds();
                            // An in-range selector picks the matching variable id. An out-of-range
                            // selector, including a negative one, clears the choice to an empty
                            // id.
                            if (selectorValue >= 0 && selectorValue < ids.Count)
                            {
                                scalarBucket[relatedScalars.Guid2].SetValue(ids[selectorValue]);
                                // Equilibrium triples carry an empty third id and so have no
                                // comparison value to reset. Termination triples reset theirs to 0
                                // whenever the variable changes.
                                if (relatedScalars.Guid3 != Guid.Empty)
                                {
                                    scalarBucket[relatedScalars.Guid3].SetValue(0.0);
                                }
                            }
                            else
                            {
                                scalarBucket[relatedScalars.Guid2].SetValue(Guid.Empty);
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// The normal force-normal stress scalars have changed - update their partners
        /// </summary>
        /// <param name="scalarId">The scalar ID of the paramtere that chnaged</param>
        /// <param name="relatedScalars">Set of related scalars, which contains the scalar Id</param>
        /// <param name="scalarBucket">The scalar bucket that has the scalars and will be updated</param>
        public void NormalForceValueChanged(Guid scalarId, GuidPair relatedScalars, ScalarBucket scalarBucket)
        {
            switch (relatedScalars.MatchingIndex(scalarId))
            {
                case 0:
                    double value0 = scalarBucket[relatedScalars[0]].GetDouble();
                    scalarBucket[relatedScalars[1]].SetNumericValue(ArInstrumentConversion.NormalForceToNormalStress(value0, _instrument));
                    break;
                case 1:
                    double value1 = scalarBucket[relatedScalars[1]].GetDouble();
                    scalarBucket[relatedScalars[0]].SetNumericValue(ArInstrumentConversion.NormalStressToNormalForce(value1, _instrument));
                    break;
            }
        }

        /// <summary>
        /// Checks if the procedure type has normal force transducer and sets the procedure scalar
        /// </summary>
        /// <param name="procedure"></param>
        private void UpdateNormalForceSupportedScalar(IHasScalars procedure)
        {
            // The flag is only written when the procedure already has the scalar. It is never
            // added.
            if (procedure.ScalarPool.MainBucket.Contains(ARScalarIds.ARProcedureSupportsNormalForce))
            {
                // Without a normal force transducer the flag is always false, whatever
                // AllowControlNormalForce says.
                if (_instrument.HasNormalForceTransducer)
                {
                    procedure.ScalarPool.MainBucket[ARScalarIds.ARProcedureSupportsNormalForce].SetValue(_instrument.AllowControlNormalForce);
                }
                else
                {
                    procedure.ScalarPool.MainBucket[ARScalarIds.ARProcedureSupportsNormalForce].SetValue(false);
                }
            }
        }

        /// <summary>
        /// The linear force-linear stress scalars have changed - update their partners
        /// </summary>
        /// <param name="scalarId">The scalar ID of the paramtere that chnaged</param>
        /// <param name="relatedScalars">Set of related scalars, which contains the scalar Id</param>
        /// <param name="scalarBucket">The scalar bucket that has the scalars and will be updated</param>
        public void ForceValueChanged(Guid scalarId, GuidPair relatedScalars, ScalarBucket scalarBucket)
        {
            switch (relatedScalars.MatchingIndex(scalarId))
            {
                case 0:
                    double value0 = scalarBucket[relatedScalars[0]].GetDouble();
                    scalarBucket[relatedScalars[1]].SetNumericValue(ArInstrumentConversion.LinearForceToStress(value0, _instrument));
                    break;
                case 1:
                    double value1 = scalarBucket[relatedScalars[1]].GetDouble();
                    scalarBucket[relatedScalars[0]].SetNumericValue(ArInstrumentConversion.LinearStressToForce(value1, _instrument));
                    break;
            }
        }

        /// <summary>
        /// Creates the scalar handler for the step procedure based on the ramp type
        /// </summary>
        /// <param name="procedureType">The type for the procedure (ex. flow)</param>
        /// <param name="rampType">The ramp type known to the controlling procedure</param>
        private StepScalarHandler CreateStepHandler(ProcedureType procedureType, int rampType)
        {
            // The ramp type is cast to the enum that belongs to the procedure type, so the same
            // integer means different ramps in each branch.
            switch (procedureType)
            {
                case ProcedureType.Flow:
                    return CreateFlowStepHandler();
                case ProcedureType.Oscillation:
                    return CreateOscillationStepHandler((OscillationRampType)rampType);
                case ProcedureType.Step:
                    return CreateStepStepHandler((StepRampType)rampType);
                case ProcedureType.Other:
                    return CreateOtherStepHandler((OtherRampType)rampType);
                case ProcedureType.Conditioning:
                    return CreateConditioningStepHandler((ConditioningCntrlType)rampType);
                case ProcedureType.OrthogonalOsc:
                    return CreateOspStepHandler((OrthogonalOscRampType)rampType);
                case ProcedureType.Powder:
                    return CreatePowderStepHandler((PowderRampType)rampType);
                case ProcedureType.DielectricFlow:
                    return new CalroVex.Rheology.AR.InstrumentAR.Dielectric.DielectricFlowStepScalarHandler(this);
            }
            // Procedure types not listed here have no step handler.
            return null;
        }

        private StepScalarHandler CreatePowderStepHandler(PowderRampType rampType)
        {
            switch (rampType)
            {
                case PowderRampType.Flowability:
                    return new PowderFlowabilityStepScalarHandler(this);
                case PowderRampType.FlowConditioning:
                    return new PowderFlowConditioningStepScalarHandler(this);
                case PowderRampType.Shear:
                case PowderRampType.RampShear:
                    return new PowderShearStepScalarhandler(this);
                case PowderRampType.Consolidation:
                case PowderRampType.Extrusion:
                    return new PowderConsolidationStepScalarHandler(this);
            }
            return null;
        }

        private StepScalarHandler CreateFlowStepHandler()
        {
            return new FlowStepScalarHandler(this);
        }

        private StepScalarHandler CreateOscillationStepHandler(OscillationRampType rampType)
        {
            switch (rampType)
            {
                case OscillationRampType.FrequencyChirp:
                    return new CalroVex.Rheology.AR.InstrumentAR.OWCh.OwchStepScalarHandler(this);
                case OscillationRampType.Amplitude:
                    return new OscillationAmplitudeSweepStepScalarHandler(this);
            }

            // Every oscillation ramp other than the two listed uses the general oscillation
            // handler, so this method never returns null.
            return new OscillationStepScalarHandler(this);
        }

        private StepScalarHandler CreateOspStepHandler(OrthogonalOscRampType rampType)
        {
            // Only the OSP amplitude sweep has its own handler. Every other OSP ramp shares the
            // general one.
            return rampType == OrthogonalOscRampType.OSPStrnSwp ? new OrthogonalAmplSwpStepScalarHandler(this) : new OrthogonalStepScalarHandler(this);
        }

        private StepScalarHandler CreateStepStepHandler(StepRampType rampType)
        {
            switch (rampType)
            {
                case StepRampType.Creep:
                case StepRampType.RepeatedCreep:
                case StepRampType.CreepWithDisplacement:
                    return new CreepStepScalarHandler(this);
                case StepRampType.StressRelaxation:
                    return new StressRelaxationStepScalarHandler(this);
                case StepRampType.StressGrowth:
                    return new StressGrowthStepScalarHandler(this);
                // These DMA loop ramps deliberately fall through to null and get no step handler.
                case StepRampType.FixedStrainDmaLoop:
                    break;
                case StepRampType.FixedStrainDmaLoopSpring:
                    break;
            }
            return null;
        }

        private StepScalarHandler CreateOtherStepHandler(OtherRampType rampType)
        {
            switch (rampType)
            {
                case OtherRampType.Axial:
                    return new AxialStepScalarHandler(this);
                case OtherRampType.Extensional:
                    return new ExtensionalStepScalarHandler(this);
                case OtherRampType.TemperatureRampIsoStrain:
                    return new TemperatureRampIsoStepScalarHandler(this);
                case OtherRampType.TemperatureRampIsoForce:
                    return new TemperatureRampIsoForceStepScalarHandler(this);
                case OtherRampType.ArbitraryWave:
                    return new ArbitraryWaveStepScalarHandler(this);
                case OtherRampType.DetaDma:
                    return new CalroVex.Rheology.AR.InstrumentAR.OtherSteps.DielectricDmaStepScalarHandler(this);
                case OtherRampType.DETA:
                    return new CalroVex.Rheology.AR.InstrumentAR.OtherSteps.DielectricStepScalarHandler(this);
            }
            return null;
        }

        private StepScalarHandler CreateConditioningStepHandler(ConditioningCntrlType rampType)
        {
            switch (rampType)
            {
                case ConditioningCntrlType.Options:
                    return new ConditioningOptionsStepScalarHandler(this);
                case ConditioningCntrlType.Microscope:
                    return new ConditioningMicroscopeStepScalarHandler(this);
                case ConditioningCntrlType.Humidity:
                    return new ConditioningHumidityStepScalarHandler(this);
                case ConditioningCntrlType.UVLampConditioning:
                    // UV lamp conditioning uses the base handler, so it takes only the shared step
                    // behaviour.
                    return new StepScalarHandler(this);
                case ConditioningCntrlType.AutoTrim:
                    return new ConditioningAutoTrimStepScalarHandler(this);
                case ConditioningCntrlType.Dielectric:
                    // Dielectric conditioning reuses the dielectric step handler from the
                    // other-steps group.
                    return new CalroVex.Rheology.AR.InstrumentAR.OtherSteps.DielectricStepScalarHandler(this);
            }
            return null;
        }

        public void TemperatureRampScalarChanged(ScalarBucket scalarBucket)
        {
            var procType = (ProcedureType)scalarBucket[ScalarIds.ProcedureType].GetInt();
            // Flow and other steps only recalculate for their temperature ramp types. Oscillation
            // filters inside its own method.
            if (procType == ProcedureType.Oscillation)
            {
                CalculateOscillationTemperatureRampTime(scalarBucket);
            }
            else if (procType == ProcedureType.Flow)
            {
                var rampType = (FlowRampType)scalarBucket[ScalarIds.RampType].GetInt();
                if (rampType == FlowRampType.TemperatureRamp)
                {
                    CalculateTemperatureRampTime(scalarBucket);
                }
            }
            else if (procType == ProcedureType.Other)
            {
                var rampType = (OtherRampType)scalarBucket[ScalarIds.RampType].GetInt();
                if (rampType == OtherRampType.TemperatureRampIsoStrain || rampType == OtherRampType.TemperatureRampIsoForce)
                {
                    CalculateTemperatureRampTime(scalarBucket);
                }
            }
        }

        /// <summary>
        /// Special handling of oscillation temperature ramp steps. 
        /// Because normally temperature ramps are controlled by the temperature controls (A & B, Sample A & B, or end temperature), 
        /// oscillation steps control the temperature by strain. 
        /// </summary>
        /// <param name="scalarBucket"></param>
        private void CalculateOscillationTemperatureRampTime(ScalarBucket scalarBucket)
        {
            var rampType = (OscillationRampType)scalarBucket[ScalarIds.RampType].GetInt();
            if (rampType == OscillationRampType.TemperatureRamp)
            {
                // check if the temperature ramp type is set to cycles
                if (scalarBucket[ARScalarIds.ARProcedureTemperatureRampTimeType].GetInt() == (int)RampAmountType.Cycles)
                {
                    // process the temperature ramp to be consistent with temperature ramp rate/time & end temperature
                    CalculateTemperatureRampTime(scalarBucket);
                }
            }
            else if (rampType == OscillationRampType.TemperatureRampForce)
            {
                // process the temperature ramp to be consistent with temperature ramp rate/time & end temperature
                CalculateTemperatureRampTime(scalarBucket);
            }
        }
    }
}
