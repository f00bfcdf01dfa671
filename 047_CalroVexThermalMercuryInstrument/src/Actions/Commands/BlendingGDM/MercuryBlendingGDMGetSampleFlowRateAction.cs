/*
 * Get command with no payload of its own; only the command code and Get type set in the
 * constructor tell it apart.
 */
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.BlendingGDM
{
	public class MercuryBlendingGDMGetSampleFlowRateAction : MercuryCommand
	{
		public MercuryBlendingGDMGetSampleFlowRateAction()
			: base((uint)0x03007000, InstrumentCommandType.Get, "MercuryBlendingGDMGetSampleFlowRateAction")
		{
		}

		public override string ToString()
		{
			return "MercuryBlendingGDMGetSampleFlowRateAction";
		}

		#region IClonable Methods

		public override object Clone()
		{
			MercuryBlendingGDMGetSampleFlowRateAction action = new MercuryBlendingGDMGetSampleFlowRateAction();
			// With no fields of its own, a clone only needs the base state that CopyFrom copies.
			action.CopyFrom(this);

			return action;
		}
		#endregion
	}
}
