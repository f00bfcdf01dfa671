/*
 * Defines a public get-property command with a fixed identifier and no fields of its own. Clone
 * copies only the base state.
 */
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.PCU;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentGartanorTypesTga.Actions.Commands.PCU
{
	public class TGAPCUGetAuxiliaryHeaterEnableCommand : MercuryCommand
	{
		/// <summary>
		/// Passes the fixed identifier and the GetProperty kind. The name string given here is the
		/// one ToString returns, so match it exactly when searching.
		/// </summary>
		public TGAPCUGetAuxiliaryHeaterEnableCommand() : base(50343953U, InstrumentCommandType.GetProperty, "TGAPCUGetAuxilaryHeaterEnableCommand")
		{
		}

		public override string ToString()
		{
			return "TGAPCUGetAuxilaryHeaterEnableCommand";
		}

		public override object Clone()
		{
			TGAPCUGetAuxiliaryHeaterEnableCommand rtn = new TGAPCUGetAuxiliaryHeaterEnableCommand();
			// The type check runs before CopyFrom, so copying only goes ahead once that check
			// returns.
			CheckParameter.ForMismatchedType(rtn, this, null);
			rtn.CopyFrom(this);
			return rtn;
		}
	}
}
