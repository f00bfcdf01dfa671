using System;

// enums and file ident enumerators go in here, then file mapping goes in stream map 

namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
    /// <summary>
    /// Tart database user ids; the master connection is user 1.
    /// </summary>
    public static class UserName
    {
        public enum UserId
        {
            Master = 1
        }
    }

    /// <summary>
    /// Test modes of the tart dictionary test info, compared with its int test mode (values of our
    /// own choosing).
    /// </summary>
    public enum TestMode
    {
        TstmdStdy = 1,
        TstmdDynaAdv,
        TstmdAmplAdv,
        TstmdAmplSteadyShear,
        TstmdCrp,
        TstmdCrpRecovery,
        TstmdCrpRcv,
        TstmdAxialOSC
    }

    /// <summary>
    /// Procedure table ids of integrated (repeat) steps. PROCTYPE_RAMPRANGE is compared with a
    /// step's ProcedureType, so it takes the value of ProcedureType.Ramp (72); INTEG_REPEAT_RAMP
    /// is our own choosing.
    /// </summary>
    public static class IntegProcTableEnums
    {
        public enum procType
        {
            PROCTYPE_RAMPRANGE = 72
        }

        public enum IntegProcTypes
        {
            INTEG_REPEAT_RAMP = 1
        }
    }

    public enum SFtpState
    {
        None,
        Idle,
        Connect,
        Open,
        Read,
        FileNotFound,
        Fail,
        Exception
    }

    public enum ProcVarType {
        Unknown = 0, Variable = 1, BeginStep = 2, EndStep = 3, 
    }


    public enum ScriptScalar {
        Invalid = 0, 
        ForceOffset=10, CorrFlag=12, DisplOffset=20, RecoveryZone=30, 
        // Man Force Osc Data
        iManOscEnable = 40, iManMeasFlag, iManPreloadFlag, iManOscMode, iManIterStrs, iManOscFlag, iManHoldPosn,
        // Man Force Osc Data
        dManFreq = 50, dManAmp, dManStrain, dManForce, dManStress, dManATRatio, dManATForce,
        // DMA JAM
        dDMAJamStart = 60, iDMAJamStart = 80, iDMAJamEnd = 99
    }
    public enum ScriptDblScalar {
        dDMAJamFreq=61, dDMAJamDispl, dDMAJamForce, dDMAJamStrain, dDMAJamStress, 
        dDMAJamEqTime, dDMAJamMeasTime, dDMAJamZeroTemp,  dDMAJamStepTime, dDMAJamEndTemp,
        dDMAJamEndTime
    }

    public enum ScriptIntScalar {
        iDMAJamEnabled = 81, iDMAJamZoneId, iDMAJamBits, iDMATestId
    }
    // Ramp types of the A/D gain calibration zones (source and result); values of our own choosing.
    public enum RampType { GainCalTqAv2 = 1, GainCalResult }

}
