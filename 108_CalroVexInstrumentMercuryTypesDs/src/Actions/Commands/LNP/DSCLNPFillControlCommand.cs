/*
 * Turns filling on or off. WriteToBinary follows the base header with Filling as an Int32 of 1 or
 * 0, and CopyFrom and Clone carry that flag over with the base state.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.LNP
{
    public class DSCLNPFillControlCommand : MercuryCommand
    {
        public DSCLNPFillControlCommand() : base(0x0101a004, InstrumentCommandType.Action, "DSCLNPFillControlCommand") { }
        public Boolean Filling { get; set; }
        public override void WriteToBinary(BinaryWriter writer, Int32 instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            // Writing an int rather than the bool keeps the field at four bytes, so true goes out
            // as 01 00 00 00 and false as four zero bytes.
            writer.Write((Filling) ? 1 : 0);
        }
        public override string ToString() => nameof(DSCLNPFillControlCommand);

        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            // The as cast yields null for another command type, and CheckParameter.ForAsFailure
            // receives that result before Filling is copied.
            DSCLNPFillControlCommand setCommand = o as DSCLNPFillControlCommand;
            CheckParameter.ForAsFailure(setCommand);
            Filling = setCommand.Filling;
        }
        public override Object Clone()
        {
            DSCLNPFillControlCommand retVal = new DSCLNPFillControlCommand();
            retVal.CopyFrom(this);
            return retVal;
        }
    }
}
