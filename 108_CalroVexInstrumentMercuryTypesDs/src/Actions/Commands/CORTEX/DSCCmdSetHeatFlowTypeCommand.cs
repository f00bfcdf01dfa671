/*
 * Builds the action that sets the heat flow (normalization) type; the type is the only payload,
 * written after the base fields, and CopyFrom and Clone carry it between instances.
 */
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
	/// <summary>This command sets the DSC normalization type.</summary>
	public class DSCCmdSetHeatFlowTypeCommand : MercuryCommand
	{
		public DSCCmdSetHeatFlowTypeCommand()
			: base((uint)DSCCommsSubCommandId.DSCCmdSetHeatFlowTypeCommand, InstrumentCommandType.Action, "DSCCmdSetHeatFlowTypeCommand")
		{
		}

		public MercuryHeatFlowType HeatFlowType { get; set; }

		public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
		{
			base.WriteToBinary(writer, instrumentVersion);
			// Written as a signed 4-byte integer, while the get response reads this value as
			// unsigned; the bits are the same for non-negative values.
			writer.Write((int)HeatFlowType);
		}

		public override string ToString()
		{
			return "DSCCmdSetHeatFlowTypeCommand";
		}

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);

			CheckParameter.ForNull(o);

			DSCCmdSetHeatFlowTypeCommand compSrc = o as DSCCmdSetHeatFlowTypeCommand;
			CheckParameter.ForAsFailure(compSrc);

			HeatFlowType = compSrc.HeatFlowType;
		}

		public override object Clone()
		{
			var copy = new DSCCmdSetHeatFlowTypeCommand();
			copy.CopyFrom(this);
			return copy;
		}
	}
}
