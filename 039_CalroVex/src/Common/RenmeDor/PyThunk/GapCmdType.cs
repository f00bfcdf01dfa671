/*
 * Enumerates gap command types with explicit numeric values, so the numbers matter to anything
 * that stores or exchanges them. Invalid is -1, and the rest run from 0 to 20 with no gaps.
 */
namespace CalroVex.Common.RenmeDor.PyThunk
{
    public enum GapCmdType
    {
        Invalid = -1,
        Zero = 0,
        Loading = 1,
        Sample = 2,
        Trim = 3,
        Tare = 4,
        Stop = 5,
        ForceZeroGap = 6,
        GoToGeometryGap = 7,
        GoToTrimGap = 8,
        None = 9,
        RaisePlate = 10,
        ZeroGap = 11,
        JogDown = 12,
        JogUp = 13,
        TareGap = 14,
        CycleGap = 15,
        GapStop = 16,
        ForceTare = 17,
        GapLocate = 18,
        PresetGap = 19,
        PresetUp = 20,
    }
}
