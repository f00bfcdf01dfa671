/*
 * Asks for the auto-fill setting with no payload of its own. MercuryCommand receives the fixed
 * code and the GetProperty kind, and DSCCmdLNPGetAutoFillResponse reads the reply as a flag and a
 * percentage.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.LNP
{
    public class DSCCmdLNPGetAutoFillCommand : MercuryCommand
    {
        public DSCCmdLNPGetAutoFillCommand() : base(0x0100a000, InstrumentCommandType.GetProperty, "DSCCmdLNPGetAutoFillCommand") { }
        public override String ToString() => nameof(DSCCmdLNPGetAutoFillCommand);
        public override Object Clone()
        {
            DSCCmdLNPGetAutoFillCommand retVal = new DSCCmdLNPGetAutoFillCommand();
            CheckParameter.ForMismatchedType(retVal, this);
            retVal.CopyFrom(this);
            return retVal;
        }
    }
}
