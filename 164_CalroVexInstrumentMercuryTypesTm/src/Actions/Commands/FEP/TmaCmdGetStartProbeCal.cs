/*
 * Builds a GetProperty request for the probe calibration start settings that carries no payload of
 * its own and is tagged with its TMA sub-command id and name; TmaCmdGetStartProbeCalResponse
 * decodes the reply.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// Requests the probe calibration start settings; answered by TmaCmdGetStartProbeCalResponse.
    /// </summary>
    public class TmaCmdGetStartProbeCal : MercuryCommand
    {
        public TmaCmdGetStartProbeCal()
            : base(TMACommsSubCommandId.TmaCmdGetStartProbeCal, InstrumentCommandType.GetProperty, "TmaCmdGetStartProbeCal")
        {
        }

        public override string ToString()
        {
            return "TmaCmdGetStartProbeCal";
        }

        public override object Clone()
        {
            // The type check runs first, and because the class has no CopyFrom override, only
            // base-class state is copied.
            var copy = new TmaCmdGetStartProbeCal();
            CheckParameter.ForMismatchedType(copy, this);
            copy.CopyFrom(this);
            return copy;
        }
    }
}
