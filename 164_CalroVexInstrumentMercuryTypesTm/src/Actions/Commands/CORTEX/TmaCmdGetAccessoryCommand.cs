/*
 * Defines a parameterless get-property command whose id comes from TMACommsSubCommandId. It adds
 * no fields of its own. Clone therefore checks the new instance's type against this one and copies
 * only base state into it.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using TmaCortexCommandSet = CalroVex.InstrumentMercuryTypesTma.TMACommsSubCommandId;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX
{
    public class TmaCmdGetAccessoryCommand : MercuryCommand
    {
        public TmaCmdGetAccessoryCommand()
            : base( (uint)TmaCortexCommandSet.TmaCmdGetAccessoryCommand, InstrumentCommandType.GetProperty, "TmaCmdGetAccessoryCommand" )
        {
        }

        // MercuryInstrumentCommand
        public override string ToString()
        {
            return "TmaCmdGetAccessoryCommand";
        }

        public override object Clone()
        {
            var ret = new TmaCmdGetAccessoryCommand();
            // This runs before CopyFrom, so any mismatch is caught before state is transferred.
            CheckParameter.ForMismatchedType( ret, this );

            ret.CopyFrom( this );

            return ret;
        }
    }
}
