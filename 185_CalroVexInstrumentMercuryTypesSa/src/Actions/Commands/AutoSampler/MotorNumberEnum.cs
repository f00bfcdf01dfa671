/*
 * Numbers the auto-sampler's four motors 0 to 3; NumberOfMotors equals that count, and AllMotors,
 * at 15, lies outside that range.
 */
namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.AutoSampler
{
    /// <summary>
    /// Sa Motor Number Enum
    /// </summary>
    public enum MotorNumberEnum : int
    {
        FurnaceLiftMotor = 0,
        TrayLeftRightMotor = 1,
        TrayRotateMotor = 2,
        TrayUpDownMotor = 3,
        NumberOfMotors = 4, 
        AllMotors = 15,
    };
}
