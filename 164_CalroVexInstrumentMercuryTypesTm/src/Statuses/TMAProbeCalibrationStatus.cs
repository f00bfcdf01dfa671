/*
 * Holds a probe calibration status holding one done state, read from a status record.
 * ReadFromBinary reads that single value, ToString prints it, and Clone and CopyFrom carry it
 * across.
 */
namespace CalroVex.InstrumentMercuryTypesTma.Statuses
{
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Text;

    using CalroVex.MercuryDeviceSupport;

    using CalroVex.CommonComponents.General;

    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "GRW", Justification = "This is an existing name, consistent with the instrjumnets documentation")]
    public class TMAProbeCalibrationStatus : MercuryStatus
    {
        public DoneStateEnum Done { get; set; }

        public TMAProbeCalibrationStatus()
            : base((uint)TMAStatusEnum.TmaProbeCalibrationStatus, "TMAProbeCalibrationStatus")
        {
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The whole record is a single unsigned 32-bit value cast to the done enum; the base
            // reader is not called, so reading starts at the current position.
            Done = (DoneStateEnum)reader.ReadUInt32();
        }

        public override string ToString()
        {
            StringBuilder status = new StringBuilder();

            // The label printed is ControlState, but the value shown is Done.
            status.AppendFormat("ControlState:{0}  ", Done);

            status.AppendLine();

            return status.ToString();
        }

        public override void CopyFrom(object o)
        {
            // Common handling of copying status members
            base.CopyFrom(o);
            CheckParameter.ForNull(o);

            // Cast passed instance for local access
            TMAProbeCalibrationStatus s = o as TMAProbeCalibrationStatus;
            // s is null when o is another status type, and ForAsFailure checks that before Done is
            // read.
            CheckParameter.ForAsFailure(s);

            // Copy required members
            Done = s.Done;
        }

        public override object Clone()
        {
            TMAProbeCalibrationStatus n = new TMAProbeCalibrationStatus();
            n.CopyFrom(this);
            return n;
        }
    }
}
