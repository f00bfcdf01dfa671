/*
 * Builds a GetProperty request for the preload force that carries no payload of its own and is
 * tagged with its TMA sub-command id and name; TmaCmdGetPreloadForceResponse decodes the reply.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// Requests the preload force; answered by TmaCmdGetPreloadForceResponse.
    /// </summary>
    public class TmaCmdGetPreloadForce : MercuryCommand
    {
        public TmaCmdGetPreloadForce()
            : base(TMACommsSubCommandId.TmaCmdGetPreloadForce, InstrumentCommandType.GetProperty, "TmaCmdGetPreloadForce")
        {
        }

        public override string ToString()
        {
            return "TmaCmdGetPreloadForce";
        }

        public override object Clone()
        {
            // The type check comes first, and because the class has no CopyFrom override, only
            // base-class state is copied.
            var copy = new TmaCmdGetPreloadForce();
            CheckParameter.ForMismatchedType(copy, this);
            copy.CopyFrom(this);
            return copy;
        }
    }
}
