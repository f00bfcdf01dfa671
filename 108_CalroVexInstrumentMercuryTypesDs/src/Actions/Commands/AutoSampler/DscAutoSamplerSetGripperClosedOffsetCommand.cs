namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.AutoSampler
{
    using System.IO;
    using CalroVex;
    using CalroVex.CommonComponents.General;
    using CalroVex.MercuryDeviceSupport;

    /// <summary>
    /// Sets the AutoSampler gripper closed offset for a pan type on the instrument
    /// </summary>
    public class DscAutoSamplerSetGripperClosedOffsetCommand : MercuryCommand
    {
        /// <summary>
        /// Initializes a new instance of the DscAutoSamplerSetGripperClosedOffsetCommand class.
        /// </summary>
        public DscAutoSamplerSetGripperClosedOffsetCommand()
            : base(16850974u,
                InstrumentCommandType.Action,
                "DSCAutoSamplerSetGripperClosedOffset")
        {
        }

        /// <summary>
        /// Gets or sets the GripperOffset.
        /// </summary>
        /// <value>The GripperOffset.</value>
        public int GripperOffset { get; set; }

        /// <summary>
        /// Gets or sets the PanType.
        /// </summary>
        /// <value>The PanType.</value>
        public uint PanType { get; set; }

        /// <summary>
        /// Writes to binary.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            // PanType is written first as a 4-byte unsigned value, then the offset as a 4-byte
            // signed value. The instrument expects this order.
            writer.Write(this.PanType);
            writer.Write(this.GripperOffset);
        }

        /// <summary>
        /// Clones the specified parameter.
        /// </summary>
        /// <returns>An object representing a duplicate of this thing.</returns>
        public override object Clone()
        {
            DscAutoSamplerSetGripperClosedOffsetCommand command = new DscAutoSamplerSetGripperClosedOffsetCommand();
            command.CopyFrom(this);
            return command;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            // There is no null or type guard, so a wrong argument throws NullReferenceException on
            // the next line, after the base fields were already copied.
            DscAutoSamplerSetGripperClosedOffsetCommand command = o as DscAutoSamplerSetGripperClosedOffsetCommand;
            this.GripperOffset = command.GripperOffset;
            this.PanType = command.PanType;
        }
    }
}
