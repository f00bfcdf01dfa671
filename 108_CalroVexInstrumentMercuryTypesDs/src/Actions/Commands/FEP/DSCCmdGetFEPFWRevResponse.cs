/*
 * Holds the firmware revision reply. ReadFromBinary lets the base read first and then takes one
 * 4-byte unsigned integer into Rev, and CopyFrom and Clone duplicate Rev with the base state.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP
{
	public class DSCCmdGetFEPFWRevResponse : MercuryResponse
	{
		public DSCCmdGetFEPFWRevResponse() { }
		public uint Rev { get; set; }
		public override void ReadFromBinary(BinaryReader reader, Int32 instrumentVersion)
		{
			base.ReadFromBinary(reader, instrumentVersion);
			// ReadUInt32 consumes exactly four bytes in little-endian order, so a revision of 5
			// arrives as 05 00 00 00.
			Rev = reader.ReadUInt32();
		}
		public override String ToString() => nameof(DSCCmdGetFEPFWRevResponse);
		public override void CopyFrom(Object objectToCopy)
		{
			base.CopyFrom(objectToCopy);
			CheckParameter.ForNull(objectToCopy);
			DSCCmdGetFEPFWRevResponse setCmd = objectToCopy as DSCCmdGetFEPFWRevResponse;
			CheckParameter.ForAsFailure(setCmd);
			Rev = setCmd.Rev;
		}
		public override Object Clone()
		{
			DSCCmdGetFEPFWRevResponse retVal = new DSCCmdGetFEPFWRevResponse();
			retVal.CopyFrom(this);
			return retVal;
		}
	}

}
