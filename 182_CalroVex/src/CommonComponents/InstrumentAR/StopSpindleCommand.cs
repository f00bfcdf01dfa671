/*
 * No through ZeroVelocityOnly take 0 to 6 implicitly, and the explicit values 7 to 12 continue
 * that sequence without gaps.
 */
namespace CalroVex.CommonComponents.InstrumentAR
{
    public enum StopSpindleCommand
    {
        No,
        ZeroTorque,
        ZeroVelocity,
        ToggleClampSpindle,
        ZeroTorqueWaitVelocity,
        ClampSpindle,
        ZeroVelocityOnly,
        Stop = 7,
        StopAndDoNotUnlock = 8,
        StopAndLockPosition = 9,
        StopAndUnlock = 10,
        TTZerosLockGap = 11,
        ZeroTorqueGap = 12,
    }
}
