/*
 * Defines a fixed set of ramp-type keywords. Each one comes from calling Keyword.Intern with the
 * shared Namespace prefix and a name literal that spells the field's own identifier. The class
 * holds no mutable state. Its static readonly fields are set by the type initializer, in the order
 * they are declared, before any of them is read. Namespace is a const, so it is already fixed when
 * each initializer runs. Callers take these fields rather than building keywords themselves, so
 * the (Namespace, name) pair is what identifies each ramp type. The names fall into families:
 * plain test modes, DMA and DMS variants, OSP sweeps with rotational twins, and calibrations.
 */
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat
{
    /// <summary>
    /// Static, so it cannot be instantiated. It is only a holder for the keyword fields below. None
    /// of these fields can be reassigned after the type initializer has run, so code that reads
    /// RampType.X always sees the keyword created here.
    /// </summary>
    public static class RampType
    {
        /// <summary>
        /// Shared prefix for every keyword below. It repeats "CalroVex" and does not match the C#
        /// namespace of this class, so changing it to either form would yield keywords that no
        /// longer equal ones interned elsewhere from this exact text, or stored earlier with it.
        /// Treat the string as part of the format, not as a mirror of the code layout.
        /// </summary>
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.RampType";
        /// <summary>
        /// Namespace is a const, so other assemblies that reference RampType.Namespace copy its
        /// text into their own build when they are compiled. A change to the prefix reaches those
        /// assemblies only after they are rebuilt. The keyword fields in this class pick up the
        /// change at once.
        /// </summary>
        public static readonly Keyword Undefined = Keyword.Intern(Namespace, "Undefined");
        /// <summary>
        /// The string literal is what gets interned, not the C# identifier. Renaming the Shear
        /// field leaves the keyword unchanged. Editing the literal "Shear" produces a different
        /// (Namespace, name) pair, which will not match values created from the old text.
        /// </summary>
        public static readonly Keyword Shear = Keyword.Intern(Namespace, "Shear");
        public static readonly Keyword Flowability = Keyword.Intern(Namespace, "Flowability");
        public static readonly Keyword FlowConditioning = Keyword.Intern(Namespace, "FlowConditioning");
        public static readonly Keyword Compressibility = Keyword.Intern(Namespace, "Compressibility");
        public static readonly Keyword WallFriction = Keyword.Intern(Namespace, "WallFriction");
        public static readonly Keyword PCondition = Keyword.Intern(Namespace, "PCondition");
        public static readonly Keyword PAxial = Keyword.Intern(Namespace, "PAxial");
        public static readonly Keyword PShear = Keyword.Intern(Namespace, "PShear");
        public static readonly Keyword Consolidation = Keyword.Intern(Namespace, "Consolidation");
        public static readonly Keyword Instrument = Keyword.Intern(Namespace, "Instrument");
        public static readonly Keyword Analysis = Keyword.Intern(Namespace, "Analysis");
        public static readonly Keyword Precondition = Keyword.Intern(Namespace, "Precondition");
        public static readonly Keyword Loading = Keyword.Intern(Namespace, "Loading");
        public static readonly Keyword EndOfTest = Keyword.Intern(Namespace, "EndOfTest");
        public static readonly Keyword Advanced = Keyword.Intern(Namespace, "Advanced");
        public static readonly Keyword Transducer = Keyword.Intern(Namespace, "Transducer");
        public static readonly Keyword CreepPreTest = Keyword.Intern(Namespace, "CreepPreTest");
        /// <summary>
        /// Sample, Options and Instrument are interned in the same namespace as the test modes
        /// around them. Nothing in this class sets them apart, so any grouping by kind has to be
        /// done by the code that reads these fields.
        /// </summary>
        public static readonly Keyword Sample = Keyword.Intern(Namespace, "Sample");
        public static readonly Keyword Options = Keyword.Intern(Namespace, "Options");
        public static readonly Keyword DIO = Keyword.Intern(Namespace, "DIO");
        public static readonly Keyword Dielectric = Keyword.Intern(Namespace, "Dielectric");
        public static readonly Keyword HighVoltage = Keyword.Intern(Namespace, "HighVoltage");
        public static readonly Keyword UVCure = Keyword.Intern(Namespace, "UVCure");
        public static readonly Keyword Magneto = Keyword.Intern(Namespace, "Magneto");
        public static readonly Keyword DmaMotor = Keyword.Intern(Namespace, "DmaMotor");
        public static readonly Keyword Microscope = Keyword.Intern(Namespace, "Microscope");
        public static readonly Keyword DMAEnviron = Keyword.Intern(Namespace, "DMAEnviron");
        /// <summary>
        /// Humidity and DMAHumidity are interned from different literals. Code that matches one of
        /// them will not match the other unless it lists both fields.
        /// </summary>
        public static readonly Keyword Humidity = Keyword.Intern(Namespace, "Humidity");
        public static readonly Keyword InterfacialPump = Keyword.Intern(Namespace, "InterfacialPump");
        public static readonly Keyword DMATemp = Keyword.Intern(Namespace, "DMATemp");
        public static readonly Keyword DMAHumidity = Keyword.Intern(Namespace, "DMAHumidity");
        /// <summary>
        /// The DMACond entries share a prefix only by naming. This class has no collection or
        /// grouping for them, so code that needs the whole DMACond family must name each of the
        /// seven fields from here through DMACondGCA.
        /// </summary>
        public static readonly Keyword DMACondOther = Keyword.Intern(Namespace, "DMACondOther");
        public static readonly Keyword DMACondRepeat = Keyword.Intern(Namespace, "DMACondRepeat");
        public static readonly Keyword DMACondStress = Keyword.Intern(Namespace, "DMACondStress");
        public static readonly Keyword DMACondStrain = Keyword.Intern(Namespace, "DMACondStrain");
        public static readonly Keyword DMACondData = Keyword.Intern(Namespace, "DMACondData");
        public static readonly Keyword DMACondPreload = Keyword.Intern(Namespace, "DMACondPreload");
        public static readonly Keyword DMACondGCA = Keyword.Intern(Namespace, "DMACondGCA");
        public static readonly Keyword Raman = Keyword.Intern(Namespace, "Raman");
        public static readonly Keyword DMATareDispl = Keyword.Intern(Namespace, "DMATareDispl");
        public static readonly Keyword Repeat = Keyword.Intern(Namespace, "Repeat");
        /// <summary>
        /// Most OSP sweeps in this run have a companion with a Rot suffix: TempRamp, FreqSwp,
        /// StrnSwp, TimeSwp and TempSwp. OrthoPhaseCal and OSPInertiaCal have none. Each companion
        /// is interned as its own name, and nothing here links the pairs.
        /// </summary>
        public static readonly Keyword OSPTempRamp = Keyword.Intern(Namespace, "OSPTempRamp");
        public static readonly Keyword OSPFreqSwp = Keyword.Intern(Namespace, "OSPFreqSwp");
        public static readonly Keyword OSPStrnSwp = Keyword.Intern(Namespace, "OSPStrnSwp");
        public static readonly Keyword OSPTempRampRot = Keyword.Intern(Namespace, "OSPTempRampRot");
        public static readonly Keyword OSPFreqSwpRot = Keyword.Intern(Namespace, "OSPFreqSwpRot");
        public static readonly Keyword OSPStrnSwpRot = Keyword.Intern(Namespace, "OSPStrnSwpRot");
        public static readonly Keyword OrthoPhaseCal = Keyword.Intern(Namespace, "OrthoPhaseCal");
        public static readonly Keyword OSPInertiaCal = Keyword.Intern(Namespace, "OSPInertiaCal");
        public static readonly Keyword OSPTimeSwp = Keyword.Intern(Namespace, "OSPTimeSwp");
        public static readonly Keyword OSPTimeSwpRot = Keyword.Intern(Namespace, "OSPTimeSwpRot");
        public static readonly Keyword OSPTempSwp = Keyword.Intern(Namespace, "OSPTempSwp");
        public static readonly Keyword OSPTempSwpRot = Keyword.Intern(Namespace, "OSPTempSwpRot");
        public static readonly Keyword Axial = Keyword.Intern(Namespace, "Axial");
        public static readonly Keyword Extensional = Keyword.Intern(Namespace, "Extensional");
        public static readonly Keyword ArbitraryWave = Keyword.Intern(Namespace, "ArbitraryWave");
        public static readonly Keyword ExtensionalPrestretch = Keyword.Intern(Namespace, "ExtensionalPrestretch");
        public static readonly Keyword Event = Keyword.Intern(Namespace, "Event");
        public static readonly Keyword DETA = Keyword.Intern(Namespace, "DETA");
        public static readonly Keyword TMAForce = Keyword.Intern(Namespace, "TMAForce");
        public static readonly Keyword TMAStrain = Keyword.Intern(Namespace, "TMAStrain");
        public static readonly Keyword DetaDma = Keyword.Intern(Namespace, "DetaDma");
        public static readonly Keyword AxialLoading = Keyword.Intern(Namespace, "AxialLoading");
        public static readonly Keyword TribologyStep = Keyword.Intern(Namespace, "TribologyStep");
        public static readonly Keyword TribologySweep = Keyword.Intern(Namespace, "TribologySweep");
        /// <summary>
        /// Ramp, TemperatureRamp and Sweep are general names. They stay distinct from RampLoop,
        /// FastRamp and the DMA/DMS temperature forms further down, so a lookup for Ramp does not
        /// cover those.
        /// </summary>
        public static readonly Keyword Ramp = Keyword.Intern(Namespace, "Ramp");
        public static readonly Keyword TemperatureRamp = Keyword.Intern(Namespace, "TemperatureRamp");
        public static readonly Keyword Sweep = Keyword.Intern(Namespace, "Sweep");
        public static readonly Keyword MotorTqCal = Keyword.Intern(Namespace, "MotorTqCal");
        public static readonly Keyword MotorTqChk = Keyword.Intern(Namespace, "MotorTqChk");
        public static readonly Keyword MotorFricChk = Keyword.Intern(Namespace, "MotorFricChk");
        public static readonly Keyword PeakHold = Keyword.Intern(Namespace, "PeakHold");
        public static readonly Keyword BearingTest = Keyword.Intern(Namespace, "BearingTest");
        public static readonly Keyword RampLoop = Keyword.Intern(Namespace, "RampLoop");
        public static readonly Keyword Creep = Keyword.Intern(Namespace, "Creep");
        public static readonly Keyword StressRelaxation = Keyword.Intern(Namespace, "StressRelaxation");
        public static readonly Keyword StressGrowth = Keyword.Intern(Namespace, "StressGrowth");
        public static readonly Keyword SineStrain = Keyword.Intern(Namespace, "SineStrain");
        /// <summary>
        /// ArbyWave and ArbitraryWave are two keywords with different literals. Code that handles
        /// one must name the other separately if it is meant to accept both.
        /// </summary>
        public static readonly Keyword ArbyWave = Keyword.Intern(Namespace, "ArbyWave");
        public static readonly Keyword RepeatedCreep = Keyword.Intern(Namespace, "RepeatedCreep");
        public static readonly Keyword OSPSineStrain = Keyword.Intern(Namespace, "OSPSineStrain");
        public static readonly Keyword OSPSineStrainRot = Keyword.Intern(Namespace, "OSPSineStrainRot");
        public static readonly Keyword OSPForcePosCal = Keyword.Intern(Namespace, "OSPForcePosCal");
        /// <summary>
        /// Eleven DMA entries, from DMAStrainRamp through DMAStepRelax, form a block that the DMS
        /// block below largely mirrors.
        /// </summary>
        public static readonly Keyword DMAStrainRamp = Keyword.Intern(Namespace, "DMAStrainRamp");
        public static readonly Keyword DMAStressRamp = Keyword.Intern(Namespace, "DMAStressRamp");
        public static readonly Keyword DMAStepStrain = Keyword.Intern(Namespace, "DMAStepStrain");
        public static readonly Keyword DMACreep = Keyword.Intern(Namespace, "DMACreep");
        public static readonly Keyword DMACreepRecov = Keyword.Intern(Namespace, "DMACreepRecov");
        public static readonly Keyword DMAStepStrainTTS = Keyword.Intern(Namespace, "DMAStepStrainTTS");
        public static readonly Keyword DMACreepTTS = Keyword.Intern(Namespace, "DMACreepTTS");
        public static readonly Keyword DMAIsoStrain = Keyword.Intern(Namespace, "DMAIsoStrain");
        public static readonly Keyword DMAIsoStress = Keyword.Intern(Namespace, "DMAIsoStress");
        public static readonly Keyword DMAEncoderCal = Keyword.Intern(Namespace, "DMAEncoderCal");
        public static readonly Keyword DMAStepRelax = Keyword.Intern(Namespace, "DMAStepRelax");
        /// <summary>
        /// This DMS block mirrors the DMA block above with a different prefix, but not one for one.
        /// DMAEncoderCal has no DMS counterpart, and DMSIdleTrans has no DMA one. A table built by
        /// swapping the prefix would therefore miss one entry in each direction.
        /// </summary>
        public static readonly Keyword DMSStrainRamp = Keyword.Intern(Namespace, "DMSStrainRamp");
        public static readonly Keyword DMSStressRamp = Keyword.Intern(Namespace, "DMSStressRamp");
        public static readonly Keyword DMSStepStrain = Keyword.Intern(Namespace, "DMSStepStrain");
        public static readonly Keyword DMSCreep = Keyword.Intern(Namespace, "DMSCreep");
        public static readonly Keyword DMSCreepRecov = Keyword.Intern(Namespace, "DMSCreepRecov");
        public static readonly Keyword DMSStepStrainTTS = Keyword.Intern(Namespace, "DMSStepStrainTTS");
        public static readonly Keyword DMSCreepTTS = Keyword.Intern(Namespace, "DMSCreepTTS");
        public static readonly Keyword DMSIsoStrain = Keyword.Intern(Namespace, "DMSIsoStrain");
        public static readonly Keyword DMSIsoStress = Keyword.Intern(Namespace, "DMSIsoStress");
        public static readonly Keyword DMSStepRelax = Keyword.Intern(Namespace, "DMSStepRelax");
        public static readonly Keyword DMSIdleTrans = Keyword.Intern(Namespace, "DMSIdleTrans");
        public static readonly Keyword DMAManualStep = Keyword.Intern(Namespace, "DMAManualStep");
        public static readonly Keyword DMARecovery = Keyword.Intern(Namespace, "DMARecovery");
        /// <summary>
        /// CreepRecovery is separate from DMACreepRecov and DMSCreepRecov, which are spelled with a
        /// shortened suffix and a prefix. All three come from different literals.
        /// </summary>
        public static readonly Keyword CreepRecovery = Keyword.Intern(Namespace, "CreepRecovery");
        /// <summary>
        /// Frequency, TemperatureSweep and Time here are unprefixed and distinct from DMAFrequency,
        /// DMATemperatureSweep and DMATime, and from the DMS forms. A lookup keyed on one family
        /// will not find the others.
        /// </summary>
        public static readonly Keyword Frequency = Keyword.Intern(Namespace, "Frequency");
        public static readonly Keyword TemperatureSweep = Keyword.Intern(Namespace, "TemperatureSweep");
        public static readonly Keyword Amplitude = Keyword.Intern(Namespace, "Amplitude");
        public static readonly Keyword Time = Keyword.Intern(Namespace, "Time");
        public static readonly Keyword Multiwave = Keyword.Intern(Namespace, "Multiwave");
        public static readonly Keyword FastRamp = Keyword.Intern(Namespace, "FastRamp");
        /// <summary>
        /// FilterCalOld and FilterCal, further down, are two keywords. Changing either literal to
        /// match the other would give the two fields the same (Namespace, name) pair.
        /// </summary>
        public static readonly Keyword FilterCalOld = Keyword.Intern(Namespace, "FilterCalOld");
        public static readonly Keyword PhaseCal = Keyword.Intern(Namespace, "PhaseCal");
        /// <summary>
        /// CreepPreTestCal is interned apart from CreepPreTest, which appears earlier. The shared
        /// stem does not make them related keywords.
        /// </summary>
        public static readonly Keyword CreepPreTestCal = Keyword.Intern(Namespace, "CreepPreTestCal");
        public static readonly Keyword FilterCal = Keyword.Intern(Namespace, "FilterCal");
        public static readonly Keyword Manual = Keyword.Intern(Namespace, "Manual");
        public static readonly Keyword MagTempCal = Keyword.Intern(Namespace, "MagTempCal");
        public static readonly Keyword Fatigue = Keyword.Intern(Namespace, "Fatigue");
        public static readonly Keyword ADGainCal = Keyword.Intern(Namespace, "ADGainCal");
        /// <summary>
        /// Fourteen DMA entries start here and run through DMALeveling. The first eight, from
        /// DMAFrequency to DMAFatigue, have DMS twins in the next block. The two inertia entries,
        /// the three Multi entries and DMALeveling have none.
        /// </summary>
        public static readonly Keyword DMAFrequency = Keyword.Intern(Namespace, "DMAFrequency");
        public static readonly Keyword DMATemperatureRamp = Keyword.Intern(Namespace, "DMATemperatureRamp");
        public static readonly Keyword DMATemperatureSweep = Keyword.Intern(Namespace, "DMATemperatureSweep");
        public static readonly Keyword DMATempFreqSweep = Keyword.Intern(Namespace, "DMATempFreqSweep");
        public static readonly Keyword DMAStrainSweep = Keyword.Intern(Namespace, "DMAStrainSweep");
        public static readonly Keyword DMAStressSweep = Keyword.Intern(Namespace, "DMAStressSweep");
        public static readonly Keyword DMATime = Keyword.Intern(Namespace, "DMATime");
        public static readonly Keyword DMAFatigue = Keyword.Intern(Namespace, "DMAFatigue");
        public static readonly Keyword DMAInertiaPhase = Keyword.Intern(Namespace, "DMAInertiaPhase");
        public static readonly Keyword DMAInertiaMass = Keyword.Intern(Namespace, "DMAInertiaMass");
        public static readonly Keyword DMATempRampMulti = Keyword.Intern(Namespace, "DMATempRampMulti");
        public static readonly Keyword DMATempSweepMulti = Keyword.Intern(Namespace, "DMATempSweepMulti");
        public static readonly Keyword DMATempFreqMulti = Keyword.Intern(Namespace, "DMATempFreqMulti");
        public static readonly Keyword DMALeveling = Keyword.Intern(Namespace, "DMALeveling");
        /// <summary>
        /// Eight DMS entries, from DMSFrequency to DMSFatigue, follow the same order as the first
        /// eight of the DMA block above. The matching names differ only in their prefix.
        /// </summary>
        public static readonly Keyword DMSFrequency = Keyword.Intern(Namespace, "DMSFrequency");
        public static readonly Keyword DMSTemperatureRamp = Keyword.Intern(Namespace, "DMSTemperatureRamp");
        public static readonly Keyword DMSTemperatureSweep = Keyword.Intern(Namespace, "DMSTemperatureSweep");
        public static readonly Keyword DMSTempFreqSweep = Keyword.Intern(Namespace, "DMSTempFreqSweep");
        public static readonly Keyword DMSStrainSweep = Keyword.Intern(Namespace, "DMSStrainSweep");
        public static readonly Keyword DMSStressSweep = Keyword.Intern(Namespace, "DMSStressSweep");
        public static readonly Keyword DMSTime = Keyword.Intern(Namespace, "DMSTime");
        public static readonly Keyword DMSFatigue = Keyword.Intern(Namespace, "DMSFatigue");
        /// <summary>
        /// DMATempFreqRamp and DMSTempFreqRamp are declared together after both blocks rather than
        /// inside them. Field order has no visible effect in this class, so the placement changes
        /// nothing about the keywords.
        /// </summary>
        public static readonly Keyword DMATempFreqRamp = Keyword.Intern(Namespace, "DMATempFreqRamp");
        public static readonly Keyword DMSTempFreqRamp = Keyword.Intern(Namespace, "DMSTempFreqRamp");
        /// <summary>
        /// DMSIdleOsc has no DMA counterpart, in the same way as DMSIdleTrans.
        /// </summary>
        public static readonly Keyword DMSIdleOsc = Keyword.Intern(Namespace, "DMSIdleOsc");
        /// <summary>
        /// New ramp types follow the same pattern: a field whose literal matches its identifier,
        /// interned with Namespace.
        /// </summary>
        public static readonly Keyword ISESource = Keyword.Intern(Namespace, "ISESource");
        /// <summary>
        /// A new literal added after this line should differ from every name above. Reusing a name
        /// would make two fields stand for the same (Namespace, name) pair.
        /// </summary>
        public static readonly Keyword ISEBinary = Keyword.Intern(Namespace, "ISEBinary");
    }
}
