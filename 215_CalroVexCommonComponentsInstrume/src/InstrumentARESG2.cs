#region USING_DIRECTIVES

using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Threading;
using System.Windows;
using System.Windows.Forms;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.SimpleStep;

#endregion // USING_DIRECTIVES

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Enumeration to capture the ARESG2 TestID in the DMASCM, which are placed in the distributed
    /// database as the OscUpCurTestDescrip variable
    /// </summary>
    public enum AresTestID
    {
        /// <summary>
        /// Values are stored as numbers, so implicit members follow from the previous explicit
        /// value. Inserting a member mid-run shifts every later code.
        /// </summary>
        Unknown             = 0,
        /// <summary>
        /// SingleStrn is 1, and the run continues up to ArbyWave at 11.
        /// </summary>
        SingleStrn, // 1 - 11
        FreqStrn,
        TempStrn,
        TempFreqStrn,
        StrnStrn,
        TimeStrn,
        TempRampStrn, // 7
        StepStrn,
        MultiWavePt,
        MultiWaveRamp,
        ArbyWave,
        StdyRateSwp      = 25,
        StdyStepRate,   // 26
        Creep            = 31,
        FastRamp         = 40,
        /// <summary>
        /// StepSineStrn is 41 and FlowRamp is explicitly 42. Adding a member between them would
        /// give two names the same value.
        /// </summary>
        StepSineStrn,
        FlowRamp         = 42,
        AxialTest        = 44,
        RateRamp, // 45
        ExtVisc          = 48,
        FilterCalOld     = 64,
        /// <summary>
        /// Counting from FilterCalOld at 64, PhaseCal is 65, and so on through GapLoading at 78.
        /// </summary>
        PhaseCal,
        MotorTqCal,
        MotorTqChk,
        MotorFricChk,
        CreepPreTest,         // 5/2/11 - New Creep Pre-Test, Creep Uses Delta L Calc Following Successful Pre-Test
        FilterCal,
        MagTempCal,
        DETA,
        TMAStrain,
        Fatigue,
        ManualOsc,
        TMAForce,
        DetaDma,
        GapLoading,    // 78
        ADGainCal,
        OSPTempRamp,
        OSPFreqSwp,
        OSPStrnSwp,
        OSPSineStrn,
        OSPSineStrnRot,
        OSPTempRampRot,
        OSPFreqSwpRot,
        OSPStrnSwpRot,
        /// <summary>
        /// The OSP run ends at 87, so TribologyStep falls at 88. OSPForcePosCal reaches 92, next to
        /// the explicit 93.
        /// </summary>
        TribologyStep, // 88
        TribologySwp,
        OrthoPhaseCal,
        OSPInertiaCal,
        OSPForcePosCal,

        DMAInertiaCal          = 93,
        DMAInertiaMass,
        DMALeveling, // 95
        // DMA Based Tests from 100 thru 119
        DMASinglePt      = 100,
        DMAFreqSwp,
        DMATempSwp,
        DMATempRamp,
        DMATempFreqSwp,
        DMAStrainSweep,
        DMAStressSweep,
        DMATimeSweep,
        DMAFatigue,
        DMATempFreqRamp,
        // DMA Specialized Tests
        DMAStrainRamp    = 120,
        DMAStressRamp,
        DMAStepStrain,
        DMACreep,
        DMACreepRecov,
        DMAStepStrainTTS,
        DMACreepTTS,
        DMAIsoStrain,
        DMAIsoStress,
        DMAEncoderCal,
        // 129
        // Phase 3, new test based tests
        DMATempRampMulti = 130,
        DMATempSweepMulti,
        DMATempFreqMulti,
        DMAStepRelax,
        DMAManualStep,
        DMARecovery,
        // 135
        // Med Bandwidth DMA Tests
        DMSSinglePt      = 140,
        DMSFreqSwp,
        DMSTempSwp,
        DMSTempRamp,
        DMSTempFreqSwp,
        DMSStrainSweep,
        DMSStressSweep,
        DMSTimeSweep,
        DMSFatigue,
        DMSTempFreqRamp,
        // 149
        // Med Bandwidth DMA Specialized Tests
        DMSStrainRamp    = 150,
        DMSStressRamp,
        DMSStepStrain,
        DMSCreep,
        DMSCreepRecov,
        DMSStepStrainTTS,
        DMSCreepTTS,
        DMSIsoStrain,
        DMSIsoStress,
        DMSStepRelax, // 159

        // New additional DMxD steady state only tests for Manual Step
        DMSIdleOsc       = 160,
        /// <summary>
        /// Invalid is -1, outside every block, so it cannot collide with a real test.
        /// </summary>
        DMSIdleTrans,
        // 161
        Invalid = -1,
        JAM = 161,
        Time = 162,
    }

    /// <summary>
    /// Enumeration of acquisition zero types
    /// </summary>
    public enum AcqZeroType
    {
        Standard = 48, // From AcqSpec.AcqSeqType - AC_AR_Standard (48) in acqSpec.const
        Fast     = 16, // From AcqSpec.AcqSeqType - AC_AR_Fast (16) in acqSpec.const
        /// <summary>
        /// 112 is 48 with the bit value 64 also set.
        /// </summary>
        Enhanced = 112  // bit12 flag indicates ENHANCED MODE where AcqSpec.AcqSeqType - AC_AR_Standard (48) OR'ed 7th bit flag for continuous
                        // (AC_AR_Continuous 32) from acqSpec.const
    }


    /// <summary>
    /// Local enumeration to enumerate the transducer sources for Torque or Normal Transducer
    /// </summary>
    public enum ActiveChan
    {
        None = 0,
        Torque,
        Normal
    }


    //
    // Below is the Enumeration used to Set and read Specific Bit Fields (8 Bits per Flag Type)
    // of the 3 available status flag types in the DistributedDB
    //
    // Note - individual flags are not exported, use datafile scalars for specific reporting...
    //

    /// <summary>
    /// Enumeration of PointFlagBits
    /// </summary>
    public enum AresPointBitFlags
    {
        /// <summary>
        /// These are bit masks tested with &amp; against the point flag word, although the enum has
        /// no [Flags] attribute.
        /// </summary>
        TqXducerOn        =  1,   // GET_TQ_TRANS_ON( PointFlagBits )       PointFlagBits & 1
        NormXducerOn      =  2,   // GET_NORM_TRANS_ON( PointFlagBits )     PointFlagBits & 2
        /// <summary>
        /// This is a two-bit mask (4 | 8), so the masked value is 0, 4, 8 or 12.
        /// </summary>
        XducerRangeBits   = 12,   // Bits 2-3 for the Torque & Normal Transducer Range Bits
                                  // GET_TQ_XDUCER_RANGE( PointFlagBits ) & 0C
        TqFRT             = 16,   // GET_TQ_FRT( PointFlagBits )            PointFlagBits & 16
        NormFRT           = 32,   // GET_NORM_FRT( PointFlagBits )          PointFlagBits & 32
        XducerSrc         = 64,   // GET_XDUCER_SRC( PointFlagBits )        PointFlagBits & 64
        CmdZeroTq         = 128, // GET_CMD_ZERO_TQ( PointFlagBits )       PointFlagBits & 128
        MotorOn           = 256, // GET_MOTOR_ON( PointFlagBits )          PointFlagBits & 256
        EnvOff            = 512, // GET_ENV_OFF( PointFlagBits )           PointFlagBits & 512

        /// <summary>
        /// The value is 1 &lt;&lt; 22. The next two members are 1 &lt;&lt; 23 and 1 &lt;&lt; 24.
        /// </summary>
        PtChkSumErr       = 4194304, // Previously reserved to mean (Wave Start Point Fixed, Re-projected...)
                                     // bit 22 - Changed to signal a "Point Data Checksum Error" has Occured...
                                     // PointFlagBits & 4194304, A 4mb Bit Pattern...

        PtFixed           = 8388608, // bit 23 - Where PointFlagBits & 8388608, A 8mb Bit pattern -Wave Start Point Fixed...

        AutoTenRangeErr   = 16777216  // bit 24 - Where PointFlagBits & 16777216, A 16mb Bit pattern; mean auto-tension range out of bounds
    }

    /// <summary>
    /// Enumeration of AresFeatureBits
    /// </summary>
    public enum AresFeatureBits
    {
        /// <summary>
        /// These are bit values. AresFeaturesID below uses ordinal IDs instead, so DETA is 1 here
        /// and 2 there.
        /// </summary>
        DETA              = 1,    // (1 << 0) DETAFeature = 1, ft_deta (see defaults.const)
        HV                = 2 ,   // (1 << 1) HVFeature = 2, ft_hv
        UV                = 4 ,   // (1 << 2) UVFeature = 4, ft_uv
        Events            = 16777216   // (1 << 24) EventsFeature = 16777216, ft_events
    }

    /// <summary>
    /// Enumeration of AresFeaturesID - Do these enumeration need to stay in sync as they must be in DB as float values
    /// </summary>
    public enum AresFeaturesID
    {
        /// <summary>
        /// These are plain identifiers, not bits, and they cannot be combined.
        /// </summary>
        None            = 0,
        DIO             = 1,
        DETA            = 2,
        ER              = 3,
        UV              = 4
    }


    //
    // Zone Option bits to search for below
    //
    public enum AresG2ZoneOpt
    {
        /// <summary>
        /// These are masks tested with &amp; against the zone option word.
        /// </summary>
        OspDma         = 1,     // GET_ZONE_OSP_DMA(Zone)   Zone & 1
        WaveOn         = 2,     // GET_ZONE_WAVE_ON(Zone)   Zone & 2
        CameraOn       = 4,     // GET_ZONE_CAMERA_ON(Zone) Zone & 4
        GeomInvert     = 8,     // GET_INV_CLAMP(Zone)      Zone & 8
        PreloadDN      = 16,    // GET_FORCE_DN(Zone)       Zone & 16 // DMA type preload - new phase 2
        /// <summary>
        /// 65520 is 0xFFF0, which covers bits 4 through 15.
        /// </summary>
        ImageTimeMask  = 65520  // Image Filing Time Calcs - new phase 2
    }


    /// <summary>
    /// Enumeration of FeatureFlag bits
    /// </summary>
    public enum AresG2HWOption
    {
        /// <summary>
        /// None and DIO share their numeric values with AresFeaturesID.
        /// </summary>
        None            = 0,   // See above Feature Flags enumeration, used for scalar based FeatureFlags, not controller!
        DIO             = 1,   // From above Feature Flags enumeration, used for scalar based FeatureFlags, not controller! 
        Dielectric      = 2,   // DMA ER DETA
        HighVoltage     = 3,
        UVCure          = 4    // DMA UV
    }
 
    /// <summary>
    /// Enumeration of DMA motor watchdog bits
    /// </summary>
    public enum DmaJamBits
    {
        //  Motor behavior states to XOR with JAM_STAT1
        FreqHz          = (1 <<  1),   // Used in ares_Freq_Sweep
        /// <summary>
        /// Each bit is 1 &lt;&lt; n, where n is the matching DmaJamId value. For example, TempRate
        /// is 1 &lt;&lt; 13 = 8192, and its id is 13.
        /// </summary>
        Displ           = (1 <<  2),   // Used in ares_Isochronal,ares_Creep
        Force           = (1 <<  3),   // Used in ares_Hold
        Strain          = (1 <<  4),   // Used in ares_StrainSweep, ares_Creep, ares_Recov
        Stress          = (1 <<  5),   // Used in ares_StressRamp, ares_StressSweep, ares_CreepRecov,
        TotalTime       = (1 <<  6),   // Used in ares_Create, ares_Creep, ares_CreepRecov,
        SoakTime        = (1 <<  7),   // Used in ares_Hold
        EndSoak         = (1 <<  8),   // All tests & used in ares_Create, ares_Freq_Sweep, ares_Isochronal,
                                       //     ares_StrainSweep, ares_StressRamp, ares_StressSweep
        MeasTime        = (1 <<  9),   // Used in ares_Hold freq_sweep, TempRamp,
        TempSetPt       = (1 << 10),   // Used in ares_Hold instantTtOn, Iso, Ssw/Ssr
        EndTemp         = (1 << 11),   // Used in ares_TempRamp , Tramp_freq, tsweep, Ssweep/Ssr, Isochronal
        TempStep        = (1 << 12),   // Unused/Not implemented in ARES-G2
        TempRate        = (1 << 13)    // 8192 Used in test measurment procedure changes in temp
    }

    /// <summary>
    /// Enumeration of DmaJamID constants
    /// </summary>
    public enum DmaJamId
    {
        /// <summary>
        /// Id n corresponds to the DmaJamBits bit 1 &lt;&lt; n. Null (0) has no bit.
        /// </summary>
        Null         = 0,
        FreqHz          = 1,
        Displ           = 2,
        Force           = 3,
        Strain          = 4,
        Stress          = 5,
        TotalTime       = 6,
        SoakTime        = 7,
        EndSoak         = 8,
        MeasTime        = 9,
        TempSetPt       = 10,
        EndTemp         = 11,
        TempStep        = 12,
        TempRate        = 13
    }



    /// <summary>
    /// Enumeration of GapSlewBits
    /// </summary>
    public enum GapSlewBits  
    {
        /// <summary>
        /// Every other member is a single bit. Stop is the absence of all of them.
        /// </summary>
        Stop            = 0,   //  Used to Define a Stop state
        StepUpSm        = 1,
        StepDnSm        = 2,
        StepUpLg        = 4,
        StepDnLg        = 8,
        MoveUp          = 16,
        MoveDn          = 32,
        SlewUp          = 64,
        SlewDn          = 128
    }

    /// <summary>
    /// aresXducerCalState Enumeration
    /// </summary>
    public enum AresXducerCalState 
    {
        /// <summary>
        /// The values are not in declaration order: SetSpring is 17, RunAcqTrans is 18 and AcqZero
        /// is 19. Match these states by value, not by position.
        /// </summary>
        Unknown                 = 0,
        RunAcqZero              = 1,
        RunAcqTrans             = 18,
        Init                    = 2,
        RunZeroTorque           = 3,
        ZeroTorque              = 4,
        RunMeasTorque           = 5,
        RunZeroNormal           = 6,
        ZeroNormal              = 7,
        RunMeasNormal           = 8,
        TqCalDone               = 9,
        NormCalDone             = 10,
        ApplyTqCal              = 11,
        ApplyNormCal            = 12,
        CalCommited             = 13,
        CalError                = 14,
        CalTimeOut              = 15,
        CalAbort                = 16,
        AcqZero                 = 19,
        SetSpring               = 17,
        CalBadValue             = 20,
        BadDBValue              = 21,
        ResetDBValue            = 22
    }


    /// <summary>
    /// DMAXducerCalState Enumeration
    /// </summary>
    public enum DMAXducerCalState
    {
        /// <summary>
        /// The range 10 to 32 overlaps AresXducerCalState numerically, so a raw state number has no
        /// meaning until its enum type is known.
        /// </summary>
        Unknown                 = 10,
        InitScalars             = 11,
        ScalarsDone             = 12,
        RunCmdAbsPos            = 13,
        CmdAbsPos               = 14,
        RunAcqZero              = 15,
        AcqZero                 = 16,
        RunAcqTrans             = 17,
        Init                    = 18,
        RunZeroForce            = 19,
        ZeroForce               = 20,
        RunMeasForce            = 21,
        ForceCalDone            = 22,
        ApplyForceCal           = 23,
        CalCommited             = 24,
        CalError                = 25,
        CalTimeOut              = 26,
        CalAbort                = 27,
        CalBadValue             = 28,
        BadDBValue              = 29,
        ResetDBValue            = 30,
        AbortFlag               = 31,
        DoneFlag                = 32
    }

    /// <summary>
    /// Enumeration of AresInfoMsg codes
    /// </summary>
    public enum AresInfoMsg
    {
        /// <summary>
        /// The codes run without gaps from 0 to 32. New messages go after SendClearErrors.
        /// </summary>
        Unknown         = 0,
        SendReset       = 1,
        SendStart       = 2,
        SendStop        = 3,
        SendPause       = 4,
        SendOverride    = 5,
        SendResume      = 6,
        SendEndAcq      = 7,
        SendGotoNext    = 8,
        TestDone        = 9,
        RunState        = 10,
        ImpairmentsDone = 11,
        PhaseCalDone    = 12,
        SendAbort       = 13,
        MotorTorqueCorrDone     = 14,
        MaxPtsAbort             = 15,
        TempOffsetUpdate        = 16,    // DMA Related
        JamParam                = 17,    // DMA Related
        ProcTweak               = 18,
        MotorMapDone    = 19,
        ParamUpdate     = 20,
        OSPInertiaDone  = 21,
        OSPForcePosDone = 22,
        OSPPhaseCalDone = 23,
        DMAInertiaPhaseDone = 24,
        DMAInertiaMassDone  = 25,
        DMALcdStop      = 26,    // DMA LCD
        DMALcdMeasure   = 27,    // DMA LCD
        DMALcdStart     = 28,    // DMA LCD
        DMAEncoderCalDone = 29,  // DMA Encoder
        DMALcdPreload   = 30,    // DMA LCD
        DMALcdCmdFail   = 31,
        SendClearErrors = 32,     // used to clear errors in DMA-SCM specifically
        ARES_INFO_CALIBRATION_UPLOADED = 33,
        AresInfoMsg_Default = 34,
        Tart_info_msg_xdcr_force_disp_cal = 35,
        TempOffsetMigrated = 36,
        DMALcdSequenceInvalid = 37,
    }

    /// <summary>
    /// Enumeration of AresG2VariableIndex
    /// </summary>
    public enum AresG2VariableIndex
    {
        /// <summary>
        /// The numbers are variable indices, not ordinals. The gaps are intentional and must not be
        /// closed.
        /// </summary>
        DynamicRate                     = 101,
        Temperature                     = 102,
        Time                            = 104,

        DeltaLength                     = 109,      // TMA

        StaticTensionZ                  = 110,      // TMA

        ComputedAlpha                   = 111,     // TMA, read from variables.const

        ZoneNumber                      = 116,

        VoltageNormalizedHVOption       = 118,

        CurrentNormalizedHVOption       = 119,

        MeasuredTimeToSteadyState       = 122,

        SampleGap                       = 125,

        DetaFreq                        = 128,

        DetaCap                         = 129,

        DetaDF                          = 130,

        BitFlagInformation              = 138,

        SteadyVelocity                  = 140,

        DynamicDisplacementCommanded    = 144,

        DynamicTorqueCommanded          = 145,

        DynamicTorqueMagnitude          = 146,

        DynamicTorquePhaseAngle         = 147,

        DynamicDisplacementMagnitude    = 148,

        DynamicDisplacementPhaseAngle   = 149,

        DynamicTorqueOrDisplacementMagnitude = 150,

        DynamicTorqueOrDisplacementAngle     = 151,

        SteadyVelocityCommanded         = 152,

        SteadyTorqueCommanded           = 153,

        SteadyTorque                    = 154,

        TransientTorque                 = 155,

        TransientVelocity               = 156,

        TransientDisplacement           = 157,

        EncoderSineAToDCounts           = 158,

        EncoderCosineAtoDCounts         = 159,

        TickTime                        = 160,

        DummyData                       = 193,

        /// <summary>
        /// DynComplMagData and DynComplPhaseData pairs are always an even index followed by the
        /// next odd one.
        /// </summary>
        DynComplMagData                 = 194,      // Also the same as the ScalarIdMask for DfltVarnums

        DynComplPhaseData               = 195,

        DynComplMagData2                = 196,

        DynComplPhaseData2              = 197,

        DynComplMagData3                = 198,

        DynComplPhaseData3              = 199,

        DynComplMagData4                = 200,

        DynComplPhaseData4              = 201,

        DynComplMagData5                = 202,

        DynComplPhaseData5              = 203,

        DynComplMagData6                = 204,

        DynComplPhaseData6              = 205,

        DynComplMagData7                = 206,

        DynComplPhaseData7              = 207,

        DynComplMagData8                = 208,

        DynComplPhaseData8              = 209,

        DynComplMagData9                = 210,

        DynComplPhaseData9              = 211,
        
        DynComplMagData10               = 230,

        DynComplPhaseData10             = 231,

        DynComplMagData16               = 236,

        DynComplPhaseData16             = 237,

        DynComplMagData32               = 242,

        DynComplPhaseData32             = 243,

        DynComplMagData64               = 248,

        DynComplPhaseData64             = 249,

        DynComplMagData100              = 254,

        DynComplPhaseData100            = 255,

        DynComplMagData128              = 260,

        DynComplPhaseData128            = 261,

        /// <summary>
        /// 268 and 269 are also used by DynComplMag256 and DynComplPhase256. C# allows such
        /// aliases, but ToString on these values may return either name.
        /// </summary>
        DynComplMagData256              = 268,

        DynComplPhaseData256            = 269,

        /// <summary>
        /// The normal-force indices 220 to 222 fall inside the gap before the harmonic series
        /// resumes at 230.
        /// </summary>
        StdyNormalForce                 = 220,

        TransNormalForce                = 221,

        DynNormalForce                  = 222,

        DynNormalMagData                = 262,

        DynNormalPhaseData              = 263,

        DynTorque256Mag                 = 264,

        DynTorque256Phase               = 265,

        DynStrain256Mag                 = 266,

        DynStrain256Phase               = 267,

        DynComplMag256                  = 268,

        DynComplPhase256                = 269,

        DynForceMag                     = 270,

        DynForcePhase                   = 271,

        DynDispMag                      = 272,

        DynDispPhase                    = 273,

        /// <summary>
        /// From 270 on, each harmonic uses six consecutive indices: force, displacement and the Rsa
        /// pair, each as magnitude then phase.
        /// </summary>
        DynRsaCplMag                    = 274,

        DynRsaCplPhase                  = 275,

        DynForce2Mag                    = 276,

        DynForce2Phase                  = 277,

        DynDisp2Mag                     = 278,

        DynDisp2Phase                   = 279,

        DynRsaCpl2Mag                   = 280,

        DynRsaCpl2Phase                 = 281,

        DynForce3Mag                    = 282,

        DynForce3Phase                  = 283,

        DynDisp3Mag                     = 284,

        DynDisp3Phase                   = 285,

        DynRsaCpl3Mag                   = 286,

        DynRsaCpl3Phase                 = 287,

        DynForce4Mag                    = 288,

        DynForce4Phase                  = 289,

        DynDisp4Mag                     = 290,

        DynDisp4Phase                   = 291,

        DynRsaCpl4Mag                   = 292,

        DynRsaCpl4Phase                 = 293,

        DynForce5Mag                    = 294,

        DynForce5Phase                  = 295,

        DynDisp5Mag                     = 296,

        DynDisp5Phase                   = 297,

        DynRsaCpl5Mag                   = 298,

        DynRsaCpl5Phase                 = 299,

        DynForce6Mag                    = 300,

        DynForce6Phase                  = 301,

        DynDisp6Mag                     = 302,

        DynDisp6Phase                   = 303,

        DynRsaCpl6Mag                   = 304,

        DynRsaCpl6Phase                 = 305,

        DynForce7Mag                    = 306,

        DynForce7Phase                  = 307,

        DynDisp7Mag                     = 308,

        DynDisp7Phase                   = 309,

        DynRsaCpl7Mag                   = 310,

        DynRsaCpl7Phase                 = 311,

        DynForce8Mag                    = 312,

        DynForce8Phase                  = 313,

        DynDisp8Mag                     = 314,

        DynDisp8Phase                   = 315,

        DynRsaCpl8Mag                   = 316,

        DynRsaCpl8Phase                 = 317,

        DynForce9Mag                    = 318,

        DynForce9Phase                  = 319,

        DynDisp9Mag                     = 320,

        DynDisp9Phase                   = 321,

        DynRsaCpl9Mag                   = 322,

        DynRsaCpl9Phase                 = 323,

        DynForce10Mag                   = 324,

        DynForce10Phase                 = 325,

        DynDisp10Mag                    = 326,

        DynDisp10Phase                  = 327,

        DynRsaCplMag10                  = 328,

        DynRsaCplPhase10                = 329,

        DynForce16Mag                   = 330,

        DynForce16Phase                 = 331,

        DynDisp16Mag                    = 332,

        DynDisp16Phase                  = 333,

        DynRsaCplMag16                  = 334,

        DynRsaCplPhase16                = 335,

        DynForce32Mag                   = 336,

        DynForce32Phase                 = 337,

        DynDisp32Mag                    = 338,

        DynDisp32Phase                  = 339,

        DynRsaCplMag32                  = 340,

        DynRsaCplPhase32                = 341,

        DynForce64Mag                   = 342,

        DynForce64Phase                 = 343,

        DynDisp64Mag                    = 344,

        DynDisp64Phase                  = 345,

        DynRsaCplMag64                  = 346,

        DynRsaCplPhase64                = 347,

        DynForce100Mag                  = 348,

        DynForce100Phase                = 349,

        DynDisp100Mag                   = 350,

        DynDisp100Phase                 = 351,

        DynRsaCplMag100                 = 352,

        DynRsaCplPhase100               = 353,

        DynForce128Mag                  = 354,

        DynForce128Phase                = 355,

        DynDisp128Mag                   = 356,

        DynDisp128Phase                 = 357,

        DynRsaCplMag128                 = 358,

        DynRsaCplPhase128               = 359,

        DynForce256Mag                  = 360,

        DynForce256Phase                = 361,

        DynDisp256Mag                   = 362,

        DynDisp256Phase                 = 363,

        DynRsaCplMag256                 = 364,

        DynRsaCplPhase256               = 365,

        /// <summary>
        /// These wave and steady entries continue directly after DynRsaCplPhase256 at 365.
        /// </summary>
        ForceWaveData                   = 366,       

        DispWaveData                    = 367,       

        ScaleForceWave                  = 368,

        ScaleDispWave                   = 369,

        StdyDispRateCmd                 = 370,  

        StdyDispRate                    = 371,

        StdyForceCmd                    = 372,       

        StdyForceMag                    = 373,        

        TransForceMag                   = 374,      

        TransDispRate                   = 375,   

        TransDispMag                    = 376,      

        TransRsaCpl                     = 377,    

        /// <summary>
        /// MotorTemp sits far outside the other ranges, at 3005.
        /// </summary>
        MotorTemp                       = 3005,

    };

    /// <summary>
    /// Enumeration of CreepPreTestState codes
    /// </summary>
    public enum CreepPreTestState
    {
        /// <summary>
        /// OkCalc (8) and OkSend (9) are the only success codes. They sit between error codes, so a
        /// threshold test cannot separate success from failure.
        /// </summary>
        ErrorUnknown    = 0,
        ErrorInit       = 1,
        ErrorRange      = 2,
        ErrorSend       = 3,
        ErrorFileSave   = 4,
        ErrorFileLoad   = 5,
        ErrorData       = 6,
        ErrorVersion    = 7,
        OkCalc          = 8,
        OkSend          = 9,
        ErrorConfig     = 10,
        ErrorInstrType  = 11
    }

    /// <summary>
    /// Enumeration of creep data source modes
    /// </summary>
    public enum CreepSourceMode
    {
        Unknown         = 0,
        TriosFile       = 1,
        CreepFile       = 2
    }

    /// <summary>
    /// Enumeration of GapZeroState codes
    /// </summary>
    public enum GapZeroState
    {
        Idle            = 0,
        Initialize      = 1,
        HoldPosn        = 2,
        TareForce       = 3,
        StartGapRate    = 4,
        GapRate         = 5,
        StartSetForce   = 6,
        SetForce        = 7,
        HoldZero        = 8,
        TareGap         = 9,
        BackOff         = 10,
        SoftLock        = 11,
        Done            = 12,
        DoneFloat       = 13,
        Abort           = 14,
        ZS_DONE = 15,
    }

    /// <summary>
    /// Gap closure mode codes
    /// </summary>
    public enum GapCloseMode
    {
        GotoGap     = 0,    // Move motor to specified gap
        Rate        = 1,    // Move interface down at specified rate
        Force       = 2,    // Move interface to specified axial force
        Hencky      = 3,
        ApplyCnstRate = 4,
        ApplyConstForce = 5,
        ApplyConstHencky = 6,
        MaxDistance = 7,
    }

    /// <summary>
    /// DMA Motor test modes
    /// </summary>
    public enum DMAMotorMode
    {
        /// <summary>
        /// These are not a sequence. Off is 4, UnTare is the single bit 1 &lt;&lt; 4 and HardLock
        /// is 128, so values 3 and 5 to 15 are unassigned.
        /// </summary>
        Unknown     = -1,
        Soft        = 0,    // Spring softened torque
        Lock        = 1,    // Locked
        Float       = 2,    // floating. X axis force obtained by preload (from tool)
        Off         = 4,    // motor off after float or DMA meas
        HardLock    = 128,
        UnTare      = 16,    // (1<<4) Untare the normal transducer
    }

    /// <summary>
    /// Marked [Flags] so that several phases can be combined. For example, Start | Measure is 0x3.
    /// </summary>
    [Flags]
    public enum DMAStartSemaphore
    {
        /// <summary>
        /// None (0) means no semaphore bit is set.
        /// </summary>
        None    = 0x0,
        Start   = 0x1,
        Measure = 0x2,
        Stop    = 0x4,
        ZeroGap = 0x8,
        Preload = 0x10
    }

    /// <summary>
    /// Enumeration of DMAControlCmd 
    /// </summary>
    public enum DMAControlCmd
    {
        /// <summary>
        /// The command codes run without gaps from 0x0 to 0x21.
        /// </summary>
        Unknown         = 0x0,
        TempOn          = 0x1,      // Webs/PP_IsoTemp
        TempOff         = 0x2,      // GUI/Webs/PP_IsoTemp
        TempToggle      = 0x3,      // GUI/Webs
        SetTemp         = 0x4,      // Webs
        SetHumidity     = 0x5,      // Webs
        EnableChiller   = 0x6,      // GUI/Webs
        DisableChiller  = 0x7,      // GUI/Webs
        GCAFillToggle   = 0x8,      // GUI/Webs
        NPCTogglePurge  = 0x9,      // GUI/Webs
        MotorFloat      = 0xA,      // GUI/Webs
        MotorLock       = 0xB,      // GUI/Webs/PP_IsoTemp
        MotorSoft       = 0xC,      // GUI/Webs/PP_IsoTemp
        MotorStop       = 0xD,      // GUI/PP_IsoTemp
        MotorOff        = 0xE,      // GUI/Webs
        MotorUnTare     = 0xF,      //unuused at this time (done with gui buttons)
        StepPosn        = 0x10,     // computed new gap position...
        MidPointPosn    = 0x11,
        ZeroTool        = 0x12,
        ZeroGap         = 0x13,
        UnZeroGap       = 0x14,
        SetGap          = 0x15,     // set current gap directly from GAP field...(user driven process)
        TareForce       = 0x16,     // Perform a force tare (untare will be different then zero gap if we wish).
        UnTareForce     = 0x17,     // UnTare the force XDUCER (add for completeness), zero the SCALAR.
        ToolsOptions    = 0x18,
        ManualOscillation = 0x19,   // Enter manual osc mode with current params including wave type
        StopManualOsc   = 0x1A,     // Osc is running, tell it to stop
        ManualAxialForce = 0x1B,    // Enter manual axial mode
        ApplyPreload    = 0x1C,     // During Fatigue/Osc running in manual mode, commanded to increase preload
        BandWidthHigh   = 0x1D,
        BandWidthLow    = 0x1E,     // During Osc running in manual mode, commanded to reduce preload status mirrored with Controller at all times
        SendTestParameters = 0x1F,      // Send test packet to controller to act on it (used in AUTOZERO now)
        UpdateManualOsc = 0x20,
        EncoderValidation = 0x21,
        CLOSE_DMA_MANUAL = 34,
        DCCmd_Motor_MidPoint = 35,
        DCCmd_State_Idle = 36,
        DMACTRLCMD_SET_INIT = 37,
        DMACTRLCMD_SET_MIDPOINT = 38,
        DMACTRLCMD_SET_MTROFFSET = 39,
        DMACTRLCMD_SET_NOP = 40,
        INVOKE_DMA_MANUAL = 41,
        UPDATE_DURING_MANUAL = 42,

    }

    /// <summary>
    /// DMA controller force track mode
    /// </summary>
    public enum DMAForceTrackMode
    {
        None        = 0x0,
        ForceOffset = 0x1,
        PreloadRatio = 0x2
    }

    /// <summary>
    /// DMA Chiller accessory codes
    /// </summary>
    public enum DMAChillerAccessory
    {
        None        = 0,
        Furnace     = 1,
        NPC         = 2,
        GCA         = 3,
        ACS2        = 4,
        ACS3        = 5,
        ACS4        = 6,
        RH          = 7,
        AccessoryElectricInChamberColdRestrike = 8,
        AccessoryForcedAir = 9,
        AccessoryNone = 10,
        AccessoryPeltierII = 11,
        AccessoryTest = 12,
        Ln2ER = 13,
        Ln2OvenEF = 14,
        RHC = 15,
    }

    /// <summary>
    /// Enumeration of DMAChillerMode
    /// </summary>
    public enum DMAChillerMode
    {
        Invalid         = 0,
        Disabled        = 1,
        /// <summary>
        /// The furnace modes start at 12, so values 2 to 11 have no name here.
        /// </summary>
        Furnace         = 12,      // DMA Furnace only accessories besides RH
        FurnacePurge    = 13,      // Furnace and purge inlet active
        FurnaceNPC      = 14,      // Furnace and NPC active
        FurnaceGCA      = 15,      // Furnace and GCA/ACS active
        FurnaceACS2     = 16,      // Furnace and ACS2 active
        FurnaceACS3     = 17,      // Furnace and ACS3 active
        FurnaceACS4     = 18,      // Furnace and ACS4 active
        RHWithHumid     = 19,       // any other accessory combo with the RH option
        PurgeFurnaceOff = 20,
        NPCOnFurnaceOff = 21,
        DMA_CHILLER_ON = 22,
        DMA_CHILLER_PURGE = 23,
        Pause = 24,
        NPCOff = 25,
    }

    /// <summary>
    /// Enumeration of DMA Band Width Modes
    /// </summary>
    public enum DMABandwidthMode
    {
        Low             = 0,
        High            = 1
    }

    /// <summary>
    /// Enumeration of DMA Oscillatory Control Parameter codes
    /// </summary>
    public enum DMAOscCntrlParam
    {
        Amplitude       = 0,
        Strain          = 1,
        Force           = 2,
        Stress          = 3,
        None = 4,
    }
}
