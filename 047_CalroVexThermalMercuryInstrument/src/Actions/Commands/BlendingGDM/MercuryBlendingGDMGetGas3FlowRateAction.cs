/*
 * Get command with no payload of its own; the command code and Get type passed to the base
 * constructor are all that define the request.
 */
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.BlendingGDM
{
	public class MercuryBlendingGDMGetGas3FlowRateAction : MercuryCommand
	{
		public MercuryBlendingGDMGetGas3FlowRateAction()
			: base((uint)0x03007001, InstrumentCommandType.Get, "MercuryBlendingGDMSetGas3FlowRateAction")
		{
		}

		public override string ToString()
		{
			return "MercuryBlendingGDMGetGas3FlowRateAction";
		}

		#region IClonable Methods

		public override object Clone()
		{
			MercuryBlendingGDMGetGas3FlowRateAction action = new MercuryBlendingGDMGetGas3FlowRateAction();
			// The class adds no fields, so copying the base state through CopyFrom is all a clone
			// needs.
			action.CopyFrom(this);

			return action;
		}
		#endregion
	}
}
