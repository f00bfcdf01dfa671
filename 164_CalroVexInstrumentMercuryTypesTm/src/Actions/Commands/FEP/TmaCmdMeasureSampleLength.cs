/*
 * Defines an action command with no fields of its own. The base command gets the measure
 * sub-command id, the Action type and the display name.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// Starts a sample length measurement; the result arrives as TMAFEPMeasureCommandDoneStatus.
    /// </summary>
    public class TmaCmdMeasureSampleLength : MercuryCommand
    {
        public TmaCmdMeasureSampleLength()
            : base(TMACommsSubCommandId.TmaCmdMeasureSampleLengthCommand, InstrumentCommandType.Action, "TmaCmdMeasureSampleLength")
        {
        }

        public override string ToString()
        {
            return "TmaCmdMeasureSampleLength";
        }

        public override object Clone()
        {
            var copy = new TmaCmdMeasureSampleLength();
            // Compares the types of the fresh instance and this one before copying; a subclass
            // instance would not match, because the copy is always this exact type.
            CheckParameter.ForMismatchedType(copy, this);
            copy.CopyFrom(this);
            return copy;
        }
    }
}
