/*
 * Represents the instrument's acknowledgement of a probe calibration write. The reply has no
 * fields of its own beyond what the base response reads, and CalibrationType is a constant.
 */
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// The response to the command that writes the FEP probe calibration values.
    /// </summary>
    public class TmaCmdSetProbeCalResponse : MercuryResponse
    {
        public TmaCmdSetProbeCalResponse()
        {
            // dummy parameterless constructor required by command factory
        }

        public CalibrationTypes CalibrationType
        {
            get
            {
                // This is fixed to ProbeCal and is not read from the stream.
                return CalibrationTypes.ProbeCal;
            }
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Only the base response part is consumed; any bytes after it are left in the reader.
            base.ReadFromBinary(reader, instrumentVersion);
        }

        public override string ToString()
        {
            return $"{typeof(TmaCmdSetProbeCalResponse).Name} ";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            // The cast result is only checked, since this type has no fields of its own to copy.
            CheckParameter.ForAsFailure(o as TmaCmdSetProbeCalResponse);
        }

        public override object Clone()
        {
            var copy = new TmaCmdSetProbeCalResponse();
            copy.CopyFrom(this);
            return copy;
        }
    }
}
