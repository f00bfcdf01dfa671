/*
 * Decodes the oscillatory compliance calibration status. ReadFromBinary reads two 32-bit words,
 * eight bytes in all, without calling the base reader, and CopyFrom and Clone copy both values.
 * The nested enum numbers its steps in declaration order from IDLE = 0 to ERROR = 5.
 */
namespace CalroVex.InstrumentMercuryTypesTma.Statuses
{
    using System.IO;
    using System.Text;

    using CalroVex.MercuryDeviceSupport;

    using CalroVex.CommonComponents.General;

    /// <summary>
    /// Progress of the oscillatory compliance calibration. Laid out like TMAPhaseCalStatus: a
    /// 32-bit state, then an unsigned 32-bit syslog value.
    /// </summary>
    public class TMAOscillatoryComplianceCalStatus : MercuryStatus
    {
        /// <summary>
        /// Step of the oscillatory compliance calibration.
        /// </summary>
        public enum OscillatoryCalStateEnum
        {
            IDLE = 0,
            /// <summary>
            /// START through ERROR take the values 1 to 5 in turn after IDLE, so inserting a member
            /// here renumbers every later step.
            /// </summary>
            START,
            MEAS,
            SAVING,
            DONE,
            ERROR,
        }

        public OscillatoryCalStateEnum CalibrationState { get; set; }

        /// <summary>
        /// The code here copies and prints this value but does not interpret it.
        /// </summary>
        public uint FailedSyslog { get; set; }

        public TMAOscillatoryComplianceCalStatus()
            : base(TMACommsSubCommandId.TMAOscillatoryComplianceCalStatus, "TMAOscillatoryComplianceCalStatus")
        {
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Read as a signed int, unlike the unsigned reads in the other FEP statuses. A value
            // outside 0 to 5 is kept without a check.
            CalibrationState = (OscillatoryCalStateEnum)reader.ReadInt32();
            FailedSyslog = reader.ReadUInt32();
        }

        public override string ToString()
        {
            StringBuilder status = new StringBuilder();

            // Unlike the other statuses' ToString, this text ends with the line break that
            // AppendLine adds.
            status.AppendFormat("CalibrationState: {0}  FailedSyslog: {1}", CalibrationState, FailedSyslog);
            status.AppendLine();

            return status.ToString();
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            TMAOscillatoryComplianceCalStatus s = o as TMAOscillatoryComplianceCalStatus;
            CheckParameter.ForAsFailure(s);

            CalibrationState = s.CalibrationState;
            FailedSyslog = s.FailedSyslog;
        }

        public override object Clone()
        {
            TMAOscillatoryComplianceCalStatus n = new TMAOscillatoryComplianceCalStatus();
            n.CopyFrom(this);
            return n;
        }
    }
}
