/*
 * Defines the request for the stress factor as a get-property command that adds no fields of its
 * own. The base command gets the sub-command id, the command type and the display name from the
 * constructor.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// Requests the stress factor; answered by TmaCmdGetStressFactorResponse.
    /// </summary>
    public class TmaCmdGetStressFactorCommand : MercuryCommand
    {
        public TmaCmdGetStressFactorCommand()
            : base(TMACommsSubCommandId.TmaCmdGetStressFactorCommand, InstrumentCommandType.GetProperty, "TmaCmdGetStressFactorCommand")
        {
        }

        public override string ToString()
        {
            return "TmaCmdGetStressFactorCommand";
        }

        public override object Clone()
        {
            var copy = new TmaCmdGetStressFactorCommand();
            // Compares the types of the fresh instance and this one before copying; a subclass
            // instance would not match, because the copy is always this exact type.
            CheckParameter.ForMismatchedType(copy, this);
            copy.CopyFrom(this);
            return copy;
        }
    }
}
