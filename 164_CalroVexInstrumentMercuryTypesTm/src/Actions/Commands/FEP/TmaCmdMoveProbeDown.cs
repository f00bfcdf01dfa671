/*
 * Defines a field-less action command; everything it sends comes from the base command set up with
 * its sub-command id.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// Moves the probe down.
    /// </summary>
    public class TmaCmdMoveProbeDown : MercuryCommand
    {
        public TmaCmdMoveProbeDown()
            : base(TMACommsSubCommandId.TmaCmdMoveProbeDown, InstrumentCommandType.Action, "TmaCmdMoveProbeDown")
        {
        }

        public override string ToString()
        {
            return "TmaCmdMoveProbeDown";
        }

        public override object Clone()
        {
            var copy = new TmaCmdMoveProbeDown();
            // The type comparison runs before CopyFrom, so a subclass instance cloned through here
            // fails the check.
            CheckParameter.ForMismatchedType(copy, this);
            copy.CopyFrom(this);
            return copy;
        }
    }
}
