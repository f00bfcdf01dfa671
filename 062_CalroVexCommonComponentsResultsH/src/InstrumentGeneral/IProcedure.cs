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
        Noop = 40,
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
        Rotation = 73,
        TestOscillation = 74,
        TestFlowStrain = 75,
        Transient = 76,
        Unknown = 77,
        Delay = 78,
        RealTimeSweep = 79,
        Oscillatory = 80,
        TestOther = 81,
        Calibration = 82,
        Creep = 83,
        TestOrthoMode = 84,
        Dynamic = 85,
        Experiment = 86,
        Temperature = 87,
        TestFlowRate = 88,
        Clamp = 89,
        CreepRecovery = 90,
        Frequency = 91,
        RealTime = 92,
        SteadyState = 93,
        Strain = 94,
        StressRelaxation = 95,
        AutoReIdle = 96,
        Axial = 97,
        FlowStep = 98,
        FlowSweep = 99,
        NestedProcedure = 100,
        OSCILLATION = Oscillation,
        StdWeightSdt = 101,
        Step_and_go_stress = 102,
        TemperatureRamp = 103,
        TimeSweep = 104,
        Arbitrary = 105,
        ConditioningOptions = 106,
        CreepProcedure = 107,
        DMATCPrepHold = 108,
        DMATCPrepStep = 109,
        DMATCPrepStepAndHold = 110,
        DielectricStep = 111,
        Dma = 112,
        DmaFrtCompatibleControlForce = 113,
        Flex = 114,
        FrequencySweep = 115,
        GeometryLabyrinth = 116,
        OrthogonalSuperposition = 117,
        PowderRheometry = 118,
        Relaxation = 119,
        SingleWaveform = 120,
        StepandHold = 121,
        StepandHoldRamp = 122,
        TWareCalibration = 123,
        ViscosityVsTime = 124,
        testBatching = 125,
        ADVF = 126,
        Ares_Calibration = AresCalibration,
        AutoTrim = 127,
        Composite = 128,
        ControlledOscillationStep = 129,
        Custom = 130,
        Cyclic = 131,
        DMA = Dma,
        DmaFrtCompatibleFlowForce = 132,
        DynamicMechanicalAnalysis = 133,
        ExtensionalStressRelaxation = 134,
        FTRheology = 135,
        FileOpen = 136,
        FlowSteady = 137,
        Flow_DielectricSpectroscopy = 138,
        Flow_Procedure = 139,
        Freq_Sweep = 140,
        Generic = 141,
        Idle = 142,
        InterfacialStress = 143,
        MPA = 144,
        Modulated_TGA = 145,
        MultiSampleDSC = 146,
        MultiSampleDSCCalibration = 147,
        OrthogonalOscillation = 148,
        OscStrRam = 149,
        PROCEDURE_RSA_CALIBRATION = 150,
        PolarIsotherm = 151,
        PowderAnalysis = 152,
        ProcedureOscillation = 153,
        ProcedureSimpleRamp = 154,
        ProcedureUniaxial = 155,
        Profile = 156,
        Ramped_Stress = 157,
        Realtime = RealTime,
        SampleConditioning = 158,
        StdTempSdt = 159,
        StepRateTest = 160,
        Step_and_go_strain = 161,
        Storage = 162,
        TMACompliance = 163,
        TMASDTModulated = 164,
        TMASubmersion = 165,
        TextureGeneral = 166,
        ThermalAnalysis = 167,
        TriggerEvent = 168,
        UserPhaseCalibration = 169,
        ARCreepRepeated = 170,
        AutoTension = 171,
        BakeOut = 172,
        CONDITIONING = Conditioning,
        CYC = 173,
        CompressionTransient = 174,
        ConditioningStep = 175,
        ConstantRateModulated = 176,
        ConstantTemperatureModulated = 177,
        DMAData = 178,
        DSCRamp = 179,
        DSC_THERMO_MASTER = 180,
        DataSet = 181,
        DielectricFrequencySweep = 182,
        DynamicSorption = 183,
        DynamicStrain = 184,
        DynamicTemperature = 185,
        DynamicTemperatureRamp = 186,
        DynamicTime = 187,
        ESpOrthogonalTemperatureRamp = 188,
        Equilibrate = 189,
        Extensional = 190,
        ExtensionalStep = 191,
        FTIR = 192,
        FlowModel = 193,
        FlowTransient = 194,
        GenericStandard = 195,
        HarmonicAnalysis = 196,
        InitialCondition = 197,
        Interrupted = 198,
        LAOS = 199,
        LimitGroup = 200,
        MON = 201,
        MassSpec = 202,
        MercuryMultiSampleDSCMdsc = 203,
        MercuryStandard = 204,
        Monotonic = 205,
        ORTHOGONAL = 206,
        OSCILLATIONTEMPERATURE = 207,
        OSP = 208,
        OTHER = Other,
        OrthogonalOscillatoryRheology = 209,
        OrthogonalSuperpositionSweep = 210,
        OscPeakStrain = 211,
        OscStressControl = 212,
        Oscillate = 213,
        OscillationFT = 214,
        OscillationStrain = 215,
        OtherRamp = 216,
        PowderRheology = 217,
        ProcedureSimpleSteady = 218,
        ReversingHeatCapacity = 219,
        Rheometry = 220,
        Rotary = 221,
        SAOS = 222,
        Scripting = 223,
        SingleCalibration = 224,
        SmallAngleOscillation = 225,
        Start = 226,
        StepShear = 227,
        StepStrain = 228,
        Stress = 229,
        Stress_Relaxation = StressRelaxation,
        Summary = 230,
        SystemCheckDataProcedure = 231,
        TA4DICommand = 232,
        TAForceTracking = 233,
        TA_FREQ_SWEEP = 234,
        TMDSCRamp = 235,
        TartProcOscTemp = 236,
        Temp_Freq = 237,
        TemperatureProgrammedModulated = 238,
        TemperatureRampIsoStrain = 239,
        Temperature_Ramp = TemperatureRamp,
        Temperature_Step = 240,
        TensionTransient = 241,
        ThreePtBendTransient = 242,
        TzSensorCal = 243,
        UTT = 244,
        UserDefined = 245,
        UvCreep = 246,
        WinTest = 247,
        XYZ = 248,
        kTMA = 249,
        AFT = 250,
        AMBIENT = 251,
        ARPowderShear = 252,
        Ace = 253,
        Ace2D = 254,
        Advanced = 255,
        AmbientExport = 256,
        ArStressTorsionMatrix = 257,
        Ar_Creep = 258,
        ArbyWave = 259,
        Ares_Oscillation = 260,
        AttachableFile = 261,
        AutoPoint = 262,
        CALIBRATIONSEGMENT = 263,
        CREE = 264,
        Cal = 265,
        CalTemperature = 266,
        CalThermal = 267,
        CalWeight = 268,
        CompoundStep = 269,
        Cond = 270,
        Condition = 271,
        ConditioningTest = 272,
        ConstantRateG2R = 273,
        ConstantStrainOscillation = 274,
        ConstantTemperatureG2R = 275,
        Controller = 276,
        CreepAndRecovery = 277,
        CreepRamp = 278,
        CustomProcedure = 279,
        CyclicHeat = 280,
        DEFAULT_WITHOUT_MODIFIED_INDEX = 281,
        DHRStandard = 282,
        DMAProcedure = 283,
        DMATransient = 284,
        DMATransientCreepCondition = 285,
        DMATransientFreqCondition = 286,
        DMA_RealTimeProcedure = 287,
        DSC = 288,
        DielectricFlow = 289,
        Discovery = 290,
        DmaFtSig = 291,
        DmaInitialCondition = 292,
        DscMfgBaselineNoiseCoinCell = 293,
        DynamicContamination = 294,
        DynamicFrequencySweep = 295,
        DynamicHumidityConcentration = 296,
        DynamicMechanical = 297,
        DynamicTGProcedure = 298,
        DynamicTest = 299,
        EOTType = 300,
        EoTest = 301,
        EsgTest = 302,
        ExperimentLevel = 303,
        ExperimentalDesign = 304,
        ExpressSpectrum = 305,
        FRT = 306,
        FST = 307,
        FTSweep = 308,
        Flickers = 309,
        FlickersAsTest = 310,
        FlickersCompliance = 311,
        FlowActivationEnergy = 312,
        FlowMode = 313,
        FlowOscillation = 314,
        FlowProcedure = Flow_Procedure,
        FlowRampRotationalOscillation = 315,
        FlowTest = 316,
        Flowrate = 317,
        ForcePositionCal = 318,
        Fourier = 319,
        FreqStrainOsc = 320,
        FreqSweep = Freq_Sweep,
        GapCalibration = 321,
        GartanorTenniTGA = 322,
        GasChange = 323,
        GenericRamp = 324,
        HPTGAStandard = 325,
        Harmonics = 326,
        HeatCapCal = 327,
        HeatCapacity = 328,
        HeatFlowCalibrationAnalysis = 329,
        HfOscillation = 330,
        INDIRECT_CREEP = 331,
        INDIRECT_RAMP = 332,
        INDIRECT_STEP_STRAIN = 333,
        InsituModuleTGA = 334,
        Invalid = 335,
        IsothermalResonance = 336,
        IsothermalTime = 337,
        LVE = 338,
        LinearFreelyOscillationWithTemperature = 339,
        LoadSweep = 340,
        MAOS = 341,
        MOD_TMA_ND1 = 342,
        MULTIWAVECOOL = 343,
        MainProcedure = 344,
        Manual = 345,
        ManualSegments = 346,
        MercuryNonStandard = 347,
        Miscellaneous = 348,
        ModulatedTMDSCRamp = 349,
        MultiStress = 350,
        MultiTempCal = 351,
        NoProcedure = 352,
        NoType = 353,
        NullState = 354,
        OSC = 355,
        OSCILLATIONSTRAIN = OscillationStrain,
        OSCILLATIONTEMPERATURESWEEP = 356,
        OSCILLATIONTIME = 357,
        OSC_PHASEANGLE = 358,
        OST = 359,
        OffsetTimeSeries = 360,
        OneShotCreep = 361,
        OrthoStressSweep = 362,
        Orthogonal = ORTHOGONAL,
        OrthogonalAmplitudeSweep = 363,
        OrthogonalOscillationFreqSweep = 364,
        OrthogonalTimeSweep = 365,
        OscManual = 366,
        OscStep = 367,
        OscStrPst = 368,
        OscStrain = 369,
        OscTemperature = 370,
        OscillationForce = 371,
        OscillationMode = 372,
        OscillationPosition = 373,
        OscillationSweep = 374,
        OscillationTest = 375,
        Oscillation_2 = 376,
        OtherAngularDisplacement = 377,
        OtherExperiments = 378,
        OwpoFFT = 379,
        OwpoSummary = 380,
        PROCEDURE_RSA_COMMAND = 381,
        PeakHold = 382,
        PeelInstrument = 383,
        PostAnalysis = 384,
        PostTest = 385,
        PowderCompressibilityStep = 386,
        PowderTest = 387,
        PrintDynamics = 388,
        Procedure = 389,
        ProcedureCapillaryDrive = 390,
        ProcedureOscillationHarmonic = 391,
        ProcedureOscillatoryStepOptics = 392,
        ProcedureRamp = 393,
        ProcedureSinusoidalStress = 394,
        ProcedureStepStrain = 395,
        ProcedureStepStress = 396,
        ProcedureTransientStepOptics = 397,
        QCMThermalRampProcedure = 398,
        QCMThinFilmThermalProcedure = 399,
        RampProcedure = 400,
        RampSteady = 401,
        RelaxationModulus = 402,
        Rheology = 403,
        RheologyConditioning = 404,
        Rotational = 405,
        Run = 406,
        RunTimeCal = 407,
        SDT = 408,
        STD = 409,
        STDY = 410,
        STEP = Step,
        SandwichOscillation = 411,
        SdtMercuryWeightCal = 412,
        Secondary = 413,
        SimpleOscillation = 414,
        SimpleStepTime = 415,
        SimpleTemperatureRamp = 416,
        SimpleTemperatureStep = 417,
        SimultaneousDTA = 418,
        SinglePulse = 419,
        SinusoidalSweep = 420,
        SorptionIsothermProcedure = 421,
        SorptionIsotherm_TmaRH = 422,
        SorptionProcedure = 423,
        SpacesScan = 424,
        SpecificVariables = 425,
        StandardAnalysis = 426,
        Standby = 427,
        Startup = 428,
        StdDSC = 429,
        StdMDSC = 430,
        StdTempPureSdt = 431,
        Steady = 432,
        StepAndHold = StepandHold,
        StepOscillation = 433,
        StepRamp = 434,
        StepRepeat = 435,
        StepStrainTest = 436,
        StepSweep = 437,
        StepTest = 438,
        Stepped = 439,
        TAAutoCal5T = 440,
        TEST_OSCILLATION = TestOscillation,
        TEST_PROCEDURE = 441,
        TGA = 442,
        TGACurie = 443,
        TGAMethodBasic = 444,
        TGAStandardProcedure = 445,
        TIME_TEMP_NON_TMA = 446,
        TMA = 447,
        TMA_Old = 448,
        TRANSIENT_RATE = 449,
        TRANSIENT_STEP_Dline = 450,
        TRANSIENT_STEP_STRESS = 451,
        TZeroCalibration = 452,
        TempCal = 453,
        TempCalRuboAnalysis = 454,
        TempCalibration = 455,
        TempRamp = 456,
        TemperatureRampMacro = 457,
        Tga = TGA,
        Thermal = 458,
        ThermalAdvantage = 459,
        ThermalRampSampleProperties = 460,
        ThinFilmThermalProcedure = 461,
        Time = 462,
        TmaTempCalMeasurement = 463,
        TransientOscillation = 464,
        TrendMarker = 465,
        TribologyShearRate = 466,
        TwoFrequencySuperposition = 467,
        UNKNOWN = Unknown,
        UnplottableCtrl = 468,
        User = 469,
        UserDefinedProcedureType = 470,
        UvAndEvents = 471,
        V5_Custom = 472,
        Validate = 473,
        Wave = 474,
        WtCal = 475,
        _UNKNOWN_ = Unknown,
        kTMACreepRecovery = 476,
        kTMAHumidity = 477,
        rhMCDynamicSpectroscopyExt = 478,
        NotApplicable = 479,
        Default = 480,
        Ls1MvOnlyMonotonic = 481,
        TMACalibration = TmaCalibration,
        CalibrateFirstRun = 482,
        Ls1MvOnlyCyclic = 483,
        ScanningRamp = 484,
        ScanningStep = 485,
        TimeTempIso = 486,
        TimeTempMulti = 487,
        TimeTempRamp = 488,
        TimeTempStep = 489,
        Tool = 490,
        UniversalTimeTemp = 491,
        DmaTest = 492,
        Dsc_BaselineVerification = 493,
        FlowParallel = 494,
        FlowPeakHoldProcedure = 495,
        FlowRamp = 496,
        ForceLoadTestZeroFRST = 497,
        ForceReadFRST = 498,
        GainCal = 499,
        Harmonics_OLAUS = 500,
        InvalidType = 501,
        Ls1StartMonotonicRampToLevel = 502,
        OscillationParallel = 503,
        OspCalibration = 504,
        OtherTest = 505,
        RampRate = 506,
        RampRateEx = 507,
        ReactionKinetics = 508,
        ResultsTransformation = 509,
        Rheology_FFT = 510,
        SteadyFlow = 511,
        SteadyStateOrthTest = 512,
        StepRampTest = 513,
        Sweep = 514,
        TGATemperatureDiffTimeSample = 515,
        TGATemperatureTimeSample = 516,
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
        Spartan = 1056,
        RSA = 1057,
        None = 1058,
        Simple = 1059,
        Unknown = 1060,
        ARES_G2 = AresG2,
        ARES = 1061,
        Ares = ARES,
        DiscoveryDSC = 1062,
        Sys_ARG2 = 1063,
        AresG2_TA = 1064,
        DMA850 = 1065,
        DiscoveryTMA = 1066,
        AR = 1067,
        ARES_G2_DMA = 1068,
        AresG2SN100023 = 1069,
        AresG2SN100024 = 1070,
        AresOvenG2 = 1071,
        ArtOvenG2 = 1072,
        DHR = 1073,
        QSeriesTma2940 = 1074,
        RSA_G2_DMA = 1075,
        Aresg2Rheometer = 1076,
        DiscoverySDT = 1077,
        MercuryTga = MercuryTGA,
        NG_TGA = NGTGA,
        Rsa3 = 1078,
        RuboTGA = 1079,
        SDT = 1080,
        AR2000 = 1081,
        ARESG3 = AresG3,
        ARES_G3 = AresG3,
        ARES_G3_DMA = 1082,
        AresN2 = 1083,
        Discovery = 1084,
        DiscoveryTGA = 1085,
        Dma = DMA,
        HR1Classic = 1086,
        NG_DMA = NGDMA,
        NG_DSC = NGDSC,
        Rheometer = 1087,
        TMA_RH = TMARH,
        AR2000ex = AR2000EX,
        ATR = 1088,
        DSCMultiSample = 1089,
        DSC_CoinCell = 1090,
        DiscoveryDMA = 1091,
        G3ModularComLab = 1092,
        Generic = 1093,
        HR2Classic = 1094,
        HR3Classic = 1095,
        INSTRUMENT_AR = 1096,
        MERCURY_DSC = MercuryDSC,
        MERCURY_SDT = MercurySDT,
        MercuryDSCCoinCell = 1097,
        NG_DEA = 1098,
        NULL = 1099,
        NoInstrument = 1100,
        RSA3 = Rsa3,
        RSA_DMA = 1101,
        Rsa = RSA,
        Sidius2Instrument = 1102,
        SolidRheometer = 1103,
        TRIOS_TGA = 1104,
        ARESG2 = AresG2,
        Ar = AR,
        ArV3 = 1105,
        AresG2DMA = ARES_G2_DMA,
        AresG3SelectQuick = 1106,
        ArresG3dma = 1107,
        DMAG2 = 1108,
        DMAG3 = 1109,
        DSC2500M = 1110,
        DSCAutoSampler = 1111,
        DSC_MULTISAMPLE = DSCMultiSample,
        DTA650HT = 1112,
        DiscoveryCore = 1113,
        DiscoveryHR1 = 1114,
        DiscoveryHR10 = 1115,
        DiscoveryHR20 = 1116,
        DiscoveryHR3 = 1117,
        DiscoveryHR30 = 1118,
        DiscoveryHr = 1119,
        DiscoverySA = 1120,
        Electroforce = ElectroForce,
        GCI = 1121,
        GDSC = 1122,
        HPTGA750_7500 = 1123,
        HRXTREME = 1124,
        HR_10 = HR10,
        HR_20 = HR20,
        III = 1125,
        InSituModule = 1126,
        InstrumentDSC2500 = DSC2500,
        InstrumentDhr = 1127,
        InstrumentDiscoveryMultiHeadAutosampler = 1128,
        InstrumentType_NGDSC = NGDSC,
        InstrumentType_NGSA = NGSA,
        InstrumentType_NGTGA = NGTGA,
        Invalid = 1129,
        JalraRix = 1130,
        MtgaDiscovery = 1131,
        MultiTechLS1 = 1132,
        NGDMAMultistep = 1133,
        NONE = None,
        QSeriesTga = 1134,
        RSA_G2 = RSAG2,
        RheologyElectroForce = 1135,
        SDTQ50 = 1136,
        Sa = SA,
        SaTrios = 1137,
        TRIOSMercuryDSCMultiSample = 1138,
        TWOKN = 1139,
        TmaRH = TMARH,
        Trios = 1140,
        TriosMercuryCommon = 1141,
        TriosTMARH = 1142,
        UserDefined = 1143,
        eAR = 1144,
        AR1000 = 1145,
        AR1000N = 1146,
        AR1500Ex = AR1500EX,
        AR1500ex = AR1500EX,
        AR2000DMAOEM = 1147,
        AR2000Ex = AR2000EX,
        AR2000_G2 = 1148,
        AR2000_Revision_A = 1149,
        ARESG2HighForce = 1150,
        ARESRDA = AresRDA,
        ARES_FT = 1151,
        ARES_G3_NOT_SPECIFIED = 1152,
        ARES_RHEOLOGY = 1153,
        ARES_RSA = 1154,
        ARES_RSA_HYBRIDRTN = 1155,
        ARHardware = 1156,
        ARImaging = 1157,
        AR_2000 = 1158,
        AR_AR1000 = 1159,
        AR_AR2000 = 1160,
        AR_G2 = ARG2,
        Advanced_Expansion = 1161,
        Ar1500EX = AR1500EX,
        Ar2000EX = AR2000EX,
        Ar500 = AR500,
        AresDMA = 1162,
        AresG2RSA = 1163,
        AresG2_AXIAL = 1164,
        AresG2_SHEAR = 1165,
        AresRSA = ARES_RSA,
        Ares_2K = 1166,
        Arrhenius = 1167,
        AutoAres = 1168,
        BATTERY_1062 = 1169,
        BQR1 = 1170,
        BioSinc = 1171,
        BoundaryForceRheometer = 1172,
        BqrDhr = 1173,
        CALROVEX_DISCOVERY_DSC = 1174,
        CALROVEX_DISCOVERY_SDT = 1175,
        CALROVEX_DISCOVERY_TGA = 1176,
        CLASS_L2_Standalone = 1177,
        CLASS_MechanicalDsc = 1178,
        CNTL_Mercury_TMA_RH = 1179,
        Coin_Cell_DSC = COINCELLDSC,
        Compression_Forge = 1180,
        DHRH = 1181,
        DHR_ADVANCED = 1182,
        DHR_ArCE = 1183,
        DHR_ArCE_with_BinsModuleNotRTSS = 1184,
        DHR_DSC = 1185,
        DHR_PLUS = 1186,
        DHR_Sync = 1187,
        DHR_TOBA = 1188,
        DHR_VTI = 1189,
        DHR_VTI_620 = 1190,
        DHR_WHISPER = 1191,
        DMA2980OEM = 1192,
        DMADiscovery = 1193,
        DMAQ800 = 1194,
        DMARSA = 1195,
        DMARSA3 = 1196,
        DMA_ARES_GM = 1197,
        DMA_SingleCantilever_OEM = 1198,
        DMA_SingleCantilever_Player = 1199,
        DSC10 = 1200,
        DSC2000 = 1201,
        DSCQ2000 = 1202,
        DSC_2920 = DSC2920,
        DSC_Multisample = DSCMultiSample,
        DataImportThermal = 1203,
        DhrStd = 1204,
        Discovery2000 = 1205,
        Discovery30xx = 1206,
        Discovery3500 = 1207,
        Discovery3950 = 1208,
        Discovery3950_0FurnaceFrame_1400 = 1209,
        Discovery3950_0FurnaceFrame_None = 1210,
        Discovery3950_1FurnaceFrame_250_250 = 1211,
        Discovery3950_1FurnaceFrame_250_Standard = 1212,
        Discovery3950_2FurnaceSpecial = 1213,
        Discovery5000 = 1214,
        Discovery55 = 1215,
        Discovery5500 = 1216,
        Discovery5510 = 1217,
        Discovery60 = 1218,
        Discovery7000 = 1219,
        DiscoveryDSCCoinCell = 1220,
        DiscoveryHR2 = 1221,
        DiscoveryHr1 = DiscoveryHR1,
        DiscoveryHr10 = DiscoveryHR10,
        DiscoveryHr2 = DiscoveryHR2,
        DiscoveryHr20 = DiscoveryHR20,
        DiscoveryHr3 = DiscoveryHR3,
        DiscoveryHr30 = DiscoveryHR30,
        DiscoveryTGA55 = 1222,
        DiscoveryTMA450 = 1223,
        DiscoveryTMARH = 1224,
        Discovery_157 = 1225,
        DmaTwoPodBar = 1226,
        Droplet = 1227,
        Ds = 1228,
        DscCalibrationAnalysis = 1229,
        ESG = 1230,
        ESG2 = 1231,
        ElectricAux = 1232,
        ElectricHydraulic = 1233,
        ElectricPrimary = 1234,
        ElectricSubAux = 1235,
        ElectroForceENVISION = 1236,
        Fire = 1237,
        GENERAL_ANALYZER_ARES_G2_ARESRSA = 1238,
        Gemini = 1239,
        GenericAr = 1240,
        HPTGA7500Q = 1241,
        HR = 1242,
        HRD500 = 1243,
        HRD_DualSample_OEM_DMA = 1244,
        HRD_DualSample_OEM_Rheometer = 1245,
        HRDiscovery = 1246,
        HR_1 = 1247,
        HR_2 = 1248,
        HR_3 = 1249,
        HR_30 = HR30,
        HR_DHR = 1250,
        HR_DSC = 1251,
        HR_Hybrid = 1252,
        HR_Hybrid_HF = 1253,
        HR_Hybrid_LF = 1254,
        HR_QDM = 1255,
        HR_TGA = 1256,
        HR_TGA_620 = 1257,
        HR_V1 = 1258,
        HR_V2 = 1259,
        HR_V3 = 1260,
        HR_VTI = 1261,
        HR_VTI_620 = 1262,
        HighPerfTGA = 1263,
        High_Force_Expansion = 1264,
        Hr20 = HR20,
        HybridRheometer = 1265,
        INST_ARESG3_RHEOLOGY = 1266,
        INVALID = Invalid,
        IRIS = 1267,
        InstrumentAR = INSTRUMENT_AR,
        InstrumentAr = INSTRUMENT_AR,
        InstrumentAres = 1268,
        InstrumentAresG2 = AresG2,
        InstrumentDHR1 = DHR1,
        InstrumentDHR2 = DHR2,
        InstrumentDHR3 = DHR3,
        InstrumentDiscoveryDSC = 1269,
        InstrumentDiscoveryDSCHighFlux = 1270,
        InstrumentDiscoveryTGA = 1271,
        InstrumentGeneric = 1272,
        InstrumentHR10 = HR10,
        InstrumentHR20 = HR20,
        InstrumentHR30 = HR30,
        InstrumentHr10 = HR10,
        InstrumentHr20 = HR20,
        InstrumentHr30 = HR30,
        InstrumentLS1 = LS1,
        InstrumentRSAG2 = RSAG2,
        InstrumentTypeAR = 1273,
        InstrumentTypeAres = 1274,
        InstrumentTypeDTA = 1275,
        InstrumentTypeMercuryDSC = MercuryDSC,
        InstrumentTypeMercuryTGA = MercuryTGA,
        InstrumentTypeMercuryTGAAdvanced = 1276,
        InstrumentTypeMercuryTGAPremier = 1277,
        InstrumentTypeMercuryTGARCVacuum = 1278,
        InstrumentTypeRSA = 1279,
        InstrumentTypeTriosMercuryDSC = 1280,
        JWSphere = 1281,
        LightAux = 1282,
        LightPrimary = 1283,
        LightSubAux = 1284,
        LowTorqueSolidTester = 1285,
        Ls1Tester = 1286,
        M1 = 1287,
        MDSC = 1288,
        MERCURY_TGA = MercuryTGA,
        MTMA = 1289,
        MagneticPrimary = 1290,
        MagneticSubAux = 1291,
        Manual = 1292,
        MercuryMechFurn = 1293,
        MercurySimulated = 1294,
        MercuryTmaRH = 1295,
        Mercury_DSC_FEP_GC = 1296,
        Mercury_Thermal_DSC_281_250C = 1297,
        Mercury_Thermal_DSC_281_600C = 1298,
        Mercury_Thermal_DSC_ATS = 1299,
        Mercury_Thermal_DSC_ATS_Carousel = 1300,
        Mercury_Thermal_DSC_R50 = 1301,
        Mercury_Thermal_DSC_R90 = 1302,
        Mercury_Thermal_Dilatometer = 1303,
        Mercury_Thermal_DynamicMechanicalAnalyzer = 1304,
        Mercury_Thermal_Gravimetric_Analyzer = 1305,
        Mercury_Thermal_Gravimetric_Analyzer_IR = 1306,
        Mercury_Thermal_Isothermal_Gravimetric_Analyzer = 1307,
        Mercury_Thermal_RheometerService = 1308,
        Mercury_Thermal_Thermomechanical_Analyzer = 1309,
        Mettler_DSC = 1310,
        NG1013_DEA = 1311,
        NG1040_TGA = 1312,
        NG1041_DSC = 1313,
        NG1042_TMA = 1314,
        NG1043_DMA = 1315,
        NG_SDT = NGSDT,
        NG_TGA3000 = 1316,
        NOTSET = 1317,
        NanoThermal = 1318,
        NetzschDSCInstrument = 1319,
        No_Instruments = 1320,
        NotDefined = 1321,
        Orche = 1322,
        PEL = 1323,
        PET_LAB = 1324,
        PPSample = 1325,
        Pathos = 1326,
        Pyris = 1327,
        Q2000 = 1328,
        Q2000_DHRH = 1329,
        Q20Aux460Gcu = 1330,
        Q400 = 1331,
        Q5000IR = 1332,
        QBox = 1333,
        QCM = 1334,
        QCM200 = 1335,
        RCS50 = 1336,
        RSAG2FTDMA = 1337,
        RSAG2TorsionDMA = 1338,
        RSAIIIiOB = 1339,
        RSA_G2_WP3D = 1340,
        RSA_Gemini = 1341,
        RSA_TMA = 1342,
        Rheo = 1343,
        RheologyAux = 1344,
        RheologyLS1COMM = 1345,
        RheologyPrimary = 1346,
        Rotational = 1347,
        Rsc = 1348,
        Rubo_Legacy = 1349,
        SDT2 = 1350,
        SDTA400 = 1351,
        SDTQ600 = 1352,
        SDTTDAQ = 1353,
        SDT_AutoSampler_ExpansionType = 1354,
        SDT_AutoSampler_UnitType = 1355,
        SER3 = 1356,
        SdtQ600 = SDTQ600,
        Smart_Adaptor = 1357,
        Spectral = 1358,
        Standard_Expansion = 1359,
        Sys_AR = 1360,
        Sys_MCR_CAP2 = 1361,
        TAGS_MERCURY_TGA = 1362,
        TA_400_13 = 1363,
        TGA2 = 1364,
        TGA550_DEMO = 1365,
        TGA650_ESG_DSC = 1366,
        TGA_Dx = 1367,
        TGA_Env = 1368,
        TMA55 = 1369,
        TMA_1060 = 1370,
        TMA_INSTRUMENT = 1371,
        TRI = 1372,
        TRIOSMercuryDSC = 1373,
        TRIOS_SCHEMA_ANALYSIS = 1374,
        TRIOS_SCHEMA_INSTRUMENT = 1375,
        TRIOS_SCHEMA_USERLEVEL = 1376,
        TRI_AutoSampler_ExpansionType = 1377,
        TRI_AutoSampler_UnitType = 1378,
        TWIN_DHR = 1379,
        TWIN_DHR_ADVANCED = 1380,
        TWIN_DHR_PLUS = 1381,
        TaArGeometry = 1382,
        TaRheoMax1D = 1383,
        Tension_Forge = 1384,
        Test = 1385,
        TestChamberTwoPodBar = 1386,
        TestMinstrumentSim = 1387,
        Tga = TGA,
        Thermal = 1388,
        ThermalAdvantage = 1389,
        Tma = TMA,
        TriosDSCHPDSC300MultiSample = 1390,
        TriosMercuryDSCHighTemp = 1391,
        TriosMercuryDsc = TRIOSMercuryDSC,
        TriosMercuryHfsaSim = 1392,
        TriosMercurySDT = 1393,
        TriosMercuryTGA = 1394,
        TriosSa = 1395,
        TriosSaInstrumentType = 1396,
        TriosTmaRh = TriosTMARH,
        Trios_AR2000 = 1397,
        Trios_AR2000EX = 1398,
        Trios_AR2000EXV2 = 1399,
        Trios_AR5000 = 1400,
        Trios_HRDHR = 1401,
        Two_Instruments = 1402,
        UD1_Rheometer = 1403,
        UD2_Rheometer = 1404,
        UD3_Rheometer = 1405,
        UD_TGA = 1406,
        UNKNOWN = Unknown,
        Unassigned = 1407,
        UniversalMercuryCalibration = 1408,
        VTGA = 1409,
        VTI = 1410,
        Variable_Humidity_TGA = 1411,
        Virtual_2980_Instrument = 1412,
        X3DSC2 = 1413,
        X3_DSC = X3DSC,
        mDSCII = 1414,
        DSC_COINCELL = DSC_CoinCell,
        Nitrogen = 1415,
        MercuryTriosSA = 1416,
        AR_DMA = 1417,
        Ares2 = 1418,
        AsymmetricRheometer = 1419,
        DISCOVERY_HR1 = DiscoveryHR1,
        DISCOVERY_HR10 = DiscoveryHR10,
        DISCOVERY_HR2 = DiscoveryHR2,
        DISCOVERY_HR20 = DiscoveryHR20,
        DISCOVERY_HR3 = DiscoveryHR3,
        DISCOVERY_HR30 = DiscoveryHR30,
        DISCOVERY_HR_DMA = 1420,
        Hr = HR,
        MercuryBCMTriosSA = 1421,
        Rsa_G2 = RSAG2,
        TriOne = 1422,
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
