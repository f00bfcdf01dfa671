/*
 * Decodes the phase calibration status reply: after the base fields come the calibration state and
 * a failed syslog code, and CopyFrom and Clone duplicate both.
 */
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.InstrumentMercuryTypesTma.Statuses;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// The phase calibration status read on request, laid out like TMAPhaseCalStatus.
    /// </summary>
    public class TMAGetPhaseCalStatusResponse : MercuryResponse
    {
        public TMAGetPhaseCalStatusResponse()
        {
            // parameterless constructor required by the command factory
        }

        public PhaseCalStateEnum CalibrationState { get; set; }

        public uint FailedSyslog { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // The state is read as a signed 32-bit value, while the force status reply reads its
            // enums as unsigned; both take four little-endian bytes, and the enum cast keeps any
            // unknown code as a bare number.
            CalibrationState = (PhaseCalStateEnum)reader.ReadInt32();
            // With this unsigned word, the payload after the base fields comes to eight bytes.
            FailedSyslog = reader.ReadUInt32();
        }

        public override string ToString()
        {
            return $"TMAGetPhaseCalStatusResponse: CalibrationState: {CalibrationState}, FailedSyslog: {FailedSyslog}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var castedO = o as TMAGetPhaseCalStatusResponse;
            CheckParameter.ForAsFailure(castedO);
            CalibrationState = castedO.CalibrationState;
            FailedSyslog = castedO.FailedSyslog;
        }

        public override object Clone()
        {
            var copy = new TMAGetPhaseCalStatusResponse();
            copy.CopyFrom(this);
            return copy;
        }
    }
}
