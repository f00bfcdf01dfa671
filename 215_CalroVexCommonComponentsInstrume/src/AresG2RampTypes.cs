using CalroVex.CommonComponents.Variables.Graph;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// The x (Z) axis slot of a GraphAxisDefaultsCollection used for the default chart layout.
    /// </summary>
    public enum ZoneVariable
    {
        Z = GraphAxisDefaultsCollection.X1,
    }

    /// <summary>
    /// The y axis slots of a GraphAxisDefaultsCollection, in the order the dependent variables
    /// are added to the default chart layout.
    /// </summary>
    public enum DependentVariable
    {
        First = GraphAxisDefaultsCollection.Y1,
        Second = GraphAxisDefaultsCollection.Y2,
        Third = GraphAxisDefaultsCollection.Y3,
    }

    /// <summary>
    /// Procedure type of the off system platen (OSP) procedures. Its value lies above every
    /// ProcedureType value, so it can share a switch on ProcedureType.
    /// </summary>
    public enum ProcedureTypeOsp
    {
        TransientOsp = 1000,
    }

    /// <summary>
    /// Ramp types of the UTT (universal testing) procedures.
    /// </summary>
    public enum UTTRampType
    {
        Compression = 0,
        CompressionCreep,
        CompressionCreepNewton,
        Creep,
        FixedForceCompression,
        FixedStrainCompression,
        ForceCreepCorrectedTemp,
        ForceCreepFixedTemp,
        ForceCreepFreeTemp,
        ForceRelaxation,
        ForceRelaxationCorrectedLengthBox,
        ForceRelaxationCorrectedTemp,
        ForceRelaxationFixedTemp,
        ForceRelaxationFreeTemp,
        ForceRelaxationTo90pct,
        InjectionMolding,
        LinearRelaxation,
        LinearRelaxationNewton,
        NormalForceCreep,
        Relaxation,
        StrainSweepLinear,
        StrainSweepLog,
        StrainSweepSAOS,
        StressRelaxation,
        StressRelaxationExpanded,
        StressRelaxationTo90Pct,
        TensileCreep,
        TensileCreepNewton,
        TorsionCreep,
        TorsionCreepNewton,
        UniaxialStrain,
    }

    /// <summary>
    /// Ramp types of the off system platen (OSP) procedures.
    /// </summary>
    public enum OspRampType
    {
        AmpLogSweep = 0,
        DynElasticViscousOSP,
        DynViscousElasticOSP,
        LinearFatigue,
        LogStrainSweep,
        TemperatureSweepDown,
        TemperatureSweepUp,
    }

    /// <summary>
    /// Ramp types of the transient procedures.
    /// </summary>
    public enum OpenRampType
    {
        CreepRecovery = 0,
        StepRate,
        StepStrain,
        StepStress,
        StressGrowth,
        StressRelaxation,
    }
}
