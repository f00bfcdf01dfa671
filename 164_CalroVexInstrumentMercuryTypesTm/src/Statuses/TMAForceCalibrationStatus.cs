/*
 * Decodes the force calibration progress status and keeps every field it carries. ReadFromBinary
 * follows a fixed layout without calling the base reader: two 32-bit enum words, three floats,
 * four doubles, a 32-bit syslog word, then five doubles, 96 bytes in all. CopyFrom copies every
 * field after the base copy, and Clone builds a fresh instance through CopyFrom.
 */
namespace CalroVex.InstrumentMercuryTypesTma.Statuses
{
    using System.IO;

    using CalroVex.MercuryDeviceSupport;

    using CalroVex.CommonComponents.General;

    /// <summary>
    /// Progress and results of the force calibration: state and weight phase (32-bit each), the three weights, the low/high slope and offset, the failed-state syslog, the auto cell constant and the spec ranges.
    /// </summary>
    public class TMAForceCalibrationStatus : MercuryStatus
    {
        public ForceStateEnum State { get; set; }

        public ForceWeightPhaseEnum WeightPhase { get; set; }

        public float Weight0 { get; set; }

        public float Weight1 { get; set; }

        public float Weight2 { get; set; }

        public double SlopeLow { get; set; }

        public double OffsetLow { get; set; }

        public double SlopeHigh { get; set; }

        public double OffsetHigh { get; set; }

        public uint FailedStateSyslog { get; set; }

        public double AutoCellConstant { get; set; }

        public double SlopeSpecLowerRange { get; set; }

        public double SlopeSpecUpperRange { get; set; }

        public double AutoCellConstantLowerRange { get; set; }

        public double AutoCellConstantUpperRange { get; set; }

        public TMAForceCalibrationStatus()
            : base(TMACommsSubCommandId.TMAForceCalibrationStatus, "TMAForceCalibrationStatus")
        {
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The order of reads here is the wire order. Moving or resizing any read shifts every
            // later field, and the enum casts keep unknown numbers without a check.
            State = (ForceStateEnum)reader.ReadUInt32();
            WeightPhase = (ForceWeightPhaseEnum)reader.ReadUInt32();
            // The weights are 4-byte singles, while the slopes and offsets that follow are 8-byte
            // doubles; these widths must match the sender's layout.
            Weight0 = reader.ReadSingle();
            Weight1 = reader.ReadSingle();
            Weight2 = reader.ReadSingle();
            SlopeLow = reader.ReadDouble();
            OffsetLow = reader.ReadDouble();
            SlopeHigh = reader.ReadDouble();
            OffsetHigh = reader.ReadDouble();
            // The syslog word sits between the offsets and the auto cell constant, at byte 52 of
            // the payload: 8 bytes of enums, 12 of weights, then 32 of doubles.
            FailedStateSyslog = reader.ReadUInt32();
            AutoCellConstant = reader.ReadDouble();
            // The last four doubles are range bounds, lower before upper, first for the slope and
            // then for the auto cell constant; the read ends at byte 96.
            SlopeSpecLowerRange = reader.ReadDouble();
            SlopeSpecUpperRange = reader.ReadDouble();
            AutoCellConstantLowerRange = reader.ReadDouble();
            AutoCellConstantUpperRange = reader.ReadDouble();
        }

        public override string ToString()
        {
            return $"State: {State}  WeightPhase: {WeightPhase}  Weight0: {Weight0}  Weight1: {Weight1}  Weight2: {Weight2}  SlopeLow: {SlopeLow}  OffsetLow: {OffsetLow}  SlopeHigh: {SlopeHigh}  OffsetHigh: {OffsetHigh}  FailedStateSyslog: {FailedStateSyslog}  AutoCellConstant: {AutoCellConstant}  SlopeSpecLowerRange: {SlopeSpecLowerRange}  SlopeSpecUpperRange: {SlopeSpecUpperRange}  AutoCellConstantLowerRange: {AutoCellConstantLowerRange}  AutoCellConstantUpperRange: {AutoCellConstantUpperRange}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            TMAForceCalibrationStatus s = o as TMAForceCalibrationStatus;
            CheckParameter.ForAsFailure(s);

            // Every property read in ReadFromBinary must also be copied here; otherwise Clone,
            // which relies on CopyFrom, would leave the missed field at its default.
            State = s.State;
            WeightPhase = s.WeightPhase;
            Weight0 = s.Weight0;
            Weight1 = s.Weight1;
            Weight2 = s.Weight2;
            SlopeLow = s.SlopeLow;
            OffsetLow = s.OffsetLow;
            SlopeHigh = s.SlopeHigh;
            OffsetHigh = s.OffsetHigh;
            FailedStateSyslog = s.FailedStateSyslog;
            AutoCellConstant = s.AutoCellConstant;
            SlopeSpecLowerRange = s.SlopeSpecLowerRange;
            SlopeSpecUpperRange = s.SlopeSpecUpperRange;
            AutoCellConstantLowerRange = s.AutoCellConstantLowerRange;
            AutoCellConstantUpperRange = s.AutoCellConstantUpperRange;
        }

        public override object Clone()
        {
            TMAForceCalibrationStatus n = new TMAForceCalibrationStatus();
            n.CopyFrom(this);
            return n;
        }
    }
}
