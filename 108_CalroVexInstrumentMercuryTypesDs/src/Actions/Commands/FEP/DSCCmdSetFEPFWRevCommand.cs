/*
 * Sets the firmware revision. WriteToBinary follows the base header with Rev as one 4-byte
 * unsigned integer, the same width DSCCmdGetFEPFWRevResponse reads, and CopyFrom and Clone
 * duplicate Rev.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP
{
	public class DSCCmdSetFEPFWRevCommand : MercuryCommand
	{
		public DSCCmdSetFEPFWRevCommand() : base(0x0101600b, InstrumentCommandType.Action, "DSCCmdSetFEPFWRevCommand") { }
		public uint Rev { get; set; }
		public override void WriteToBinary(BinaryWriter writer, Int32 instrumentVersion)
		{
			base.WriteToBinary(writer, instrumentVersion);
			// Write(uint) stores four little-endian bytes, so 258 goes out as 02 01 00 00.
			writer.Write(Rev);
		}
		public override string ToString() => nameof(DSCCmdSetFEPFWRevCommand);

		public override void CopyFrom(Object o)
		{
			base.CopyFrom(o);
			CheckParameter.ForNull(o);
			DSCCmdSetFEPFWRevCommand setCommand = o as DSCCmdSetFEPFWRevCommand;
			CheckParameter.ForAsFailure(setCommand);
			Rev = setCommand.Rev;
		}
		public override Object Clone()
		{
			DSCCmdSetFEPFWRevCommand retVal = new DSCCmdSetFEPFWRevCommand();
			retVal.CopyFrom(this);
			return retVal;
		}
	}
}
