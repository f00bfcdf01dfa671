using System;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;


namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Internal State Language registers
    /// 
    /// Project         : Ares
    /// 
    /// File            : IScriptRegister.cs
    /// 
    /// Created         : 2006
    /// </summary>

    public enum ScriptRegDef
    {

        /// <summary>
        /// Each value is a fixed register number the scripts use; never renumber.
        /// </summary>
        NextSeq = 509,

        ProcID = 510,             // R510 procedure id
        /// <summary>
        /// R511 step id.
        /// </summary>
        StepID = 511,

        ZoneBits = 513,           // R513 vector of low 32 bits
        ZoneNum = 514,            // R514 zone api scalar power input
        TestType = 517,           // R517 test type step record
        PageName = 520,           // R520 var base for user defined page name e.g: unsecondary("This is a name.")

        ZeroTimeBits = 548,       // 2009 07 specific reg for glyph add for fast measurement mode
        MergeZones  = 680,        // 2009 07 bit mask for asso algo

        AcqFilter = 687,          // 2009 06 in pgir acquisition filter request
        NormFRTMode = 690,        // 2009 Normal force control mode:  step record only
        TqFRTMode = 691,          // 2009 Torque force control mode:  step record only

        StrainWavePts = 700,      // Allows consumer to track ArbyCompile progress
        /// <summary>
        /// Shares 1290 with ArbyTimeBase, where this range ends and that one begins.
        /// </summary>
        ArbyEqnBase = 1200,       // Lim 100 - uses 1200 to 1290 inclusive
        /// <summary>
        /// Ten registers, 1290 to 1299.
        /// </summary>
        ArbyTimeBase = 1290,       // Lim 100 - uses 1290 to 1299 inclusive

        TimeReg1 = 821,           // R821 step record time scalar

        ActOptID = 840,         // for doGeom, multi-options support 

        /// <summary>
        /// Gap registers run 951 to 962 with gaps; 958 is not used here.
        /// </summary>
        GapLoadMode = 951,
        /// <summary>
        /// Gap close distance.
        /// </summary>
        GapCloseDist = 953,
        /// <summary>
        /// Gap rate.
        /// </summary>
        GapRate = 956,
        /// <summary>
        /// Gap force.
        /// </summary>
        GapForce = 957,
                
        /// <summary>
        /// Gap limits.
        /// </summary>
        GapMaxForce = 959,
        /// <summary>
        /// Maximum gap rate.
        /// </summary>
        GapMaxRate = 960,
        /// <summary>
        /// Maximum gap time.
        /// </summary>
        GapMaxTime = 961,
        /// <summary>
        /// Gap Hencky rate.
        /// </summary>
        GapHenckyRate = 962,

        /// <summary>
        /// How the gap move starts.
        /// </summary>
        GapStartMode = 980,

        // script communication to subgap phase dictionary

        SkipFlag = 999,		// pls dont' relocate..  PR29282

        /// <summary>
        /// Delay time register.
        /// </summary>
        DelayTReg = 1002,

        // script exposure for ProcIndex interrupt lookup

        ProcIndex = 1005,

        // at hard wired symbol in StepControl 2008 10 16 w/consts

        StepPoints = 1040,
        /// <summary>
        /// Current point within the step.
        /// </summary>
        CurrPoint = 1041,
        /// <summary>
        /// Step duration.
        /// </summary>
        StepDuration = 1042,

        // at data model defs in StepControl 2008 10 16 w/consts

        SubPoints = 1044,
        /// <summary>
        /// Current repeat count.
        /// </summary>
        CurrRepeat = 1053,

        // from repeat proc start

        RepeatProcReg = 1056,
        /// <summary>
        /// Repeat register, operator and value together set the repeat test.
        /// </summary>
        RepeatProcOp = 1057,
        /// <summary>
        /// Repeat operator.
        /// </summary>
        RepeatProcValue = 1058,

        /// <summary>
        /// OSP DMA flag.
        /// </summary>
        OspDMAFlag = 1119,

        /// <summary>
        /// OSP angle.
        /// </summary>
        OspAngle = 1120,

        // 2009 07 evolution of terminator in advanced templating

        StepTermBits = 1080,         // not memory mapped in tart, just another r\w scalar
        /// <summary>
        /// Four terminator variables follow the bits, then the value.
        /// </summary>
        StepTermVar1 = 1081,
        /// <summary>
        /// Second terminator variable.
        /// </summary>
        StepTermVar2 = 1082,
        /// <summary>
        /// Third terminator variable.
        /// </summary>
        StepTermVar3 = 1083,
        /// <summary>
        /// Fourth terminator variable.
        /// </summary>
        StepTermVar4 = 1084,
        /// <summary>
        /// Terminator value.
        /// </summary>
        StepTermValue = 1085,

        StepEquilBits = 1086,         // not memory mapped in tart, just another r\w scalar
        /// <summary>
        /// Same layout for equilibrium as for the terminator.
        /// </summary>
        StepEquilVar1 = 1087,
        /// <summary>
        /// Second equilibrium variable.
        /// </summary>
        StepEquilVar2 = 1088,
        /// <summary>
        /// Third equilibrium variable.
        /// </summary>
        StepEquilVar3 = 1089,
        /// <summary>
        /// Fourth equilibrium variable.
        /// </summary>
        StepEquilVar4 = 1090,
        /// <summary>
        /// Equilibrium value.
        /// </summary>
        StepEquilValue = 1091,

        //
        // Geometry Control Language Reg Assignments
        //

        PreLoad = 3035,             // one time readback of prelaod warning thresholds on powup (unitless num)
        /// <summary>
        /// Preload direction.
        /// </summary>
        PreLoadDir = 3037,          // used to push dynGapLimit
        /// <summary>
        /// Preload flag.
        /// </summary>
        PreLoadFlag = 3038,         // set if a valid setting has been referenced by script pusher
        /// <summary>
        /// Zero temperature.
        /// </summary>
        ZeroTemp = 3039,            // needed to offset recorded gap distance obtained with thermal expansion issue
        /// <summary>
        /// Inherit flag.
        /// </summary>
        InheritFlag = 3040,         // debug switch to break the inherit locks

        /// <summary>
        /// LCD status word.
        /// </summary>
        LCDStatus = 3042,           // structured word that hold LCDResistanceChecking status for Service
        /// <summary>
        /// Current instrument temperature.
        /// </summary>
        InherCurrTemp = 3043,       // used to get current temp of the instrument
        /// <summary>
        /// Humidity command.
        /// </summary>
        HumidityCmd = 3044,        // used to set the user commanded humidity via GC
        /// <summary>
        /// Humidity on or off.
        /// </summary>
        HumidityOn = 3045,         // used to enable/disable the humidity control via GC

        /// <summary>
        /// Force direction.
        /// </summary>
        ForceDir = 3048,           // 2009 06 used to push dynMaxForce for 2009 06 summit support
        /// <summary>
        /// Clamp buoy.
        /// </summary>
        ClampBuoy = 3049,           // 2011 07 for single clamp single direction

        //Step Control Language Reg Assignments

        LagTime = 3600,           // 2009 11 for feb 2010 delay term (stinger circ buffer volume)

        //script reg declaration for Oscillate form
        OscSkipTempEq = 3111,
        /// <summary>
        /// Oscillation form register next to OscSkipTempEq.
        /// </summary>
        InitSoakTime = 3112,

        // script regs and var def for Multi-Step
        MultiStepFlag = 3088,
        /// <summary>
        /// Multi-step registers run 3088 to 3092.
        /// </summary>
        MSTempEqFlag = 3089,
        /// <summary>
        /// Multi-step equilibrium type.
        /// </summary>
        MSTempEqType = 3090,
        /// <summary>
        /// Multi-step idle sample.
        /// </summary>
        MSIdleSample = 3091,
        /// <summary>
        /// Multi-step idle point rate.
        /// </summary>
        MSIdlePtRate = 3092,

        /// <summary>
        /// End of test flag.
        /// </summary>
        EOTFlagSet = 3133,


        // host UI level bits

        MeasStart = 3500,

        /// <summary>
        /// Conditioning reset and idle registers.
        /// </summary>
        CondResetFlag = 3930,
        /// <summary>
        /// Conditioning idle mode.
        /// </summary>
        CondIdleMode = 3931,

        // MultiGeom level support for start TE script register, 2014 03


        ipEOTClampMode = 2317,
        /// <summary>
        /// GCA auto fill at end of test.
        /// </summary>
        ipEOTGCAAutoFill = 2318,
        /// <summary>
        /// GCA LN2 fill level.
        /// </summary>
        dpGCALn2FillLevel = 2377,
        /// <summary>
        /// End of test temperature mode.
        /// </summary>
        ipEOTTempMode = 2323,
        /// <summary>
        /// End of test temperature.
        /// </summary>
        dpEOTTemperature = 2324,
        /// <summary>
        /// End of test purge.
        /// </summary>
        ipEOTPurge = 2319,

        /// <summary>
        /// End modulus setting and its two limits.
        /// </summary>
        ipEOTAutoEndModulus = 2320,
        /// <summary>
        /// Lower end modulus limit.
        /// </summary>
        dpEOTEndModulusBelow = 2321,
        /// <summary>
        /// Upper end modulus limit.
        /// </summary>
        dpEOTEndModulusAbove = 2322,
        StepIterations = 3932,
        StepEstTime_s = 3933,

    };


}
