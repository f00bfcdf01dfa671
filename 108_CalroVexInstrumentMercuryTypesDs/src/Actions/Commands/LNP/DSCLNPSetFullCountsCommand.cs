/*
 * Sends a full-counts value. WriteToBinary follows the base header with Counts as one 4-byte
 * signed integer, and CopyFrom and Clone duplicate Counts with the base state.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.LNP
{
    public class DSCLNPSetFullCountsCommand : MercuryCommand
    {
        public DSCLNPSetFullCountsCommand() : base(0x0101a00b, InstrumentCommandType.Action, "DSCLNPSetFullCountsCommand") { }
        public Int32 Counts { get; set; }
        public override void WriteToBinary(BinaryWriter writer, Int32 instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            // Counts is written as a little-endian Int32, so 4095 becomes FF 0F 00 00 and a
            // negative value goes out in two's complement.
            writer.Write(Counts);
        }
        public override string ToString() => nameof(DSCLNPSetFullCountsCommand);

        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            DSCLNPSetFullCountsCommand setCommand = o as DSCLNPSetFullCountsCommand;
            CheckParameter.ForAsFailure(setCommand);
            Counts = setCommand.Counts;
        }
        public override Object Clone()
        {
            DSCLNPSetFullCountsCommand retVal = new DSCLNPSetFullCountsCommand();
            retVal.CopyFrom(this);
            return retVal;
        }
    }
}
