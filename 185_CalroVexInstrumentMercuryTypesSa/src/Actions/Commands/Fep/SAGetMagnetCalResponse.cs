/*
 * Holds a magnet temperature calibration read from the instrument: an identifier, the time it was
 * applied, and a factor and an ADC offset, both doubles. ReadFromBinary and WriteToBinary use the
 * same 40-byte layout after the base fields, so they must change together. Through
 * IMercuryCalibrationBinaryReadableWritable it reports MagnetTemperature as its type and is always
 * valid. SASetMagnetCal.InitWithCalibration accepts only this type when building its set command.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Fep
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Need to collect more details before deciding what to do.")]
    public class SAGetMagnetCalResponse :
        MercuryResponse,
        IMercuryCalibrationBinaryReadableWritable
    {

        public Guid GUID { get; set; }
        public DateTime TimeApplied { get; set; }
        public double MagnetTemperatureFactor { get; set; }
        public double MagnetTemperatureAdcOffset { get; set; }

        public CalibrationTypes CalibrationType { get { return CalibrationTypes.MagnetTemperature; } }
        public bool IsValid { get { return true; } }


        #region Overridden Properties & Methods

        /// <summary>
        /// ReadFromBinary
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="instrumentVersion"></param>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // The layout after the base fields is 16 bytes of Guid, 8 bytes of DateTime binary, 8
            // bytes of factor and 8 bytes of offset, 40 bytes in all.
            GUID = new Guid(reader.ReadBytes(16));
            TimeApplied = DateTime.FromBinary(reader.ReadInt64());


            MagnetTemperatureFactor = reader.ReadDouble();
            MagnetTemperatureAdcOffset = reader.ReadDouble();
        }

        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The base fields go through the static InstrumentItemBase.WriteToBinary. The payload
            // fields then follow in the order ReadFromBinary reads them.
            InstrumentItemBase.WriteToBinary(this, writer);

            writer.Write(GUID.ToByteArray());

            writer.Write(TimeApplied.ToBinary());

            writer.Write(MagnetTemperatureFactor);
            writer.Write(MagnetTemperatureAdcOffset);
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            // The "F" pattern gives the full date and long time in the current culture. The
            // doubles are also formatted with the current culture.
            sb.AppendFormat(
                "GUID: {0}, Magnet Temperature Factor {1}, MagnetTemperature ADC Offset {2}, TimeApplied {3}",
                GUID,
                MagnetTemperatureFactor,
                MagnetTemperatureAdcOffset,
                TimeApplied.ToString("F"));

            sb.AppendLine();
            return sb.ToString();
        }

        /// <summary>
        /// CopyFrom
        /// </summary>
        /// <param name="o"></param>
        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            SAGetMagnetCalResponse that = o as SAGetMagnetCalResponse;
            CheckParameter.ForAsFailure(that, null);

            // All four payload fields are copied, so a clone keeps the same identifier and applied
            // time.
            GUID = new Guid(that.GUID.ToByteArray());
            MagnetTemperatureFactor = that.MagnetTemperatureFactor;
            MagnetTemperatureAdcOffset = that.MagnetTemperatureAdcOffset;
            TimeApplied = that.TimeApplied;
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            SAGetMagnetCalResponse temp = new SAGetMagnetCalResponse();
            temp.CopyFrom(this);

            return temp;
        }


        #endregion

    }
}
