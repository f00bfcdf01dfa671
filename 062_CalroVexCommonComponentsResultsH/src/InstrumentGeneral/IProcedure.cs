using System.Collections.Generic;
using System.ComponentModel;

using CalroVex.Common.RenmeDor.BatchProcessing;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using System;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Values are stored with procedures and results, so an existing member must never be
    /// renumbered or reused. Add new types at the end with the next free number.
    /// </summary>
    public enum ProcedureType
    {
        /// <summary>
        /// Undefined (0) is the default for an unset field. None (1) is a separate, explicit value.
        /// </summary>
        Undefined = 0,
        None = 1,
        Oscillation = 2,
        Flow = 3,
        Step = 4,
        Other = 5,
        Conditioning = 6,
        Script = 7,
        TTS = 8,
        RelaxationSpectrum = 9,
        ContinuousRelaxationSpectrum = 10,
        LRM = 11,
        MemoryFunction = 12,
        MWD = 13,
        RetardationSpectrum = 14,
        Analysis = 15,
        ContinuousRetardationSpectrum = 16,
        NGDMA = 17,
        NGDSC = 18,
        NGSDT = 19,
        NGTGA = 20,
        NGTMA = 21,
        Orche = 22,
        FrequencySpectrum = 23,
        OscillationHarmonicSummary = 24,
        DSCStandard = 25,
        DSCCalibration = 26,
        DSCModulated = 27,
        DSCDiagnostics = 28,
        DSCKinetics = 29,
        TGAStandard = 30,
        TGACalibration = 31,
        TGAModulated = 32,
        TGADiagnostics = 33,
        TGAKinetics = 34,
        AresCalibration = 35,
        TGAPunchForce = 36,
        SAPunchForce = 37,
        NGSA = 38,
        SACalibration = 39,
        AnalysisThermal = 40,
        SDTStandard = 41,
        SDTCalibration = 42,
        SDTModulated = 43,
        SDTDiagnostics = 44,
        SDTKinetics = 45,
        NanoDSC = 46,
        TGAMassSpec = 47,
        TGAFTIR = 48,
        OrthogonalOsc = 49,
        DSCSeiko = 50,
        SDTHiRes = 51,
        DMATransDispl = 52,
        DMATransForce = 53,
        DMATransRate = 54,
        RuboTGACalibration = 55,
        RuboTGAStandard = 56,
        TmaStandard = 57,
        TmaCalibration = 58,
		/// <summary>
		/// This member is indented with a tab, unlike its neighbours. Its value still follows the
		/// sequence with no gap.
		/// </summary>
		EndOfTest = 59,
        SaStandard = 60,
        SaSorptionIsotherm = 61,
        EsgWinTest = 62,
        TmaRHSorptionIsotherm = 63,
        Powder = 64,
        SorptionIsothermGas4 = 65,
        Dielectric = 66,
        Ls1Monotonic = 67,
        Ls1Cyclic = 68,
        PoreSizeAnalyzerFill = 69,
        PoreSizeAnalyzerLookForDryingExit = 70,
        PoreSizeAnalyzerFlowTest = 71,
        Ramp = 72,
    }

    /// <summary>
    /// Unknown is 2, not 0, so a default-initialised field reads as Thermal.
    /// </summary>
    public enum InstrumentClass
    {
        Thermal = 0,
        Rheology = 1,
        Unknown = 2,
    }

    public enum InstrumentRange
    {
        Undefined = 0,
        AR = 1,
        Ares = 2,
        Thermal = 3,
        Nano = 4,
        ElectroForce = 5,
        RPA = 6,
        Standard = 7,
        StandardAndLegacy = 8,
    }

    /// <summary>
    /// Values are persisted, so existing numbers must stay fixed. The numbers fall into separate
    /// blocks: 1 to 50, the MercuryLast marker at 100, and 1000 upward from ThermalGeneral.
    /// </summary>
    public enum InstrumentType
    {
        Undefined = 0,
        AresG2 = 1,
        ARG2 = 2,
        AR2000EX = 3,
        AR1500EX = 4,
        AR500 = 5,
        ARGeneric = 6,
        AresG1 = 7,
        RSAG1 = 8,
        RSAG2 = 9,
        NGDMA = 10,
        NGDSC = 11,
        NGSDT = 12,
        NGTGA = 13,
        NGSA = 14,
        NGTMA = 15,
        DHR1 = 16,
        DHR2 = 17,
        DHR3 = 18,
        /// <summary>
        /// MercuryFirst and MercuryLast bracket a block of values. Code that tests the range
        /// depends on both bounds, so new members in this block must stay below 100.
        /// </summary>
        MercuryFirst = 19,
        MercuryDSC = 20,
        MercuryTGA = 21,
        MercurySDT = 22,
        DSC2500 = 23,
        DSC250 = 24,
        DSC25 = 25,
        TGA5500 = 26,
        TGA550 = 27,
        SDT650 = 28,
        TGA55 = 29,
        HPTGA = 30,
        DSC25P = 31,
        SDT65 = 32,
        SDT650LT = 33,
        X3DSC = 34,
        DSC250M = 35,
        DSC25M = 36,
        MercuryDSCMultiSample = 37,
        MercuryTMA = 38,
        TMA450 = 39,
        TMA4500 = 40,
        HPTGA750 = 41,
        HPTGA75 = 42,
        TMA450EM = 43,
        SA = 44,
        MercurySA = 45,
        TMARH = 46,
        HPTGA7500 = 47,
        DSC25JPN = 48,
        DSC25L = 49,
        COINCELLDSC = 50,
        /// <summary>
        /// MercuryLast is 100, which leaves the values from 51 to 99 unused.
        /// </summary>
        MercuryLast = 100,
        /// <summary>
        /// ThermalGeneral starts a second block at 1000. EndOfThermal (1044) is followed by more
        /// members, so it does not end the enum.
        /// </summary>
        ThermalGeneral = 1000,
        AutoDSC = 1001,
        DSC2010 = 1002,
        DSC2910 = 1003,
        MDSC2910 = 1004,
        DSC2920 = 1005,
        MDSC2920 = 1006,
        TGA2050 = 1007,
        TGAhr2950 = 1008,
        TGA2950 = 1009,
        TGAHrAuto2950 = 1010,
        TGAAuto2950 = 1011,
        TMA2940 = 1012,
        SDT2960 = 1013,
        DMA2980 = 1014,
        DEA2970 = 1015,
        Loader = 1016,
        DMA983 = 1017,
        MIM = 1018,
        DSCAuto2910 = 1019,
        DSCAuto2920 = 1020,
        TESTINSTR = 1021,
        Q10DSC = 1022,
        Q100DSC = 1023,
        Q50TGA = 1024,
        Q500TGA = 1025,
        Q400TMA = 1026,
        Q600SDT = 1027,
        Q800DMA = 1028,
        DSCAuto3910 = 1029,
        Q1000DSC = 1030,
        DSCAuto3920 = 1031,
        Q10PDSC = 1032,
        Q5000TGA = 1033,
        Q20DSC = 1034,
        Q200DSC = 1035,
        Q2000DSC = 1036,
        Q20PDSC = 1037,
        TGA1000 = 1038,
        DEA = 1039,
        DMA = 1040,
        DSC = 1041,
        TMA = 1042,
        TGA = 1043,
        EndOfThermal = 1044,
        Analysis = 1045,
        NanoDSC = 1046,
        ElectroForce = 1047,
        RPA = 1048,
        HR10 = 1049,
        HR20 = 1050,
        HR30 = 1051,
        AresG3 = 1052,
        AresRDA = 1053,
        DCR = 1054,
        LS1 = 1055,
}

    public enum PowderRampType
    {
        Undefined = 0,
        Shear = 1,
        Flowability = 2,
        FlowConditioning = 3,
        Compressibility = 4,
        WallFriction = 5,
        PCondition = 6,
        PAxial = 7,
        PShear = 8,
        Consolidation = 9,
    }

    /// <summary>
    /// The underlying type is short, so every value must fit in 16 bits. The ids are consecutive
    /// except for 0x2921, which is skipped.
    /// </summary>
    public enum ResultsHandlerInstrumentGeneralObjectTypeIds : short
    {
        Sample = 0x2920,
        Procedure = 0x2922,
        Options = 0x2923,
        CalibrationViewSettings = 0x2924,
    }

    /// <summary>
    /// Custom is 100, which keeps it apart from the built-in ramps 0 to 6 and leaves room for more
    /// of them.
    /// </summary>
    public enum SAStandardRampType
    {
        HumidityRamp = 0,
        IsohumeStep = 1,
        SorptionIsotherm = 2,
        AdsorptionDesorption = 3,
        SaltDeliquescence = 4,
        HumidityVerification = 5,
        IsohumeRamp = 6,
        Custom = 100,
    }

    public enum StepRampType
    {
        Undefined = 0,
        Creep = 1,
        StressRelaxation = 2,
        StressGrowth = 3,
        SineStrain = 4,
        ArbyWave = 5,
        RepeatedCreep = 6,
        OSPSineStrain = 7,
        OSPSineStrainRot = 8,
        OSPForcePosCal = 9,
        DMAStrainRamp = 10,
        DMAStressRamp = 11,
        DMAStepStrain = 12,
        DMACreep = 13,
        DMACreepRecov = 14,
        DMAStepStrainTTS = 15,
        DMACreepTTS = 16,
        DMAIsoStrain = 17,
        DMAIsoStress = 18,
        DMAEncoderCal = 19,
        DMAStepRelax = 20,
        DMSStrainRamp = 21,
        DMSStressRamp = 22,
        DMSStepStrain = 23,
        DMSCreep = 24,
        DMSCreepRecov = 25,
        DMSStepStrainTTS = 26,
        DMSCreepTTS = 27,
        DMSIsoStrain = 28,
        DMSIsoStress = 29,
        DMSStepRelax = 30,
        DMSIdleTrans = 31,
        DMAManualStep = 32,
        DMARecovery = 33,
        CreepRecovery = 34,
        SineStrainLinear = 35,
    }

    public enum OscillationRampType
    {
        Undefined = 0,
        Frequency = 1,
        TemperatureRamp = 2,
        TemperatureSweep = 3,
        Amplitude = 4,
        Time = 5,
        Multiwave = 6,
        FastRamp = 7,
        FilterCalOld = 8,
        PhaseCal = 9,
        CreepPreTestCal = 10,
        FilterCal = 11,
        Manual = 12,
        MagTempCal = 13,
        Fatigue = 14,
        ADGainCal = 15,
        DMAFrequency = 16,
        DMATemperatureRamp = 17,
        DMATemperatureSweep = 18,
        DMATempFreqSweep = 19,
        DMAStrainSweep = 20,
        DMAStressSweep = 21,
        DMATime = 22,
        DMAFatigue = 23,
        DMAInertiaPhase = 24,
        DMAInertiaMass = 25,
        DMATempRampMulti = 26,
        DMATempSweepMulti = 27,
        DMATempFreqMulti = 28,
        DMALeveling = 29,
        DMSFrequency = 30,
        DMSTemperatureRamp = 31,
        DMSTemperatureSweep = 32,
        DMSTempFreqSweep = 33,
        DMSStrainSweep = 34,
        DMSStressSweep = 35,
        DMSTime = 36,
        DMSFatigue = 37,
        DMATempFreqRamp = 38,
        DMSTempFreqRamp = 39,
        DMSIdleOsc = 40,
        FrequencyChirp = 41,
        MeanForce = 42,
    }

    public enum OrthogonalOscRampType
    {
        Undefined = 0,
        OSPTempRamp = 1,
        OSPFreqSwp = 2,
        OSPStrnSwp = 3,
        OSPTempRampRot = 4,
        OSPFreqSwpRot = 5,
        OSPStrnSwpRot = 6,
        OrthoPhaseCal = 7,
        OSPInertiaCal = 8,
        OSPTimeSwp = 9,
        OSPTimeSwpRot = 10,
        OSPTempSwp = 11,
        OSPTempSwpRot = 12,
    }

    public enum OtherRampType
    {
        Undefined = 0,
        Axial = 1,
        Extensional = 2,
        ArbitraryWave = 3,
        ExtensionalPrestretch = 4,
        Event = 5,
        DETA = 6,
        TMAForce = 7,
        TMAStrain = 8,
        DetaDma = 9,
        AxialLoading = 10,
        TribologyStep = 11,
        TribologySweep = 12,
        OWCh = 13,
        OWChBaseline= 14,
        ArbitraryWaveRepeat = 15,
    }

    /// <summary>
    /// Unknown is -1, so the default value 0 is Preload, not Unknown.
    /// </summary>
    public enum Ls1MonotonicType
    {
        Unknown = -1,
        Preload = 0,
        Soak = 1,
        Precycle = 2,
        Ramp = 3,
    }

    public enum RuboCalibrationRampType
    {
        Undefined = 0,
        TemperatureData = 1,
        TemperatureOffset = 2,
    }

    /// <summary>
    /// The numbering starts at Custom (100), and the named ramps follow at 101 to 103. There are no
    /// members below 100.
    /// </summary>
    public enum SDTStandardRampType
    {
        Custom = 100,
        CurieMelt = 101,
        TemperatureMelt = 102,
        KcellVer = 103,
    }

    /// <summary>
    /// Custom is 100, apart from the built-in modes 0 and 1.
    /// </summary>
    public enum SDTHiResType
    {
        ConstantReactionRate = 0,
        Dynamic = 1,
        Custom = 100,
    }

    public enum SDTModulatedRampType
    {
        Conventional = 0,
        HeatOnly = 1,
        QuasiIsothermal = 2,
        TGHiRes = 3,
        TGConventional = 4,
        ModulatedTGQuasiIsothermal = 5,
        Custom = 100,
    }

    public enum SDTCalibrationRampType
    {
        Undefined = 0,
        WtCalData = 1,
        HeatFlowData = 2,
        BaselineData = 3,
        TemperatureData = 4,
        CellConstantData = 5,
        WtCal = 6,
        HeatFlow = 7,
        Baseline = 8,
        Temperature = 9,
        CellConstant = 10,
        DualWeight = 11,
        DualDeltaT = 12,
        HeatCapacityData = 13,
        HeatCapacity = 14,
        CurieTemperatureData = 15,
        Custom = 16,
        CurieMelt = 17,
    }

    public enum TGAStandardRampType
    {
        Ramp = 0,
        DtaMelt = 1,
        Custom = 100,
    }

    public enum TGACalibrationRampType
    {
        Undefined = 0,
        TemperatureData = 1,
        TemperatureOffset = 2,
        MagnetData = 3,
        MagnetCalData = 4,
        DtaData = 5,
        DtaCalData = 6,
        MeltTemperatureData = 7,
    }

    public enum TGAModulatedRampType
    {
        Custom = 100,
    }

    /// <summary>
    /// The values are sparse (7, then 28 to 33). Keep the listed numbers when adding members.
    /// </summary>
    public enum TMACalibrationRampType
    {
        Undefined = 0,
        TemperatureData = 7,
        CTEData = 28,
        MTMACTEData = 29,
        TemperatureAnalysis = 30,
        CTEAnalysis = 31,
        MTMACTEAnalysis = 32,
        RHAdsorption = 33,
    }

    /// <summary>
    /// Like SDTStandardRampType, Custom is 100 and the named ramps follow at 101 and up.
    /// </summary>
    public enum TMAStandardRampType
    {
        Custom = 100,
        TemperatureVerification = 101,
        TemperatureRamp = 102,
        ForceRamp = 103,
        StrainRamp = 104,
        StressRamp = 105,
        IsostrainTempRamp = 106,
        ConstantStressCreep = 107,
        ConstantForceCreep = 108,
        StressRelaxation = 109,
        ModulatedTemperatureRamp = 110,
        DynamicTMATemperatureRamp = 111,
        ProbeMotion = 112,
        ProbeAndShuttleMotion = 113,
        FurnaceMotion = 114,
        AllMotorsMotion = 115,
        AdsorptionDesorption = 116,
        SorptionIsotherm = 117,
        Isohume = 118,
        HumidityRamp = 119,
        TmaRHCustom = 120,
    }

    public enum SorptionIsothermRampType
    {
        TmaRHSorptionIsotherm = 0,
        SaSorptionIsotherm = 1,
        SorptionIsothermGas4 = 2,
    }

    public enum ScriptRampType
    {
        Undefined = 0,
        ISESource = 1,
        ISEBinary = 2,
    }

    public enum ProcFacExceptionType
    {
        Unknown = 0,
        Script = 1,
        NoProg = 2,
        UnSupported = 3,
        File = 4,
    }

    /// <summary>
    /// A procedure holds its steps as child procedures, which can be reached by index or by Guid.
    /// Steps can be added, inserted, moved, removed and disabled.
    /// </summary>
    public interface IProcedure
        : IAnalysisAndReportingSelectionsLocal, ICloneable, IWritable, ILegacyFormatReadable, IHasScalars, IDisposable,
          IDeepCopyableFrom, ITransactionable, IFormattable, INotifyPropertyChanged, IVersionable
    {
        /// <summary>
        /// Only a getter is declared, so callers cannot assign the id through this interface.
        /// </summary>
        Guid Id { get; }
        string Name { get; set; }
        string Notes { get; set; }
        string Summary { get; set; }
        ProcedureType ProcedureType { get; set; }
        InstrumentType InstrumentType { get; set; }
        ITransactionManager TransactionManager { get; set; }

        void SetProcedureMode(bool expressMode);

        bool IsExpress { get; }
        /// <summary>
        /// A step has the same IProcedure type as the procedure that holds it.
        /// </summary>
        void AddStep(IProcedure step);
        void RemoveStep(int index);

        bool ContainsStep(Guid stepId);
        /// <summary>
        /// The out parameter returns the matching step's scalar bucket when the method returns
        /// true.
        /// </summary>
        bool ContainsStep(Guid stepId, out ScalarBucket step);

        IProcedure GetStep(Guid stepId);
        int GetStepIndex(IProcedure step);

        /// <summary>
        /// Returns the step's scalars and also gives its procedure type, ramp type and id through
        /// the out parameters.
        /// </summary>
        ScalarBucket GetStepInfo(int stepIndex, out ProcedureType procType, out int rampType, out Guid id);

        int GetStepIndex(Guid stepId);
        IProcedure GetStep(int index);
        void InsertStep(int index, IProcedure step);

        /// <summary>
        /// Each Can method goes with a method below that changes the step list. Call the check
        /// first for the same index.
        /// </summary>
        bool CanRemoveStep(int index);
        bool CanAddStep(int index);
        bool CanChangeStepDisabledState(int index);
        void ChangeStepDisabledState(int index);
        bool GetStepDisabledState(int index);
        void SetStepDisabledState(int index, bool disabled);
        bool CanMoveStepUp(int index);
        bool CanMoveStepDown(int index);

        bool HasBatching { get; set; }
        /// <summary>
        /// This property is deprecated. It is only used for 
        /// Ares Step Procs instrument migration. New 
        /// Step procedures use HasBatching property.
        /// </summary>
        bool IsExpressMode();
        void MoveStepUp(int index);
        void MoveStepDown(int index);
        /// <summary>
        /// The ramp type is a plain int because its meaning depends on ProcedureType. It reads as
        /// the matching enum, for example OscillationRampType for Oscillation.
        /// </summary>
        int RampType { get; set; }
        string TypeName { get; }
        Guid GetStepId(int index);
        string RampTypeName { get; }
        int StepCount { get; }
        bool UsesExternalScalars { get; set; }
        string DefaultAnalysisPath { get; set; }
        string DefaultReportPath { get; set; }
        string DefaultControlPath { get; set; }
        bool Disabled { get; set; }
    }

    /// <summary>
    /// Instantiator of IProceduce types.
    /// </summary>
    public interface IProcedureFactory
    {
        IProcedure CreateDefaultProcedure();
        IProcedure CreateDefaultStep();

        /// <summary>
        /// The Ref methods return references, not copies. CloneProcedure returns a separate copy.
        /// </summary>
        List<IProcedure> GetProceduresRef();
        List<IProcedure> GetProceduresRef(InstrumentType iType);
        List<IProcedure> GetProceduresRef(InstrumentType iType, ProcedureType pType);

        /// <summary>
        /// The ramp type is passed as an object, so either an enum member or its int value can be
        /// given.
        /// </summary>
        IProcedure GetProcedureRef(InstrumentType iType, ProcedureType pType, object rampType);
        IProcedure GetProcedureRef(string sType, string sRampType);
        IProcedure GetProcedureRef(IProcedure p);

        /// <summary>
        /// With saveAsLast at its default of true, the new procedure is recorded as the last one
        /// created.
        /// </summary>
        IProcedure CreateProcedure(InstrumentType iType, ProcedureType pType, object rampType, bool saveAsLast = true);
        IProcedure CloneProcedure(IProcedure p);

        bool SetAsDefault(IProcedure p);
        void SetToDefault(IProcedure p);
        bool IsAllowed(IProcedure p);

        event EventHandler OnValidProcedureChanged;
        void SignalOptionChange(IInstrument instr);
        /// <summary>
        /// When no loadable procedure is returned, the reason output carries the cause.
        /// </summary>
        IProcedure TryGetLoadableProcedure(IProcedure procedure, out string reason, bool forceLoad = false);

        #region Techniques

        List<ProcRecord> ProcRecords { get; }
        List<ProcRecord> ValidProcRecords { get; }

        List<ProcedureType> GetPermittedProcedureTypes();
        List<ProcedureType> GetAllProcedureTypes();
        string GetProcedureTypeName(ProcedureType type);
        List<string> GetProcedureTypeNames(List<ProcedureType> list);
        ProcedureType GetProcedureType(string name);
        List<ProcedureType> GetProcedureTypes(List<string> names);
        /// <summary>
        /// With includeAll at its default of false, only permitted subtypes are returned.
        /// </summary>
        List<int> GetPermittedSubTypes(ProcedureType type, bool includeAll = false);
        string GetSubTypeName(ProcedureType type, int subType);
        List<string> GetSubTypeNames(ProcedureType type, List<int> list);
        int GetSubType(ProcedureType type, string name);
        List<int> GetSubTypes(ProcedureType type, List<string> names);

        string GetFormName(IProcedure procedure);
        void LoadInstKeyProcedureReference();
        #endregion

    }

    public interface IProcedureFactoryExtended
    {
        string GetFormName(IProcedure procedure, string filePath, string language);
    }

    public interface IProcedureFactoryEx: IProcedureFactory
    {
        List<int> GetPermittedSubTypesSingleStep(ProcedureType type);
        List<ProcedureType> GetPermittedProcedureTypesSingleStep();
        bool IsSimpleStepProcedure(IProcedure p);
        /// <summary>
        /// Brings the steps of p into a state the factory accepts.
        /// </summary>
        void InsureValidProcedureSteps(IProcedure p);
        bool IsSimpleStepProcedure(string procedureFileName);
    }
}
