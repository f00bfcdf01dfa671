/*
 * Motor control states, from free spinning to an active bearing lock.
 */
namespace CalroVex.CommonComponents.InstrumentAR
{
    public enum MotorState
    {
        FreeSpin,
        ControlSpeedOrPosition,
        BearingLockActive
    }
}
