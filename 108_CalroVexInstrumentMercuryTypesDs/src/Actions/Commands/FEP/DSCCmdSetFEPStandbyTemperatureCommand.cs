using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;


namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP
{
    /// <summary>
    /// Class DSCCmdSetFEPStandbyTemperatureCommand.
    /// Implements the <see cref="CalroVex.MercuryDeviceSupport.MercuryCommand" />
    /// </summary>
    /// <seealso cref="CalroVex.MercuryDeviceSupport.MercuryCommand" />
    public class DSCCmdSetFEPStandbyTemperatureCommand : MercuryCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DSCCmdSetFEPStandbyTemperatureCommand" /> class.
        /// </summary>
        public DSCCmdSetFEPStandbyTemperatureCommand()
          : base(0x01016001, InstrumentCommandType.Action, nameof(DSCCmdSetFEPStandbyTemperatureCommand)) { }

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
            // The base header precedes the temperature; the payload adds one four-byte float.
            base.WriteToBinary(writer, instrumentVersion);

            writer.Write(StandbyTemp);
        }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="string" /> that represents this instance.</returns>
        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        public override string ToString()
        {
            return nameof(DSCCmdSetFEPStandbyTemperatureCommand);
        }


        public float StandbyTemp { get; set; }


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
            // A null or differently typed source is rejected by the check helpers after the base
            // copy has run.
            DSCCmdSetFEPStandbyTemperatureCommand removeNative = o as DSCCmdSetFEPStandbyTemperatureCommand;
            CheckParameter.ForAsFailure(removeNative, null);
            StandbyTemp = removeNative.StandbyTemp;

        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>The copied object.</returns>
        /// <inheritdoc />
        public override object Clone()
        {
            DSCCmdSetFEPStandbyTemperatureCommand clone = new DSCCmdSetFEPStandbyTemperatureCommand();
            clone.CopyFrom(this);
            return clone;
        }

    }
}
