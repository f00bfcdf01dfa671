/*
 * Immutable pairing of a motor control command with one numeric value; both are set only by the
 * constructor.
 */
namespace CalroVex.CommonComponents.InstrumentAR
{
    public class MotorControlCommandSettings
    {
        public MotorControlCommandSettings(MotorControlCommand command, double value)
        {
            Command = command;
            Value = value;
        }

        public MotorControlCommand Command { get; private set; }

        public double Value { get; private set; }
    }
}
