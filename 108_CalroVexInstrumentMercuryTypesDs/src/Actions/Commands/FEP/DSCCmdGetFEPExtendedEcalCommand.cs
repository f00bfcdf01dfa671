/*
 * Requests the extended calibration values with no payload of its own. Only the fixed code, the
 * GetProperty kind and a name go to MercuryCommand, and the reply type
 * DSCCmdGetFEPExtendedEcalResponse is the one DSCCmdSetFEPExtendedEcalCommand accepts.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP
{
	public class DSCCmdGetFEPExtendedEcalCommand : MercuryCommand
	{
		public DSCCmdGetFEPExtendedEcalCommand() : base(0x01006009, InstrumentCommandType.GetProperty, "DSCCmdGetFEPExtendedEcalCommand") { }
		public override String ToString() => nameof(DSCCmdGetFEPExtendedEcalCommand);
		public override Object Clone()
		{
			DSCCmdGetFEPExtendedEcalCommand retVal = new DSCCmdGetFEPExtendedEcalCommand();
			CheckParameter.ForMismatchedType(retVal, this);
			retVal.CopyFrom(this);
			return retVal;
		}
	}
}
