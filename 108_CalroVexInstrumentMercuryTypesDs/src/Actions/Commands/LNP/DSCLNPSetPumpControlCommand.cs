/*
 * Switches the pump on or off. WriteToBinary follows the base header with PumpOn as an Int32 of 1
 * or 0, and CopyFrom and Clone carry that flag over with the base state.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.LNP
{
    public class DSCLNPSetPumpControlCommand : MercuryCommand
    {
        public DSCLNPSetPumpControlCommand() : base(0x0101a003, InstrumentCommandType.Action, "DSCLNPSetPumpControlCommand") { }
        public Boolean PumpOn { get; set; }
        public override void WriteToBinary(BinaryWriter writer, Int32 instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            // Writing an int rather than the bool keeps the field at four bytes, so true goes out
            // as 01 00 00 00 and false as four zero bytes.
            writer.Write((PumpOn) ? 1 : 0);
        }
        public override string ToString() => nameof(DSCLNPSetPumpControlCommand);

        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            DSCLNPSetPumpControlCommand setCommand = o as DSCLNPSetPumpControlCommand;
            CheckParameter.ForAsFailure(setCommand);
            PumpOn = setCommand.PumpOn;
        }
        public override Object Clone()
        {
            DSCLNPSetPumpControlCommand retVal = new DSCLNPSetPumpControlCommand();
            retVal.CopyFrom(this);
            return retVal;
        }
    }
}
