/*
 * Defines an action command with a fixed identifier and no fields. Clone builds a new instance and
 * copies the base state through CopyFrom, with no separate type check.
 */
using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.TPVMFC;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentGartanorTypesTga.Actions.Commands.TPVMFC
{
	public class FurnaceCloseCommand : MercuryCommand
	{
		public FurnaceCloseCommand() : base(50438174U, InstrumentCommandType.Action, "FurnaceCloseCommand")
		{
		}

		public override object Clone()
		{
			FurnaceCloseCommand rtn = new FurnaceCloseCommand();
			rtn.CopyFrom(this);
			return rtn;
		}
	}
}
