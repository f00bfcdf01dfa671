/*
 * Provides the abstract base for an oscillation procedure step. Properties map the step's settings
 * to scalar parameters, and the main constructor uses them to choose a strain, stress or axial
 * controlled-variable strategy, which it keeps in _controlledVariable. Before a run,
 * InitializeParametersForRun sets the point counts, and SendInitialValues sends the harmonic table
 * and then the strategy's initial values. PerformStep loops over points through the strategy and
 * stops on ramp end, termination, abort or a transient error. Public helpers set frequency, settle
 * and sample times, and store rows, harmonics, waveforms, OSP values and transient zones.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Communications;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Conditioning;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.InstrumentAR.Orthogonal;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
    /// <summary>
    /// Implements both step interfaces with the members below. Derived steps must supply
    /// AllowMultiFrequency and GetOscillatoryMappingSettings, and may override the many virtual
    /// defaults to change ramps, checks, storage and transient behaviour.
    /// </summary>
    internal abstract class OscillationStep : ProcedureStep, ITransientCollectionOscillationStep, ITemperatureControlStep
    {
        #region Types

        /// <summary>
        /// Chooses whether a conditioning or sampling length is a fixed time or a cycle count.
        /// CalculateSettleOrSampleTime turns a cycle count into time by dividing it by the
        /// frequency.
        /// </summary>
        public enum TimeOrCycles
        {
            Time,
            Cycles,
        }

        /// <summary>
        /// Stored as an integer in ARProcedureControlledStrainType, and GetControlledVariable
        /// builds one strategy per member. Default shares Precision's value (1), so the two cannot
        /// be told apart once stored.
        /// </summary>
        public enum StrainSampling
        {
            NonIterative,
            Precision,
            Continuous,
            Fast,
            Default = Precision,
        }

        /// <summary>
        /// Stored as an integer in ARProcedureControlledStressType. Default shares Standard's value
        /// (0), and IsContinuous treats only Continuous as continuous.
        /// </summary>
        public enum StressSampling
        {
            Standard,
            Continuous,
            Fast,
            Default = Standard,
        }

        /// <summary>
        /// Kinds of strain control stored in ARProcedureControlledStrainType (values of our own choosing).
        /// </summary>
        public enum ControlledStrainType
        {
            Amplitude,
            Cole,
        }

        /// <summary>
        /// Kinds of stress control stored in ARProcedureControlledStressType (values of our own choosing).
        /// </summary>
        public enum ControlledStressType
        {
            Amplitude,
            Cole,
        }

        public enum OscillationType
        {
            Stress,
            Strain,
            ContinuousStress,
            ContinuousStrain,
            /// <summary>
            /// The explicit 5 leaves 4 unassigned, so OspStress and OspStrain take the values 6 and
            /// 7.
            /// </summary>
            AxialStrain = 5,
            OspStress,
            OspStrain,
        }

        #endregion

        /// <summary>
        /// Passed as the starting value when InitializeParameters adds
        /// ARProcedureInitialOscillatoryTorque.
        /// </summary>
        public const double DefaultInitialTorque = 1e-5;

        /// <summary>
        /// Upper bound on any result of CalculateSettleOrSampleTime. For example, 10 cycles at 1e-5
        /// Hz would give 1,000,000 and is returned as 100000.
        /// </summary>
        private const double MaxSettleOrSampleTime = 100000;

        /// <summary>
        /// Oscillation point real time variables.
        /// </summary>
        private static readonly Guid[] OscillationCurrentPointRealTimeVariables = new Guid[0];

        /// <summary>
        /// Local copy of Oscillation real time variables.
        /// </summary>
        private static readonly Guid[] LocalOscillationRealTimeVariables =
        {
            VariableConstants.ZoneTimeSeconds,
            VariableConstants.AngularFrequency,
            VariableConstants.Temperature,

            VariableConstants.OscillatoryStress,
            VariableConstants.OscillatoryStrain,

            VariableConstants.NormalForce,
            VariableConstants.Torque,
            VariableConstants.ShearRate,

            VariableConstants.RawPhase,
            VariableConstants.GPrime,
            VariableConstants.GDoublePrime,
            VariableConstants.Delta,
        };

        #region Harmonics

        /// <summary>
        /// Harmonics 2 variables (rotational).
        /// </summary>
        private static readonly Guid[] Harmonic2VariablesRotational =
        {
            RheologyVariableConstants.OscillatoryTorque2,
            RheologyVariableConstants.OscillatoryDisplacement2,
        };

        /// <summary>
        /// Harmonics 3 variables (rotational).
        /// </summary>
        private static readonly Guid[] Harmonic3VariablesRotational =
        {
            RheologyVariableConstants.OscillatoryTorque3,
            RheologyVariableConstants.OscillatoryDisplacement3,
        };

        /// <summary>
        /// Harmonics 4 variables (rotational).
        /// </summary>
        private static readonly Guid[] Harmonic4VariablesRotational =
        {
            RheologyVariableConstants.OscillatoryTorque4,
            RheologyVariableConstants.OscillatoryDisplacement4,
        };

        /// <summary>
        /// Harmonics 5 variables (rotational).
        /// </summary>
        private static readonly Guid[] Harmonic5VariablesRotational =
        {
            RheologyVariableConstants.OscillatoryTorque5,
            RheologyVariableConstants.OscillatoryDisplacement5,
        };

        /// <summary>
        /// Harmonics 6 variables (rotational).
        /// </summary>
        private static readonly Guid[] Harmonic6VariablesRotational =
        {
            RheologyVariableConstants.OscillatoryTorque6,
            RheologyVariableConstants.OscillatoryDisplacement6,
        };

        /// <summary>
        /// Harmonics 7 variables (rotational).
        /// </summary>
        private static readonly Guid[] Harmonic7VariablesRotational =
        {
            RheologyVariableConstants.OscillatoryTorque7,
            RheologyVariableConstants.OscillatoryDisplacement7,
        };

        /// <summary>
        /// Harmonics 8 variables (rotational).
        /// </summary>
        private static readonly Guid[] Harmonic8VariablesRotational =
        {
            RheologyVariableConstants.OscillatoryTorque8,
            RheologyVariableConstants.OscillatoryDisplacement8,
        };

        /// <summary>
        /// Harmonics 9 variables (rotational).
        /// </summary>
        private static readonly Guid[] Harmonic9VariablesRotational =
        {
            RheologyVariableConstants.OscillatoryTorque9,
            RheologyVariableConstants.OscillatoryDisplacement9,
        };

        /// <summary>
        /// Harmonic variables (rotational).
        /// </summary>
        private static readonly List<Guid[]> HarmonicVariablesRotational = new List<Guid[]>
        {
            Harmonic2VariablesRotational,
            Harmonic3VariablesRotational,
            Harmonic4VariablesRotational,
            Harmonic5VariablesRotational,
            Harmonic6VariablesRotational,
            Harmonic7VariablesRotational,
            Harmonic8VariablesRotational,
            Harmonic9VariablesRotational,
        };

        /// <summary>
        /// Harmonics 2 variables (axial).
        /// </summary>
        private static readonly Guid[] Harmonic2VariablesAxial =
        {
            RheologyVariableConstants.OscForce2,
            RheologyVariableConstants.OscAxialDisp2,
        };

        /// <summary>
        /// Harmonics 3 variables (axial).
        /// </summary>
        private static readonly Guid[] Harmonic3VariablesAxial =
        {
            RheologyVariableConstants.OscForce3,
            RheologyVariableConstants.OscAxialDisp3,
        };

        /// <summary>
        /// Harmonics 4 variables (axial).
        /// </summary>
        private static readonly Guid[] Harmonic4VariablesAxial =
        {
            RheologyVariableConstants.OscForce4,
            RheologyVariableConstants.OscAxialDisp4,
        };

        /// <summary>
        /// Harmonics 5 variables (axial).
        /// </summary>
        private static readonly Guid[] Harmonic5VariablesAxial =
        {
            RheologyVariableConstants.OscForce5,
            RheologyVariableConstants.OscAxialDisp5,
        };

        /// <summary>
        /// Harmonics 6 variables (axial).
        /// </summary>
        private static readonly Guid[] Harmonic6VariablesAxial =
        {
            RheologyVariableConstants.OscForce6,
            RheologyVariableConstants.OscAxialDisp6,
        };

        /// <summary>
        /// Harmonics 7 variables (axial).
        /// </summary>
        private static readonly Guid[] Harmonic7VariablesAxial =
        {
            RheologyVariableConstants.OscForce7,
            RheologyVariableConstants.OscAxialDisp7,
        };

        /// <summary>
        /// Harmonics 8 variables (axial).
        /// </summary>
        private static readonly Guid[] Harmonic8VariablesAxial =
        {
            RheologyVariableConstants.OscForce8,
            RheologyVariableConstants.OscAxialDisp8,
        };

        /// <summary>
        /// Harmonics 9 variables (axial).
        /// </summary>
        private static readonly Guid[] Harmonic9VariablesAxial =
        {
            RheologyVariableConstants.OscForce9,RheologyVariableConstants.OscAxialDisp9,
        };

        /// <summary>
        /// Harmonic variables (axial).
        /// </summary>
        private static readonly List<Guid[]> HarmonicVariablesAxial = new List<Guid[]>
        {
            Harmonic2VariablesAxial,
            Harmonic3VariablesAxial,
            Harmonic4VariablesAxial,
            Harmonic5VariablesAxial,
            Harmonic6VariablesAxial,
            Harmonic7VariablesAxial,
            Harmonic8VariablesAxial,
            Harmonic9VariablesAxial,
        };

        #endregion

        /// <summary>
        /// Position in this list is the integer value of ControlledOscillationVariableNoStrainRate,
        /// so the order here fixes how stored values convert in both directions: index 0 is Torque
        /// and index 7 is AxialPercentStrain. StrainRate has no entry, so it cannot be kept in the
        /// no-strain-rate scalar and is written there as that enum's Torque value.
        /// </summary>
        private static readonly List<ControlledOscillationVariable> ConvertFromNoStrainRate =
            new List<ControlledOscillationVariable>
            {
                ControlledOscillationVariable.Torque,
                ControlledOscillationVariable.Stress,
                ControlledOscillationVariable.Displacement,
                ControlledOscillationVariable.Strain,
                ControlledOscillationVariable.PercentStrain,
                ControlledOscillationVariable.AxialDisplacement,
                ControlledOscillationVariable.AxialStrain,
                ControlledOscillationVariable.AxialPercentStrain,
            };

        /// <summary>
        /// Holds every frequency setting a step needs. AddFrequencyScalars adds each of these
        /// twelve ids during InitializeParameters, unless a derived step overrides that method.
        /// </summary>
        private static readonly Guid[] FrequencyScalarIds =
        {
            RheologyScalarIds.ProcedureFrequencyType,
            RheologyScalarIds.ProcedureFrequency,
            RheologyScalarIds.ProcedureEndFrequency,
            RheologyScalarIds.ProcedureAngularFrequency,
            RheologyScalarIds.ProcedureEndAngularFrequency,
            RheologyScalarIds.ProcedureFrequencyPointsPerDecade,
            RheologyScalarIds.ProcedureFrequencyLinearPointCountType,
            RheologyScalarIds.ProcedureFrequencyIncrement,
            RheologyScalarIds.ProcedureAngularFrequencyIncrement,
            RheologyScalarIds.ProcedureFrequencyNumberOfPoints,
            RheologyScalarIds.ProcedureDiscreteAngularFrequencies,
            RheologyScalarIds.ProcedureDiscreteFrequencies,
        };

        /// <summary>
        /// Transient-acquisition settings: the collect flag, the main rate divider and eleven
        /// numbered dividers. AddTransientScalars adds all of them, while CheckTransientScalars
        /// adds only those a step lacks.
        /// </summary>
        private static readonly Guid[] TransientScalarIds =
        {
            ARScalarIds.ArProcedureTransientCollectForceAndGap,
            ARScalarIds.ArProcedureTransientRateDivider,
            ARScalarIds.ArProcedureTransientRateDivider0,
            ARScalarIds.ArProcedureTransientRateDivider1,
            ARScalarIds.ArProcedureTransientRateDivider2,
            ARScalarIds.ArProcedureTransientRateDivider3,
            ARScalarIds.ArProcedureTransientRateDivider4,
            ARScalarIds.ArProcedureTransientRateDivider5,
            ARScalarIds.ArProcedureTransientRateDivider6,
            ARScalarIds.ArProcedureTransientRateDivider7,
            ARScalarIds.ArProcedureTransientRateDivider8,
            ARScalarIds.ArProcedureTransientRateDivider9,
            ARScalarIds.ArProcedureTransientRateDivider10,
        };

        /// <summary>
        /// Groups of four ids per controlled quantity follow: start value, end value, increment and
        /// discrete list. They cover rotational displacement, strain and strain percent, the three
        /// axial forms, and frequency in both hertz and angular units.
        /// </summary>
        public static Guid OscDisplacementId = RheologyScalarIds.ProcedureOscillatoryDisplacement;
        public static Guid EndOscDisplacementId = RheologyScalarIds.ProcedureEndOscillatoryDisplacement;
        public static Guid OscDisplacementIncrementId = RheologyScalarIds.ProcedureOscillatoryDisplacementIncrement;
        public static Guid OscDiscreteDisplacementsId = RheologyScalarIds.ProcedureDiscreteOscillatoryDisplacements;

        public static Guid OscStrainId = RheologyScalarIds.ProcedureOscillatoryStrain;
        public static Guid EndOscStrainId = RheologyScalarIds.ProcedureEndOscillatoryStrain;
        public static Guid OscStrainIncrementId = RheologyScalarIds.ProcedureOscillatoryStrainIncrement;
        public static Guid OscDiscreteStrainsId = RheologyScalarIds.ProcedureDiscreteOscillatoryStrains;

        public static Guid OscStrainPercentId = RheologyScalarIds.ProcedureOscillatoryStrainPercent;
        public static Guid EndOscStrainPercentId = RheologyScalarIds.ProcedureEndOscillatoryStrainPercent;
        public static Guid OscStrainPercentIncrementId = RheologyScalarIds.ProcedureOscillatoryStrainPercentIncrement;
        public static Guid OscDiscreteStrainPercentsId = RheologyScalarIds.ProcedureDiscreteOscillatoryStrainPercents;

        public static Guid OscAxialDisplacementId = ARScalarIds.ArProcedureOscillatoryAxialDisplacement;
        public static Guid EndOscAxialDisplacementId = ARScalarIds.ArProcedureEndOscillatoryAxialDisplacement;
        public static Guid OscAxialDisplacementIncrementId = ARScalarIds.ArProcedureOscillatoryAxialDisplacementIncrement;
        public static Guid OscDiscreteAxialDisplacementsId = ARScalarIds.ArProcedureDiscreteOscillatoryAxialDisplacements;

        public static Guid OscAxialStrainId = ARScalarIds.ArProcedureOscillatoryAxialStrain;
        public static Guid EndOscAxialStrainId = ARScalarIds.ArProcedureEndOscillatoryAxialStrain;
        public static Guid OscAxialStrainIncrementId = ARScalarIds.ArProcedureOscillatoryAxialStrainIncrement;
        public static Guid OscDiscreteAxialStrainsId = ARScalarIds.ArProcedureDiscreteOscillatoryAxialStrains;

        public static Guid OscAxialStrainPercentId = ARScalarIds.ArProcedureOscillatoryAxialStrainPercent;
        public static Guid EndOscAxialStrainPercentId = ARScalarIds.ArProcedureEndOscillatoryAxialStrainPercent;
        public static Guid OscAxialStrainPercentIncrementId = ARScalarIds.ArProcedureOscillatoryAxialStrainPercentIncrement;
        public static Guid OscDiscreteAxialStrainPercentsId = ARScalarIds.ArProcedureDiscreteOscillatoryAxialStrainPercents;

        public static Guid OscFrequencyId = RheologyScalarIds.ProcedureFrequency;
        public static Guid EndOscFrequencyId = RheologyScalarIds.ProcedureEndFrequency;
        public static Guid OscFrequencyIncrementId = RheologyScalarIds.ProcedureFrequencyIncrement;
        public static Guid OscDiscreteFrequencyiesId = RheologyScalarIds.ProcedureDiscreteFrequencies;

        public static Guid OscAngularFrequencyId = RheologyScalarIds.ProcedureAngularFrequency;
        public static Guid EndOscAngularFrequencyId = RheologyScalarIds.ProcedureEndAngularFrequency;
        public static Guid OscAngularFrequencyIncrementId = RheologyScalarIds.ProcedureAngularFrequencyIncrement;
        public static Guid OscAngularDiscreteFrequencyiesId = RheologyScalarIds.ProcedureDiscreteAngularFrequencies;

        /// <summary>
        /// Commanded superimposed-flow torque or velocity, set by SetTorqueFlowVariable or
        /// SetVelocityFlowVariable. CheckFlowVelocityResultValue compares stored velocities against
        /// it, and it stays NaN until a flow value has been computed.
        /// </summary>
        private double _flowControlledValue = Double.NaN;
        /// <summary>
        /// Strategy that does the per-point work. It is null after the parameterless or runtime
        /// constructors, after Dispose, and when the settings match no strategy in
        /// GetControlledVariable. Point, SendInitialValues, PerformStep and the result checks all
        /// dereference it.
        /// </summary>
        private OscillationControlledVariable _controlledVariable;
        /// <summary>
        /// Number of points the step should run, set through PointCount so that NumberOfPoints
        /// stays equal to it. PerformStep and IsRampEnded both treat index _pointCount - 1 as the
        /// last point.
        /// </summary>
        private int _pointCount;

        /// <summary>
        /// Last settle and sample times computed by SetSettleAndSampleTime. SampleTime is read by
        /// GetAdjustedFrequency on the next SetFrequency call.
        /// </summary>
        private double _settleTime;
        private double _sampleTime;

        /// <summary>
        /// Ramps are assigned by derived steps through the protected setters. FrequencyRamp must be
        /// set before CheckParameters, SetFrequency, GetCountToStore or the split-data lookups run,
        /// whereas LowestFrequency and the temperature methods also handle null ramps.
        /// </summary>
        private FrequencyRamp _frequencyRamp;
        private TemperatureRampBase _temperatureRamp;
        private HarmonicProfile _harmonicProfile;

        #region Construction

        protected OscillationStep(IProcedure stepToRun, ArInstrument instrumentToUse)
            : base(stepToRun, instrumentToUse)
        {
            // The harmonic profile is created first, then CreateControlledVariable calls the
            // virtual GetControlledVariable, which reads Controlling and Instrument. Because this
            // runs in the base constructor, any derived override executes before the derived
            // constructor body, so it may only use state the base already holds.
            _harmonicProfile = new HarmonicProfile(this);

            CreateControlledVariable();
        }

        /// <summary>
        /// Leaves the harmonic profile and controlled variable null, so members that dereference
        /// them cannot be used on such an instance.
        /// </summary>
        protected OscillationStep() 
        {
        }

        // Runtime Constructor
        protected OscillationStep(IProcedure stepToRun)
            : base(stepToRun)
        {
        }

        #endregion //Construction

        #region Properties

        /// <summary>
        /// One of three conditions for IsMultiFrequency. The other two are a non-Single
        /// FrequencyRampType and a strategy that allows multiple frequencies.
        /// </summary>
        public abstract bool AllowMultiFrequency
        {
            get;
        }

        /// <summary>
        /// Gets the oscillatory mapping settings.
        /// </summary>
        /// <param name="constantValue">The constant value.</param>
        /// <param name="startValue">The start value.</param>
        /// <param name="endValue">The end value.</param>
        /// <returns>The map test type.</returns>
        protected abstract OscillatoryMap.MapTestType GetOscillatoryMappingSettings(out double constantValue, out double startValue, out double endValue);

        /// <summary>
        /// Repeat-variable list id passed to AddStepTerminationScalars.
        /// </summary>
        protected override Guid StepRepeatVariableListId => ARScalarIds.ARProcedureOscRepeatScalars;

        /// <summary>
        /// RealTime variables
        /// </summary>
        /// <value>The realtime variables.</value>
        public static Guid[] OscillationRealTimeVariables => LocalOscillationRealTimeVariables;

        public override ProcedureType ProcedureType => ProcedureType.Oscillation;

        /// <summary>
        /// Gets a value indicating how data should be split.
        /// </summary>
        /// <value>How to split data.</value>
        public virtual SplitOscillationData HowToSplitData => SplitOscillationData.None;

        /// <summary>
        /// Is this a multi frequency step.
        /// </summary>
        /// <value><c>true</c> if this instance is multi frequency; otherwise, <c>false</c>.</value>
        public bool IsMultiFrequency => FrequencyRampType != FrequencyRampType.Single && (_controlledVariable == null || _controlledVariable.AllowMultiFrequency) && AllowMultiFrequency;

        /// <summary>
        /// Gets or sets the frequency ramp.
        /// </summary>
        /// <value>The frequency ramp.</value>
        public FrequencyRamp FrequencyRamp
        {
            get { return _frequencyRamp; }
            protected set { _frequencyRamp = value; }
        }

        public TemperatureRampBase TemperatureRamp
        {
            get { return _temperatureRamp; }
            protected set { _temperatureRamp = value; }
        }

        /// <summary>
        /// Null after Dispose and on instances built by the constructors that do not create it.
        /// </summary>
        public HarmonicProfile HarmonicProfile => _harmonicProfile;

        /// <summary>
        /// Integer motor mode stored in ARProcedureMotorMode and sent unchanged by SendMotorMode.
        /// </summary>
        public int MotorMode
        {
            get { return GetIntParameter(ARScalarIds.ARProcedureMotorMode); }
            set { SetIntParameter(ARScalarIds.ARProcedureMotorMode, value); }
        }

        public int ControlledStrainNumberOfTries
        {
            get { return GetIntParameter(ARScalarIds.ARProcedureControlledStrainNumberOfTries); }
            set { SetIntParameter(ARScalarIds.ARProcedureControlledStrainNumberOfTries, value); }
        }

        public double ControlledStrainTolerance
        {
            get { return GetParameter(ARScalarIds.ARProcedureControlledStrainTolerance); }
            set { SetParameter(ARScalarIds.ARProcedureControlledStrainTolerance, value); }
        }

        /// <summary>
        /// Shares ProcedureOscAcqMode with IsTransientAcqMode. Transient mode also makes
        /// SetWaveformNumberOfPoints skip sending the waveform point count.
        /// </summary>
        public OscillationAcquisitionMode AcquisitionMode
        {
            get { return (OscillationAcquisitionMode)GetIntParameter(RheologyScalarIds.ProcedureOscAcqMode); }
            set { SetIntParameter(RheologyScalarIds.ProcedureOscAcqMode, (int)value); }
        }

        /// <summary>
        /// True only for strain control with Continuous sampling in Transient mode. Precision, Fast
        /// or NonIterative strain sampling give false.
        /// </summary>
        public bool IsTransientContinuousStrain
        {
            get { return ControllingStrain && (StrainSamplingType == StrainSampling.Continuous) && AcquisitionMode == OscillationAcquisitionMode.Transient; }
        }

        /// <summary>
        /// In Transient mode, Standard and Continuous stress sampling qualify, but Fast does not.
        /// </summary>
        public bool IsTransientStress
        {
            get { return ControllingStress && (StressSamplingType == StressSampling.Continuous || StressSamplingType == StressSampling.Standard) && AcquisitionMode == OscillationAcquisitionMode.Transient; }
        }

        /// <summary>
        /// Any of the three axial control forms in Transient mode qualifies, and no sampling type
        /// is checked.
        /// </summary>
        public bool IsTransientLinear
        {
            get { return ControllingAxialStrain && AcquisitionMode == OscillationAcquisitionMode.Transient; }
        }

        public virtual bool TransientDataAcquisitionRequiredForStep => false;

        public virtual bool TransientDataAcquisitionRequiredPerPoint => false;

        /// <summary>
        /// Both Required flags default to false, so the base step never collects transient data. A
        /// derived step must request it, and the instrument must also report the capability.
        /// </summary>
        public bool TransientDataAcquisitionActive
        {
            get { return (TransientDataAcquisitionRequiredForStep || TransientDataAcquisitionRequiredPerPoint) && Instrument.Supports(InstrumentCapability.TransientDataAcquisition); }
        }


        /// <summary>
        /// Resolves the controlled quantity from whichever scalar applies to the geometry, so
        /// callers get one enum however the choice is stored.
        /// </summary>
        public virtual ControlledOscillationVariable Controlling
        {
            get
            {
                // Linear geometry uses its own axial scalar. Any stored value other than
                // AxialDisplacement or AxialPercentStrain reads as AxialStrain.
                if (IsLinearGeometry)
                {
                    var controlledVariable = (ControlledAxialOscillationVariable)GetIntParameter(ARScalarIds.ARProcedureOscillationAxialControlledVariable);
                    switch (controlledVariable)
                    {
                        case ControlledAxialOscillationVariable.AxialDisplacement:
                            return ControlledOscillationVariable.AxialDisplacement;
                        case ControlledAxialOscillationVariable.AxialPercentStrain:
                            return ControlledOscillationVariable.AxialPercentStrain;
                        default:
                            return ControlledOscillationVariable.AxialStrain;
                    }
                }

                // ControlledVariableScalar is virtual, so a derived step decides which scalar
                // holds the choice. The no-strain-rate form goes through ConvertFromNoStrainRate,
                // the with-strain-rate form is a direct cast, and any other scalar id reads as
                // Strain.
                Guid controlScalar = ControlledVariableScalar;
                int scalarValue = GetIntParameter(controlScalar);

                if (controlScalar == ARScalarIds.ARProcedureOscillationControlledVariable)
                {
                    return GetControlledOscillationVariable((ControlledOscillationVariableNoStrainRate)scalarValue);
                }

                if (controlScalar == ARScalarIds.ARProcedureOscillationControlledVariableWithStrainRate)
                {
                    return (ControlledOscillationVariable)scalarValue;
                }

                return ControlledOscillationVariable.Strain;
            }
            // Mirrors the getter. On linear geometry, any non-axial value is written as
            // AxialStrain. Otherwise, a value with no entry in ConvertFromNoStrainRate, such as
            // StrainRate, is written to the no-strain-rate scalar as its Torque value, and an
            // unrecognised scalar id leaves storage untouched.
            set
            {
                if (IsLinearGeometry)
                {
                    ControlledAxialOscillationVariable controlledVariable = ControlledAxialOscillationVariable.AxialStrain;
                    switch (value)
                    {
                        case ControlledOscillationVariable.AxialDisplacement:
                            controlledVariable = ControlledAxialOscillationVariable.AxialDisplacement;
                            break;
                        case ControlledOscillationVariable.AxialPercentStrain:
                            controlledVariable = ControlledAxialOscillationVariable.AxialPercentStrain;
                            break;
                    }

                    SetIntParameter(ARScalarIds.ARProcedureOscillationAxialControlledVariable, (int)controlledVariable);
                }
                else
                {
                    Guid controlScalar = ControlledVariableScalar;
                    if (controlScalar == ARScalarIds.ARProcedureOscillationControlledVariable)
                    {
                        SetIntParameter(controlScalar, (int)GetControlledOscillationVariableNoStrainRate(value));
                    }
                    else if (controlScalar == ARScalarIds.ARProcedureOscillationControlledVariableWithStrainRate)
                    {
                        SetIntParameter(controlScalar, (int)value);
                    }
                    else
                    {
                        // Do nothing
                    }
                }
            }
        }

        /// <summary>
        /// StrainRate counts as strain control here, as it does in the static IsControllingStrain.
        /// </summary>
        public bool ControllingStrain
        {
            get
            {
                var controlledVariable = Controlling;
                return controlledVariable == ControlledOscillationVariable.Displacement ||
                       controlledVariable == ControlledOscillationVariable.Strain ||
                       controlledVariable == ControlledOscillationVariable.PercentStrain ||
                       controlledVariable == ControlledOscillationVariable.StrainRate;
            }
        }

        /// <summary>
        /// True for each of the three axial forms, which Controlling returns on linear geometry.
        /// </summary>
        public bool ControllingAxialStrain
        {
            get
            {
                var controlledVariable = Controlling;
                return controlledVariable == ControlledOscillationVariable.AxialStrain ||
                       controlledVariable == ControlledOscillationVariable.AxialPercentStrain ||
                       controlledVariable == ControlledOscillationVariable.AxialDisplacement;
            }
        }

        /// <summary>
        /// Steps without the OSP shear-mode scalar are treated as having OSP disabled.
        /// </summary>
        public OspMode OspMode
        {
            get { return ContainsScalar(RheologyScalarIds.ProcedureOSPShearMode) ? (OspMode)GetIntParameter(RheologyScalarIds.ProcedureOSPShearMode) : OspMode.Disabled; }
        }

        /// <summary>
        /// Torque or stress only. At most one of ControllingStrain, ControllingStress and
        /// ControllingAxialStrain is true, and an unrecognised stored value makes all three false,
        /// leaving GetControlledVariable with no strategy.
        /// </summary>
        public bool ControllingStress
        {
            get
            {
                var controlledVariable = Controlling;
                return controlledVariable == ControlledOscillationVariable.Torque ||
                       controlledVariable == ControlledOscillationVariable.Stress;
            }
        }

        /// <summary>
        /// Gets the controlled variable scalar.
        /// </summary>
        /// <value>The controlled variable scalar.</value>
        public virtual Guid ControlledVariableScalar => ARScalarIds.ARProcedureOscillationControlledVariable;

        /// <summary>
        /// Raw integer of ControlledSteadyFlowVariable. ControllingFlowTorque splits it by numeric
        /// order.
        /// </summary>
        public int ControlledFlowVariable
        {
            get { return GetIntParameter(ARScalarIds.ARProcedureOscillationControlledFlowVariable); }
        }

        /// <summary>
        /// The stored integer is cast without a range check, so a value outside the enum selects no
        /// strategy in GetControlledVariable.
        /// </summary>
        public virtual StrainSampling StrainSamplingType
        {
            get { return (StrainSampling)GetIntParameter(ARScalarIds.ARProcedureControlledStrainType); }
            set { SetIntParameter(ARScalarIds.ARProcedureControlledStrainType, (int)value); }
        }

        /// <summary>
        /// Same rule as StrainSamplingType, applied to the stress strategies.
        /// </summary>
        public virtual StressSampling StressSamplingType
        {
            get { return (StressSampling)GetIntParameter(ARScalarIds.ARProcedureControlledStressType); }
            set { SetIntParameter(ARScalarIds.ARProcedureControlledStressType, (int)value); }
        }

        /// <summary>
        /// Conditioning type, time and cycles feed the settle time computed in
        /// SetSettleAndSampleTime, and no one-period minimum is applied to them.
        /// </summary>
        public TimeOrCycles ConditioningType
        {
            get { return (TimeOrCycles)GetIntParameter(ARScalarIds.ARProcedureOscillationConditioningType); }
            set { SetIntParameter(ARScalarIds.ARProcedureOscillationConditioningType, (int)value); }
        }

        public double ConditioningTime
        {
            get { return GetParameter(ARScalarIds.ARProcedureConditioningTime); }
            set { SetParameter(ARScalarIds.ARProcedureConditioningTime, value); }
        }

        public double ConditioningCycles
        {
            get { return GetParameter(ARScalarIds.ARProcedureConditioningCycles); }
            set { SetParameter(ARScalarIds.ARProcedureConditioningCycles, value); }
        }

        /// <summary>
        /// Sampling type, time and cycles feed GetSampleTime, where a fixed time is raised to at
        /// least one period of the frequency.
        /// </summary>
        public TimeOrCycles SamplingType
        {
            get { return (TimeOrCycles)GetIntParameter(ARScalarIds.ARProcedureOscillationSamplingType); }
            set { SetIntParameter(ARScalarIds.ARProcedureOscillationSamplingType, (int)value); }
        }

        public double SamplingTime
        {
            get { return GetParameter(ARScalarIds.ARProcedureSamplingTime); }
            set { SetParameter(ARScalarIds.ARProcedureSamplingTime, value); }
        }

        public double SamplingCycles
        {
            get { return GetParameter(ARScalarIds.ARProcedureSamplingCycles); }
            set { SetParameter(ARScalarIds.ARProcedureSamplingCycles, value); }
        }

        public virtual bool GetStartingGuessFromPreviousStep => false;

        public virtual bool SupportsStartingGuessFromPreviousStep => false;

        public virtual bool SupportsHarmonics => true;

        public virtual bool DoOverrideInitialControlledValue => false;

        public virtual double OverriddenInitialControlledValue => double.NaN;

        /// <summary>
        /// Realtime variables.
        /// </summary>
        /// <value>The realtime variables.</value>
        public override Guid[] RealTimeVariables => OscillationRealTimeVariables;

        /// <summary>
        /// Gets the current point realtime variables.
        /// </summary>
        /// <value>The current point realtime variables.</value>
        public override Guid[] CurrentPointRealTimeVariables => OscillationCurrentPointRealTimeVariables;

        /// <summary>
        /// Gets or sets a value indicating whether to [do store waveform].
        /// </summary>
        /// <value><c>true</c> if [do store waveform]; otherwise, <c>false</c>.</value>
        public bool DoStoreWaveform
        {
            // Controls only whether StoreWaveForm attaches the waveform to result rows. The
            // instrument's last-waveform fields are updated either way.
            get { return GetBoolParameter(RheologyScalarIds.ProcedureSaveWaveform); }
            set { SetBoolParameter(RheologyScalarIds.ProcedureSaveWaveform, value); }
        }

        /// <summary>
        /// Together with CanDownloadWaveform, gates the waveform download, its storage and the
        /// PointGraph panel. Derived steps may turn it off.
        /// </summary>
        public virtual bool AllowWaveform => true;

        public bool CanDownloadWaveform => Instrument.CanDownloadWaveform;

        /// <summary>
        /// Termination and equilibrium variable ids are the Guids stored in the step's
        /// oscillation-specific scalars.
        /// </summary>
        public override Guid StepTerminationBoundsCheckVariableId => GetGuidParameter(ARScalarIds.ARProcedureOscTerminationVariable);

        public override Guid StepTerminationEquilibriumVariableId => GetGuidParameter(ARScalarIds.ARProcedureOscEquilibriumVariable);

        /// <summary>
        /// Cast to ArSamplingRateType by GetActualPointCountSampling. CheckContents copies
        /// ARProcedureSamplingRateType into this scalar when only that one is present.
        /// </summary>
        public OscillationSamplingRateType OscillationSamplingRateType
        {
            get { return (OscillationSamplingRateType)GetIntParameter(ARScalarIds.ARProcedureOscillationSamplingRateType); }
            set { SetIntParameter(ARScalarIds.ARProcedureOscillationSamplingRateType, (int)value); }
        }

        public double LowestFrequency
        {
            // Without a ramp, the start frequency scalar stands in as the lowest frequency.
            get { return FrequencyRamp != null ? FrequencyRamp.LowestFrequency : GetParameter(RheologyScalarIds.ProcedureFrequency); }
        }

        /// <summary>
        /// True only for strain control with Fast or Continuous sampling. Precision and
        /// NonIterative strain sampling, and all stress or axial control, give false.
        /// </summary>
        public bool UsesMapping
        {
            get { return ControllingStrain && ((StrainSamplingType == StrainSampling.Fast) || (StrainSamplingType == StrainSampling.Continuous)); }
        }

        /// <summary>
        /// Gets a value indicating whether [allow step repeat].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [allow step repeat]; otherwise, <c>false</c>.
        /// </value>
        public override bool AllowStepRepeat => true;

        /// <summary>
        /// Gets the type of the frequency ramp.
        /// </summary>
        /// <value>The type of the frequency ramp.</value>
        protected virtual FrequencyRampType FrequencyRampType => FrequencyRampType.Single;

        /// <summary>
        /// Always true, so the ramp-end test in PerformStep depends only on RequireAbortStep and
        /// IsRampEnded.
        /// </summary>
        protected static bool AnyDataStored => true;

        /// <summary>
        /// Gets a value indicating whether [allow last point text].
        /// </summary>
        /// <value><c>true</c> if [allow last point text]; otherwise, <c>false</c>.</value>
        protected virtual bool AllowLastPointText => true;

        /// <summary>
        /// Gets or sets the point count.
        /// </summary>
        /// <value>The point count.</value>
        protected int PointCount
        {
            get { return _pointCount; }
            // Also writes NumberOfPoints, keeping the base count equal to _pointCount.
            set
            {
                _pointCount = value;
                NumberOfPoints = value;
            }
        }

        /// <summary>
        /// Gets or sets the number of points in a full (decade spacing) frequancy sweep.
        /// </summary>
        /// <value>The number of points in a full frequancy sweep.</value>
        protected int FullPointCount { get; set; }

        /// <summary>
        /// Gets the time to allow the material to settle.
        /// </summary>
        /// <value>The settle time.</value>
        protected double SettleTime => _settleTime;

        /// <summary>
        /// Gets the time to allow sampling.
        /// </summary>
        /// <value>The sampling time.</value>
        protected double SampleTime => _sampleTime;

        /// <summary>
        /// Relies on enum order. Any value numerically below AngularVelocity, which includes Torque
        /// and the stress choice checked in CheckFlowVariableParameter, is torque control. Every
        /// other value is velocity control.
        /// </summary>
        protected bool ControllingFlowTorque => ControlledFlowVariable < (int)ControlledSteadyFlowVariable.AngularVelocity;

        protected bool ControllingFlowVelocity => !ControllingFlowTorque;

        /// <summary>
        /// Gets the current point.
        /// </summary>
        /// <value>The point.</value>
        protected ArOscillationPoint Point => _controlledVariable.Point;

        /// <summary>
        /// Gets the controlled variable.
        /// </summary>
        /// <value>The controlled variable.</value>
        protected OscillationControlledVariable ControlledVariable => _controlledVariable;

        /// <summary>
        /// Gets or sets the time the current point started.
        /// </summary>
        /// <value>The time point started.</value>
        protected DateTime TimePointStarted { get; set; }

        /// <summary>
        /// Gets or sets when the last point was done.
        /// </summary>
        /// <value>The time of last point.</value>
        protected DateTime TimeOfLastPoint { get; set; }

        /// <summary>
        /// TransientDataCollector
        /// </summary>
        protected TransientDataCollector TransientDataCollector { get; set; }

        /// <summary>
        /// Gets a value indicating whether [use time between images].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [use time between images]; otherwise, <c>false</c>.
        /// </value>
        protected virtual bool UseTimeBetweenImages
        {
            // When false, FinishStoreOscillationPoints calls StoreImageIfRequired with an explicit
            // 0 instead of the time-between-images form.
            get { return false; }
        }

        /// <summary>
        /// When set, PerformStep's cleanup resumes instrument background activity after stopping
        /// transient acquisition.
        /// </summary>
        private bool BackgroundSuspended { get; set; }

        /// <summary>
        /// Gets or sets the normal force before the point (only valid data for force tracking).
        /// </summary>
        /// <value>The normal force before the point.</value>
        private double NormalForceBeforePoint { get; set; }

        /// <summary>
        /// When set, and neither axial control nor OSP is active, the transient collector records
        /// force, plus gap when the instrument reports a valid gap.
        /// </summary>
        private bool CollectForceAndGap => GetBoolParameter(ARScalarIds.ArProcedureTransientCollectForceAndGap);

        /// <summary>
        /// A negative stored divider is clamped to 0, so -3 becomes 0. The result becomes the
        /// collector's CollectionRate.
        /// </summary>
        private int RateDivider
        {
            get
            {
                int rateDivider = GetIntParameter(ARScalarIds.ArProcedureTransientRateDivider);
                if (rateDivider < 0)
                {
                    rateDivider = 0;
                }

                return rateDivider;
            }
        }

        #endregion //Properties

        #region Methods

        /// <summary>
        /// Determines whether [is transient acq mode] [the specified procedure].
        /// </summary>
        /// <param name="procedure">The procedure.</param>
        /// <returns><c>true</c> if [is transient acq mode] [the specified procedure]; otherwise, <c>false</c>.</returns>
        public static bool IsTransientAcqMode(IProcedure procedure)
        {
            // Reads the scalar pool directly, so it works without a step instance. A procedure
            // lacking the acquisition-mode scalar is not transient.
            if (procedure.ScalarPool.ContainsScalar(RheologyScalarIds.ProcedureOscAcqMode))
            {
                if ((int)OscillationAcquisitionMode.Transient == procedure.ScalarPool.GetScalar(RheologyScalarIds.ProcedureOscAcqMode).GetInt())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Scalar ids handed to the strain and axial parameter checks. They are virtual so a
        /// derived step can check different scalars.
        /// </summary>
        protected virtual Guid ProcedureDisplacementId => RheologyScalarIds.ProcedureOscillatoryDisplacement;

        protected virtual Guid ProcedureStrainId => RheologyScalarIds.ProcedureOscillatoryStrain;

        protected virtual Guid ProcedureStrainPercentId => RheologyScalarIds.ProcedureOscillatoryStrainPercent;

        protected virtual Guid ProcedureAxialDisplacementId => ARScalarIds.ArProcedureOscillatoryAxialDisplacement;

        protected virtual Guid ProcedureAxialStrainId => ARScalarIds.ArProcedureOscillatoryAxialStrain;

        protected virtual Guid ProcedureAxialStrainPercentId => ARScalarIds.ArProcedureOscillatoryAxialStrainPercent;

        /// <summary>
        /// Converts the frequency ramp type entered.
        /// </summary>
        /// <param name="scalarBucket">The scalar bucket.</param>
        /// <returns>The multi frequency type.</returns>
        public static FrequencyRampType ConvertFrequencyRampTypeEntered(ScalarBucket scalarBucket)
        {
            // Surge-creep and magnitude ramps always run at one frequency. A frequency ramp stores
            // its FrequencyRampType directly in the select scalar. Every other ramp type stores a
            // MultiFrequencyRampType, which the overload below converts.
            var procType = (OscillationRampType)scalarBucket[ScalarIds.RampType].GetInt();
            switch (procType)
            {
                case OscillationRampType.SurgeCreepFrequency:
                case OscillationRampType.MagRampFrequency:
                    return FrequencyRampType.Single;

                case OscillationRampType.Frequency:
                    return (FrequencyRampType)scalarBucket[RheologyScalarIds.ProcedureFrequencyTypeSelect].GetInt();

                default:
                    return ConvertFrequencyRampTypeEntered((MultiFrequencyRampType)scalarBucket[RheologyScalarIds.ProcedureFrequencyRampType].GetInt());
            }
        }

        /// <summary>
        /// Converts the frequency ramp type entered.
        /// </summary>
        /// <param name="rampTypeEntered">The ramp type entered.</param>
        /// <returns>The frequency ramp type.</returns>
        public static FrequencyRampType ConvertFrequencyRampTypeEntered(MultiFrequencyRampType rampTypeEntered)
        {
            // Maps each entry member to its FrequencyRampType. The default label sits beside
            // Linear, so an unrecognised value becomes Linear.
            FrequencyRampType rampType;
            switch (rampTypeEntered)
            {
                default:
                case MultiFrequencyRampType.Linear:
                    rampType = FrequencyRampType.Linear;
                    break;
                case MultiFrequencyRampType.Log:
                    rampType = FrequencyRampType.Log;
                    break;
                case MultiFrequencyRampType.Single:
                    rampType = FrequencyRampType.Single;
                    break;
                case MultiFrequencyRampType.Discrete:
                    rampType = FrequencyRampType.Discrete;
                    break;
            }

            return rampType;
        }




        /// <summary>
        /// Calculates the settle or sample time.
        /// </summary>
        /// <param name="frequencyHz">The frequency in Hertz.</param>
        /// <param name="type">The type.</param>
        /// <param name="constantTime">The constant time.</param>
        /// <param name="numberOfCycles">The number of cycles.</param>
        /// <param name="isSampleTime">If true, calc Sample time else settle time.</param>
        /// <returns>new time</returns>
        public static double CalculateSettleOrSampleTime(double frequencyHz, TimeOrCycles type, double constantTime, double numberOfCycles,
                                                         bool isSampleTime)
        {
            // In cycle mode the time is cycles divided by frequency, so 5 cycles at 2 Hz gives
            // 2.5. In time mode the constant is used, and for sampling only it is raised to one
            // period: 0.1 at 2 Hz becomes 0.5, while a settle time of 0.1 stays 0.1.
            double newSettleOrSampleTime;
            if (type == TimeOrCycles.Cycles)
            {
                newSettleOrSampleTime = CalculateTime(0, numberOfCycles, frequencyHz);
            }
            else
            {
                newSettleOrSampleTime = CalculateTime(constantTime, 0, frequencyHz);

                // At 0 Hz the period 1/0 is positive infinity, so a fixed sample time is raised to
                // infinity and then capped to MaxSettleOrSampleTime.
                if (isSampleTime)
                {
                    if (newSettleOrSampleTime < 1.0 / frequencyHz)
                    {
                        newSettleOrSampleTime = 1.0 / frequencyHz;
                    }
                }
            }

            return newSettleOrSampleTime > MaxSettleOrSampleTime ? MaxSettleOrSampleTime : newSettleOrSampleTime;
        }

        /// <summary>
        /// Calculates the time.
        /// </summary>
        /// <param name="constantTime">The constant time.</param>
        /// <param name="inverseProportionalTime">The inverse proportional time.</param>
        /// <param name="value">The frequency/angular frequency value.</param>
        /// <returns>The new time.</returns>
        public static double CalculateTime(double constantTime, double inverseProportionalTime, double value)
        {
            // Adds a term inversely proportional to value, so (1, 10, 5) gives 3. A magnitude at
            // or below 1e-35, zero included, skips the division and returns constantTime alone.
            if (Math.Abs(value) > 1e-35)
            {
                return constantTime + (inverseProportionalTime / value);
            }

            return constantTime;
        }

        /// <summary>
        /// Total amplitude multiplier: 1 for the fundamental plus each positive harmonic ratio.
        /// Ratios [0.5, 0, -1, 0.2] give 1.7, and a bucket without ratios still gets 1 written.
        /// </summary>
        public static void CalculateTotalMultiplier(ScalarBucket scalarBucket)
        {
            var accumulatedMultiplier = 1.0;
            if (scalarBucket.Contains(ARScalarIds.ARProcedureHarmonicRatio))
            {
                Scalar harmonicMultipliers = scalarBucket[ARScalarIds.ARProcedureHarmonicRatio];
                for (int ii = 0; ii < harmonicMultipliers.Count; ii++)
                {
                    double multiplierToUse = harmonicMultipliers.GetDouble(ii);
                    if (multiplierToUse > 0)
                    {
                        accumulatedMultiplier += multiplierToUse;
                    }
                }
            }

            scalarBucket[ARScalarIds.ARProcedureTotalMultiplier].SetNumericValue(accumulatedMultiplier);
        }

        /// <summary>
        /// Bucket-only form of ControllingStrain. It has no linear-geometry branch, so it reads
        /// only the rotational controlled-variable scalars.
        /// </summary>
        public static bool IsControllingStrain(ScalarBucket scalarBucket)
        {
            var controlledVariable = GetControlledVariable(scalarBucket);
            return controlledVariable == ControlledOscillationVariable.Displacement ||
                   controlledVariable == ControlledOscillationVariable.Strain ||
                   controlledVariable == ControlledOscillationVariable.PercentStrain ||
                   controlledVariable == ControlledOscillationVariable.StrainRate;
        }

        public static ControlledOscillationVariable GetControlledVariable(ScalarBucket scalarBucket)
        {
            ControlledOscillationVariable returnValue;
            // The with-strain-rate scalar wins when both exist. Otherwise the no-strain-rate value
            // goes through ConvertFromNoStrainRate, and out-of-range values read as Torque.
            if (scalarBucket.Contains(ARScalarIds.ARProcedureOscillationControlledVariableWithStrainRate))
            {
                returnValue = (ControlledOscillationVariable)scalarBucket[ARScalarIds.ARProcedureOscillationControlledVariableWithStrainRate].GetInt();
            }
            else
            {
                returnValue = GetControlledOscillationVariable((ControlledOscillationVariableNoStrainRate)scalarBucket[ARScalarIds.ARProcedureOscillationControlledVariable].GetInt());
            }

            return returnValue;
        }

        /// <summary>
        /// Handle when the oscillation controlled type has changed.
        /// </summary>
        /// <param name="scalarBucket">The scalar bucket.</param>
        public static void OscillationControlledTypeChanged(ScalarBucket scalarBucket)
        {
            // Keeps ARProcedureIsContinuous consistent with the controlled variable and sampling
            // type, so it should be called after either changes.
            bool isContinuous = IsContinuous(scalarBucket);
            scalarBucket[ARScalarIds.ARProcedureIsContinuous].SetValue(isContinuous);
        }

        public static bool IsContinuous(ScalarBucket scalarBucket)
        {
            bool isContinuous;
            // Anything not strain controlled, axial control included, is judged by the stress
            // sampling type.
            if (IsControllingStrain(scalarBucket))
            {
                StrainSampling samplingType = (StrainSampling)scalarBucket[ARScalarIds.ARProcedureControlledStrainType].GetInt();
                isContinuous = samplingType == StrainSampling.Continuous;
            }
            else
            {
                StressSampling samplingType = (StressSampling)scalarBucket[ARScalarIds.ARProcedureControlledStressType].GetInt();
                isContinuous = (samplingType == StressSampling.Continuous);
            }

            return isContinuous;
        }

        public static bool IsOspFlow(ScalarBucket scalarBucket)
        {
            // A missing OSP scalar means the step is not in shear-flow mode.
            bool isOspFlow = false;

            if (scalarBucket.Contains(RheologyScalarIds.ProcedureOSPShearMode))
            {
                isOspFlow = scalarBucket.Get(RheologyScalarIds.ProcedureOSPShearMode).GetInt() == (int)OspMode.ShearFlow;
            }

            return isOspFlow;
        }

        /// <summary>
        /// Returns true if the superimposed flow property is supported.
        /// </summary>
        /// <param name="step">The step.</param>
        /// <returns><c>true</c> if superimposed flow is supported; otherwise, <c>false</c>.</returns>
        public static bool IsSuperimposedFlowSupported(IProcedure step)
        {
            // Start a transaction
            using (Transaction.On(step))
            {
                // Superimposed flow is allowed for any non-continuous oscillation, and for
                // continuous oscillation in OSP shear-flow mode. The reads run inside a
                // transaction on the step.
                return !IsContinuous(step.ScalarPool.MainBucket) || IsOspFlow(step.ScalarPool.MainBucket);
            }
        }

        /// <summary>
        /// Inits the parameters.
        /// </summary>
        /// <param name="procedure">The procedure.</param>
        /// <param name="instrument">The instrument.</param>
        public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
        {
            // Adds every scalar the step uses before InitializeDerivedParameters runs at the end,
            // because the scalar handler there reads them. The temperature, frequency and
            // termination groups go through virtual methods, so derived steps can change them.
            AddTemperatureScalars(procedure);

            AddScalar(procedure, ARScalarIds.ARProcedureOscillationControlledVariable, instrument);
            AddScalar(procedure, ARScalarIds.ARProcedureOscillationAxialControlledVariable, instrument);
            AddScalar(procedure, RheologyScalarIds.ProcedureOscillatoryTorque, instrument);
            AddScalar(procedure, RheologyScalarIds.ProcedureOscillatoryStress, instrument);

            AddScalar(procedure, RheologyScalarIds.ProcedureOscillatoryDisplacement, instrument);
            AddScalar(procedure, RheologyScalarIds.ProcedureOscillatoryStrain, instrument);
            AddScalar(procedure, RheologyScalarIds.ProcedureOscillatoryStrainPercent, instrument);
            AddScalar(procedure, ARScalarIds.ArProcedureOscillatoryAxialDisplacement, instrument);
            AddScalar(procedure, ARScalarIds.ArProcedureOscillatoryAxialStrain, instrument);
            AddScalar(procedure, ARScalarIds.ArProcedureOscillatoryAxialStrainPercent, instrument);
            AddFrequencyScalars(procedure, instrument);

            AddScalar(procedure, RheologyScalarIds.ProcedureTorque, instrument);
            AddScalar(procedure, RheologyScalarIds.ProcedureStress, instrument);
            // Steady torque, and angular velocity below it, are set to 0 right after being added,
            // so the flow settings start at zero.
            procedure.ScalarPool[RheologyScalarIds.ProcedureTorque].SetValue(0.0);

            AddScalar(procedure, RheologyScalarIds.ProcedureAngularVelocity, instrument);
            AddScalar(procedure, RheologyScalarIds.ProcedureShearRate, instrument);
            procedure.ScalarPool[RheologyScalarIds.ProcedureAngularVelocity].SetValue(0.0);

            AddScalar(procedure, RheologyScalarIds.ProcedureSaveWaveform, instrument);
            AddScalar(procedure, RheologyScalarIds.ProcedureSaveImage, instrument);
            AddScalar(procedure, RheologyScalarIds.ProcedureImageTime, instrument);

            AddScalar(procedure, ARScalarIds.ARProcedureOscillationConditioningType, instrument);
            AddScalar(procedure, ARScalarIds.ARProcedureConditioningTime, instrument);
            AddScalar(procedure, ARScalarIds.ARProcedureConditioningCycles, instrument);

            AddScalar(procedure, ARScalarIds.ARProcedureOscillationSamplingType, instrument);
            AddScalar(procedure, ARScalarIds.ARProcedureSamplingTime, instrument);
            AddScalar(procedure, ARScalarIds.ARProcedureSamplingCycles, instrument);

            AddScalar(procedure, ARScalarIds.ARProcedureStoreHarmonicsSeparateZones, instrument);
            AddScalar(procedure, ARScalarIds.ARProcedureHarmonicRatioOrAnalysis, instrument);
            AddScalar(procedure, ARScalarIds.ARProcedureLowerTorqueLimit, instrument);
            AddScalar(procedure, ARScalarIds.ARProcedureInitialOscillatoryTorque, DefaultInitialTorque);
            // The harmonic analysis list gets 8 entries. The ratio list gets
            // instrument.MaxHarmonic - 1 entries.
            AddListScalar(procedure, ARScalarIds.ARProcedureHarmonicAnalysis, 8);
            AddListScalar(procedure, ARScalarIds.ARProcedureHarmonicRatio, instrument.MaxHarmonic - 1);

            // The null cast selects the ArInstrument overload of AddScalar rather than the
            // overload taking a value.
            AddScalar(procedure, RheologyScalarIds.ProcedureSplitDataFrequencyOrTemperature, (ArInstrument)null);

            AddStepTerminationScalars(procedure);

            InitializeDerivedParameters(procedure, instrument);
        }

        /// <summary>
        /// Sets the number of points in the instruement wavefrom
        /// </summary>
        /// <returns>The comms error.</returns>
        /// <remarks>
        /// This method is used because the number of points is read only on the instrument for transient data acquisition
        /// </remarks>
        public ActualCommsError SetWaveformNumberOfPoints()
        {
            if (GetIntParameter(RheologyScalarIds.ProcedureOscAcqMode) == (int)OscillationAcquisitionMode.Transient)
            {
                // No need to change for transient zone
                return ActualCommsError.NoError;
            }

            int numberPoints = GetIntParameter(ARScalarIds.ARProcedureWaveformNumberOfPoints);

            return Instrument.SendNewValue("OSCWAVEPTS", numberPoints);
        }

        public virtual ActualCommsError SetFlowVariable()
        {
            ActualCommsError commErr;

            // When superimposed flow is allowed, sends torque or velocity according to
            // ControlledFlowVariable. Otherwise it commands zero torque.
            if (IsSuperimposedFlowSupported(Step))
            {
                if (ControllingFlowTorque)
                {
                    commErr = SetTorqueFlowVariable(ControlledFlowVariable);
                }
                else
                {
                    commErr = SetVelocityFlowVariable(ControlledFlowVariable);
                }
            }
            else
            {
                return Instrument.MotorControlInternal.SetTorque(0);
            }

            return commErr;
        }

        public virtual ActualCommsError SendInitialTemperature()
        {
            // With no temperature ramp, nothing is sent and NoError is returned.
            return _temperatureRamp?.SendInitialTemperature() ?? ActualCommsError.NoError;
        }

        public ActualCommsError SendMotorMode()
        {
            return Instrument.SendMotorMode(MotorMode);
        }

        /// <summary>
        /// Per-point hooks. The base sends nothing and reports NoTrigger, so derived steps override
        /// only the ones they need.
        /// </summary>
        public virtual ActualCommsError SendSettingsToInstrument(int pointNumber)
        {
            return ActualCommsError.NoError;
        }

        public virtual WaitTerminationReason WaitForNextPointSettings(int pointNumber)
        {
            return WaitTerminationReason.NoTrigger;
        }

        public virtual WaitTerminationReason WaitForNextPoint(int pointNumber)
        {
            return WaitTerminationReason.NoTrigger;
        }

        /// <summary>
        /// If the last run-trail item is a ForceTrackingHandler, lets it act before the point. It
        /// then reads normal force whenever a run trail exists. Under axial control,
        /// StoreOscillationResults stores this NormalForceBeforePoint instead of the point's own
        /// reading.
        /// </summary>
        public ActualCommsError PerformForceTrackingBeforePoint(int pointNumber)
        {
            var commsError = ActualCommsError.NoError;
            if (RunTrail != null)
            {
                var handler = RunTrail.FindLastItem(-1) as ForceTrackingHandler;
                if (handler != null)
                {
                    commsError = handler.BeforePoint(this);
                }

                if (commsError.IsNoError)
                {
                    double normalForce;
                    commsError = Instrument.ReadNormalForce(out normalForce);
                    NormalForceBeforePoint = normalForce;
                }
            }

            return commsError;
        }

        /// <summary>
        /// Counterpart run after the point. It reads no force.
        /// </summary>
        public ActualCommsError PerformForceTrackingAfterPoint(int pointNumber)
        {
            var commsError = ActualCommsError.NoError;
            if (RunTrail != null)
            {
                var handler = RunTrail.FindLastItem(-1) as ForceTrackingHandler;
                if (handler != null)
                {
                    commsError = handler.AfterPoint(this);
                }
            }

            return commsError;
        }

        /// <summary>
        /// Finds an AutoStrainAdjustHandler second from the end of the run trail and passes it the
        /// torque, requested displacement and last stored gap. On success, displacement becomes the
        /// handler's commanded value, and autoStrainActive reports whether the handler is enabled.
        /// </summary>
        public ActualCommsError PerformAutoStrain(int pointNumber, double torque, ref double displacement, out bool displacementChanged, out bool autoStrainActive)
        {
            var commsError = ActualCommsError.NoError;
            displacementChanged = false;
            autoStrainActive = false;

            if (RunTrail != null)
            {
                var handler = RunTrail.FindLastItem(-2) as AutoStrainAdjustHandler;
                if (handler != null)
                {
                    autoStrainActive = handler.Enabled;

                    // NaN when no result row exists yet, so the handler gets no gap for the first
                    // point.
                    double gap = double.NaN;
                    if (Results != null && Results.PointCount > 0)
                    {
                        gap = Results.GetDouble(VariableConstants.Gap, Results.PointCount - 1);
                    }

                    commsError = handler.BeforePoint(pointNumber, this, torque, displacement, gap, out displacementChanged);
                    if (commsError.IsNoError)
                    {
                        displacement = handler.CommandedDisplacement;
                    }
                }
            }

            return commsError;
        }

        public void OnTriggerOscillation()
        {
            // Marks the trigger moment in UTC. DoOscillationPoint sets the same property.
            TimePointStarted = DateTime.UtcNow;
        }

        public virtual ActualCommsError AbortOscillation()
        {
            // Sent without waiting for a reply. PerformStep sends it again in its finally block,
            // so it may go out twice in one run.
            return Instrument.SendCommsRequest("OSCABORT", CommsRequestFlags.NoResponseRequired);
        }

        public bool IsRampEnded()
        {
            // Tests PointsDoneCount against the virtual IsRampEnded rule.
            return IsRampEnded(PointsDoneCount);
        }

        public virtual ActualCommsError StoreStandardOscillationResults(int pointNumber, bool isIntermediatePoint)
        {
            // One more than the profile count, to include the fundamental. A profile of two
            // harmonics therefore stores entries at indices 0 to 2.
            int harmonicCount = _harmonicProfile.Count + 1;
            var temperature = Point.GetTemperature(0);
            var temperatureWithFlag = new ValueAndFlags(temperature, CheckTemperatureResultValue(temperature));

            WaveFormReadComms waveForm;
            // The waveform is downloaded before the results transaction. A download error does not
            // stop the numeric rows, but it keeps FinishStoreOscillationPoints from storing the
            // waveform and is what this method returns.
            ActualCommsError commsError = RequestWaveForm(out waveForm);

            var results = GetResultsForPoint(pointNumber);
            using (Transaction.On(Results))
            {
                // Row where this point's data starts, used to attach the waveform and to back up
                // the point.
                int firstIndex = results.PointCount;

                if (harmonicCount > 1)
                {
                    // Analysis-only mode stores one fundamental row and adds each harmonic's
                    // torque and displacement as extra columns on it. Harmonics above 9 have no
                    // columns and are skipped. Harmonic n uses table entry n - 2, so harmonic 3
                    // uses the second pair.
                    if (_harmonicProfile.HarmonicAnalysisOnly)
                    {
                        StoreOscillationResults(results, Point, 0, temperatureWithFlag, isIntermediatePoint, false);
                        StoreHarmonicAnalysisFundamentalResults(results, Point);
                        for (int index = 0; index < _harmonicProfile.Count; index++)
                        {
                            int harmonicNumber = _harmonicProfile.GetNonZeroHarmonicNumber(index);
                            if (harmonicNumber <= 9)
                            {
                                StoreHarmonicAnalysisOnlyResults(results, Point, index + 1, IsLinearGeometry ?
                                    HarmonicVariablesAxial[harmonicNumber - 2] :
                                    HarmonicVariablesRotational[harmonicNumber - 2]);
                            }
                        }
                    }
                    else
                    {
                        // With separate zones, harmonic index i goes to zone i. Zones after the
                        // first back up their row immediately, because the block's final
                        // BackupPoint covers only the row in results.
                        if (_harmonicProfile.StoreHarmonicsToSeparateZones)
                        {
                            for (int index = 0; index < harmonicCount; index++)
                            {
                                var zoneResults = GetResults(index);
                                using (Transaction.On(zoneResults))
                                {
                                    StoreOscillationResults(zoneResults, Point, index, temperatureWithFlag, isIntermediatePoint, (index > 0));
                                }
                            }
                        }
                        else
                        {
                            // Otherwise every harmonic, fundamental first, becomes its own row in
                            // the same matrix.
                            for (int index = 0; index < harmonicCount; index++)
                            {
                                StoreOscillationResults(results, Point, index, temperatureWithFlag, isIntermediatePoint, false);
                            }
                        }
                    }
                }
                else
                {
                    StoreOscillationResults(results, Point, 0, temperatureWithFlag, isIntermediatePoint, false);
                }

                // With harmonics, the waveform and images go to Results rather than to the point's
                // matrix.
                FinishStoreOscillationPoints(firstIndex, (harmonicCount > 1) ? Results : results, waveForm, commsError);
                results.Zone.BackupPoint(firstIndex);
            }
            return commsError;
        }

        public double StoreOscillationResults(ResultsMatrix results, ArOscillationPoint point, int index, ValueAndFlags temperature, bool isIntermediatePoint, bool doBackupPoint)
        {
            // Skips the whole row and returns -1 when the rotational torque check rejects the
            // point. Otherwise it returns the point's time.
            if (DoStoreOscillationResults(point, index))
            {
                var gap = Point.GetGap(index);
                var time = point.GetTime(index);

                // The new row is appended, so its index is the row count before AddPoint.
                int resultIndex = results.PointCount;
                results.AddPoint();

                SetValueInResults(results, VariableConstants.ZoneTimeSeconds, resultIndex, time);
                SetValueInResults(results, VariableConstants.Temperature, resultIndex, temperature);
                SetValueInResults(results, ARVariableConstants.UppHeatSinkTemperature, resultIndex, Point.GetUppHeatSinkTemperature(index));
                SetValueInResults(results, ARVariableConstants.LppHeatSinkTemperature, resultIndex, Point.GetLppHeatSinkTemperature(index));
                SetValueInResults(results, ARVariableConstants.CirculatorSetTemperature, resultIndex, Point.GetCirculatorSetTemperature(index));
                SetValueInResults(results, ARVariableConstants.CirculatorTemperature, resultIndex, Point.GetCirculatorTemperature(index));
                // The instrument frequency is stored as angular frequency.
                SetValueInResults(results, VariableConstants.AngularFrequency, resultIndex, ArInstrumentConversion.FrequencyToAngularFrequency(point.GetFrequency(index)));
                var phase = point.GetPhase(index);
                SetValueInResults(results, VariableConstants.RawPhase, resultIndex, phase, CheckPhaseResultValue(phase));
                SetValueInResults(results, VariableConstants.Gap, resultIndex, gap.InstrumentGap);

                double normalForce;
                // Rotational control stores torque, displacement and flow values along with the
                // point's own normal force. Axial control uses the force read before the point,
                // and stores force and axial displacement only when OSP is off.
                if (!ControllingAxialStrain)
                {
                    normalForce = point.GetNormalForce(index);
                    StoreOscillationResultsRotational(results, resultIndex, point, index, isIntermediatePoint);
                }
                else
                {
                    normalForce = NormalForceBeforePoint;
                    if (OspMode == OspMode.Disabled)
                    {
                        StoreOscillationResultsAxial(results, resultIndex, point, index);
                    }
                }

                // OSP modes add their own columns. 2D oscillation stores axial components, and
                // shear flow stores dynamic magnitudes, phases and steady-shear values.
                if (OspMode == OspMode.Osillation2D)
                {
                    StoreOscillationResultsOspAxialComponents(results, resultIndex, point, index);
                }

                if (OspMode == OspMode.ShearFlow)
                {
                    StoreOscillationResultsOspStdyShear(results, resultIndex, point, index);
                }

                // Normal force is flagged against limits by magnitude, so -5 and 5 get the same
                // flag. This write comes after the OSP columns.
                SetValueInResults(results, VariableConstants.NormalForce, resultIndex, normalForce, TestValueLimits.CheckNormalForceResultValue(Math.Abs(normalForce), Instrument.ExperimentOptionsInternal.AllStepsOptions));

                StoreAdditionalStepResults(results, resultIndex, isIntermediatePoint);

                // Accessory values and force-tracking results are stored only for final points,
                // never for intermediate ones.
                if (!isIntermediatePoint && Accessories != null)
                {
                    Accessories.StoreValuesIfRequired(results, resultIndex, time, StepStartTime, RunTrail, Point as IArBlockData, true);
                }

                if (!isIntermediatePoint)
                {
                    StoreForceTrackingResults(results, resultIndex);
                }

                // Set by the separate-zone harmonic path for zones after the first.
                if (doBackupPoint)
                {
                    results.Zone.BackupPoint(resultIndex);
                }

                return time;
            }

            return -1;
        }

        /// <summary>
        /// Stores the force tracking results.
        /// </summary>
        /// <param name="results">The results.</param>
        /// <param name="index">The point index.</param>
        private void StoreForceTrackingResults(ResultsMatrix results, int index)
        {
            if (RunTrail != null)
            {
                // Only a ForceTrackingHandler found last in the run trail stores values, the same
                // lookup the force-tracking calls use.
                var handler = RunTrail.FindLastItem(-1) as ForceTrackingHandler;
                if (handler != null)
                {
                    handler.StoreResults(results, index);
                }
            }
        }

        private bool DoStoreOscillationResults(ArOscillationPoint point, int index)
        {
            // A rotational point is kept only when CheckDoStorePoint returns an empty message, and
            // that call also updates the last-point text. Axial points are always kept.
            if (!ControllingAxialStrain)
            {
                bool isPointValid;
                var torque = point.GetOscillatoryTorque(index);
                string errorText = CheckDoStorePoint(torque, out isPointValid);

                return errorText.Length == 0;
            }

            return true;
        }

        private void StoreOscillationResultsRotational(ResultsMatrix results, int pointIndex, ArOscillationPoint point, int index, bool isIntermediatePoint)
        {
            var torque = point.GetOscillatoryTorque(index);
            // Limit flags from the options and from the strategy are combined. An otherwise good
            // intermediate point is marked Partial, while out-of-limit flags stay as they are.
            var torqueFlags = CheckOscillatoryTorqueResultValue(torque, index);
            if ((torqueFlags == ResultsValueStoredFlags.StoredOk) && isIntermediatePoint)
            {
                torqueFlags = ResultsValueStoredFlags.Partial;
            }

            SetValueInResults(results, VariableConstants.OscillatoryTorque, pointIndex, torque, torqueFlags);

            var displacement = point.GetOscillatoryDisplacement(index);
            var gap = Point.GetGap(index);
            SetValueInResults(results, VariableConstants.OscillatoryDisplacement, pointIndex, displacement, CheckDisplacementResultValue(displacement, gap));

            // Flow values 1 and 2 carry the steady torque and velocity. The accessory may adjust
            // the velocity before it is checked against the commanded value.
            SetValueInResults(results, VariableConstants.Torque, pointIndex, point.GetFlowValue1(index));

            var velocity = point.GetFlowValue2(index);
            if (Accessories != null)
            {
                velocity = Accessories.AdjustValueToStore(velocity, VariableConstants.Velocity);
            }

            SetValueInResults(results, VariableConstants.Velocity, pointIndex, velocity, CheckFlowVelocityResultValue(velocity));
        }

        private void StoreOscillationResultsAxial(ResultsMatrix results, int pointIndex, ArOscillationPoint point, int index)
        {
            // In axial mode, the point's torque and displacement slots hold force and axial
            // displacement.
            SetValueInResults(results, RheologyVariableConstants.OscForce, pointIndex, point.GetOscillatoryTorque(index));

            var displacement = point.GetOscillatoryDisplacement(index);
            SetValueInResults(results, RheologyVariableConstants.OscAxialDisp, pointIndex, displacement);

            // Record the requested displacement value (Excel readback issue).
            var controlledVariable = ControlledVariable as AxialStrainControlledVariable;
            // Only the axial strategy exposes the displacement it sent, so other strategies store
            // no requested displacement.
            if (controlledVariable != null)
            {
                SetValueInResults(results, ARVariableConstants.ArProcedureOscillatoryAxialDisplacement, pointIndex, controlledVariable.DisplacementValueSent);
            }
        }

        private void StoreOscillationResultsOspAxialComponents(ResultsMatrix results, int pointIndex, ArOscillationPoint point, int index)
        {
            // 2D OSP columns come from flow values 3 and 4 and from the OSP axial readings and
            // phases.
            SetValueInResults(results, VariableConstants.NormalForce, pointIndex, point.GetFlowValue3(index));
            SetValueInResults(results, ARVariableConstants.ARAxialDeltaLength, pointIndex, point.GetFlowValue4(index));
            SetValueInResults(results, RheologyVariableConstants.OspDynDispMagData, pointIndex, point.GetOspAxialDisplacement(index));
            SetValueInResults(results, RheologyVariableConstants.OspDynForceMagData, pointIndex, point.GetOspAxialForce(index));
            SetValueInResults(results, RheologyVariableConstants.OspDynDispPhaseData, pointIndex, point.GetRawPhaseOspAxialDisplacement(index));
            SetValueInResults(results, RheologyVariableConstants.OspDynForcePhaseData, pointIndex, point.GetRawPhaseOspAxialForce(index));
            SetValueInResults(results, ARVariableConstants.RawPhaseOsp, pointIndex, point.GetPhaseOspAxial(index));
        }

        private void StoreOscillationResultsOspStdyShear(ResultsMatrix results, int pointIndex, ArOscillationPoint point, int index)
        {
            // Shear-flow OSP stores the oscillatory torque and displacement as OSP dynamic
            // magnitudes with their raw phases, then the steady-shear velocity and torque.
            SetValueInResults(results, RheologyVariableConstants.OspDynForceMagData, pointIndex, point.GetOscillatoryTorque(index));
            SetValueInResults(results, RheologyVariableConstants.OspDynForcePhaseData, pointIndex, point.GetRawPhaseTorque(index));

            var displacement = point.GetOscillatoryDisplacement(index);
            SetValueInResults(results, RheologyVariableConstants.OspDynDispMagData, pointIndex, displacement);
            SetValueInResults(results, RheologyVariableConstants.OspDynDispPhaseData, pointIndex, point.GetRawPhaseDisplacement(index));

            SetValueInResults(results, ARVariableConstants.RawPhaseOsp, pointIndex, point.GetPhase(index));

            var controlledVariable = ControlledVariable as AxialStrainControlledVariable;
            if (controlledVariable != null)
            {
                SetValueInResults(results, ARVariableConstants.ArProcedureOscillatoryAxialDisplacement, pointIndex, controlledVariable.DisplacementValueSent);
            }

            SetValueInResults(results, VariableConstants.Velocity, pointIndex, point.GetStdyShearVelocity(index));
            SetValueInResults(results, VariableConstants.Torque, pointIndex, point.GetStdyShearTorque(index));
        }

        public virtual string CheckDoStorePoint(double torque, out bool isPointValid)
        {
            var errorMessage = string.Empty;
            isPointValid = true;

            // Only strain control checks a minimum dynamic torque. Other control modes return an
            // empty message and a valid point.
            if (ControllingStrain)
            {
                errorMessage = CheckMinimumValueIfRequired(torque, RheologyLimitID.DynamicTorque,
                    Resources.OscillationTorqueValueTooLow, out isPointValid);
            }

            // When allowed, the last-point text shows the error for an invalid point and is
            // cleared for a valid one.
            if (AllowLastPointText)
            {
                var machineParams = Instrument.RealTimeParameters as IArRealTimeParameters;
                machineParams?.SetShowLastPointText(!isPointValid, isPointValid ? string.Empty : errorMessage);
            }

            return errorMessage;
        }

        public void StoreHarmonicAnalysisOnlyResults(ResultsMatrix results, ArOscillationPoint point, int index, Guid[] harmonicVariables)
        {
            // Writes into the last row, so a row must already exist;
            // StoreStandardOscillationResults adds the fundamental row first. harmonicVariables[0]
            // is torque or force, and [1] is displacement.
            int pointIndex = results.PointCount - 1;

            var torque = point.GetOscillatoryTorque(index);
            SetValueInResults(results, harmonicVariables[0], pointIndex, torque);

            var displacement = point.GetOscillatoryDisplacement(index);
            SetValueInResults(results, harmonicVariables[1], pointIndex, displacement);
        }

        public void StoreHarmonicAnalysisFundamentalResults(ResultsMatrix results, ArOscillationPoint point)
        {
            int pointIndex = results.PointCount - 1;

            // Fundamental raw phases come from index 0. On linear geometry they are stored under
            // the force and axial-displacement names.
            double phase = point.GetRawPhaseTorque(0);
            SetValueInResults(results, IsLinearGeometry ? RheologyVariableConstants.RawPhaseOscForce : RheologyVariableConstants.RawPhaseTorque, pointIndex, phase);

            phase = point.GetRawPhaseDisplacement(0);
            SetValueInResults(results, IsLinearGeometry ? RheologyVariableConstants.RawPhaseAxialDisp : RheologyVariableConstants.RawPhaseDisplacement, pointIndex, phase);
        }

        public ActualCommsError FinishStoreOscillationPoints(int pointNumber, ResultsMatrix results, WaveFormReadComms waveform, ActualCommsError commsError)
        {
            // pointNumber is the point's first row. The waveform is stored only when it was
            // downloaded without error.
            if ((waveform != null) && commsError.IsNoError)
            {
                StoreWaveForm(pointNumber, results, waveform);
            }

            if (UseTimeBetweenImages)
            {
                StoreImageIfRequired(pointNumber, results);
            }
            else
            {
                StoreImageIfRequired(pointNumber, results, 0);
            }

            // Points the real-time display at the zone just written, which for frequency-split
            // steps changes with each frequency.
            if (IsMultiFrequency)
            {
                RealTimeResultsZone = results.Zone;
                Instrument.RealTimeParametersInternal.OnNewStep(this);
            }

            return commsError;
        }

        public ActualCommsError RequestWaveForm(out WaveFormReadComms request)
        {
            ActualCommsError commsError = ActualCommsError.NoError;
            if (AllowWaveform && CanDownloadWaveform)
            {
                // Status text is swapped during the download and restored afterwards. The request
                // stays null, and NoError is returned, when waveforms are not allowed or cannot be
                // downloaded.
                var oldStatusText = StatusText1;
                StatusText1 = Resources.DownloadingWaveformStatus;

                request = new WaveFormReadComms(Instrument.WaveformDisplacementFactor, Instrument);

                commsError = request.Request();
                StatusText1 = oldStatusText;
            }
            else
            {
                request = null;
            }

            return commsError;
        }

        public void StoreWaveForm(int pointNumber, ResultsMatrix results, WaveFormReadComms request)
        {
            if (AllowWaveform && CanDownloadWaveform && (request != null))
            {
                // Force waveforms are used for OSP shear flow and linear geometry, and torque
                // waveforms otherwise.
                bool forceData = ((OspMode == OspMode.ShearFlow) || IsLinearGeometry);
                var waveformMatrix = request.StoreData(forceData);
                var graphType = forceData ? ArPointDataDefinitions.PointGraphTypeWaveformForce : ArPointDataDefinitions.PointGraphTypeWaveformTorque;

                if (DoStoreWaveform)
                {
                    // One matrix is attached to every row from pointNumber to the end. For
                    // example, it goes on rows 10, 11 and 12 when a point stored the fundamental
                    // and two harmonics.
                    for (int index = pointNumber; index < results.PointCount; index++)
                    {
                        results.AddPointAttachment(
                            index,
                            new Attachment(AttachmentType.Matrix,
                                (IWritable)waveformMatrix,
                                AttachmentVisualNotification.ShowTrendingPlot,
                                graphType));
                    }
                }

                // Updated even when DoStoreWaveform is false.
                Instrument.LastPointGraphType = graphType;
                Instrument.LastWaveformMatrix = waveformMatrix;
            }
        }

        public ActualCommsError SetFrequency(double frequency)
        {
            // The adjusted frequency is sent, recorded as the ramp's current frequency and used
            // for the settle and sample times. The adjustment reads SampleTime before it is
            // recomputed, so it uses the previous frequency's sample time.
            frequency = GetAdjustedFrequency(frequency);

            ActualCommsError commsError = Instrument.SendNewValue("SET FREQ", frequency);
            // A failed send leaves the ramp's current frequency and both times unchanged.
            if (CheckContinue(commsError))
            {
                FrequencyRamp.CurrentFrequency = frequency;
                return SetSettleAndSampleTime(frequency);
            }

            return commsError;
        }

        protected virtual double GetAdjustedFrequency(double frequency)
        {
            // Without a transient collector, the frequency passes through unchanged.
            if (TransientDataCollector != null)
            {
                frequency = TransientDataCollector.GetAdjustedFrequency(frequency, SampleTime);
            }

            return frequency;
        }

        public double GetSampleTime(double frequencyHz)
        {
            // Sample time uses the sampling settings with the one-period minimum.
            return CalculateSettleOrSampleTime(frequencyHz, SamplingType, SamplingTime, SamplingCycles, true);
        }

        public override int GetActualPointCountSampling(double duration)
        {
            return GetActualPointCountSampling(duration, (ArSamplingRateType)OscillationSamplingRateType);
        }

        public double GetStartFrequency()
        {
            return FrequencyRamp.GetStartFrequency();
        }

        public double GetFirstFrequency()
        {
            return FrequencyRamp.GetFrequency(0);
        }

        public OscillatoryMap FindMatchingOscillatoryMap()
        {
            double constantVariable;
            double startValue;
            double endValue;

            var testType = GetOscillatoryMappingSettings(out constantVariable, out startValue, out endValue);
            // Undefined mapping settings mean no map is looked up, and null is returned.
            if (testType == OscillatoryMap.MapTestType.Undefined)
            {
                return null;
            }

            return Instrument.OscillatoryMapHandlerInternal.FindMatchingOscillatoryMap(
                                testType,
                                constantVariable,
                                startValue,
                                endValue);
        }

        public override List<string> GetRunningVisiblePanels()
        {
            var panels = new List<string>();

            // PointGraph is listed before the base panels when waveforms can be shown.
            if (AllowWaveform && CanDownloadWaveform)
            {
                panels.Add("PointGraph");
            }

            panels.AddRange(base.GetRunningVisiblePanels());

            return panels;
        }

        /// <summary>
        /// Checks the parameters.
        /// </summary>
        /// <returns>The error message, or null if the parameters are valid.</returns>
        public override string CheckParameters()
        {
            string errorMessage = null;

            // Disabled steps are not checked. The checks run in order (discrete frequencies, keyed
            // options, controlled variable, harmonics), and the first failure is returned; null or
            // empty means valid.
            if (!IsStepDisabled)
            {
                if (!FrequencyRamp.ValidateDiscreteSweep())
                {
                    errorMessage = Resources.NoDiscreteFrequencies;
                }
                else
                {
                    errorMessage = CheckKeyedOptionsEnabled();

                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        errorMessage = CheckControlledVariableParameters();

                        if (string.IsNullOrEmpty(errorMessage))
                        {
                            // Harmonic frequencies are checked only when the profile has entries
                            // and harmonics are selected.
                            if ((_harmonicProfile.Count > 0) && _harmonicProfile.HarmonicsSelected)
                            {
                                errorMessage = CheckHarmonicProfileParameters(errorMessage);
                            }
                        }
                    }
                }
            }

            return errorMessage;
        }

        public override double GetStepRepeatInitialValue()
        {
            return GetStepRepeatInitialValue(TemperatureRamp);
        }

        private string CheckControlledVariableParameters()
        {
            string errorVariable;

            // The strategy is cast to the type expected for the control mode. A mismatch passes
            // null, and the check methods then report nothing.
            if (ControllingStress)
            {
                errorVariable = CheckControlledStressParameters(ControlledVariable as StressControlledVariable);
            }
            else if (ControllingStrain)
            {
                errorVariable = CheckControlledStrainParameters(ControlledVariable as StrainControlledVariable);
            }
            else if (ControllingAxialStrain)
            {
                errorVariable = CheckControlledAxialStrainParameters(ControlledVariable as AxialStrainControlledVariable);
            }
            else
            {
                errorVariable = null;
            }

            return StepParameterChecker.GetFullErrorMessage(errorVariable, this);
        }

        private string CheckKeyedOptionsEnabled()
        {
            string errorMessage = null;
            // Continuous oscillation requires the continuous-oscillation key. The message names
            // the missing key and the instrument serial number.
            if (IsContinousOscillation && !Instrument.ContinuousOscillationEnabled)
            {
                errorMessage = string.Format(Resources.KeyedOptionNotInstalledForInstrument,
                    Resources.ContinuousOscillationKey, Instrument.SerialNumber);
            }
            else if (ControllingAxialStrain && OspMode != OspMode.ShearFlow && !Instrument.DmaBendingEnabled)
            {
                // Axial control needs the DMA key unless the step is in OSP shear-flow mode.
                errorMessage = string.Format(Resources.KeyedOptionNotInstalledForInstrument,
                    Resources.DMAKey, Instrument.SerialNumber);
            }

            return errorMessage;
        }

        protected virtual string CheckControlledStressParameters(StressControlledVariable controlledVariable)
        {
            string errorVariable = null;
            if (controlledVariable != null)
            {
                // Checks the torque or stress value that matches the controlled variable.
                errorVariable = StepParameterChecker.AppendErrorVariable(null, StepParameterChecker.CheckTorqueValue(GetControlledTorqueIndex(),
                    RheologyScalarIds.ProcedureOscillatoryTorque,
                    RheologyScalarIds.ProcedureOscillatoryStress,
                    this));
            }

            return errorVariable;
        }

        protected virtual string CheckControlledStrainParameters(StrainControlledVariable controlledVariable)
        {
            string errorVariable = null;
            if (controlledVariable != null)
            {
                // Checks displacement, strain or strain percent, then appends any
                // superimposed-flow error.
                errorVariable = StepParameterChecker.AppendErrorVariable(null, StepParameterChecker.CheckDisplacementValue(GetControlledDisplacementIndex(),
                    ProcedureDisplacementId,
                    ProcedureStrainId,
                    ProcedureStrainPercentId,
                    this));

                errorVariable = StepParameterChecker.AppendErrorVariable(errorVariable, CheckFlowVariableParameter());
            }

            return errorVariable;
        }

        protected TorqueIndex GetControlledTorqueIndex()
        {
            // Anything other than Torque is checked as stress.
            return Controlling == ControlledOscillationVariable.Torque ? TorqueIndex.Torque : TorqueIndex.Stress;
        }

        protected DisplacementIndex GetControlledDisplacementIndex()
        {
            DisplacementIndex displacementIndex;
            // Displacement and Strain map directly. Every other value, StrainRate included, is
            // checked as strain percent.
            if (Controlling == ControlledOscillationVariable.Displacement)
            {
                displacementIndex = DisplacementIndex.Displacement;
            }
            else
            {
                displacementIndex = Controlling == ControlledOscillationVariable.Strain ? DisplacementIndex.Strain : DisplacementIndex.StrainPercent;
            }

            return displacementIndex;
        }

        protected DisplacementIndex GetControlledAxialDisplacementIndex()
        {
            DisplacementIndex displacementIndex;
            // Axial counterpart, with the same fallback to strain percent.
            if (Controlling == ControlledOscillationVariable.AxialDisplacement)
            {
                displacementIndex = DisplacementIndex.Displacement;
            }
            else
            {
                displacementIndex = Controlling == ControlledOscillationVariable.AxialStrain ? DisplacementIndex.Strain : DisplacementIndex.StrainPercent;
            }

            return displacementIndex;
        }

        private string CheckFlowVariableParameter()
        {
            // check the motor speed/torque
            string errorVariable = null;

            // Flow settings are checked only when superimposed flow is allowed. Torque-type
            // control checks torque or stress, and velocity-type control checks angular velocity
            // or shear rate.
            if (IsSuperimposedFlowSupported(Step))
            {
                if (ControllingFlowTorque)
                {
                    errorVariable = StepParameterChecker.CheckTorqueValue(
                         (ControlledFlowVariable == (int)ControlledSteadyFlowVariable.Torque) ? TorqueIndex.Torque : TorqueIndex.Stress,
                         RheologyScalarIds.ProcedureTorque,
                         RheologyScalarIds.ProcedureStress,
                         this);
                }
                else
                {
                    errorVariable = StepParameterChecker.CheckVelocityValue(
                         (ControlledFlowVariable == (int)ControlledSteadyFlowVariable.AngularVelocity) ? VelocityIndex.AngularVelocity : VelocityIndex.ShearRate,
                         RheologyScalarIds.ProcedureAngularVelocity,
                         RheologyScalarIds.ProcedureShearRate,
                         this);
                }
            }

            return errorVariable;
        }

        protected virtual string CheckControlledAxialStrainParameters(AxialStrainControlledVariable controlledVariable)
        {
            string errorVariable = null;
            if (controlledVariable != null)
            {
                DisplacementIndex displacementIndex = Controlling == ControlledOscillationVariable.AxialDisplacement ? DisplacementIndex.Displacement :
                    Controlling == ControlledOscillationVariable.AxialStrain ? DisplacementIndex.Strain : DisplacementIndex.StrainPercent;

                errorVariable = StepParameterChecker.AppendErrorVariable(null, StepParameterChecker.CheckAxialDisplacementValue(displacementIndex,
                    ProcedureAxialDisplacementId,
                    ProcedureAxialStrainId,
                    ProcedureAxialStrainPercentId,
                    this));
            }

            return errorVariable;
        }

        private string CheckHarmonicProfileParameters(string errorMessage)
        {
            bool changed;
            // Harmonic n runs at n times the highest fundamental. With a 20 Hz maximum and a
            // positive ratio at index 1, harmonic 3 needs 60 Hz, and a 50 Hz upper limit gives an
            // error naming harmonic 3 and the 20 Hz fundamental. Only the first failure is
            // reported, and the incoming message is returned unchanged when all harmonics fit.
            var range = Instrument.Limits.GetRange(RheologyLimitID.FrequencyHz, out changed);
            var fundamentlFrequency = FrequencyRamp.GetMaxFrequency();
            for (int index = 0; index < (_harmonicProfile.MaxHarmonic - 1); index++)
            {
                var multiplier = _harmonicProfile.GetHarmonicRatio(index);
                if (multiplier > 0)
                {
                    var requestedFrequency = fundamentlFrequency * (index + 2);

                    if ((!DoubleRange.ValueGreaterThanOrEqual(requestedFrequency, range.Min)) || (!DoubleRange.ValueLessThanOrEqual(requestedFrequency, range.Max)))
                    {
                        var frequency = fundamentlFrequency;
                        // The fundamental is shown in the unit the user entered, so 20 Hz appears
                        // as about 125.66 rad/s.
                        if (FrequencyRamp.FrequencyTypeEntered == FrequencyType.AngularFrequency)
                        {
                            frequency = ArInstrumentConversion.FrequencyToAngularFrequency(fundamentlFrequency);
                        }

                        FormatFrequency(frequency, out string valueString, out string unitsString);

                        errorMessage = string.Format(CultureInfo.CurrentCulture, Resources.HarmonicFrequencyOutOfRange, index + 2, valueString, unitsString);
                        break;
                    }
                }
            }

            return errorMessage;
        }

        /// <summary>
        /// Resets the start time as the run time (only used if step fails to start).
        /// </summary>
        public void ResetStepStartTime()
        {
            // Resets both the step start time and the point start time.
            StoreStartTime();
            TimePointStarted = DateTime.UtcNow;
        }

        /// <summary>
        /// Determines whether [is supported accessory type] [the specified accessory type].
        /// </summary>
        /// <param name="accessoryType">Type of the accessory.</param>
        /// <returns>
        /// <c>true</c> if [is supported accessory type] [the specified accessory type]; otherwise, <c>false</c>.
        /// </returns>
        public override bool AllowsAccessoryData(ArAccessoryType accessoryType)
        {
            // Magneto-rheology data is always allowed. While transient acquisition is active, no
            // other accessory is. Dielectric, electro-rheology, humidity and interfacial-pump data
            // need a strategy that is not fast sampling, and all other accessory types are
            // refused.
            if (accessoryType == ArAccessoryType.MagnetoRheology)
            {
                return true;
            }

            if (TransientDataAcquisitionActive)
            {
                return false;
            }

            switch (accessoryType)
            {
                case ArAccessoryType.Dielectric:
                case ArAccessoryType.ElectroRheology:
                case ArAccessoryType.Humidity:
                case ArAccessoryType.InterfacialPump:
                    if (ControlledVariable != null)
                    {
                        return !ControlledVariable.IsFastSampling;
                    }

                    break;
            }

            return false;
        }

        internal override void CheckContents(IProcedure step, ArInstrument instrument, IGeometry geometry)
        {
            using (Transaction.On(step))
            {
                base.CheckContents(step, instrument, geometry);

                // Moves the general sampling-rate type into the oscillation-specific scalar when
                // only the general one exists, then removes the general one. If both exist, both
                // are kept.
                if (step.ScalarPool.MainBucket.Contains(ARScalarIds.ARProcedureSamplingRateType))
                {
                    if (!step.ScalarPool.MainBucket.Contains(ARScalarIds.ARProcedureOscillationSamplingRateType))
                    {
                        step.ScalarPool[ARScalarIds.ARProcedureOscillationSamplingRateType].SetValue(step.ScalarPool[ARScalarIds.ARProcedureSamplingRateType].GetInt());
                        step.ScalarPool.MainBucket.Remove(ARScalarIds.ARProcedureSamplingRateType);
                    }
                }

                // Runs inside the same transaction as the checks above.
                CheckControlledVariableContents(step);
            }
        }

        public bool IsContinousOscillation
        {
            get
            {
                // Strain control uses the strain sampling type, stress control the stress sampling
                // type, and axial control is never continuous.
                if (ControllingStrain)
                {
                    return (StrainSamplingType == StrainSampling.Continuous);
                }

                return ControllingStress ? (StressSamplingType == StressSampling.Continuous) : false;
            }
        }

        public bool CalcStrainStressRequired => true;

        public virtual bool IgnoreDataPoint(int transientStepNumber)
        {
            var numberOfFrequencies = FrequencyRamp.PointCount;
            // Under strain control, step number n is ignored when frequencies + 1 is divisible by
            // n + 1. With 4 frequencies, 5 % 1 and 5 % 5 are both 0, so steps 0 and 4 are ignored.
            // Other control modes return false.
            return (ControllingStrain && (((numberOfFrequencies + 1) % (transientStepNumber + 1)) == 0));
        }

        public virtual bool OnlyStoreFirstDataPoint => false;

        // Store just the sampling points if controlling Axial Strain but not OSP
        private bool IsDmaOscillation => ControllingAxialStrain && OspMode == OspMode.Disabled;

        public double RunTimeAtStart
        {
            // 0 when there is no results zone.
            get { return Results != null && Results.Zone != null ? Results.Zone.ScalarPool[ScalarIds.RunTimeAtStart].GetDouble() : 0; }
        }

        public IResultsZone AddTransientZone(bool addCalculated, int transientStepNumber, int pointNumber, out bool timeAlreadySet)
        {
            string newResultsZoneName;
            // The new zone number is one past the current zone count, so it is 4 when three zones
            // exist, and it appears in the zone name.
            var resultsZoneNumber = ResultsFile.Count + 1;

            var stepName = GetTransientStepName(pointNumber);
            // A non-empty point-name prefix is separated from the rest by a hyphen.
            if (!string.IsNullOrEmpty(stepName))
            {
                stepName += "-";
            }

            newResultsZoneName = stepName + string.Format(Resources.TransientStepName, resultsZoneNumber.ToString(CultureInfo.CurrentCulture));

            // Chooses the settings list for 2D OSP, OSP shear flow, DMA (axial without OSP) or the
            // standard rotational transient. Calculated variables are added only when requested.
            if (OspMode == OspMode.Osillation2D)
            {
                AddResults(newResultsZoneName, ProcedureType.Transient, (int)SettingsListIdsOsp.OscillationSetting2dV1,
                    addCalculated ? global::CalroVex.CommonComponents.ResultsHandler.ResultsFile.AddDefaultVariables.YesWithCalculatedVariables : global::CalroVex.CommonComponents.ResultsHandler.ResultsFile.AddDefaultVariables.Yes, false);
            }
            else if (OspMode == OspMode.ShearFlow)
            {
                AddResults(newResultsZoneName, ProcedureType.Transient, (int)SettingsListIdsOsp.OscillationSetting3dV1,
                    addCalculated ? global::CalroVex.CommonComponents.ResultsHandler.ResultsFile.AddDefaultVariables.YesWithCalculatedVariables : global::CalroVex.CommonComponents.ResultsHandler.ResultsFile.AddDefaultVariables.Yes, false);
            }
            else if (IsDmaOscillation)
            {
                AddResults(newResultsZoneName, ProcedureType.Transient, (int)SettingsListIds.ArOscillationLinearTransientV1,
                    addCalculated ? global::CalroVex.CommonComponents.ResultsHandler.ResultsFile.AddDefaultVariables.YesWithCalculatedVariables : global::CalroVex.CommonComponents.ResultsHandler.ResultsFile.AddDefaultVariables.Yes, false);
            }
            else
            {
                AddResults(newResultsZoneName, ProcedureType.Transient, (int)SettingsListIds.ArOscillationTransientV1,
                    addCalculated ? global::CalroVex.CommonComponents.ResultsHandler.ResultsFile.AddDefaultVariables.YesWithCalculatedVariables : global::CalroVex.CommonComponents.ResultsHandler.ResultsFile.AddDefaultVariables.Yes, false);
            }

            // Takes the last zone in the file as the one AddResults just added.
            var zone = ResultsFile[ResultsFile.Count - 1];

            // Stress control marks the zone as stress-controlled, while strain and axial control
            // mark it as strain-controlled.
            zone.ScalarPool[RheologyScalarIds.ControlledVariableId].SetValue(ControllingStress ? VariableConstants.Stress : VariableConstants.Strain);


            StoreFrequencyToTransientZone(transientStepNumber, pointNumber, zone);

            // timeAlreadySet tells the caller whether the start time was derived from a stored
            // point.
            timeAlreadySet = StoreStartTimeToTransientZone(pointNumber, zone);

            // DMA zones skip these shear columns.
            if (!IsDmaOscillation)
            {
                //Add variables that may be missing in step result
                zone.Matrix.AddVariable(VariableConstants.Strain);
                zone.Matrix.AddVariable(VariableConstants.ShearStress);
            }

            zone.Matrix.AddAvailableCalculatedVariables();

            return zone;
        }

        protected virtual bool StoreStartTimeToTransientZone(int pointNumber, IResultsZone zone)
        {
            bool timeAlreadySet = false;
            // The start time is the step zone's run time at start plus the point's zone time, so
            // 120 + 35 gives 155. It is set only when pointNumber is an existing row.
            if (pointNumber >= 0 && pointNumber < Results.PointCount)
            {
                // time at start of point
                zone.ScalarPool[ScalarIds.RunTimeAtStart].SetValue(ResultsZone.ScalarPool[ScalarIds.RunTimeAtStart].GetDouble()
                                                                     + Results.GetDouble(VariableConstants.ZoneTimeSeconds, pointNumber));

                timeAlreadySet = true;
            }

            return timeAlreadySet;
        }

        private void StoreFrequencyToTransientZone(int transientStepNumber, int pointNumber, IResultsZone zone)
        {
            var results = Results;
            // When data is split by frequency, the zone is the point's own and the row is
            // pointNumber / ramp count. For example, point 7 with 3 frequencies reads row 2.
            if (IsMultiFrequency && (HowToSplitData == SplitOscillationData.Frequency))
            {
                results = GetResultsForPoint(pointNumber);
                pointNumber = pointNumber / FrequencyRamp.PointCount;
            }

            if (pointNumber >= 0 && pointNumber < results.PointCount)
            {
                // frequency used for transient point
                zone.ScalarPool[RheologyScalarIds.ProcedureAngularFrequency].SetValue(results.GetDouble(VariableConstants.AngularFrequency, pointNumber));
            }
            else
            {
                // add the frequency only if one - should be same as transient,
                // but it is safest to do a check
                if (transientStepNumber < results.PointCount)
                {
                    // Otherwise the transient step number is used as the row when it is in range.
                    // If neither index is in range, no frequency is stored.
                    zone.ScalarPool[RheologyScalarIds.ProcedureAngularFrequency].SetValue(results.GetDouble(VariableConstants.AngularFrequency, transientStepNumber));
                }
            }
        }

        protected virtual string GetTransientStepName(int pointNumber) => string.Empty;

        public double GetTemperature(int pointNumber, out ResultsValueFlags valueFlags)
        {
            // For a frequency split, the row is pointNumber / count in the point's zone. For a
            // temperature split, the row is pointNumber % count in the zone GetResultsForPoint
            // returns. With 4 frequencies, point 9 reads row 2 under the first and row 1 under the
            // second; otherwise the point number is the row.
            if (IsMultiFrequency && (HowToSplitData == SplitOscillationData.Frequency))
            {
                return GetValue(GetResultsForPoint(pointNumber), VariableConstants.Temperature, pointNumber / FrequencyRamp.PointCount, out valueFlags);
            }

            if (IsMultiFrequency && (HowToSplitData == SplitOscillationData.Temperature))
            {
                return GetValue(GetResultsForPoint(pointNumber), VariableConstants.Temperature, pointNumber % FrequencyRamp.PointCount, out valueFlags);
            }

            return GetValue(GetResultsForPoint(pointNumber), VariableConstants.Temperature, pointNumber, out valueFlags);
        }

        public double GetGap(int pointNumber, out ResultsValueFlags valueFlags)
        {
            // Same row rules as GetTemperature, applied to the gap column.
            if (IsMultiFrequency && (HowToSplitData == SplitOscillationData.Frequency))
            {
                return GetValue(GetResultsForPoint(pointNumber), VariableConstants.Gap, pointNumber / FrequencyRamp.PointCount, out valueFlags);
            }

            if (IsMultiFrequency && (HowToSplitData == SplitOscillationData.Temperature))
            {
                return GetValue(GetResultsForPoint(pointNumber), VariableConstants.Gap, pointNumber % FrequencyRamp.PointCount, out valueFlags);
            }

            return GetValue(GetResultsForPoint(pointNumber), VariableConstants.Gap, pointNumber, out valueFlags);
        }

        public int GetCountToStore(int countAvailable, int pointsPerSecond, int pointNumber)
        {
            // The point's frequency comes from its position in the ramp, pointNumber % PointCount.
            // TransientDataCollector must exist here, because it is used without a null test.
            var frequency = _frequencyRamp.GetFrequency(pointNumber % _frequencyRamp.PointCount);
            var sampleTime = GetSampleTime(frequency);

            frequency = TransientDataCollector.GetAdjustedFrequency(frequency, sampleTime);

            int countToWrite;
            if (frequency >= 1)
            {
                countToWrite = (int)(sampleTime * pointsPerSecond);
            }
            else
            {
                countToWrite = (int)(sampleTime * pointsPerSecond);
            }

            // The count is sample time times points per second, truncated and capped at what is
            // available. For example, 2.5 s at 100 per second gives 250, but 200 is returned when
            // only 200 points exist.
            return countToWrite > countAvailable ? countAvailable : countToWrite;
        }

        public virtual bool SaveAllData => false;

        public double GetFirstOscillationPointStepTime()
        {
            // Time of row 0 in zone 0, so that zone must hold at least one row.
            var results = GetResults(0);
            return results.GetDouble(VariableConstants.ZoneTimeSeconds, 0);
        }

        /// <summary>
        /// DMA transient zones use the linear position and force variables, and OSP zones use the
        /// OSP displacement and steady normal force.
        /// </summary>
        public Guid OspPositionVariableId => IsDmaOscillation ? 
            ARVariableConstants.ARLinearOscTransientPosition :
            RheologyVariableConstants.OspTransDispMagData;

        public Guid OspForceVariableId => IsDmaOscillation ? 
            ARVariableConstants.ARLinearOscTransientForce :
            VariableConstants.StdyNormalForce;

        /// <summary>
        /// Checks the controlled variable contents.
        /// </summary>
        /// <param name="step">The step.</param>
        protected virtual void CheckControlledVariableContents(IProcedure step)
        {
            using (Transaction.On(step))
            {
                // Fix for when setting to Linear and ControlledAxial variable not being set
                if (!step.ScalarPool.MainBucket.Contains(ARScalarIds.ARProcedureOscillationAxialControlledVariable))
                {
                    // Rotational values above PercentStrain's are treated as axial choices shifted
                    // by 5. For example, 6 becomes axial value 1 and the rotational scalar is
                    // reset to Strain; otherwise the axial scalar defaults to AxialDisplacement.
                    var variableValue = step.ScalarPool[ARScalarIds.ARProcedureOscillationControlledVariable].GetInt();
                    if (variableValue > (int)ControlledOscillationVariableNoStrainRate.PercentStrain)
                    {
                        step.ScalarPool[ARScalarIds.ARProcedureOscillationAxialControlledVariable].SetValue(variableValue - 5);
                        step.ScalarPool[ARScalarIds.ARProcedureOscillationControlledVariable].SetValue((int)ControlledOscillationVariableNoStrainRate.Strain);
                    }
                    else
                    {
                        step.ScalarPool[ARScalarIds.ARProcedureOscillationAxialControlledVariable].SetValue((int)ControlledAxialOscillationVariable.AxialDisplacement);
                    }
                }
            }
        }

        protected virtual void CheckTransientScalars(IProcedure step, ArInstrument instrument)
        {
            using (Transaction.On(step))
            {
                // Existing transient settings are kept, and only missing ones are added.
                foreach (Guid scalarId in TransientScalarIds)
                {
                    if (!step.ScalarPool.MainBucket.Contains(scalarId))
                    {
                        AddScalar(step, scalarId, instrument);
                    }
                }

                // The rate divider is recomputed by the handler matching the step's type,
                // oscillation or orthogonal.
                if (step.ProcedureType == ProcedureType.Oscillation)
                {
                    OscillationStepScalarHandler.UpdateRateDivider(step.ScalarPool.MainBucket);
                }
                else
                {
                    OrthogonalStepScalarHandler.UpdateRateDivider(step.ScalarPool.MainBucket);
                }
            }
        }

        protected virtual void AddTemperatureScalars(IProcedure procedure)
        {
            AddStandardTemperatureScalars(procedure);
        }


        protected virtual void AddFrequencyScalars(IProcedure procedure, ArInstrument instrument)
        {
            foreach (Guid scalarId in FrequencyScalarIds)
            {
                AddScalar(procedure, scalarId, instrument);
            }
        }

        protected void AddTransientScalars(IProcedure procedure, ArInstrument instrument)
        {
            foreach (Guid scalarId in TransientScalarIds)
            {
                AddScalar(procedure, scalarId, instrument);
            }
        }

        /// <summary>
        /// Adds the step termination settings scalars.
        /// </summary>
        /// <param name="procedure">The procedure.</param>
        protected virtual void AddStepTerminationScalars(IProcedure procedure)
        {
            // The termination and equilibrium lists and selections use the oscillation ids, plus
            // the repeat list and repeat scalar.
            AddStepTerminationScalars(procedure,
                ARScalarIds.ARProcedureOscTerminationVariables, ARScalarIds.ARProcedureOscTerminationVariable, ARScalarIds.ARProcedureOscEquilibriumVariables, ARScalarIds.ARProcedureOscEquilibriumVariable,
                StepRepeatVariableListId, ARScalarIds.ARProcedureRepeatScalarId);
        }

        /// <summary>
        /// Initializes the derived parameters.
        /// </summary>
        /// <param name="procedure">The procedure.</param>
        /// <param name="instrument">The instrument.</param>
        protected virtual void InitializeDerivedParameters(IProcedure procedure, ArInstrument instrument)
        {
            // Calls ProcedureScalarChanged with index 0 for each listed scalar on a fresh handler,
            // as though each had just been edited, so values that depend on them are set from the
            // defaults just added. The termination lists follow in a separate virtual step.
            var handler = new OscillationStepScalarHandler(instrument.ProcedureScalarHandler);

            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, RheologyScalarIds.ProcedureOscillatoryDisplacement, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, ARScalarIds.ArProcedureOscillatoryAxialDisplacement, 0);

            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, RheologyScalarIds.ProcedureOscillatoryTorque, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, RheologyScalarIds.ProcedureTorque, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, RheologyScalarIds.ProcedureAngularVelocity, 0);

            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, RheologyScalarIds.ProcedureFrequency, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, RheologyScalarIds.ProcedureEndFrequency, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, RheologyScalarIds.ProcedureFrequencyIncrement, 0);

            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, ARScalarIds.ARProcedureOscillationControlledVariable, 0);

            InitializeDerivedStepTerminationParameters(procedure, handler);
        }

        /// <summary>
        /// Initializes the derived step termination parameters.
        /// </summary>
        /// <param name="procedure">The procedure.</param>
        /// <param name="handler">The handler.</param>
        protected virtual void InitializeDerivedStepTerminationParameters(IProcedure procedure, OscillationStepScalarHandler handler)
        {
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, ARScalarIds.ARProcedureOscTerminationVariables, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, ARScalarIds.ARProcedureOscEquilibriumVariables, 0);
        }

        /// <summary>
        /// Override this method to initialize the parameters for run.
        /// </summary>
        /// <returns>The comms error.</returns>
        protected override ActualCommsError InitializeParametersForRun()
        {
            // Point counts are computed before the termination type is updated, and the strategy
            // is initialised last.
            CalculateNumberOfPoints();

            UpdateStepTerminationType();

            DataConfiguration = DataConfigureSettings.None;

            if (ControlledVariable != null)
            {
                ControlledVariable.InitializeForRun();
            }

            return ActualCommsError.NoError;
        }

        protected void CalculateNumberOfPoints()
        {
            // PointCount covers the entered range and FullPointCount the full-decade range.
            // Setting PointCount also sets NumberOfPoints.
            PointCount = GetActualPointCount(FullDecade.No);
            FullPointCount = GetActualPointCount(FullDecade.Yes);
        }

        protected override ActualCommsError SendInitialValues()
        {
            // The harmonic table goes first. If that fails in a way that stops the run, the
            // strategy's initial values are not sent.
            ActualCommsError commsError = SetHarmonicTable();

            if (!CheckContinue(commsError))
            {
                return commsError;
            }

            // The initial values sent must be for frequency (ignore frequency ramp type)
            // it is possible that log type was selected but only one point was entered
            // It is important this occurs after setting the real time parameters
            return _controlledVariable.SendInitialValues();
        }

        protected ActualCommsError SetHarmonicTable()
        {
            return _harmonicProfile.SetHarmonicTable();
        }

        /// <summary>
        /// Used to register zone(s) in the results file.
        /// </summary>
        protected override void CreateResults()
        {
            // A single-frequency step gets the base zone. In analysis-only mode it also gets
            // harmonic columns, and when harmonics are stored separately it gets one zone per
            // harmonic. Harmonic numbers above 9 get no columns.
            if (!IsMultiFrequency)
            {
                base.CreateResults();

                // Setup for Harmonic Analysis
                if (_harmonicProfile.Count > 0)
                {
                    if (_harmonicProfile.HarmonicAnalysisOnly)
                    {
                        Results.AddVariable(IsLinearGeometry ? RheologyVariableConstants.RawPhaseOscForce : RheologyVariableConstants.RawPhaseTorque);
                        Results.AddVariable(IsLinearGeometry ? RheologyVariableConstants.RawPhaseAxialDisp : RheologyVariableConstants.RawPhaseDisplacement);
                        for (int index = 0; index < _harmonicProfile.Count; index++)
                        {
                            int harmonic = _harmonicProfile.GetNonZeroHarmonicNumber(index);
                            if (harmonic <= 9)
                            {
                                var harmonicVariables = IsLinearGeometry ? 
                                    HarmonicVariablesAxial[harmonic - 2] : 
                                    HarmonicVariablesRotational[harmonic - 2];

                                foreach (Guid variableId in harmonicVariables)
                                {
                                    Results.AddVariable(variableId);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (_harmonicProfile.StoreHarmonicsToSeparateZones)
                        {
                            for (int index = 0; index < _harmonicProfile.Count; index++)
                            {
                                AddResults(GetStepNameWithHarmonic(_harmonicProfile.GetNonZeroHarmonicNumber(index)));
                            }
                        }
                    }
                }
            }
            else
            {
                // A multi-frequency step gets one zone per frequency, a single zone named with the
                // start temperature, or the base zones, according to HowToSplitData.
                if (HowToSplitData == SplitOscillationData.Frequency)
                {
                    int frequencyCount = GetActualMultiFrequencyNumPoints(FullDecade.No);
                    for (int frequencyNumber = 0; frequencyNumber < frequencyCount; frequencyNumber++)
                    {
                        double frequency = _frequencyRamp.GetFrequency(frequencyNumber);
                        AddResults(GetStepNameWithFrequency(frequency));
                    }
                }
                else if (HowToSplitData == SplitOscillationData.Temperature)
                {
                    // Step must not be null before the temperature name is built.
                    CheckParameter.ForNull(Step);
                    AddResults(GetStepNameWithTemperature(StartTemperature));
                }
                else
                {
                    base.CreateResults();
                }
            }
        }

        protected void FormatFrequency(double frequency, out string valueString, out string unitsString)
        {
            IVariablePreferences preferences = ApplicationHelper.VariablePreferences;
            Guid frequencyVariableId;
            // The value must already be in the entered unit. Only the variable used for formatting
            // and units follows FrequencyTypeEntered.
            if (FrequencyRamp.FrequencyTypeEntered == FrequencyType.Frequency)
            {
                frequencyVariableId = VariableConstants.Frequency;
            }
            else
            {
                frequencyVariableId = VariableConstants.AngularFrequency;
            }

            IVariableDisplay variable = ApplicationHelper.VariablesHandler.GetVariable(frequencyVariableId);
            valueString = variable.Format(frequency, preferences, null, true, 0, false);
            unitsString = variable.GetCurrentUnits(preferences, null);
        }

        protected void FormatTemperature(double temperature, out string valueString, out string unitsString)
        {
            IVariablePreferences preferences = ApplicationHelper.VariablePreferences;
            IVariableDisplay variable = ApplicationHelper.VariablesHandler.GetVariable(VariableConstants.Temperature);
            valueString = variable.Format(temperature, preferences, null, true, 0, false);
            unitsString = variable.GetCurrentUnits(preferences, null);
        }

        /// <summary>
        /// Override this method to perform the step.
        /// </summary>
        /// <returns>The comms error.</returns>
        protected override ActualCommsError PerformStep()
        {
            var commsError = ActualCommsError.NoError;
            try
            {
                // Step-wide acquisition starts before the loop. Per-point acquisition is left to
                // StartTransientDataAcquisitionForPoint.
                if (TransientDataAcquisitionActive)
                {
                    if (TransientDataAcquisitionRequiredForStep)
                    {
                        commsError = StartTransientDataAcquisition();
                    }
                }

                if (commsError.IsNoError)
                {
                    // The start time and counter are reset only after acquisition started without
                    // error. A failure skips the loop and goes straight to cleanup.
                    CalculateTimeOffset();

                    StoreStartTime();
                    PointsDoneCount = 0;
                    InitializeStatusDisplay();

                    // Don't check for absolute terminations type
                    // because oscillation step uses bounds checking.
                    for (; ; )
                    {
                        // An abort request ends the loop before the next point starts.
                        if (RequireAbortStep)
                        {
                            break;
                        }

                        commsError = DoOscillationPoint(PointsDoneCount);

                        // After a good point, the loop stops at ramp end, on a met termination
                        // condition or on a transient-acquisition error. A failing point ends it
                        // at once.
                        if (CheckContinue(commsError))
                        {
                            // pointCount <= 0 = step until terminated.
                            if (!RequireAbortStep && AnyDataStored && IsRampEnded())
                            {
                                break;
                            }

                            if (CheckStepEnded(TerminationValue.FromMatrix, StepTerminationTypes.All))
                            {
                                break;
                            }

                            if (TransientDataAcquisitionActive)
                            {
                                commsError = CheckTransientDataAcquisition(commsError);

                                if (!CheckContinue(commsError))
                                {
                                    break;
                                }
                            }
                        }
                        else
                        {
                            break;
                        }

                        // Hard cap at _pointCount points: with 5, the loop ends after point 4. A
                        // count of zero or less leaves this cap off.
                        if (_pointCount > 0 && (PointsDoneCount >= _pointCount - 1))
                        {
                            break;
                        }

                        PointsDoneCount++;
                    }

                    // Step-wide acquisition is completed after the oscillation is aborted, and its
                    // error replaces a clean result.
                    if (TransientDataAcquisitionActive && TransientDataAcquisitionRequiredForStep)
                    {
                        AbortOscillation();
                        commsError = CompleteTransientDataAcquisition(commsError);
                    }

                    // The strategy finishes the last point and may change the error before the
                    // termination reason is copied to every zone.
                    commsError = _controlledVariable.AfterLastPoint(commsError);
                    CopyTerminationReasonToAllZones(DetermineTerminationReason(commsError));
                }
            }
            finally
            {
                // Runs even after an exception. It aborts the oscillation, stops transient
                // acquisition when active, resumes background activity if it was suspended, and
                // clears SuppressViewsOnZoneAdded.
                AbortOscillation();

                if (TransientDataAcquisitionActive)
                {
                    StopTransientDataAcquisition();

                    if (BackgroundSuspended)
                    {
                        Instrument.ResumeBackground();
                    }
                }

                var arResults = ResultsFile as ResultsFileAr;
                if (arResults != null)
                {
                    arResults.SuppressViewsOnZoneAdded = false;
                }
            }

            return commsError;
        }

        /// <summary>
        /// Does the oscillation point.
        /// </summary>
        /// <param name="pointNumber">The point number.</param>
        /// <returns>The comms error.</returns>
        protected virtual ActualCommsError DoOscillationPoint(int pointNumber)
        {
            // TimeOfLastPoint gets this point's start time, not its end time.
            TimePointStarted = DateTime.UtcNow;

            var commsError = _controlledVariable.DoOscillationPoint(pointNumber);

            TimeOfLastPoint = TimePointStarted;

            return commsError;
        }

        /// <summary>
        /// Creates the controlled variable.
        /// </summary>
        protected void CreateControlledVariable()
        {
            _controlledVariable = GetControlledVariable();
        }

        /// <summary>
        /// Gets the controlled variable.
        /// </summary>
        /// <returns>The controlled variable.</returns>
        protected virtual OscillationControlledVariable GetControlledVariable()
        {
            OscillationControlledVariable controlledVariable = null;

            // Continuous sampling falls back to Precision strain or Standard stress when the
            // instrument lacks continuous oscillation. Axial control uses the axial strategy, and
            // unmatched settings return null.
            if (ControllingStrain)
            {
                switch (StrainSamplingType)
                {
                    case StrainSampling.Fast:
                        controlledVariable = new StrainFast(this);
                        break;

                    case StrainSampling.Continuous:
                        if (Instrument.SupportsContinuousOscillation)
                        {
                            controlledVariable = new StrainContinuous(this);
                        }
                        else
                        {
                            controlledVariable = new StrainPrecision(this);
                        }

                        break;

                    case StrainSampling.NonIterative:
                        controlledVariable = new StrainNonIterative(this);
                        break;

                    case StrainSampling.Precision:
                        controlledVariable = new StrainPrecision(this);
                        break;
                }
            }
            else if (ControllingStress)
            {
                switch (StressSamplingType)
                {
                    case StressSampling.Standard:
                        controlledVariable = new StressStandard(this);
                        break;

                    case StressSampling.Continuous:
                        if (Instrument.SupportsContinuousOscillation)
                        {
                            controlledVariable = new StressContinuous(this);
                        }
                        else
                        {
                            controlledVariable = new StressStandard(this);
                        }

                        break;

                    case StressSampling.Fast:
                        controlledVariable = new StressFast(this);
                        break;
                }
            }
            else if (ControllingAxialStrain)
            {
                controlledVariable = new AxialStrainControlledVariable(this);
            }

            return controlledVariable;
        }

        /// <summary>
        /// Gets the results for point.
        /// </summary>
        /// <param name="pointNumber">The point number.</param>
        /// <returns>The results matrix for the point.</returns>
        protected virtual ResultsMatrix GetResultsForPoint(int pointNumber)
        {
            ResultsMatrix results = Results;
            // Only frequency-split multi-frequency steps map a point to a per-frequency zone. All
            // others use Results.
            if (IsMultiFrequency && (HowToSplitData == SplitOscillationData.Frequency))
            {
                int zoneIndex = _frequencyRamp.GetFrequencyNumberFromPointNumber(pointNumber);
                results = GetResults(zoneIndex);
            }

            return results;
        }

        protected ActualCommsError StartTransientDataAcquisition()
        {
            var commsError = ActualCommsError.NoError;

            // Does nothing when a collector already exists, so repeated calls do not restart
            // acquisition.
            if (TransientDataCollector == null)
            {
                var gapReply = Instrument.ReadGap();
                if (gapReply.IsNoError)
                {
                    var mode = TransientCollectionMode.Standard;
                    // Axial control or any OSP mode collects arbitrary waveforms. Otherwise,
                    // CollectForceAndGap and the validity of the gap read choose Force or
                    // GapAndForce, and Standard is used if neither applies.
                    if ((ControllingAxialStrain) || (OspMode != OspMode.Disabled))
                    {
                        mode = TransientCollectionMode.ArbitraryWave;
                    }
                    else if (CollectForceAndGap)
                    {
                        mode = gapReply.Value.IsGapValid ? TransientCollectionMode.GapAndForce : TransientCollectionMode.Force;
                    }

                    // The instrument's gap validity is passed to the collector. When the gap is
                    // invalid, the geometry's gap is used if the geometry is a RheologyGeometry.
                    TransientDataCollector = new TransientDataCollector(Instrument, Results.File.Doc.FileName,
                        Results.File.Count, gapReply.Value.IsGapValid, ControllingAxialStrain)
                    { CollectionMode = mode, CollectionRate = RateDivider, IsDiscreteSampling = _controlledVariable.IsDiscreteSampling };

                    // if not valid get gap from geometry - kludge for 2D OSP Flow and the possibility other procedures with cylinder geoms
                    if (!gapReply.Value.IsGapValid)
                    {
                        var geometry = ResultsFile.Geometry as RheologyGeometry;
                        if (geometry != null)
                        {
                            TransientDataCollector.Gap = geometry.Gap;
                        }
                    }

                    // -1 marks step-wide collection. After a good start, the first ramp frequency
                    // is sent.
                    commsError = TransientDataCollector.Start(true, 10, -1);
                    if (commsError.IsNoError)
                    {
                        commsError = SetFrequency(GetFirstFrequency());
                    }
                }
                else
                {
                    // A failed gap read is returned without creating a collector.
                    commsError = gapReply.CommsError;
                }
            }

            return commsError;
        }

        protected ActualCommsError CheckTransientDataAcquisition(ActualCommsError commsError)
        {
            if (TransientDataCollector != null)
            {
                var transientError = TransientDataCollector.CheckError();
                // An earlier error keeps priority. A collector error is reported only when no
                // error exists yet.
                if (!transientError.IsNoError && commsError.IsNoError)
                {
                    commsError = transientError;
                }
            }

            return commsError;
        }

        protected ActualCommsError CompleteTransientDataAcquisition(ActualCommsError commsError)
        {
            if (TransientDataCollector != null)
            {
                ShowStatusTextOnly(Resources.StoringTransientData);

                var transientError = TransientDataCollector.Complete(this);
                // The collector is dropped after completion whatever the outcome, and its error is
                // reported only when the run had none.
                TransientDataCollector = null;

                if (!transientError.IsNoError && commsError.IsNoError)
                {
                    commsError = transientError;
                }
            }

            return commsError;
        }

        protected void StopTransientDataAcquisition()
        {
            // Stops and drops the collector without storing its data.
            if (TransientDataCollector != null)
            {
                TransientDataCollector.Stop();
                TransientDataCollector = null;
            }
        }

        public ActualCommsError StartTransientDataAcquisitionForPoint(int pointNumber, out bool transientDataAcquisitionStarted)
        {
            var commsError = ActualCommsError.NoError;
            transientDataAcquisitionStarted = false;

            // Same setup as the step-wide start, but only when per-point acquisition is required.
            // Here the collector is named after the point, stores its values at the end, and
            // receives the point number in Start.
            if (TransientDataAcquisitionRequiredPerPoint)
            {
                if (TransientDataCollector == null)
                {
                    var gapReply = Instrument.ReadGap();
                    if (gapReply.IsNoError)
                    {
                        var mode = TransientCollectionMode.Standard;
                        if ((ControllingAxialStrain) || (OspMode != OspMode.Disabled))
                        {
                            mode = TransientCollectionMode.ArbitraryWave;
                        }
                        else if (CollectForceAndGap)
                        {
                            mode = gapReply.Value.IsGapValid ? TransientCollectionMode.GapAndForce : TransientCollectionMode.Force;
                        }

                        TransientDataCollector = new TransientDataCollector(Instrument, Results.File.Doc.FileName,
                            Results.File.Count, gapReply.Value.IsGapValid, ControllingAxialStrain)
                        {
                            CollectionMode = mode,
                            CollectionRate = RateDivider,
                            IsDiscreteSampling = _controlledVariable.IsDiscreteSampling,
                            PointName = GetTransientStepName(pointNumber),
                            StoreValuesAtEnd = true,
                        };

                        // if not valid get gap from geometry - kludge for 2D OSP Flow and the possibility other procedures with cylinder geoms
                        if (!gapReply.Value.IsGapValid)
                        {
                            var geometry = ResultsFile.Geometry as RheologyGeometry;
                            if (geometry != null)
                            {
                                TransientDataCollector.Gap = geometry.Gap;
                            }
                        }

                        commsError = TransientDataCollector.Start(true, 10, pointNumber);
                        if (commsError.IsNoError)
                        {
                            transientDataAcquisitionStarted = true;

                            // Sets the frequency at the point's position in the ramp.
                            // transientDataAcquisitionStarted is already true once Start succeeds,
                            // even if this send then fails.
                            commsError = SetFrequency(FrequencyRamp.GetFrequency(FrequencyRamp.GetFrequencyNumberFromPointNumber(pointNumber)));
                        }
                    }
                    else
                    {
                        commsError = gapReply.CommsError;
                    }
                }
            }

            return commsError;
        }

        public ActualCommsError CompleteTransientDataAcquisitionForPoint(int pointNumber, ActualCommsError commsError)
        {
            // Completes and drops the per-point collector. Its error replaces only a clean result.
            if (TransientDataAcquisitionRequiredPerPoint)
            {
                if (TransientDataCollector != null)
                {
                    ShowStatusTextOnly(Resources.StoringTransientData);

                    var transientError = TransientDataCollector.Complete(this);
                    TransientDataCollector = null;

                    if (!transientError.IsNoError && commsError.IsNoError)
                    {
                        commsError = transientError;
                    }
                }
            }

            return commsError;
        }

        protected virtual int GetAcualPointCount(bool fullDecades)
        {
            return 0;
        }

        /// <summary>
        /// Determines whether [is ramp ended] [the specified point number].
        /// </summary>
        /// <param name="pointNumber">The point number.</param>
        /// <returns><c>true</c> if [is ramp ended] [the specified point number]; otherwise, <c>false</c>.</returns>
        protected virtual bool IsRampEnded(int pointNumber)
        {
            // The ramp ends at the last planned point: with _pointCount 5, point 4 ends it.
            return (pointNumber >= (_pointCount - 1));
        }

        /// <summary>
        /// Initializes the status number display.
        /// </summary>
        protected virtual void InitializeStatusDisplay()
        {
            // The status display starts with the number-of-points view, and derived steps may add
            // more.
            InitializeNumberOfPointsDisplay();
        }

        /// <summary>
        /// Gets the temperature to use at the start the procedure.
        /// </summary>
        /// <returns>The required temperature.</returns>
        protected override CommsReply<double> GetRequiredTemperature()
        {
            if (TemperatureRamp != null)
            {
                return TemperatureRamp.GetRequiredTemperature();
            }

            // Without a temperature ramp, the required temperature is 25.0 with no error.
            return new CommsReply<double>(25.0, ActualCommsError.NoError);
        }

        public override double GetMaxTemperature()
        {
            if (TemperatureRamp != null)
            {
                return TemperatureRamp.GetMaxTemperature();
            }

            // NaN stands for no maximum when there is no ramp.
            return double.NaN;
        }

        /// <summary>
        /// Hook for derived steps to add columns to the new row before accessory and force-tracking
        /// values are stored.
        /// </summary>
        protected virtual void StoreAdditionalStepResults(ResultsMatrix results, int index, bool isIntermediatePoint)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // Only when disposing are the ramps and profile released and the strategy and
            // collector disposed.
            if (disposing)
            {
                FrequencyRamp = null;
                TemperatureRamp = null;
                _harmonicProfile = null;
                if (_controlledVariable != null)
                {
                    _controlledVariable.Dispose();
                }

                _controlledVariable = null;

                if (TransientDataCollector != null)
                {
                    TransientDataCollector.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Sends the frequency for the specified point.
        /// </summary>
        /// <param name="pointNumber">The point number.</param>
        /// <returns>The comms error.</returns>
        protected ActualCommsError UpdateFrequency(int pointNumber)
        {
            // pointNumber is passed straight to FrequencyRamp.GetFrequency.
            double frequency = FrequencyRamp.GetFrequency(pointNumber);
            return SetFrequency(frequency);
        }

        /// <summary>
        /// Calculates and sends the settle and sample times for the frequency.
        /// </summary>
        /// <param name="frequencyHz">The frequency in Hertz.</param>
        /// <returns>The comms error.</returns>
        protected ActualCommsError SetSettleAndSampleTime(double frequencyHz)
        {
            // The settle time uses the conditioning settings without the one-period minimum. The
            // sample time is sent only if the settle send allows continuing, and both fields are
            // updated even when a send fails.
            _settleTime = CalculateSettleOrSampleTime(frequencyHz, ConditioningType, ConditioningTime, ConditioningCycles, false);
            _sampleTime = GetSampleTime(frequencyHz);

            ActualCommsError commsError = Instrument.SendNewValue("SET SETTLE", _settleTime);
            if (CheckContinue(commsError))
            {
                commsError = Instrument.SendNewValue("SET SAMPLE", _sampleTime);
            }

            return commsError;
        }

        protected static ControlledOscillationVariable GetControlledOscillationVariable(ControlledOscillationVariableNoStrainRate value)
        {
            // Indices outside 0 to 7 read as Torque.
            int index = (int)value;
            if (index >= 0 && index < ConvertFromNoStrainRate.Count)
            {
                return ConvertFromNoStrainRate[index];
            }

            return ControlledOscillationVariable.Torque;
        }

        protected static ControlledOscillationVariableNoStrainRate GetControlledOscillationVariableNoStrainRate(ControlledOscillationVariable value)
        {
            // Values absent from the list, such as StrainRate, are stored as the Torque value.
            int index = ConvertFromNoStrainRate.IndexOf(value);
            if (index >= 0)
            {
                return (ControlledOscillationVariableNoStrainRate)index;
            }

            return ControlledOscillationVariableNoStrainRate.Torque;
        }

        private CalroVex.CommonComponents.ResultsHandler.ResultsValueStoredFlags CheckDisplacementResultValue(double displacement, GapValue gap)
        {
            var returnValue = TestValueLimits.CheckValueGreaterThanOrEqual(displacement, Instrument.ExperimentOptionsInternal.OscillationOptions.DisplacementLimit, ResultsValueStoredFlags.GreaterThanLimit);
            // The limit flag and the strategy flag are combined with a bitwise OR, so both
            // conditions stay visible.
            return returnValue | _controlledVariable.CheckDisplacementResultValue(displacement, gap);
        }

        private CalroVex.CommonComponents.ResultsHandler.ResultsValueStoredFlags CheckPhaseResultValue(double phase)
        {
            // A raw phase above the option limit is flagged GreaterThanLimit.
            return TestValueLimits.CheckValueLessThanOrEqual(phase, Instrument.ExperimentOptionsInternal.OscillationOptions.RawPhaseLimit, ResultsValueStoredFlags.GreaterThanLimit);
        }

        private CalroVex.CommonComponents.ResultsHandler.ResultsValueStoredFlags CheckFlowVelocityResultValue(double velocity)
        {
            // Velocity is checked against the commanded value only under velocity flow control
            // with superimposed flow allowed. A deviation beyond the percent tolerance is marked
            // Partial.
            if (ControllingFlowVelocity && IsSuperimposedFlowSupported(Step))
            {
                var tolerance = Instrument.ExperimentOptionsInternal.OscillationOptions.VelocityTolerance;
                return TestValueLimits.CheckValuePercentDifference(velocity, _flowControlledValue, tolerance, ResultsValueStoredFlags.Partial);
            }

            return ResultsValueStoredFlags.StoredOk;
        }

        private CalroVex.CommonComponents.ResultsHandler.ResultsValueStoredFlags CheckOscillatoryTorqueResultValue(double torque, int harmonicNumber)
        {
            // The options limit flag is combined with the strategy's own check for this harmonic.
            var returnValue = TestValueLimits.CheckValueGreaterThanOrEqual(torque, Instrument.ExperimentOptionsInternal.OscillationOptions.TorqueLimit, ResultsValueStoredFlags.GreaterThanLimit);
            return returnValue | _controlledVariable.CheckOscillatoryTorqueResultValue(torque, harmonicNumber, _harmonicProfile);
        }

        private void CalculateTimeOffset()
        {
        }

        private string GetStepNameWithFrequency(double frequency)
        {
            // The frequency is converted to angular units when those were entered, and the step's
            // position in the procedure is shown 1-based.
            if (FrequencyRamp.FrequencyTypeEntered == FrequencyType.AngularFrequency)
            {
                frequency = ArInstrumentConversion.FrequencyToAngularFrequency(frequency);
            }

            FormatFrequency(frequency, out string valueString, out string unitsString);
            int index = Instrument.GetStepIndexInProcedure(Step);
            return string.Format(CultureInfo.CurrentCulture, Resources.MultiFrequencyResultsName, Name, index + 1, valueString, unitsString);
        }

        private string GetStepNameWithHarmonic(int harmonicNumber)
        {
            return string.Format(CultureInfo.CurrentCulture, Resources.HarmonicResultsName, Name, harmonicNumber.ToString(CultureInfo.CurrentCulture));
        }

        protected string GetStepNameWithTemperature(double temperature)
        {
            // Reuses the multi-frequency name format, with a temperature in place of the
            // frequency.
            FormatTemperature(temperature, out string valueString, out string unitsString);
            int index = Instrument.GetStepIndexInProcedure(Step);
            return string.Format(CultureInfo.CurrentCulture, Resources.MultiFrequencyResultsName, Name, index + 1, valueString, unitsString);
        }

        private ActualCommsError SetTorqueFlowVariable(int controlledFlowVariable)
        {
            double torque;
            // Torque is used as stored, while stress is converted to torque with the current gap.
            // A failed gap read returns its error before anything is sent or recorded.
            if (controlledFlowVariable == (int)ControlledSteadyFlowVariable.Torque)
            {
                torque = GetParameter(RheologyScalarIds.ProcedureTorque);
            }
            else
            {
                // convert from control (normal) stress to torque
                var gap = ReadGap();
                if (gap.IsNoError)
                {
                    var stress = GetParameter(RheologyScalarIds.ProcedureStress);
                    torque = Instrument.StressToTorque(stress, gap.Value);
                }
                else
                {
                    return gap.CommsError;
                }
            }

            // Recorded before the motor command is sent, even if that command fails.
            _flowControlledValue = torque;

            return Instrument.MotorControlInternal.SetTorque(torque);
        }

        private ActualCommsError SetVelocityFlowVariable(int controlledFlowVariable)
        {
            double velocity;
            // Same pattern for velocity: angular velocity is used as stored, and shear rate is
            // converted with the current gap.
            if (controlledFlowVariable == (int)ControlledSteadyFlowVariable.AngularVelocity)
            {
                velocity = GetParameter(RheologyScalarIds.ProcedureAngularVelocity);
            }
            else
            {
                // convert from shear rate to velocity
                var gap = ReadGap();
                if (gap.IsNoError)
                {
                    var shearRate = GetParameter(RheologyScalarIds.ProcedureShearRate);
                    velocity = Instrument.ShearRateToVelocity(shearRate, gap.Value);
                }
                else
                {
                    return gap.CommsError;
                }
            }

            _flowControlledValue = velocity;

            return Instrument.MotorControlInternal.SetVelocity(velocity);
        }

        private int GetActualMultiFrequencyNumPoints(FullDecade useFullDecades)
        {
            // A single-frequency step counts as one frequency.
            int pointCount = 1;
            if (IsMultiFrequency)
            {
                pointCount = _frequencyRamp.GetActualFrequencyCount(useFullDecades);
            }

            return pointCount;
        }

        public virtual bool IsTemperatureRampStep => false;

        /// <summary>
        /// Temperature-ramp steps read inheritance from the AR scalar, and all other steps from the
        /// rheology scalar.
        /// </summary>
        public TemperatureInherit TemperatureInherit =>
            IsTemperatureRampStep ?
            (TemperatureInherit)GetIntParameter(ARScalarIds.ARProcedureInheritTemperature) :
            (TemperatureInherit)GetIntParameter(RheologyScalarIds.ProcedureInheritTemperature);

        #endregion //Methods
    }
}
