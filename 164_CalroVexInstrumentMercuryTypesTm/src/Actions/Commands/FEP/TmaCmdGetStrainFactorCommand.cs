/*
 * Builds a GetProperty request for the strain factor that carries no payload of its own and is
 * tagged with its TMA sub-command id and name, so the instrument answers with its strain factor.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// Requests the strain factor; answered by TmaCmdGetStrainFactorResponse.
    /// </summary>
    public class TmaCmdGetStrainFactorCommand : MercuryCommand
    {
        public TmaCmdGetStrainFactorCommand()
            : base(TMACommsSubCommandId.TmaCmdGetStrainFactorCommand, InstrumentCommandType.GetProperty, "TmaCmdGetStrainFactorCommand")
        {
        }

        public override string ToString()
        {
            return "TmaCmdGetStrainFactorCommand";
        }

        public override object Clone()
        {
            // Because the class has no CopyFrom override, only base-class state is copied, and
            // that happens after the type check.
            var copy = new TmaCmdGetStrainFactorCommand();
            CheckParameter.ForMismatchedType(copy, this);
            copy.CopyFrom(this);
            return copy;
        }
    }
}
