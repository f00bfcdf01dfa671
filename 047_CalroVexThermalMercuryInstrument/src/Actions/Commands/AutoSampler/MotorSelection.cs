namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.AutoSampler
{
    /// <summary>
    /// Selects a given motor in certain commands
    /// </summary>
    public enum MotorSelection
    {
        /// <summary>
        /// X axis motor
        /// </summary>
        X = 0,

        /// <summary>
        /// Y axis motor
        /// </summary>
        Y = 2,

        /// <summary>
        /// Z axis motor
        /// </summary>
        Z = 1,

        /// <summary>
        /// Gripper open/close motor
        /// </summary>
        Grip = 3,
        Lid = 4,
    }
}
