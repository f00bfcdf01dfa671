namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
    /// <summary>
    /// Bits of the UHP zero heat flow calibration's WhatToDisplay mask. ShowInitial and ShowGap are
    /// the bits the calibration panel reads as "before calibration information" (1) and "zero gap"
    /// (4); the others are values of our own choosing above the bits the panel reads (0x400 on).
    /// </summary>
    [System.Flags]
    public enum UhpZeroHeatFlowWhatToDisplay
    {
        ShowInitial = 0x1,
        ShowGap = 0x4,
        ShowStop = 0x400,
        ShowSave = 0x800,
        ShowAbort = 0x1000,
        ShowContinue = 0x2000,
        ShowSem = 0x4000,
        ShowPrintWorksheet = 0x8000,
    }
}
