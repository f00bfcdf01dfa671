/*
 * Motor commands numbered from None (0) up to SetCounterRotation (15); SetBearingType and
 * HeadGoToPref are aliases for 9 and 14.
 */
namespace CalroVex.CommonComponents.InstrumentAR
{
    public enum MotorControlCommand
    {
        None,
        StopRotation,
        SetTorque,
        SetVelocity,
        SetDisplacement,
        ZeroNormalForce,
        ToggleClampSpindle,
        SetMotorMode,
        ZeroDisplacement,
        SetBearingMode,
        StartManualOscillation,
        EndManualOscillation,
        PerformManualOscillation,
        GoToDefaultMotorPosition,
        GoToHeadAlignmentPosition,
        SetCounterRotation,
        SetBearingType = SetBearingMode,
        HeadGoToPref = GoToHeadAlignmentPosition,
        /// <summary>
        /// The explicit 16 matters, because an implicit value would follow HeadGoToPref (14) and
        /// become 15, the value of SetCounterRotation.
        /// </summary>
        DisableMotor = 16,
    }
}
