namespace CalroVex.CommonComponents.TartUI
{
    // Ramp types of the DMA procedures that TartUIWrapper compares with a step's int RampType to
    // pick its input form, and the calibration documents its menu commands open. No file gives
    // their numbers; the values are of our own choosing. Multi-step and single-step values share
    // one switch, so the single-step enums start after the multi-step ones.

    public enum OscillationMultiRampTypes
    {
        FreqSweep = 1,
        StrainSweep,
        StressSweep,
        TempSweep,
        TempRamp,
        TimeSweep,
        TTS,
        Fatigue,
        TTSRampMetric
    }

    public enum OscillationSingleRampTypes
    {
        FreqSweep = 10,
        StrainSweep,
        StressSweep,
        TempSweep,
        TempRamp,
        TimeSweep,
        TTS,
        Fatigue,
        TTSRampMetric,
        StrainSweepPulse
    }

    public enum ConditioningControls
    {
        PreLoad = 1,
        Other,
        Data,
        Repeat,
        Stress,
        Strain,
        Temp,
        Humidity,
        GCA,
        TareDisplacement
    }

    public enum TransientMultiStepRampTypes
    {
        TransientStepCreep = 1,
        TransientStepCreepRecov,
        TransientStepCreepTTS,
        TransientStepIsoStress,
        TransientStepStressRelaxation,
        TransientStepStressRelaxationTTS,
        TransientStepIso,
        TransientStepRate,
        TransientStepStressRate
    }

    public enum TransientSingleStepRampTypes
    {
        StressRelax = 10,
        StressRelaxTTS,
        Iso,
        StepCreep,
        StepCreepRecov,
        StepCreepTTS,
        IsoStress,
        Rate,
        StressRate
    }

    /// <summary>
    /// Calibration documents opened by menu commands. AresCalDocMgr.ShowDocument casts the int to
    /// an AresCalDocType, so each value is the document type it opens.
    /// </summary>
    public enum CalTypes
    {
        THERMAL_EXPAN = (int)Calibration.AresCalDocType.ToolExpansion,
        RSA_TOOL_INERTIA = (int)Calibration.AresCalDocType.ToolMass,
        ARES_INERTIA = (int)Calibration.AresCalDocType.AresMotorTorque,
        DMA_INERTIA = (int)Calibration.AresCalDocType.DMAInertiaMass,
        RSA_INERTIA = (int)Calibration.AresCalDocType.RSAMotorForce,
        DMA_GEOMETRY = (int)Calibration.AresCalDocType.DMAClampCal,
        RSAG2CAL = (int)Calibration.AresCalDocType.RSAXducerCal,
        DMAG2CAL = (int)Calibration.AresCalDocType.DMAInstrCal
    }
}
