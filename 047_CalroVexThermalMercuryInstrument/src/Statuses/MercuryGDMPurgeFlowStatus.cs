/*
 * Decodes a purge-gas flow record with eight values: the flow reading, the raw ADC value, the
 * voltage after gain, the sensor voltage, a conversion coefficient, the amplifier gain, the ADC
 * channel and the gas type. ReadFromBinary consumes 36 bytes in a fixed order. CopyFrom copies all
 * eight values, Clone builds a fresh instance through it, and ToString returns only the type name.
 */
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses
{
    public class MercuryGDMPurgeFlowStatus : CalroVex.MercuryDeviceSupport.MercuryStatus
    {
        #region Apollo Requirements

        public float PurgeGasFlowReading { get; set; }
        public uint PurgeGasADCReading { get; set; }
        public float PurgePostGainVoltageReading { get; set; }
        public float PurgeGasSensorVoltage { get; set; }
        public double PurgeGasConversionCoefficient { get; set; }
        public float PurgeGasAmplifierGain { get; set; }
        public int PurgeGasADCChannelNumber { get; set; }
        public MercurySourceTwoGasType PurgeGasType { get; set; }

        #endregion //Apollo Requirements
        public MercuryGDMPurgeFlowStatus()
            : base(16941063u, "MercuryGDMPurgeFlowStatus")
        {
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The byte layout is float, UInt32, float, float, an 8-byte double, float, Int32,
            // UInt32. Every value except the coefficient takes four bytes, so the total is 7 × 4 +
            // 8 = 36. Reading the coefficient as a float would shift the last three reads by four
            // bytes.
            PurgeGasFlowReading = reader.ReadSingle();
            PurgeGasADCReading = reader.ReadUInt32();
            PurgePostGainVoltageReading = reader.ReadSingle();
            PurgeGasSensorVoltage = reader.ReadSingle();
            PurgeGasConversionCoefficient = reader.ReadDouble();
            PurgeGasAmplifierGain = reader.ReadSingle();
            PurgeGasADCChannelNumber = reader.ReadInt32();
            // The gas code is cast without a range check, so a code with no enum name is kept as
            // is.
            PurgeGasType = (MercurySourceTwoGasType)reader.ReadUInt32();
        }

        public override string ToString()
        {
            return "MercuryGDMPurgeFlowStatus";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            MercuryGDMPurgeFlowStatus src = o as MercuryGDMPurgeFlowStatus;
            CheckParameter.ForAsFailure(src);

            PurgeGasFlowReading = src.PurgeGasFlowReading;
            PurgeGasADCReading = src.PurgeGasADCReading;
            PurgePostGainVoltageReading = src.PurgePostGainVoltageReading;
            PurgeGasSensorVoltage = src.PurgeGasSensorVoltage;
            PurgeGasConversionCoefficient = src.PurgeGasConversionCoefficient;
            PurgeGasAmplifierGain = src.PurgeGasAmplifierGain;
            PurgeGasADCChannelNumber = src.PurgeGasADCChannelNumber;
            PurgeGasType = src.PurgeGasType;
        }

        public override object Clone()
        {
            MercuryGDMPurgeFlowStatus clone = new MercuryGDMPurgeFlowStatus();
            clone.CopyFrom(this);

            return clone;
        }
    }
}
