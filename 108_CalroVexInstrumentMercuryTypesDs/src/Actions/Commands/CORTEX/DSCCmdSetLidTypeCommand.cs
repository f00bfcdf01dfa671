namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
    using System;
    using System.IO;
    using CalroVex;
    using CalroVex.CommonComponents.General;
    using CalroVex.MercuryDeviceSupport;
    using CalroVex.Thermal.Mercury.InstrumentSupport;

    /// <summary>
    /// DSCCmdSetLidTypeCommand
    /// Set the current lid type on the DSC interface.
    /// </summary>
    public class DSCCmdSetLidTypeCommand : MercuryCommand
    {
        /// <summary>
        /// Initializes a new instance of the DSCCmdSetLidTypeCommand class.
        /// </summary>
        public DSCCmdSetLidTypeCommand()
            : base(16842762u,
                InstrumentCommandType.Action,
                "DSCCmdSetLidTypeCommand")
        {
        }

        #region Public Properties

        /// <summary>
        /// Gets or sets the LidType.
        /// </summary>
        /// <value>The LidType.</value>
        public MercuryLidTypeEnum LidType { get; set; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Writes to binary.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            // The enum is written as a signed 32-bit int, while the response reads it back as
            // unsigned. Both are 4 bytes, so non-negative values round-trip unchanged.
            writer.Write((int)LidType);
        }

        /// <summary>
        /// Returns string representation of the DSCCmdSetLidTypeCommand.
        /// </summary>
        /// <returns>String indicating DSCCmdSetLidTypeCommand.</returns>
        public override string ToString()
        {
            return "DSCCmdSetLidTypeCommand";
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Copies from.
        /// </summary>
        /// <param name="o">The o.</param>
        public override void CopyFrom(object o)
        {
            // The base copy runs before the argument is validated.
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            DSCCmdSetLidTypeCommand cmd = o as DSCCmdSetLidTypeCommand;
            CheckParameter.ForAsFailure(cmd);
            LidType = cmd.LidType;
        }

        /// <summary>
        /// Clones the specified parameter.
        /// </summary>
        /// <returns>An object representing a duplicate of this thing.</returns>
        public override object Clone()
        {
            DSCCmdSetLidTypeCommand command = new DSCCmdSetLidTypeCommand();
            command.CopyFrom(this);
            return command;
        }

        #endregion Private Methods
    }
}
