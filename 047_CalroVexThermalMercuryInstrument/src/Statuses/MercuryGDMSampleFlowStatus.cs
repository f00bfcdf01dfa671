/*
 * Decodes a sample-gas flow record that is 36 bytes long but keeps only its first two values, the
 * flow reading and the raw ADC value. ToString prints both values, and Clone copies them through
 * CopyFrom.
 */
using System.IO;

using CalroVex.CommonComponents.General;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses
{
    public class MercuryGDMSampleFlowStatus : CalroVex.MercuryDeviceSupport.MercuryStatus
    {
        public float SampleGasFlowReading { get; set; }
        public uint SampleGasADCReading { get; set; }

        public MercuryGDMSampleFlowStatus()
            : base(16941062u, "MercuryGDMSampleFlowStatus")
        {
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            SampleGasFlowReading = reader.ReadSingle();
            SampleGasADCReading = reader.ReadUInt32();
            // Reads and discards the remaining 28 bytes so the stream ends up past the whole
            // record. ReadBytes returns fewer bytes, without throwing, if the stream ends early.
            reader.ReadBytes(28);
        }

        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.AppendLine();
            // Prints each label and its value as a label:value pair, after a leading newline.
            sb.AppendFormat("{0}:{1} {2}:{3}", "Sample Gas Flow Reading", SampleGasFlowReading, "Sample Gas ADC value", SampleGasADCReading);

            return sb.ToString();
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            MercuryGDMSampleFlowStatus src = o as MercuryGDMSampleFlowStatus;
            CheckParameter.ForAsFailure(src);

            SampleGasFlowReading = src.SampleGasFlowReading;
            SampleGasADCReading = src.SampleGasADCReading;
        }

        public override object Clone()
        {
            MercuryGDMSampleFlowStatus clone = new MercuryGDMSampleFlowStatus();
            clone.CopyFrom(this);

            return clone;
        }
    }
}
