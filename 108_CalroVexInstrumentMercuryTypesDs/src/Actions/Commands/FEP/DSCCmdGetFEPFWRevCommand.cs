/*
 * Requests the firmware revision with no payload of its own. MercuryCommand receives the fixed
 * code and the GetProperty kind, and DSCCmdGetFEPFWRevResponse reads the reply as one unsigned
 * 32-bit value.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP
{
	public class DSCCmdGetFEPFWRevCommand : MercuryCommand
	{
		public DSCCmdGetFEPFWRevCommand() : base(0x0100600a, InstrumentCommandType.GetProperty, "DSCCmdGetFEPFWRevCommand") { }
		public override String ToString() => nameof(DSCCmdGetFEPFWRevCommand);
		public override Object Clone()
		{
			DSCCmdGetFEPFWRevCommand retVal = new DSCCmdGetFEPFWRevCommand();
			CheckParameter.ForMismatchedType(retVal, this);
			retVal.CopyFrom(this);
			return retVal;
		}
	}
}
