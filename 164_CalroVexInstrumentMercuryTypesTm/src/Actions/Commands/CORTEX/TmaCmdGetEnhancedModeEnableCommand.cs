/*
 * Defines the parameterless get-property command for the enhanced-mode setting, with its id taken
 * from TMACommsSubCommandId. Clone creates a fresh instance, checks its type against this one and
 * copies base state into it.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using TmaCortexCommandSet = CalroVex.InstrumentMercuryTypesTma.TMACommsSubCommandId;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX
{
	public class TmaCmdGetEnhancedModeEnableCommand : MercuryCommand
	{
		public TmaCmdGetEnhancedModeEnableCommand() : base((uint)TmaCortexCommandSet.TmaCmdGetEnhancedModeEnableCommand, InstrumentCommandType.GetProperty, "TmaCmdGetEnhancedModeEnableCommand")
		{
		}

		// MercuryInstrumentCommand
		public override string ToString()
		{
			return "TmaCmdGetEnhancedModeEnableCommand";
		}

		public override object Clone()
		{
			var ret = new TmaCmdGetEnhancedModeEnableCommand();
			CheckParameter.ForMismatchedType(ret, this);

			ret.CopyFrom(this);

			return ret;
		}
	}
}
