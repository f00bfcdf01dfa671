/*
 * Defines an action command with a fixed identifier and no fields. Clone builds a new instance and
 * copies the base state through CopyFrom, with no separate type check.
 */
using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.TPVMFC;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentGartanorTypesTga.Actions.Commands.TPVMFC
{
	public class FurnaceOpenCommand : MercuryCommand
	{
		public FurnaceOpenCommand() : base(50438175U, InstrumentCommandType.Action, "FurnaceOpenCommand")
		{
		}

		public override object Clone()
		{
			FurnaceOpenCommand rtn = new FurnaceOpenCommand();
			rtn.CopyFrom(this);
			return rtn;
		}
	}
}
