using System;

namespace AsphaltAdd
{
    /// <summary>
    /// Bits of a calibration handler's WhatToDisplay mask that the asphalt calibration control
    /// tests. The low bits match the AR calibration controls (1 information, 2 settings, 4 zero
    /// gap, 0x10 graph, 0x20 calibrating text, 0x80 values).
    /// </summary>
    [Flags]
    public enum WhatToDisplayOptions
    {
        ShowGeneralInformation = 0x1,
        ShowSettings = 0x2,
        ShowZeroGap = 0x4,
        ShowGraph = 0x10,
        ShowCalibratingText = 0x20,
        ShowValues = 0x80,
        ShowPreRamp = 0x100,
        ShowTemperatureSystem = 0x400
    }
}
