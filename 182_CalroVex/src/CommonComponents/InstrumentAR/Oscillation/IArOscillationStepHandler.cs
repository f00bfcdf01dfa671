/*
 * Defines the enums that configure oscillation steps, from controlled variables and ramp types to
 * sampling and transient collection modes. It also holds the internal contracts for transient
 * collection steps and the public ones for manual oscillation and oscillatory maps.
 * ITransientCollectionStep supplies temperature and gap per point with ResultsValueFlags, creates
 * results zones and decides which points to skip or store, and the oscillation variant builds on
 * it.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.Common;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
    public enum FrequencyType
    {
        Frequency,
        AngularFrequency,
        /// <summary>
        /// Hz shares Frequency's value, so the two cannot be told apart once stored.
        /// </summary>
        Hz = Frequency,
    }

    public enum ControlledOscillationVariable
    {
        Torque,
        Stress,
        Displacement,
        Strain,
        PercentStrain,
        StrainRate,
        AxialDisplacement,
        AxialStrain,
        AxialPercentStrain
    }

    /// <summary>
    /// Matches ControlledOscillationVariable without StrainRate, so the numbers shift after
    /// PercentStrain. AxialDisplacement is 5 here but 6 there, and a cast from this enum to that
    /// one turns AxialDisplacement into StrainRate.
    /// </summary>
    public enum ControlledOscillationVariableNoStrainRate
    {
        Torque,
        Stress,
        Displacement,
        Strain,
        PercentStrain,
        AxialDisplacement,
        AxialStrain,
        AxialPercentStrain
    }

    public enum ControlledAxialOscillationVariable
    {
        AxialDisplacement,
        AxialStrain,
        AxialPercentStrain,
        /// <summary>
        /// These aliases all map onto the axial members; for example, Strain and ShearStrain both
        /// equal AxialStrain (1).
        /// </summary>
        Displacement = AxialDisplacement,
        Strain = AxialStrain,
        PercentStrain = AxialPercentStrain,
        ShearStrain = AxialStrain,
        PercentShear = AxialPercentStrain,
    }

    public enum AmplitudeRampType
    {
        Log,
        Linear,
        Discrete,
        Asphalt,
        Asphalt2,
        /// <summary>
        /// The explicit 5, 6 and 7 continue the implicit sequence, in which Log is 0 and Asphalt2
        /// is 4.
        /// </summary>
        FactorSweep = 5,
        QuadraticPlus = 6,
        SquareRoot = 7,
    }

    public enum FrequencyRampType
    {
        Log,
        Linear,
        Discrete,
        Single,
        Continuous = 4,
        OneWave = 5,
        /// <summary>
        /// These two take their numbers from OrthogonalOscRampType, so they change if that enum
        /// does; Logarithmic is an alias of Log (0).
        /// </summary>
        OrthogonalAmplitudeSweep = (int)OrthogonalOscRampType.OSPStrnSwp,
        OrthogonalShearFlow = (int)OrthogonalOscRampType.OSPStrnSwpRot,
        Logarithmic = Log,
    }

    public enum SplitOscillationData
    {
        None,
        Frequency,
        Temperature,
    }

    public enum OscillationSamplingRateType
    {
        SecondsPerSample,
        SamplePoints,
        MaximizeNumberOfPoints
    }

    /// <summary>
    /// Values are pinned from 0 to 5, and the first four carry System.ComponentModel Description
    /// text that can be read through reflection.
    /// </summary>
    public enum TransientCollectionMode
    {
        [Description("Collection using normal motor control.")]
        Standard = 0,

        [Description("During data collection the measured normal force is included in the motor feedback loop.\nThis option is only needed for the few applications where advanced torque and normal force control is required.")]
        IncludeNormalForce = 1,

        [Description("During data collection the measured normal force and gap is included in the motor feedback loop.\nThis option is only needed for the few applications where advanced torque, normal force, and gap control is required.")]
        IncludeNormalForceAndGap = 2,

        [Description("An Fourier transform algorithm will be applied during data collection. This option requires Arbitrary Wave.")]
        ArbitraryWave = 3,
        Force = 4,
        GapAndForce = 5,
    }

    internal interface IStrainRateSettings
    {
        double StrainRateDisplacement { get; }
    }

    internal interface ITransientCollectionStep
    {
        bool IgnoreDataPoint(int transientStepNumber);
        bool OnlyStoreFirstDataPoint { get; }
        IResultsFile ResultsFile { get; }
        double RunTimeAtStart { get; }
        /// <summary>
        /// Each per-point value comes back together with its ResultsValueFlags through an out
        /// parameter.
        /// </summary>
        double GetTemperature(int pointNumber, out ResultsValueFlags valueFlags);
        double GetGap(int pointNumber, out ResultsValueFlags valueFlags);
        /// <summary>
        /// Besides returning the zone, it reports through timeAlreadySet whether the zone's time is
        /// already set.
        /// </summary>
        IResultsZone AddTransientZone(bool addCalculated, int transientStepNumber, int pointNumber, out bool timeAlreadySet);
        int GetCountToStore(int countAvailable, int pointsPerSecond, int pointNumber);
        bool CalcStrainStressRequired { get; }
        Guid OspPositionVariableId { get; }
        Guid OspForceVariableId { get; }
    }

    public enum OscillationAcquisitionMode {
        Correlation,
        Transient,
    }

    internal interface ITransientCollectionOscillationStep : ITransientCollectionStep
    {
        bool SaveAllData { get; }
        double GetFirstOscillationPointStepTime();
    }

    public interface IArManualOscillationHandler : IActivityHandler
    {
        ScalarPool Scalars { get; }

        ScalarPool CloneScalars();

        void SaveOptions(ScalarPool scalarPool);
    }

    public enum ManualOscillationState
    {
        Idle,
        Performing,
    }

    public enum MultiFrequencyRampType
    {
        Single,
        Log,
        Linear,
        Discrete
    }

    /// <summary>
    /// Pinning Disabled to -1 leaves Osillation2D as 0 and ShearFlow as 1.
    /// </summary>
    public enum OspMode
    {
        Disabled = -1,
        Osillation2D,
        ShearFlow
    }

    public interface IArOscillatoryMapHandler
    {
        /// <summary>
        /// BindingList raises ListChanged on additions and removals, so bound views follow changes
        /// to Maps.
        /// </summary>
        BindingList<OscillatoryMap> Maps { get; }

        void ClearMaps();

        void GoToReferencePosition();
    }
}
