namespace CalroVex.InstrumentMercuryTypesTma.Statuses
{
    using CalroVex.MercuryDeviceSupport;

    /// <summary>
    /// Unsolicited status of the TMA force coil calibration. The node only registers it; no caller reads a field of it, so it keeps none.
    /// </summary>
    public class TMAForceCoilCalibrationStatus : MercuryStatus
    {
        public TMAForceCoilCalibrationStatus()
            : base(TMACommsSubCommandId.TMAForceCoilCalibrationStatus, "TMAForceCoilCalibrationStatus")
        {
        }

        public override string ToString()
        {
            return "TMAForceCoilCalibrationStatus";
        }

        public override object Clone()
        {
            TMAForceCoilCalibrationStatus n = new TMAForceCoilCalibrationStatus();
            n.CopyFrom(this);
            return n;
        }
    }

    /// <summary>
    /// Unsolicited TMA force coil diagnostic status. The node only registers it; no caller reads a field of it, so it keeps none.
    /// </summary>
    public class TMAForceCoilDiagnosticStatus : MercuryStatus
    {
        public TMAForceCoilDiagnosticStatus()
            : base(TMACommsSubCommandId.TMAForceCoilDiagnosticStatus, "TMAForceCoilDiagnosticStatus")
        {
        }

        public override string ToString()
        {
            return "TMAForceCoilDiagnosticStatus";
        }

        public override object Clone()
        {
            TMAForceCoilDiagnosticStatus n = new TMAForceCoilDiagnosticStatus();
            n.CopyFrom(this);
            return n;
        }
    }

    /// <summary>
    /// Unsolicited TMA force diagnostic status. The node only registers it; no caller reads a field of it, so it keeps none.
    /// </summary>
    public class TMAForceDiagnosticStatus : MercuryStatus
    {
        public TMAForceDiagnosticStatus()
            : base(TMACommsSubCommandId.TMAForceDiagnosticStatus, "TMAForceDiagnosticStatus")
        {
        }

        public override string ToString()
        {
            return "TMAForceDiagnosticStatus";
        }

        public override object Clone()
        {
            TMAForceDiagnosticStatus n = new TMAForceDiagnosticStatus();
            n.CopyFrom(this);
            return n;
        }
    }
}
