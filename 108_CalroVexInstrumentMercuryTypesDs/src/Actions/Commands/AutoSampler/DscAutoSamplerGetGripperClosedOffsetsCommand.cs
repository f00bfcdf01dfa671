namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.AutoSampler
{
    using System.IO;
    using CalroVex;
    using CalroVex.CommonComponents.General;
    using CalroVex.MercuryDeviceSupport;

    /// <summary>
    /// Obtains AutoSampler types from the instrument with offset values
    /// </summary>
    public class DscAutoSamplerGetGripperClosedOffsetsCommand : MercuryCommand
    {
        /// <summary>
        /// Constructor of the DscAutoSamplerGetGripperClosedOffsetsCommand
        /// </summary>
        public DscAutoSamplerGetGripperClosedOffsetsCommand()
            : base(16785417u,
                InstrumentCommandType.GetProperty,
                "DSCAutoSamplerGetGripperClosedOffsets")
        {
        }

        /// <summary>
        /// Writes to binary.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // This query carries no payload beyond the base header.
            base.WriteToBinary(writer, instrumentVersion);
        }

        /// <summary>
        /// Clones the specified parameter.
        /// </summary>
        /// <returns>An object representing a duplicate of this thing.</returns>
        public override object Clone()
        {
            DscAutoSamplerGetGripperClosedOffsetsCommand command = new DscAutoSamplerGetGripperClosedOffsetsCommand();
            command.CopyFrom(this);
            return command;
        }

        public override void CopyFrom(object o)
        {
            // There are no fields of its own to copy, so only the base state is duplicated.
            base.CopyFrom(o);
        }
    }
}
