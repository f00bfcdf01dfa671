/*
 * Request carrying a single line number: after the base frame, WriteToBinary appends GasLine as a
 * 4-byte little-endian integer.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX
{
    public class GetLineGasCommand : MercuryCommand
    {
        public GetLineGasCommand()
            : base(0x200001B, InstrumentCommandType.GetProperty, "GetLineGasCommand") { }

        /// <summary>
        /// Sent as-is after the base fields; this is the whole payload this class adds.
        /// </summary>
        public int GasLine { get; set; }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            writer.Write(GasLine);
        }

        public override string ToString()
        {
            return "GetLineGasCommand";
        }
        public override object Clone()
        {
            var Clone = new GetLineGasCommand();
            CheckParameter.ForMismatchedType(Clone, this);
            Clone.CopyFrom(this);
            return Clone;
        }
    }
}
