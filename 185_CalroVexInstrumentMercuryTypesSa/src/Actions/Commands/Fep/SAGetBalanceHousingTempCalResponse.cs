/*
 * Holds the reply to the balance housing temperature calibration request: an identifier, the time
 * it was applied, and a measured and a reference temperature. ReadFromBinary fills these from the
 * instrument stream after the base fields. WriteToBinary writes them back in the same order, so
 * the two methods must change together. The class also reports itself as a Temperature calibration
 * that is always valid, so it can be handled through IMercuryCalibrationBinaryReadableWritable.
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
    public class SAGetBalanceHousingTempCalResponse :
        MercuryResponse,
        IMercuryCalibrationBinaryReadableWritable
    {

        public Guid GUID { get; set; }
        public DateTime TimeApplied { get; set; }
        public float MeasureTemperature { get; set; }
        public float ReferenceTemperature { get; set; }
        public CalibrationTypes CalibrationType { get { return CalibrationTypes.Temperature; } }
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

            // The payload after the base fields is 32 bytes: a 16-byte Guid, an 8-byte DateTime
            // binary, then two 4-byte floats. At the end of the stream ReadBytes returns fewer
            // than 16 bytes, and the Guid constructor then throws.
            GUID = new Guid(reader.ReadBytes(16));
            TimeApplied = DateTime.FromBinary(reader.ReadInt64());

            MeasureTemperature = reader.ReadSingle();
            ReferenceTemperature = reader.ReadSingle();
        }

        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The base fields are written through the static InstrumentItemBase.WriteToBinary. The
            // same 32-byte layout that ReadFromBinary reads follows them.
            InstrumentItemBase.WriteToBinary(this, writer);
            writer.Write(GUID.ToByteArray());
            // ToBinary keeps the DateTime Kind, and FromBinary restores it on read.
            writer.Write(TimeApplied.ToBinary());
            writer.Write(MeasureTemperature);
            writer.Write(ReferenceTemperature);
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("");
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
            SAGetBalanceHousingTempCalResponse that = o as SAGetBalanceHousingTempCalResponse;
            CheckParameter.ForAsFailure(that, null);

            // The Guid is rebuilt from its bytes. Guid is a value type, so this gives the same
            // value as a direct assignment.
            GUID = new Guid(that.GUID.ToByteArray());
            TimeApplied = that.TimeApplied;

            MeasureTemperature = that.MeasureTemperature;
            ReferenceTemperature = that.ReferenceTemperature;
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            SAGetBalanceHousingTempCalResponse temp = new SAGetBalanceHousingTempCalResponse();
            temp.CopyFrom(this);

            return temp;
        }


        #endregion

    }
}
