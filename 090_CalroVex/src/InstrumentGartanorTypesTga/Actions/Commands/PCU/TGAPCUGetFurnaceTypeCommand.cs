/*
 * Defines a public get-property command with a fixed identifier and no fields of its own. Clone
 * copies only the base state.
 */
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.PCU;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentGartanorTypesTga.Actions.Commands.PCU
{
	public class TGAPCUGetFurnaceTypeCommand : MercuryCommand
	{
		/// <summary>
		/// Passes the fixed command identifier, the GetProperty kind, and the same name string that
		/// ToString returns.
		/// </summary>
		public TGAPCUGetFurnaceTypeCommand() : base(50343954U, InstrumentCommandType.GetProperty, "TGAPCUGetFurnaceTypeCommand")
		{
		}

		public override string ToString()
		{
			return "TGAPCUGetFurnaceTypeCommand";
		}

		public override object Clone()
		{
			TGAPCUGetFurnaceTypeCommand rtn = new TGAPCUGetFurnaceTypeCommand();
			// The type check runs before CopyFrom, so copying only goes ahead once that check
			// returns.
			CheckParameter.ForMismatchedType(rtn, this, null);
			rtn.CopyFrom(this);
			return rtn;
		}
	}
}
