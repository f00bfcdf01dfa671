/*
 * Defines a get-property command with a fixed identifier and no fields of its own. Clone copies
 * only the base state.
 */
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.GDM;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentGartanorTypesTga.Actions.Commands.GDM
{
	internal class TGAGDMGetSettings750Command : MercuryCommand
	{
		/// <summary>
		/// Passes the fixed command identifier, the GetProperty kind, and the same name string that
		/// ToString returns.
		/// </summary>
		public TGAGDMGetSettings750Command() : base(16818198U, InstrumentCommandType.GetProperty, "TGAGDMGetSettings750Command")
		{
		}

		public override string ToString()
		{
			return "TGAGDMGetSettings750Command";
		}

		public override object Clone()
		{
			TGAGDMGetSettings750Command rtn = new TGAGDMGetSettings750Command();
			// The type check runs before CopyFrom, so copying only goes ahead once that check
			// returns.
			CheckParameter.ForMismatchedType(rtn, this, null);
			rtn.CopyFrom(this);
			return rtn;
		}
	}
}
