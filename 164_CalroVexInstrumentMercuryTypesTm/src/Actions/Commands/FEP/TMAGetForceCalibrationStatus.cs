/*
 * Builds a GetProperty request for the force calibration status that carries no payload of its own
 * and is tagged with its TMA sub-command id and name; TMAGetForceCalibrationStatusResponse decodes
 * the reply.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// Requests the force calibration status; answered by TMAGetForceCalibrationStatusResponse.
    /// </summary>
    public class TMAGetForceCalibrationStatus : MercuryCommand
    {
        public TMAGetForceCalibrationStatus()
            : base(TMACommsSubCommandId.TMAGetForceCalibrationStatus, InstrumentCommandType.GetProperty, "TMAGetForceCalibrationStatus")
        {
        }

        public override string ToString()
        {
            return "TMAGetForceCalibrationStatus";
        }

        public override object Clone()
        {
            // The type check comes first, and because the class has no CopyFrom override, only
            // base-class state is copied.
            var copy = new TMAGetForceCalibrationStatus();
            CheckParameter.ForMismatchedType(copy, this);
            copy.CopyFrom(this);
            return copy;
        }
    }
}
