/*
 * Holds a probe control status made of seven values: five state enums and two counters.
 * ReadFromBinary decodes them as consecutive unsigned 32-bit values. ToString prints all seven on
 * one line, and Clone and CopyFrom copy each of them. The read order, the ToString order and the
 * copy list all follow the same property sequence.
 */
namespace CalroVex.InstrumentMercuryTypesTma.Statuses
{
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Text;

    using CalroVex.MercuryDeviceSupport;

    using CalroVex.CommonComponents.General;

    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "GRW", Justification = "This is an existing name, consistent with the instrjumnets documentation")]
    public class TMAProbeControlStatus : MercuryStatus
    {
        public ProbeControlStateEnum ControlState { get; set; }

        public ProbePositionStateEnum PositionState { get; set; }

        public ProbeCalibrationStateEnum CalibrationState { get; set; }

        public CloseProbeStateEnum CloseState { get; set; }

        public OpenProbeStateEnum OpenState { get; set; }

        public uint ProbeZeroed { get; set; }

        public uint SampleMeasured { get; set; }

        public TMAProbeControlStatus()
            : base((uint)TMAStatusEnum.TmaProbeControlStatus, "TMAProbeControlStatus")
        {
        }

        /// <summary>
        /// The record is seven unsigned 32-bit values, 28 bytes in all. Their order is the layout,
        /// so inserting or reordering a read shifts every later value.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Each enum is cast straight from the raw number, so a value with no named member
            // still gets stored.
            ControlState = (ProbeControlStateEnum)reader.ReadUInt32();
            PositionState = (ProbePositionStateEnum)reader.ReadUInt32();
            CalibrationState = (ProbeCalibrationStateEnum)reader.ReadUInt32();
            CloseState = (CloseProbeStateEnum)reader.ReadUInt32();
            OpenState = (OpenProbeStateEnum)reader.ReadUInt32();
            // ProbeZeroed and SampleMeasured are kept as raw unsigned numbers, not enums.
            ProbeZeroed = reader.ReadUInt32();
            SampleMeasured = reader.ReadUInt32();
        }

        public override string ToString()
        {
            StringBuilder status = new StringBuilder();

            // Prints all seven values in read order and ends the line.
            status.AppendFormat("ControlState:{0} PositionState:{1} CalibrationState:{2} CloseState:{3} OpenState:{4} ProbeZeroed:{5} SampleMeasured: {6} ", ControlState, PositionState, CalibrationState, CloseState, OpenState, ProbeZeroed, SampleMeasured);

            status.AppendLine();

            return status.ToString();
        }

        public override void CopyFrom(object o)
        {
            // Common handling of copying status members
            base.CopyFrom(o);
            CheckParameter.ForNull(o);

            // Cast passed instance for local access
            TMAProbeControlStatus s = o as TMAProbeControlStatus;
            // If o is another status type, s is null, and ForAsFailure checks that before any
            // member is copied.
            CheckParameter.ForAsFailure(s);
            
            // Copy required members
            ControlState = s.ControlState;
            PositionState = s.PositionState;
            CalibrationState = s.CalibrationState;
            CloseState = s.CloseState;
            OpenState = s.OpenState;
            ProbeZeroed = s.ProbeZeroed;
            SampleMeasured = s.SampleMeasured;
        }

        public override object Clone()
        {
            TMAProbeControlStatus n = new TMAProbeControlStatus();
            n.CopyFrom(this);
            return n;
        }
    }
}
