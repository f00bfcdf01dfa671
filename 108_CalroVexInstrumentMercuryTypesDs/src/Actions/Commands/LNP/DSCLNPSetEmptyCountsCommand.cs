/*
 * Sends an empty-counts value. WriteToBinary follows the base header with Counts as one 4-byte
 * signed integer, and CopyFrom and Clone duplicate Counts with the base state.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.LNP
{
    public class DSCLNPSetEmptyCountsCommand : MercuryCommand
    {
        public DSCLNPSetEmptyCountsCommand() : base(0x0101a00a, InstrumentCommandType.Action, "DSCLNPSetEmptyCountsCommand") { }
        public Int32 Counts { get; set; }
        public override void WriteToBinary(BinaryWriter writer, Int32 instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            // Counts is written as a little-endian Int32, so 1000 becomes E8 03 00 00 and a
            // negative value goes out in two's complement, with -1 as FF FF FF FF.
            writer.Write(Counts);
        }
        public override string ToString() => nameof(DSCLNPSetEmptyCountsCommand);

        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            DSCLNPSetEmptyCountsCommand setCommand = o as DSCLNPSetEmptyCountsCommand;
            CheckParameter.ForAsFailure(setCommand);
            Counts = setCommand.Counts;
        }
        public override Object Clone()
        {
            DSCLNPSetEmptyCountsCommand retVal = new DSCLNPSetEmptyCountsCommand();
            retVal.CopyFrom(this);
            return retVal;
        }
    }
}
