namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    using CalroVex.MercuryDeviceSupport;
    using CalroVex.Thermal.Mercury.InstrumentSupport;
    using CalroVex.CommonComponents.General;

    #region SDTCmdGetRevHeatCapacityCalibrationCommand class

    /// <summary>
    /// A command send to the instrument to get a Reversing Heat Capacity calibration
    /// </summary>
    public class SDTCmdGetRevHeatCapacityCalibrationCommand : MercuryCommand
    {
        /// <summary>
        /// Initializes a new instance of the SDTCmdGetRevHeatCapacityCalibrationCommand class.
        /// </summary>
        public SDTCmdGetRevHeatCapacityCalibrationCommand() : base(50331662u,
            InstrumentCommandType.GetProperty,
            nameof(SDTCmdGetRevHeatCapacityCalibrationCommand))
        { }

        /// <summary>
        /// A compact string description of this object.
        /// </summary>
        /// <returns>String description of this object.</returns>
        public override string ToString()
        {
            // The name is returned through nameof, so renaming the class keeps this text in step.
            return nameof(SDTCmdGetRevHeatCapacityCalibrationCommand);
        }

        /// <summary>
        /// Clone the set command.
        /// </summary>
        /// <returns>A clone of the set command.</returns>
        public override object Clone()
        {
            // The new command has no fields of its own, so copying only the base state is enough.
            SDTCmdGetRevHeatCapacityCalibrationCommand command = new SDTCmdGetRevHeatCapacityCalibrationCommand();
            command.CopyFrom(this);
            return command;
        }
    }
    #endregion

}
