/*
 * Builds a GetProperty request for the geometry factor that carries no payload of its own and is
 * tagged with its TMA sub-command id and name; TmaCmdGetGeometryFactorResponse decodes the reply.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// Requests the geometry factor; answered by TmaCmdGetGeometryFactorResponse.
    /// </summary>
    public class TmaCmdGetGeometryFactorCommand : MercuryCommand
    {
        public TmaCmdGetGeometryFactorCommand()
            : base(TMACommsSubCommandId.TmaCmdGetGeometryFactorCommand, InstrumentCommandType.GetProperty, "TmaCmdGetGeometryFactorCommand")
        {
        }

        public override string ToString()
        {
            return "TmaCmdGetGeometryFactorCommand";
        }

        public override object Clone()
        {
            // The type check runs before CopyFrom, and because the class has no CopyFrom override,
            // only base-class state is copied.
            var copy = new TmaCmdGetGeometryFactorCommand();
            CheckParameter.ForMismatchedType(copy, this);
            copy.CopyFrom(this);
            return copy;
        }
    }
}
