using System;

// enums and file ident enumerators go in here, then file mapping goes in stream map 

namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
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

}
