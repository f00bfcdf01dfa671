namespace CalroVex.InstrumentMercuryTypesDsc
{
    /// <summary>
    /// Values are sent to the instrument as numbers, so existing members keep their assigned
    /// values; zero means the global option applies.
    /// </summary>
    public enum OverrideCoolerReadinessEnum : uint
    {
        DontOverrideGlobalOption = 0,
        OverrideWithFalse = 1,
        OverrideWithTrue = 2,
        // Names the DSC test uses: only the T1 calibration overrides, the others keep the global option
        YES = OverrideWithTrue,
        NO = DontOverrideGlobalOption
    }
}
