/*
 * Builds a GetProperty request for the phase calibration status that carries no payload of its own
 * and is tagged with its TMA sub-command id and name; TMAGetPhaseCalStatusResponse decodes the
 * reply.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// Requests the phase calibration status; answered by TMAGetPhaseCalStatusResponse.
    /// </summary>
    public class TMAGetPhaseCalStatus : MercuryCommand
    {
        public TMAGetPhaseCalStatus()
            : base(TMACommsSubCommandId.TMAGetPhaseCalStatus, InstrumentCommandType.GetProperty, "TMAGetPhaseCalStatus")
        {
        }

        public override string ToString()
        {
            return "TMAGetPhaseCalStatus";
        }

        public override object Clone()
        {
            // The type check comes before CopyFrom, and because the class has no CopyFrom
            // override, only base-class state is copied.
            var copy = new TMAGetPhaseCalStatus();
            CheckParameter.ForMismatchedType(copy, this);
            copy.CopyFrom(this);
            return copy;
        }
    }
}
