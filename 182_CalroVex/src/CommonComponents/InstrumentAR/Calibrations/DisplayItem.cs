namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
    /// <summary>
    /// Bits of the asphalt temperature calibration's WhatToDisplay mask (values of our own choosing;
    /// bit 4 is left to the item the handler clears when it shows the top text).
    /// </summary>
    internal static class DisplayItem
    {
        public const int TopText = 0x1;
        public const int Window = 0x2;
        public const int WindowText = 0x8;
    }
}
