/*
 * Defines a field-less action command; everything it sends comes from the base command set up with
 * its sub-command id.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// Moves the probe up.
    /// </summary>
    public class TmaCmdMoveProbeUp : MercuryCommand
    {
        public TmaCmdMoveProbeUp()
            : base(TMACommsSubCommandId.TmaCmdMoveProbeUp, InstrumentCommandType.Action, "TmaCmdMoveProbeUp")
        {
        }

        public override string ToString()
        {
            return "TmaCmdMoveProbeUp";
        }

        public override object Clone()
        {
            var copy = new TmaCmdMoveProbeUp();
            // The type comparison runs before CopyFrom, so a subclass instance cloned through here
            // fails the check.
            CheckParameter.ForMismatchedType(copy, this);
            copy.CopyFrom(this);
            return copy;
        }
    }
}
