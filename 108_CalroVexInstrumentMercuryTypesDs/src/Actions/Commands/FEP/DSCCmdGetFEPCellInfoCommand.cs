/*
 * Requests the cell information with no payload of its own. The constructor passes a fixed code,
 * the GetProperty kind and a name to MercuryCommand, and DSCCmdGetFEPCellInfoResponse decodes the
 * reply.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP
{
	public class DSCCmdGetFEPCellInfoCommand : MercuryCommand
	{
		public DSCCmdGetFEPCellInfoCommand() : base(0x01006008, InstrumentCommandType.GetProperty, "DSCCmdGetFEPCellTypeCommand") { }
		public override String ToString() => "DSCCmdGetFEPCellTypeCommand";
		public override Object Clone()
		{
			DSCCmdGetFEPCellInfoCommand retVal = new DSCCmdGetFEPCellInfoCommand();
			CheckParameter.ForMismatchedType(retVal, this);
			retVal.CopyFrom(this);
			return retVal;
		}
	}
}
