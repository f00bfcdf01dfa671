/*
 * Builds the get-property request for the instrument's heat flow (normalization) type, defined
 * only by the sub-command id, command type and name passed to the base constructor.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
	/// <summary>This command gets the DSC normalization type.</summary>
	public class DSCCmdGetHeatFlowTypeCommand : MercuryCommand
	{
		public DSCCmdGetHeatFlowTypeCommand()
			: base((uint)DSCCommsSubCommandId.DSCCmdGetHeatFlowTypeCommand, InstrumentCommandType.GetProperty, "DSCCmdGetHeatFlowTypeCommand")
		{
		}

		public override string ToString()
		{
			return "DSCCmdGetHeatFlowTypeCommand";
		}
		/// <summary>
		/// Clone builds a new instance and lets the inherited CopyFrom copy the state.
		/// </summary>
		public override object Clone()
		{
			var copy = new DSCCmdGetHeatFlowTypeCommand();
			CheckParameter.ForMismatchedType(copy, this);
			copy.CopyFrom(this);
			return copy;
		}
	}
}
