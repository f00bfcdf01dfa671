/*
 * Builds the get-property request for the heat flow types the instrument is licensed for; it has
 * no payload, so the base constructor's id, type and name define it.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
	/// <summary>This command gets the DSC normalization types licensed in the instrument.</summary>
	public class DSCCmdGetLicensedHeatFlowTypeCommand : MercuryCommand
	{
		public DSCCmdGetLicensedHeatFlowTypeCommand()
			:base((uint)DSCCommsSubCommandId.DSCCmdGetLicensedHeatFlowTypeCommand, InstrumentCommandType.GetProperty, "DSCCmdGetLicensedHeatFlowTypeCommand")
		{}

		public override string ToString()
		{
			return "DSCCmdGetLicensedHeatFlowTypeCommand";
		}

		/// <summary>
		/// Clone makes a new instance and fills it through the inherited CopyFrom.
		/// </summary>
		public override object Clone()
		{
			var copy = new DSCCmdGetLicensedHeatFlowTypeCommand();
			CheckParameter.ForMismatchedType(copy, this);
			copy.CopyFrom(this);
			return copy;
		}
	}
}
