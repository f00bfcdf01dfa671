/*
 * Decodes the full weight calibration record from the instrument: a GUID, automatic and manual
 * reference points, meter readings with gains and offsets, the calibration mode and the time
 * applied. The layout depends on instrument version, since version 1 and later insert a timestamp
 * between the validation criterion and the meter readings. ToString flattens every field into one
 * line. CopyFrom copies all twenty-one properties, so Clone yields an equal record.
 */
using System;
using System.IO;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer.WeightCal
{
    public class TGATransducerGetWeightCalResponse : MercuryResponse
    {
        public Guid GUID { get; set; }
        public uint AutoEmptyLocation { get; set; }
        public double AutoEmptyWeight { get; set; }
        public uint AutoLowLocation { get; set; }
        public double AutoLowWeight { get; set; }
        public uint AutoHighLocation { get; set; }
        public double AutoHighWeight { get; set; }
        public double ManualEmptyWeight { get; set; }
        public double ManualLowWeight { get; set; }
        public double ManualHighWeight { get; set; }
        /// <summary>
        /// The only float among the weight values, so it takes 4 bytes on the wire, not 8.
        /// </summary>
        public float ValidationCriteria { get; set; }
        public double MeterReadingLowEmpty { get; set; }
        public double MeterReadingLowPan { get; set; }
        public double MeterReadingHighEmpty { get; set; }
        public double MeterReadingHighPan { get; set; }
        public double LowMeterGain { get; set; }
        public double LowMeterOffset { get; set; }
        public double HighMeterGain { get; set; }
        public double HighMeterOffset { get; set; }
        public WeightCalibrationModes CalType { get; set; }
        public System.DateTime TimeApplied { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // This fixed part is read for every version: a 16-byte GUID, three location and weight
            // pairs of 4 + 8 bytes, three manual weights of 8 bytes and a 4-byte float. That is 16
            // + 36 + 24 + 4 = 80 bytes after the base data.
            this.GUID = new Guid(reader.ReadBytes(16));
            this.AutoEmptyLocation = reader.ReadUInt32();
            this.AutoEmptyWeight = reader.ReadDouble();
            this.AutoLowLocation = reader.ReadUInt32();
            this.AutoLowWeight = reader.ReadDouble();
            this.AutoHighLocation = reader.ReadUInt32();
            this.AutoHighWeight = reader.ReadDouble();
            this.ManualEmptyWeight = reader.ReadDouble();
            this.ManualLowWeight = reader.ReadDouble();
            this.ManualHighWeight = reader.ReadDouble();
            this.ValidationCriteria = reader.ReadSingle();

            // Version 0 has no timestamp, so the meter block follows the validation criterion
            // directly and TimeApplied stays at default(DateTime), which is DateTime.MinValue. The
            // early return keeps the version 1 reads below from running.
            if (instrumentVersion < 1)
            {
                // The meter block is eight doubles and a 4-byte mode, 68 bytes, in the same order
                // in both branches, so a change to its layout has to be mirrored in the second
                // copy below.
                this.MeterReadingLowEmpty = reader.ReadDouble();
                this.MeterReadingLowPan = reader.ReadDouble();
                this.MeterReadingHighEmpty = reader.ReadDouble();
                this.MeterReadingHighPan = reader.ReadDouble();
                this.LowMeterGain = reader.ReadDouble();
                this.LowMeterOffset = reader.ReadDouble(); ;
                this.HighMeterGain = reader.ReadDouble(); ;
                this.HighMeterOffset = reader.ReadDouble(); ;
                // The mode is cast without a range check, so an unknown value is kept as an
                // unnamed WeightCalibrationModes value.
                this.CalType = (WeightCalibrationModes)reader.ReadUInt32();
                return;
            }

            // Version 1 and later read an 8-byte binary DateTime here, before the meter block,
            // giving 80 + 8 + 68 = 156 bytes after the base data against 148 for version 0.
            this.TimeApplied = DateTime.FromBinary(reader.ReadInt64());
            // unless configured, the TimeApplied field will always be 4/12/2016 by DEFAULT. We want to keep it as min date
            if (this.TimeApplied.Year <= 2016)
            {
                // Any year up to and including 2016 is reset, so a stamp from 2015 or 2016 becomes
                // MinValue while one from 2017 is kept.
                this.TimeApplied = DateTime.MinValue;
            }

            this.MeterReadingLowEmpty = reader.ReadDouble();
            this.MeterReadingLowPan = reader.ReadDouble();
            this.MeterReadingHighEmpty = reader.ReadDouble();
            this.MeterReadingHighPan = reader.ReadDouble();
            this.LowMeterGain = reader.ReadDouble();
            this.LowMeterOffset = reader.ReadDouble(); ;
            this.HighMeterGain = reader.ReadDouble(); ;
            this.HighMeterOffset = reader.ReadDouble(); ;
            this.CalType = (WeightCalibrationModes)reader.ReadUInt32();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // TimeApplied is formatted with the full date-time pattern "F" of the current culture,
            // so a version 0 record shows DateTime.MinValue's date.
            sb.AppendFormat("Get Weight Cal: "
                + "Guid:{0} "
                + "AutoEmptyLocation:{1} "
                + "AutoEmptyWeight:{2} "
                + "AutoLowLocation: {3} "
                + "AutoLowWeight {4} "
                + "AutoHighLocation: {5} "
                + "AutoHighWeight {6}"
                + "ManualEmptyWeight {7} "
                + "ManualLowWeight {8} "
                + "ManualHighWeight {9} "
                + "ValidationCriteria {10} "
                + "MeterReadingLowEmpty: {11} "
                + "MeterReadingLowPan {12}  "
                + "MeterReadingHighEmpty: {13} "
                + "MeterReadingHighPan: {14} "
                + "LowMeterGain: {15} "
                + "LowMeterOffset: {16} "
                + "HighMeterGain: {17} "
                + "HighMeterOffset: {18} "
                + "CalType: {19}"
                + " Date Applied: {20}",
                this.GUID,                    //0 
                this.AutoEmptyLocation,       //1
                this.AutoEmptyWeight,         //2
                this.AutoLowLocation,         //3
                this.AutoLowWeight,           //4
                this.AutoHighLocation,        //5
                this.AutoHighWeight,          //6
                this.ManualEmptyWeight,       //7
                this.ManualLowWeight,         //8
                this.ManualHighWeight,        //9
                this.ValidationCriteria,      //10
                this.MeterReadingLowEmpty,    //11
                this.MeterReadingLowPan,      //12
                this.MeterReadingHighEmpty,   //13
                this.MeterReadingHighPan,     //14
                this.LowMeterGain,            //15
                this.LowMeterOffset,          //16
                this.HighMeterGain,           //17
                this.HighMeterOffset,         //18
                this.CalType,                 //19
                this.TimeApplied.ToString("F")//20
                );
            sb.AppendLine();
            return sb.ToString();
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            TGATransducerGetWeightCalResponse src = o as TGATransducerGetWeightCalResponse;
            CheckParameter.ForAsFailure(src, null);
            // Copies all twenty-one properties after the base copy; a property added to
            // ReadFromBinary needs a matching line here, or Clone will leave it at its default.
            this.GUID = new Guid(src.GUID.ToByteArray());
            this.AutoEmptyLocation = src.AutoEmptyLocation;
            this.AutoEmptyWeight = src.AutoEmptyWeight;
            this.AutoLowLocation = src.AutoLowLocation;
            this.AutoLowWeight = src.AutoLowWeight;
            this.AutoHighLocation = src.AutoHighLocation;
            this.AutoHighWeight = src.AutoHighWeight;
            this.ManualEmptyWeight = src.ManualEmptyWeight;
            this.ManualLowWeight = src.ManualLowWeight;
            this.ManualHighWeight = src.ManualHighWeight;
            this.ValidationCriteria = src.ValidationCriteria;
            this.MeterReadingLowEmpty = src.MeterReadingLowEmpty;
            this.MeterReadingLowPan = src.MeterReadingLowPan;
            this.MeterReadingHighEmpty = src.MeterReadingHighEmpty;
            this.MeterReadingHighPan = src.MeterReadingHighPan;
            this.LowMeterGain = src.LowMeterGain;
            this.LowMeterOffset = src.LowMeterOffset;
            this.HighMeterGain = src.HighMeterGain;
            this.HighMeterOffset = src.HighMeterOffset;
            this.CalType = src.CalType;
            this.TimeApplied = src.TimeApplied;
        }

        public override object Clone()
        {
            TGATransducerGetWeightCalResponse weighResponse = new TGATransducerGetWeightCalResponse();
            weighResponse.CopyFrom(this);
            return weighResponse;
        }

    }

}
