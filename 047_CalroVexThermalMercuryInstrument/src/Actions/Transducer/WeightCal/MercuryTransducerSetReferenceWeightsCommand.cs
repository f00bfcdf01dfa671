/*
 * Set-only transducer weight-calibration command that sends a full set of reference weights. After
 * the base writes its part, WriteToBinary emits a GUID, three automatic location and weight pairs,
 * three manual weights, a validation criterion and the time applied. These go out in a fixed order
 * that the receiver must share. CopyFrom copies every field, so a clone writes the same bytes.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Transducer.WeightCal
{
    #region Commands Added in 1.8.0.560

    public class MercuryTransducerSetReferenceWeightsCommand : MercuryCommand
    {
        #region Methods

        /// <summary>
        /// Unlike the generic commands, the code comes from TransducerWeightCal.UnitMap and the
        /// name argument is null.
        /// </summary>
        public MercuryTransducerSetReferenceWeightsCommand() : base(TransducerWeightCal.UnitMap.TransducerSetReferenceWeights, InstrumentCommandType.SetOnly, null)
        {
        }

        public Guid GUID { get; set; }

        public UInt32 AutoEmptyLocation { get; set; }

        public double AutoEmptyWeight { get; set; }

        public UInt32 AutoLowLocation { get; set; }

        public double AutoLowWeight { get; set; }

        public UInt32 AutoHighLocation { get; set; }

        public double AutoHighWeight { get; set; }

        public double ManualEmptyWeight { get; set; }

        public double ManualLowWeight { get; set; }

        public double ManualHighWeight { get; set; }

        public Single ValidationCriteria { get; set; }

        public DateTime TimeApplied { get; set; }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            
            // The payload after the base is 88 bytes: 16 for the GUID, 4 for each UInt32 location,
            // 8 for each double weight, 4 for the float criterion and 8 for the time.
            writer.Write(GUID.ToByteArray());
            writer.Write(AutoEmptyLocation);
            writer.Write(AutoEmptyWeight);
            writer.Write(AutoLowLocation);
            writer.Write(AutoLowWeight);
            writer.Write(AutoHighLocation);
            writer.Write(AutoHighWeight);
            writer.Write(ManualEmptyWeight);
            writer.Write(ManualLowWeight);
            writer.Write(ManualHighWeight);
            writer.Write(ValidationCriteria);
            // ToBinary packs the ticks and the DateTimeKind into one 64-bit value, so the kind
            // travels with the time.
            writer.Write(TimeApplied.ToBinary());
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            var r = o as MercuryTransducerSetReferenceWeightsCommand;
            CheckParameter.ForAsFailure(r);

            // Rebuilding from the 16 bytes gives an equal Guid. Since Guid is a value type, a
            // direct assignment would give the same result.
            GUID = new Guid(r.GUID.ToByteArray());
            AutoEmptyLocation = r.AutoEmptyLocation;
            AutoEmptyWeight = r.AutoEmptyWeight;
            AutoLowLocation = r.AutoLowLocation;
            AutoLowWeight = r.AutoLowWeight;
            AutoHighLocation = r.AutoHighLocation;
            AutoHighWeight = r.AutoHighWeight;
            ManualEmptyWeight = r.ManualEmptyWeight;
            ManualLowWeight = r.ManualLowWeight;
            ManualHighWeight = r.ManualHighWeight;
            ValidationCriteria = r.ValidationCriteria;
            TimeApplied = r.TimeApplied;
        }

        public override object Clone()
        {
            var clonedCommand = new MercuryTransducerSetReferenceWeightsCommand();
            clonedCommand.CopyFrom(this);
            return clonedCommand;
        }
        #endregion /* Methods */
    }

    #endregion /* Commands Added in 1.8.0.560 */
}
