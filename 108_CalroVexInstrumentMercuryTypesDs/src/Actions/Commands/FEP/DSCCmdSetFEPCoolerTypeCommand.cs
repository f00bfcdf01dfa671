using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP
{
    /// <summary>
    /// Class DSCCmdSetFEPCoolerTypeCommand.
    /// Implements the <see cref="CalroVex.MercuryDeviceSupport.MercuryCommand" />
    /// </summary>
    /// <seealso cref="CalroVex.MercuryDeviceSupport.MercuryCommand" />
    public class DSCCmdSetFEPCoolerTypeCommand : MercuryCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DSCCmdSetFEPCoolerTypeCommand" /> class.
        /// </summary>
        public DSCCmdSetFEPCoolerTypeCommand()
          : base(0x01016000 + 0x0002, InstrumentCommandType.Action, nameof(DSCCmdSetFEPCoolerTypeCommand)) { }

        /// <summary>
        /// Gets or sets the cooler type.
        /// </summary>
        /// <value>The cooler type.</value>
        [ExcludeFromCodeCoverage]
        public MercuryCoolerTypeEnum CoolerType { get; set; }

        /// <summary>
        /// Writes to binary.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="instrumentVersion">The instrument version.</param>
        /// <inheritdoc />
        public override void WriteToBinary(
            BinaryWriter writer,
            int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);

            // The enum is sent as a four-byte signed int; the matching response reads it back as
            // an unsigned int, so both sides must agree on non-negative values.
            writer.Write((int)CoolerType);
        }
        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="string" /> that represents this instance.</returns>
        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        public override string ToString()
        {
            return nameof(DSCCmdSetFEPCoolerTypeCommand);
        }


        /// <summary>
        /// Copies the parameters of the provided object to this object.
        /// </summary>
        /// <param name="o">The object whose parameters should be copied.</param>
        /// <inheritdoc />
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            // Confirm that the types and contents are equivalent.
            CheckParameter.ForNull(o, null);
            DSCCmdSetFEPCoolerTypeCommand removeNative = o as DSCCmdSetFEPCoolerTypeCommand;
            CheckParameter.ForAsFailure(removeNative, null);
            CoolerType = removeNative.CoolerType;

        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>The copied object.</returns>
        /// <inheritdoc />
        public override object Clone()
        {
            DSCCmdSetFEPCoolerTypeCommand clone = new DSCCmdSetFEPCoolerTypeCommand();
            clone.CopyFrom(this);
            return clone;
        }

    }
}
