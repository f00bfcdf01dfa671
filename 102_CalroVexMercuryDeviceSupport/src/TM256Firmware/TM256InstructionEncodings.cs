namespace CalroVex.MercuryDeviceSupport.TM256Firmware
{
    /// <summary>
    /// Sub-command identifiers of the auto-sampler instructions shared by the thermal instruments.
    /// They follow the instrument's numbering (the DSC sub-command list uses the same values):
    /// set-style instructions sit near 16850944 and get-style ones near 16785410.
    /// </summary>
    public enum TM256InstructionEncodings : uint
    {
        TAMercuryCmdAutoSamplerSingleAxisGoToLocAction = 16850945,
        TAMercuryCmdAutoSamplerResetPanStatus = 16850948,
        TAMercuryCmdAutoSamplerMovePanAction = 16850949,
        TAMercuryCmdAutoSamplerMoveLidAction = 16850950,
        TAMercuryAutoSamplerSetActiveCalFlash = 16850962,
        TAMercuryAutoSamplerSetStoredCalibrations = 16850963,
        TAMercuryCmdAutoSamplerSetSequencingEnabled = 16850964,
        TAMercuryCmdAutoSamplerGetTrayCapacityAction = 16785411,
        TAMercuryCmdAutoSamplerGetSequencingEnabled = 16785412,
        TAMercuryAutoSamplerGetStoredCalibrations = 16785413,
    }
}
