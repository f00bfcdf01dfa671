/*
 * Defines a get-property command with a fixed identifier and no fields of its own. Cloning only
 * needs to carry over the base state.
 */
using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.GDM;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentGartanorTypesTga.Actions.Commands.GDM
{
	internal class TGAGDMGetGasLineName750Command : MercuryCommand
	{
		/// <summary>
		/// Passes the fixed command identifier, the GetProperty kind, and the same name string that
		/// ToString returns.
		/// </summary>
		public TGAGDMGetGasLineName750Command() : base(16818197U, InstrumentCommandType.GetProperty, "TGAGDMGetGasLineName750Command")
		{
		}

		public override string ToString()
		{
			return "TGAGDMGetGasLineName750Command";
		}

		public override object Clone()
		{
			TGAGDMGetGasLineName750Command rtn = new TGAGDMGetGasLineName750Command();
			// The type check runs before CopyFrom, so copying only goes ahead once that check
			// returns.
			CheckParameter.ForMismatchedType(rtn, this, null);
			rtn.CopyFrom(this);
			return rtn;
		}
	}
}
