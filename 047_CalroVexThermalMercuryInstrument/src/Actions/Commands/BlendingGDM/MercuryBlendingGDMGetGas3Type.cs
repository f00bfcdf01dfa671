/*
 * Get command with no payload of its own; only the command code and Get type set in the
 * constructor tell it apart.
 */
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.BlendingGDM
{
	public class MercuryBlendingGDMGetGas3Type : MercuryCommand
	{
		public MercuryBlendingGDMGetGas3Type()
			: base(0x03007003, InstrumentCommandType.Get, "MercuryBlendingGDMGetGas3Type")
		{
		}

		public override string ToString()
		{
			return "MercuryBlendingGDMGetGas3Type";
		}

		#region IClonable Methods

		public override object Clone()
		{
			MercuryBlendingGDMGetGas3Type action = new MercuryBlendingGDMGetGas3Type();
			// With no fields of its own, a clone only needs the base state that CopyFrom copies.
			action.CopyFrom(this);

			return action;
		}
		#endregion
	}
}
