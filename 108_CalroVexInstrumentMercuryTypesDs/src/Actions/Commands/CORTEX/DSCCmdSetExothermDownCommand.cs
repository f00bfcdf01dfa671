/*
 * Builds the action that sets the DSC exotherm direction: the direction is the only payload,
 * written after the base fields, and CopyFrom and Clone carry it between instances.
 */
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
	/// <summary>This command sets the DSC exotherm direction.</summary>
	public class DSCCmdSetExothermDownCommand : MercuryCommand
	{
		public DSCCmdSetExothermDownCommand()
			: base((uint)DSCCommsSubCommandId.DSCCmdSetExothermDownCommand, InstrumentCommandType.Action, "DSCCmdSetExothermDownCommand")
		{
		}

		public MercuryExothermDirectionEnum ExothermDirection { get; set; }

		public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
		{
			base.WriteToBinary(writer, instrumentVersion);
			// The enum is written as a signed 4-byte integer, so the direction takes 4 bytes after
			// the base fields.
			writer.Write((int)ExothermDirection);
		}

		public override string ToString()
		{
			return "DSCCmdSetExothermDownCommand";
		}

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);

			CheckParameter.ForNull(o);

			DSCCmdSetExothermDownCommand compSrc = o as DSCCmdSetExothermDownCommand;
			CheckParameter.ForAsFailure(compSrc);

			// Only the direction is copied here; everything else is left to base.CopyFrom.
			ExothermDirection = compSrc.ExothermDirection;
		}

		public override object Clone()
		{
			var copy = new DSCCmdSetExothermDownCommand();
			copy.CopyFrom(this);
			return copy;
		}
	}
}
