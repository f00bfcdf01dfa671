namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
    using System;
    using System.IO;
    using CalroVex;
    using CalroVex.CommonComponents.General;
    using CalroVex.MercuryDeviceSupport;

    /// <summary>
    /// Sets the thermal calibration (constants for heat flow) on the DSC interface.
    /// </summary>
    public class DSCCmdSetEinsteinConstantsCommand : MercuryCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DSCCmdSetEinsteinConstantsCommand"/> class.
        /// </summary>
        public DSCCmdSetEinsteinConstantsCommand()
            : base(16842759u,
                InstrumentCommandType.Action,
                "DSCCmdSetEinsteinConstantsCommand")
        {
        }

        #region Public Properties

        /// <summary>
        /// Gets or sets the N2Temp1.
        /// </summary>
        /// <value>The N2Temp1.</value>
        public float N2Temp1 { get; set; }

        /// <summary>
        /// Gets or sets the N2EC1.
        /// </summary>
        /// <value>The N2EC1.</value>
        public float N2EC1 { get; set; }

        /// <summary>
        /// Gets or sets the N2Temp2.
        /// </summary>
        /// <value>The N2Temp2.</value>
        public float N2Temp2 { get; set; }

        /// <summary>
        /// Gets or sets the N2EC2.
        /// </summary>
        /// <value>The N2EC2.</value>
        public float N2EC2 { get; set; }

        /// <summary>
        /// Gets or sets the HeTemp1.
        /// </summary>
        /// <value>The HeTemp1.</value>
        public float HeTemp1 { get; set; }

        /// <summary>
        /// Gets or sets the HeEC1.
        /// </summary>
        /// <value>The HeEC1.</value>
        public float HeEC1 { get; set; }

        /// <summary>
        /// Gets or sets the HeTemp2.
        /// </summary>
        /// <value>The HeTemp2.</value>
        public float HeTemp2 { get; set; }

        /// <summary>
        /// Gets or sets the HeEC2.
        /// </summary>
        /// <value>The HeEC2.</value>
        public float HeEC2 { get; set; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Writes to binary.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="instrumentVersion">The instrument version.</param>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The eight floats follow the base header in a fixed order of four nitrogen values,
            // then four helium values, and each pair is a temperature followed by its constant.
            base.WriteToBinary(writer, instrumentVersion);
            // Each float is written as 4 bytes, so the payload is 32 bytes after the header;
            // changing the order here breaks the instrument's reading of it.
            writer.Write(N2Temp1);
            writer.Write(N2EC1);
            writer.Write(N2Temp2);
            writer.Write(N2EC2);
            writer.Write(HeTemp1);
            writer.Write(HeEC1);
            writer.Write(HeTemp2);
            writer.Write(HeEC2);
        }

        /// <summary>
        /// Returns string representation of the <see cref="Type">DSCCmdSetEinsteinConstantsCommand</see> parameter.
        /// </summary>
        /// <returns>String indicating <see cref="Type">DSCCmdSetEinsteinConstantsCommand</see></returns>
        public override string ToString()
        {
            return "DSCCmdSetEinsteinConstantsCommand";
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Copies from.
        /// </summary>
        /// <param name="o">The o.</param>
        public override void CopyFrom(object o)
        {
            // The base fields are copied first, and the type is checked only after that.
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            DSCCmdSetEinsteinConstantsCommand cmd = o as DSCCmdSetEinsteinConstantsCommand;
            CheckParameter.ForAsFailure(cmd);
            // All eight fields are plain floats, so a field-by-field copy gives a fully
            // independent duplicate.
            N2Temp1 = cmd.N2Temp1;
            N2EC1 = cmd.N2EC1;
            N2Temp2 = cmd.N2Temp2;
            N2EC2 = cmd.N2EC2;
            HeTemp1 = cmd.HeTemp1;
            HeEC1 = cmd.HeEC1;
            HeTemp2 = cmd.HeTemp2;
            HeEC2 = cmd.HeEC2;
        }

        /// <summary>
        /// Clones the specified parameter.
        /// </summary>
        /// <returns>An object representing a duplicate of this thing.</returns>
        public override object Clone()
        {
            DSCCmdSetEinsteinConstantsCommand command = new DSCCmdSetEinsteinConstantsCommand();
            command.CopyFrom(this);
            return command;
        }

        #endregion Private Methods
    }
}
