/*
 * Collects small enums for limit checks, limit events, point-graph scaling, status display and
 * camera commands. StatusControlDisplayItems is the only [Flags] enum, and its items combine by
 * bitwise OR. TimeToGo is Text1 | TimeLeft (1 + 16 = 17), and PercentProgress is Text1 |
 * PercentProgressBar (1 + 128 = 129). So HasFlag(TimeToGo) is true only when Text1 is set as well.
 */
using System;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Values 2 to 5 pair a low and a high side for each severity, with warnings (2, 3) below
    /// errors (4, 5).
    /// </summary>
    public enum LimitCheck
    {
        None = 0,
        Ok = 1,
        LoWarn = 2,
        HiWarn = 3,
        LoError = 4,
        HiError = 5,
        FmtError = 6,
        IsNaN = 7,
        Default = 8,
    }

    public enum LimitsEventType
    {
        LimitChanged = 0x3000,
    }

    public enum PointGraphScalingMode
    {
        Nice = 0,
        FullScale = 1,
        FullScaleExpanded = 8,
        ZeroToMaxValue = 12,
        ZeroCenter = 13,
        ScaleXWidthWindow = 14,
    }

    /// <summary>
    /// Each single item takes its own bit, so any mix can be stored in one value. Bits 2 and 4 are
    /// not used.
    /// </summary>
    [Flags]
    public enum StatusControlDisplayItems
    {
        None = 0,
        Text1 = 1,
        PointsLeft = 8,
        TimeLeft = 16,
        Override = 32,
        FlashText = 64,
        TimeToGo = Text1 | TimeLeft,
        PercentProgressBar = 128,
        PercentProgress = Text1 | PercentProgressBar,
        NotInLimits = 0x100,
        HumidityInLimits = 0x200,
        AmplitudeSweepText = 0x400,
        PointNumAndText = 0x800,
        RunningAtConditionDisplayed = 0x1000,
        StopWatch = 0x2000,
        TemperatureCurrent = 0x4000,
        TranducerGuageValue1 = 0x8000,
        TimeEstimate = 0x10000,
    }

    public enum TempCameraCmd
    {
        Idle = 0,
        FocusStop = 1,
        FocusIn = 2,
        FocusOut = 3,
        LEDBrightness = 4,
        OvenLightOn = 5,
        OvenLightOff = 6,
        PeripheralBrightness = 7,
        CameraFocusIn = 8,
        CameraFocusOut = 9,
        CameraSetLight = 10,
        NoCommand = 11,
        PeripheralSetLight = 12,
        ToggleLight = 13,
        FocC = 14,
        FocStop = 15,
        FocW = 16,
        LightCam = 17,
        LightOff = 18,
        LightOn = 19,
    }
}
