/*
 * Sets auto-fill on the instrument. After the base header, WriteToBinary appends an Int32 flag and
 * then Percentage as a 4-byte float, the layout DSCCmdLNPGetAutoFillResponse reads, and CopyFrom
 * and Clone duplicate both values.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.LNP
{
    public class DSCCmdLNPSetAutoFillCommand : MercuryCommand
    {
        public DSCCmdLNPSetAutoFillCommand() : base(0x0101a000, InstrumentCommandType.Action, "DSCCmdLNPSetAutoFillCommand") { }
        public Boolean AutoFill { get; set; }
        public Single Percentage { get; set; }
        public override void WriteToBinary(BinaryWriter writer, Int32 instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            // Writing 1 or 0 as an int keeps the flag at four bytes. With AutoFill true and
            // Percentage 20, the payload is 01 00 00 00 followed by the four bytes of the float,
            // eight bytes in all.
            writer.Write((AutoFill) ? 1 : 0);
            writer.Write(Percentage);
        }
        public override string ToString() => nameof(DSCCmdLNPSetAutoFillCommand);

        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            DSCCmdLNPSetAutoFillCommand setCommand = o as DSCCmdLNPSetAutoFillCommand;
            CheckParameter.ForAsFailure(setCommand);
            AutoFill = setCommand.AutoFill;
            Percentage = setCommand.Percentage;
        }
        public override Object Clone()
        {
            DSCCmdLNPSetAutoFillCommand retVal = new DSCCmdLNPSetAutoFillCommand();
            retVal.CopyFrom(this);
            return retVal;
        }
    }
}
