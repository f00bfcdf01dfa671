using System;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    // Procedure sub-type, ramp type and command ids of the ARES G2 / DMA instrument that the
    // procedure lists, script linker and daemons compare against. Where the callers' comments give a
    // number it is used; the other values are of our own choosing, numbered from 0.

    public enum ProcSubTypesLabyrinth
    {
        LabCone = 1,
        LabPartialCone = 2,
        LabRegularStrs = 3
    }

    public enum ProcSubTypesFlex
    {
        CreepRecovery = 1,
        FlexLivingStrMod = 1,
        FlexLostStrMod = 2,
        FlexLostCompliance = 3
    }

    public enum ProcSubTypesStepAndHold
    {
        SHTorqueRelaxation = 1,
        SHStrainSaveTorqueRelax = 2,
        SHStrainSaveTorqoeIterate = 3,
        SHRateFullTimeDate = 4
    }

    public enum ProcSubTypesRampAndHold
    {
        SHRTorqueRelaxAt = 1,
        SHRTorqueRelaxAtSaveStrain = 2,
        SHRTorqueRelaxAtBy = 3,
        SHRHighRateAt = 6,
        SHRTorqueRelaxAtFullTimeDate = 7,
        SHRTorqueRelaxAtByIterate = 8,
        SHRTorqueRelaxAtBigStep = 9
    }

    public enum ProcSubTypesSimpleWaveform
    {
        SimpleOscSweep = 1
    }

    public enum ProcSubTypesOscillatory
    {
        OscFixedTempFreqSweep = 2,
        OscFixedTempTension = 4,
        OscFixedTempStrainSweep = 5,
        OscFixedTempTimeSweep = 6,
        OscFixedStrainTimeSweep = 7,
        OscFixedFreqTimeSweep = 8,
        OscFixedRate = 10,
        Er_Cure = 11,
        Uv_Cure = 12
    }

    public enum ProcSubTypesAutoTension
    {
        AutoTension = 0,
        AutoTensionTorqBias = 1
    }

    public enum DmaGeometryLabyrinthTypes
    {
        RegularTests = 19,
        HumidityTests = 20,
        StaticLeonardBaclesetAl = 21,
        GCA_Static = 22,
        GCA_StaticTransient = 23,
        DmaStaticCreepRecovery = 24,
        OscTestFixedAmp = 25,
        PressureRampDMA = 26,
        GCA_StaticLeonardEtAl = 27
    }

    public enum DmaTemperatureTypes
    {
        TempStepDma = 21,
        TempRampDma = 22
    }

    public enum DmaStepAndHoldTypes
    {
        RelaxationTestAndHold = 23,
        RelaxationRecoveryStressWithIterate = 26,
        RelaxationRecoveryIterateDate = 28
    }

    public enum DmaRampAndHoldTypes
    {
        RampAndHold = 24,
        RelaxationTestAndHoldRand = 25,
        RelaxationRecoveryStressWithIterate = 27,
        RelaxationRecoveryIterateDate = 29
    }

    public enum DmaWaveformTypes
    {
        OscFreqSweepGapStrain = 30,
        OscTempGapTorque = 31,
        FlowRampGapTorque = 32,
        SAOS_OMOStep = 33,
        OscTempGapStrain = 34,
        FlowRampGapStrain = 35,
        FreqSweepTempGapStrain = 36,
        OscFixedTempFreqStress = 37,
        DmaDynMultiFreqSweeps = 39
    }

    public enum DmaSingleStepLabyrinth
    {
        SingleStepLabyrinthStaticLeonardWithRampedTurnBarSlackDetect = 10,
        SingleStepLabyrinthStaticLeonardWithRampedTorsionBarSoftStiffDetectSampleFixt = 11,
        SingleStepLabyrinthRegularTests = 12,
        SingleStepLabyrinthStaticLeonardWithRampedTorsionBarIterateDetect = 13,
        SingleStepLabyrinthStaticLeonardWithRampedTorsionBarIterateDetectSampleFixt = 14,
        SingleStepLabyrinthOscTestsAmp = 15,
        SingleStepLabyrinthStaticLeonardWithRampedInteferenceDet = 16,
        SingleStepLabyrinthStaticLeonardBaclesetAl = 17,
        SingleStepLabyrinthStaticLeonardAfterTorsionalBarInterUnCond = 18
    }

    public enum DMARampSubType
    {
        Temperature,
        Multi_Frequency_StrainFreeStrain
    }

    public enum AresRampSubType
    {
        Temperature
    }

    public enum AresG2RampType
    {
        MultiWave
    }

    public enum RampShape
    {
        Geometric,
        Logarithmic
    }

    public enum RheologyRampType
    {
        Constant,
        ConstantWithKnees
    }

    public static class StepTests
    {
        public static class SimpleRamp
        {
            public enum RampType
            {
                Rotational,
                TensileLinear,
                TensileLogarithmic,
                TensileConstantStrainRate,
                TensileConstantForce,
                TensileNormalForceTemperatureSweep
            }
        }
    }

    public static class OscillationTests
    {
        public enum RampType
        {
            OscillationFrequencySweep,
            OscillationFrequencyTemperatureSweep,
            ForceTemperatureSweep
        }
    }

    public enum DelayCntrlType
    {
        WaitTime,
        WaitUntil,
        StopMotor,
        CustomPreHeat,
        CreepPretest
    }

    public enum TimeOffCntrlType
    {
        Off
    }

    public enum CreepCntrlType
    {
        Ramp
    }

    public enum FlowCntrlType
    {
        Ramp
    }

    public enum ChamberCntrlType
    {
        Humidity
    }

    public enum AutoTensionRateCntrlType
    {
        Constant
    }

    public enum CreepModeType
    {
        Run,
        Load
    }

    public enum TartLoopCntrlType
    {
        LOOP_RANGE
    }

    public enum TartConditioningCntrlType
    {
        TEMPERATURE,
        DMA_FREQUENCY,
        DMA_FORCE_AMPLITUDE,
        DMA_DISPLACEMENT_AMPLITUDE
    }

    public enum TartSweepCntrlType
    {
        FREQUENCY
    }

    public enum ScriptProcRampEnum
    {
        ISL,
        CSharp
    }

    public enum ProfileType
    {
        RangeRepeat
    }

    public enum AxisType
    {
        ctGap
    }

    public enum TareGapOptions
    {
        TAREGAP_WITH_OFFSET
    }

    public enum MotorLocation
    {
        FreeMotion,
        Locked
    }

    public enum MotorStates
    {
        MID_POS_WAIT_STATE
    }

    public enum MotorStopMode
    {
        soft
    }

    [Flags]
    public enum OCmdFlags
    {
        ORamp = 1,
        OTempEdit = 2
    }

    public enum GeometryCheckResult
    {
        BAD_GEOMETRY_OTHER = 1,
        BAD_GEOMETRY_HEIGHT_ZERO = 2,
        BAD_GEOMETRY_WIDTH_ZERO = 3
    }

    public enum ThermalCompMode
    {
        Passive,
        RSAG2ActiveThermalComp
    }

    /// <summary>
    /// Flags of the status display mode (StatusWhatToDisplay).
    /// </summary>
    [Flags]
    public enum WhatToDisplay
    {
        ThisStepTime = 1,
        TotalTime = 2,
        DontTimeOut = 4,
        SetNoTime = 8,
        WarningFlags = 16
    }

    /// <summary>
    /// Instrument type the ARES G2 solid fixtures are made for.
    /// </summary>
    public static class InstrumentTypes
    {
        public const CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType AresG2Exp =
            CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.AresG2Exp;
    }

    /// <summary>
    /// Notification codes of the rheology procedure checks.
    /// </summary>
    public enum RheologyErrorCodes : ushort
    {
        ProcedureValidationError = 1,
        ModifyTempRampError = 2
    }

    /// <summary>
    /// Notification codes of the step terminator.
    /// </summary>
    public enum TAResult : ushort
    {
        StepAborted = 1,
        TerminatorSuppressed = 2
    }

    /// <summary>
    /// Ramp types of the dynamic procedure (compared with the procedure's int RampType).
    /// </summary>
    public static class DynamicType
    {
        public const int Arbitrary = 0;
    }

    public enum RotationRampType
    {
        DISP,
        FRCE
    }

    public enum MultiWaveRampType
    {
        TemperatureRamp
    }

    public enum OSPStrainMode
    {
        Ortho_Strain,
        Resultant_Strain
    }

    public enum ERAltModeTypes
    {
        AlternateMode = 1
    }

    public enum ERRampTypes
    {
        HVUp,
        HVUpHold,
        HVUpHoldDown
    }

    /// <summary>
    /// Control-id field of a data zone's ident byte: TART_CNTR_ID masks it.
    /// </summary>
    public enum TartCntrType : byte
    {
        TART_CNTR_ID_CONTROL_END_TEST = 0x01,
        TART_CNTR_ID = 0x0F
    }

    public enum JamRampType
    {
        UOsc
    }

    /// <summary>
    /// Creep ramp types: 1 is stress creep, 12 to 25 the creep levels, 27 the stress/force recovery.
    /// </summary>
    public enum CreepRamp
    {
        StressCreep = 1
    }

    public enum DynamicTruanRamp
    {
        DynCreepST = 12,
        DynCreepDT = 13,
        DynCreepDST = 14,
        DynCreepLT1 = 15,
        DynCreepStepST = 16,
        DynCreepStepFast = 17,
        StressRelax = 18,
        DynCreepKJ = 27
    }

    public enum InstrSetupRamp
    {
        CalAccessible
    }

    public enum PostFilterType
    {
        StepTemp,
        RampTemp,
        Cool,
        UserDefinedTemp,
        ThermalCycle,
        ThermalCyclev2,
        CosineStepTemp,
        CosineRampTemp,
        RampTempv2
    }

    public static class AresG2ProcByType
    {
        public enum TemperatureRampType
        {
            TempEquil,
            TempSoak,
            TempStep,
            TempCustom,
            TempRamp,
            TempRamp2,
            TempUser,
            TempCosineStep,
            TempCosineRamp,
            TempUser1,
            TempAutotensionStep
        }
    }

    public enum RampFrequencyType
    {
        DiscreteFrequency
    }

    public enum RampDistributionType
    {
        Discrete
    }

    /// <summary>
    /// Ramp types compared with a step's int RampType.
    /// </summary>
    public enum RampType
    {
        Static,
        Modify,
        DMA_Static_Gap
    }

    /// <summary>
    /// Argument values of the transducer calibration and motor mode ops.
    /// </summary>
    public static class ArgDef
    {
        public const uint ACQZERO_CLEAR = 0;
        public const uint ACQZERO_MOTOR_TORQUE = 1;
        public const uint WM_MODE_REL_POSITION_MM = 0;
        public const uint MECH_OP_MODE_MO_STATIC_TORQ_MAX_BANDWIDTH = 0;
    }

    /// <summary>
    /// Arguments of the normal-force calibration op: the line frequency code and the measure and
    /// fixed times in units of 1/10000 s (one second each).
    /// </summary>
    public static class CalibrationData
    {
        public const uint FREQ_50HZ_CODE = 1;
        public const uint MEASURE_TIME_DIV_10000_DEFAULT = 10000;
        public const uint FIXED_TIME_DIV_10000_DEFAULT = 10000;
    }

    /// <summary>
    /// Instrument settings of the ARES G2 / DMA compared with the int values the instrument keeps.
    /// </summary>
    public static class AresG2
    {
        /// <summary>
        /// Bearing gas settings (DMABearingGas).
        /// </summary>
        public static class BearingGasTypes
        {
            public const int Air = 0;
            public const int CompressedAir = 1;
        }
    }

    /// <summary>
    /// Motor PID sets of the temperature devices, as the creep pre-test records them.
    /// </summary>
    public static class MotorPidDef
    {
        public const int iPidOven = 1;
        public const int iPidBath = 9;
        public const int iPidPeltier = 17;
        public const int iPidPeltierCoupled = 25;
        public const int iPidFCO = 33;
    }

    /// <summary>
    /// Motor script registers written by the creep pre-test.
    /// </summary>
    public static class MotorRegs
    {
        public const int iMEthetaTqAvFilter1DispCmdVertical = 907;
    }

    /// <summary>
    /// DMA control modes set into the int control scalars.
    /// </summary>
    public static class AresMode
    {
        public const int Displacement = 0;
    }

    /// <summary>
    /// Notification codes of the application views.
    /// </summary>
    public enum AppException : ushort
    {
        AppCommon_ScreenViews = 1
    }
}
