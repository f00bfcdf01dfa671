namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
    using System;
    using System.IO;
    using CalroVex;
    using CalroVex.CommonComponents.General;
    using CalroVex.MercuryDeviceSupport;

    /// <summary>
    /// Command that sets the pressure gas type on the interface
    /// </summary>
    public class DSCCmdSetPressureGasTypeCommand : MercuryCommand
    {
        /// <summary>
        /// This is the set-type command for the pressure gas type, sent with its own fixed command
        /// id.
        /// </summary>
        public DSCCmdSetPressureGasTypeCommand()
            : base(16842771u,
                InstrumentCommandType.Action,
                "DSCCmdSetPressureGasTypeCommand")
        {
        }

        /// <summary>
        /// This is the gas type sent to the instrument.
        /// </summary>
        public DscPressureGasTypesEnum PressureGasType { get; set; }

        /// <summary>
        /// Writes this command in binary format to the provided writer
        /// </summary>
        /// <param name="writer">BinaryWriter to write out to</param>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Unlike the other set commands, this one does not call base.WriteToBinary, so only
            // the 4-byte gas type is written.
            writer.Write((UInt32)(this.PressureGasType));
        }

        /// <summary>
        /// Printable string representation
        /// </summary>
        /// <returns>String representation of the DSCCmdSetPressureGasTypeCommand instance</returns>
        public override string ToString()
        {
            // Enum.GetName returns null for an undefined value, and string concatenation renders
            // that as empty text.
            return "Pressure Gas Type = " + Enum.GetName(typeof(DscPressureGasTypesEnum), this.PressureGasType);
        }

        #region Private Methods - IDuplicateable

        /// <summary>
        /// Copies from.
        /// </summary>
        /// <param name="o">The o.</param>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            DSCCmdSetPressureGasTypeCommand command = o as DSCCmdSetPressureGasTypeCommand;
            CheckParameter.ForAsFailure(command);
            this.PressureGasType = command.PressureGasType;
        }

        /// <summary>
        /// Clones the specified parameter.
        /// </summary>
        /// <returns>An object representing a duplicate of this thing.</returns>
        public override object Clone()
        {
            DSCCmdSetPressureGasTypeCommand command = new DSCCmdSetPressureGasTypeCommand();
            command.CopyFrom(this);
            return command;
        }

        #endregion
    } //end of class DSCCmdSetPressureGasTypeCommand
} //end of the namespace
