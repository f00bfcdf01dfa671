/*
 * Defines a get-property command with a fixed identifier and no fields of its own. Cloning only
 * needs to carry over the base state.
 */
using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.GDM;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentGartanorTypesTga.Actions.Commands.GDM
{
	internal class TGAGDMGetGasTypeSelectedCommand : MercuryCommand
	{
		/// <summary>
		/// Passes the fixed command identifier, the GetProperty kind, and the same name string that
		/// ToString returns.
		/// </summary>
		public TGAGDMGetGasTypeSelectedCommand() : base(16818194U, InstrumentCommandType.GetProperty, "TGAGDMGetGasTypeSelectedCommand")
		{
		}

		public override string ToString()
		{
			return "TGAGDMGetGasTypeSelectedCommand";
		}

		public override object Clone()
		{
			TGAGDMGetGasTypeSelectedCommand rtn = new TGAGDMGetGasTypeSelectedCommand();
			// The type check runs before CopyFrom, so copying only goes ahead once that check
			// returns.
			CheckParameter.ForMismatchedType(rtn, this, null);
			rtn.CopyFrom(this);
			return rtn;
		}
	}
}
