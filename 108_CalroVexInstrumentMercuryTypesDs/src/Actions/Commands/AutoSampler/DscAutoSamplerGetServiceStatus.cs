namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.AutoSampler
{
    using System;
    using System.IO;
    using CalroVex;
    using CalroVex.CommonComponents.General;
    using CalroVex.MercuryDeviceSupport;

    /// <summary>
    /// Requests the AutoSampler service status from the instrument
    /// </summary>
    public class DscAutoSamplerGetServiceStatus : MercuryCommand
    {
        /// <summary>
        /// Constructor of the DscAutoSamplerGetServiceStatus
        /// </summary>
        public DscAutoSamplerGetServiceStatus()
            : base(16785415u,
                InstrumentCommandType.GetProperty,
                "DscAutoSamplerGetServiceStatus")
        {
        }

        /// <summary>
        /// Returns string representation of the DscAutoSamplerGetServiceStatus.
        /// </summary>
        /// <returns>String indicating DscAutoSamplerGetServiceStatus.</returns>
        public override string ToString()
        {
            return "DscAutoSamplerGetServiceStatus";
        }
        /// <summary>
        /// Writes to binary.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The request has no payload beyond the base header.
            base.WriteToBinary(writer, instrumentVersion);
        }

        /// <summary>
        /// Clones the specified parameter.
        /// </summary>
        /// <returns>An object representing a duplicate of this thing.</returns>
        public override object Clone()
        {
            DscAutoSamplerGetServiceStatus command = new DscAutoSamplerGetServiceStatus();
            // The type check stops a subclass from being cloned as this base type.
            CheckParameter.ForMismatchedType(command, this);
            command.CopyFrom(this);
            return command;
        }
    }
}
