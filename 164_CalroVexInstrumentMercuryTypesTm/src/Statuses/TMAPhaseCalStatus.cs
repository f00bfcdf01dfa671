/*
 * Holds a phase calibration status decoded from an instrument status record: a calibration state
 * and a failure code. ReadFromBinary reads the two 4-byte values in order, ToString prints them on
 * one line, and Clone and CopyFrom copy both.
 */
namespace CalroVex.InstrumentMercuryTypesTma.Statuses
{
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Text;

    using CalroVex.MercuryDeviceSupport;

    using CalroVex.CommonComponents.General;

    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "GRW", Justification = "This is an existing name, consistent with the instrjumnets documentation")]
    public class TMAPhaseCalStatus : MercuryStatus
    {
        public PhaseCalStateEnum CalibrationState { get; set; }

        public uint FailedSyslog { get; set; }

        public TMAPhaseCalStatus()
            : base((uint)TMAStatusEnum.TmaPhaseCalStatus, "TMAPhaseCalStatus")
        {
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // ReadFromBinary does not call the base reader, so the record is read from its current
            // position: a signed 32-bit value cast to the state enum.
            CalibrationState = (PhaseCalStateEnum)reader.ReadInt32();
            // The failure code follows as an unsigned 32-bit value, for 8 bytes in all.
            FailedSyslog = reader.ReadUInt32();
        }

        public override string ToString()
        {
            StringBuilder status = new StringBuilder();

            // Prints both values followed by a line break.
            status.AppendFormat("CalibrationState: {0}  FailedSyslog: {1}", CalibrationState, FailedSyslog);
            status.AppendLine();

            return status.ToString();
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            TMAPhaseCalStatus s = o as TMAPhaseCalStatus;
            // o of another type leaves s null, and ForAsFailure checks that before the fields are
            // copied.
            CheckParameter.ForAsFailure(s);

            CalibrationState = s.CalibrationState;
            FailedSyslog = s.FailedSyslog;
        }

        public override object Clone()
        {
            TMAPhaseCalStatus n = new TMAPhaseCalStatus();
            n.CopyFrom(this);
            return n;
        }
    }
}
