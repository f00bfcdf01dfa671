/*
 * Get command with no payload of its own; only the command code and Get type set in the
 * constructor tell it apart.
 */
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.BlendingGDM
{
	public class MercuryBlendingGDMGetGas4FlowRateAction : MercuryCommand
	{
		public MercuryBlendingGDMGetGas4FlowRateAction()
			: base((uint)0x03007002, InstrumentCommandType.Get, "MercuryBlendingGDMGetGas4FlowRateAction")
		{
		}

		public override string ToString()
		{
			return "MercuryBlendingGDMGetGas4FlowRateAction";
		}

		#region IClonable Methods

		public override object Clone()
		{
			MercuryBlendingGDMGetGas4FlowRateAction action = new MercuryBlendingGDMGetGas4FlowRateAction();
			// With no fields of its own, a clone only needs the base state that CopyFrom copies.
			action.CopyFrom(this);

			return action;
		}
		#endregion
	}
}
