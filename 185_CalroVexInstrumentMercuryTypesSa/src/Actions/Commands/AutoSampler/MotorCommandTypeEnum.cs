/*
 * Gives each auto-sampler motor action an int code: open, close, nudges, stop, cycle, reset, load,
 * unload, punch, front, their calibration variants, and NULL at 16.
 */
namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.AutoSampler
{
    /// <summary>
    /// Sa Motor Command Type Enum
    /// </summary>
    public enum MotorCommandTypeEnum : int
    {
        Open = 0,        
        Close = 1,
        NudgeOpen = 2,
        NudgeClose = 3,
        Stop = 4,
        Cycle = 5, 
        Reset = 6,
        Load = 7,
        Unload = 8,
        Punch = 9,
        Front = 10,
        CloseCal = 11,
        LoadCal = 12,
        UnloadCal = 13,
        FrontCal = 14,
        PunchCal = 15,
        NULL = 16
    };
}
