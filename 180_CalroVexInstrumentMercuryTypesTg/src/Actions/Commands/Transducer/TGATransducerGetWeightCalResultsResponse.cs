/*
 * Decodes the weight calibration results: two float percent errors for the low and high ranges
 * and, for instrument version 1 or later, the time the calibration was applied. CopyFrom copies
 * all three values, and Clone relies on it.
 */
using System;
using System.IO;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer
{
    public class TGATransducerGetWeightCalResultsResponse : MercuryResponse
    {
        public float LowRangePercentError { get; set; }
        public float HighRangePercentError { get; set; }
        /// <summary>
        /// Has no access modifier and is therefore private; it is filled by ReadFromBinary and
        /// CopyFrom and read only by ToString.
        /// </summary>
        DateTime TimeApplied { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            LowRangePercentError = reader.ReadSingle();
            HighRangePercentError = reader.ReadSingle();
            // A version 0 stream stops after the two floats, 8 bytes past the base data, so
            // TimeApplied stays at default(DateTime), which is DateTime.MinValue.
            if (instrumentVersion >= 1)
            {
                this.TimeApplied = DateTime.FromBinary(reader.ReadInt64());
            }
        }


        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("LowRangePercentError: {0}, HighRangePercentError: {1} TimeApplied: {2}",
                this.LowRangePercentError, this.HighRangePercentError, this.TimeApplied.ToString("F"));
            sb.AppendLine();
            return sb.ToString();
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            TGATransducerGetWeightCalResultsResponse src = o as TGATransducerGetWeightCalResultsResponse;
            CheckParameter.ForAsFailure(src, null);
            this.LowRangePercentError = src.LowRangePercentError;
            this.HighRangePercentError = src.HighRangePercentError;
            this.TimeApplied = src.TimeApplied;
        }

        public override object Clone()
        {
            TGATransducerGetWeightCalResultsResponse weighResponse = new TGATransducerGetWeightCalResultsResponse();
            weighResponse.CopyFrom(this);
            return weighResponse;
        }

    }

}
