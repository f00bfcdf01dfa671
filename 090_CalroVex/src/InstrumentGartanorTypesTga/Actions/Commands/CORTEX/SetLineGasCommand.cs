/*
 * Action command whose payload, after the base frame, is two 4-byte integers: GasLine followed by
 * GasNumber.
 */
using System.IO;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX
{
    public class SetLineGasCommand : MercuryCommand
    {
        public int GasLine { get; set; }
        public int GasNumber { get; set; }
        public SetLineGasCommand()
            : base(0x301A020, InstrumentCommandType.Action, "SetLineGasCommand")
        {

        }
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            // The order of these two writes is the wire format; swapping them would swap line and
            // gas number on the receiving side.
            writer.Write(GasLine);
            writer.Write(GasNumber);

        }
        public override string ToString()
        {
            return "SetLineGasCommand";
        }
        /// <summary>
        /// base.CopyFrom runs here, then GasLine and GasNumber are carried into the clone.
        /// </summary>
        public override object Clone()
        {
            var CloneCommand = new SetLineGasCommand();
            CloneCommand.CopyFrom(this);
            CloneCommand.GasLine = GasLine;
            CloneCommand.GasNumber = GasNumber;
            return CloneCommand;
        }

    }   //  End of class SetLineGasCommand

}       //  End of namespace
