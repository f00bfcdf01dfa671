/*
 * Decodes the force calibration status reply into twelve properties: the force state and weight
 * phase, low and high slope and offset pairs, a failed-state syslog code, the auto cell constant,
 * and the accepted ranges for the slope and the auto cell constant. ReadFromBinary fixes the field
 * order, ToString prints every field, and CopyFrom copies each one, so Clone returns an equal
 * instance.
 */
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.InstrumentMercuryTypesTma.Statuses;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// The force calibration status read on request, with the same values TMAForceCalibrationStatus reports.
    /// </summary>
    public class TMAGetForceCalibrationStatusResponse : MercuryResponse
    {
        public TMAGetForceCalibrationStatusResponse()
        {
            // parameterless constructor required by the command factory
        }

        public ForceStateEnum State { get; set; }

        public ForceWeightPhaseEnum WeightPhase { get; set; }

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

        /// <summary>
        /// After the base fields, the payload is read in a fixed order: two 32-bit enums, four
        /// doubles, a 32-bit syslog code and five doubles, which is 4+4+32+4+40 = 84 bytes;
        /// reordering or resizing any read shifts every later field.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // The enum casts do not validate, so a state or phase code outside the enums stays a
            // bare number.
            State = (ForceStateEnum)reader.ReadUInt32();
            WeightPhase = (ForceWeightPhaseEnum)reader.ReadUInt32();
            SlopeLow = reader.ReadDouble();
            OffsetLow = reader.ReadDouble();
            SlopeHigh = reader.ReadDouble();
            OffsetHigh = reader.ReadDouble();
            // FailedStateSyslog is an unsigned 32-bit value that sits between the high offset and
            // the auto cell constant.
            FailedStateSyslog = reader.ReadUInt32();
            AutoCellConstant = reader.ReadDouble();
            SlopeSpecLowerRange = reader.ReadDouble();
            SlopeSpecUpperRange = reader.ReadDouble();
            AutoCellConstantLowerRange = reader.ReadDouble();
            AutoCellConstantUpperRange = reader.ReadDouble();
        }

        public override string ToString()
        {
            return $"TMAGetForceCalibrationStatusResponse: State: {State}, WeightPhase: {WeightPhase}, SlopeLow: {SlopeLow}, OffsetLow: {OffsetLow}, SlopeHigh: {SlopeHigh}, OffsetHigh: {OffsetHigh}, FailedStateSyslog: {FailedStateSyslog}, AutoCellConstant: {AutoCellConstant}, SlopeSpecLowerRange: {SlopeSpecLowerRange}, SlopeSpecUpperRange: {SlopeSpecUpperRange}, AutoCellConstantLowerRange: {AutoCellConstantLowerRange}, AutoCellConstantUpperRange: {AutoCellConstantUpperRange}";
        }

        /// <summary>
        /// Any property added to the class must also be read in ReadFromBinary and copied here;
        /// otherwise a clone leaves it at its default.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var castedO = o as TMAGetForceCalibrationStatusResponse;
            CheckParameter.ForAsFailure(castedO);
            State = castedO.State;
            WeightPhase = castedO.WeightPhase;
            SlopeLow = castedO.SlopeLow;
            OffsetLow = castedO.OffsetLow;
            SlopeHigh = castedO.SlopeHigh;
            OffsetHigh = castedO.OffsetHigh;
            FailedStateSyslog = castedO.FailedStateSyslog;
            AutoCellConstant = castedO.AutoCellConstant;
            SlopeSpecLowerRange = castedO.SlopeSpecLowerRange;
            SlopeSpecUpperRange = castedO.SlopeSpecUpperRange;
            AutoCellConstantLowerRange = castedO.AutoCellConstantLowerRange;
            AutoCellConstantUpperRange = castedO.AutoCellConstantUpperRange;
        }

        public override object Clone()
        {
            // Clone relies on CopyFrom to fill all twelve properties.
            var copy = new TMAGetForceCalibrationStatusResponse();
            copy.CopyFrom(this);
            return copy;
        }
    }
}
