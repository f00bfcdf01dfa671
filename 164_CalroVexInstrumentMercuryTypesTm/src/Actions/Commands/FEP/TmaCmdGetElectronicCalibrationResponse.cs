/*
 * Parses an electronic calibration reply. After the base reads its part, five values follow in a
 * fixed order: a binary-encoded timestamp, a 16-byte Guid and three single-precision biases.
 * CopyFrom carries all five across, Clone builds on CopyFrom, and ToString reports only the
 * biases.
 */
using System;
using System.IO;
using System.Text;

using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    public class TmaCmdGetElectronicCalibrationResponse : MercuryResponse
    {
        #region Properties ------------------------------------------------------------

        public Guid GUID { get; set; }

        public DateTime TimeApplied { get; set; }

        public float FurnaceBias { get; set; }

        public float HeaterBias { get; set; }

        public float SampleBias { get; set; }

        #endregion ----------------------------------------------------------------
        #region Implemented Methods
        /// <summary>
        /// Expects 36 payload bytes after the base part: 8 for the timestamp, 16 for the Guid and 4
        /// for each of the three floats. The reads must stay in this order to match the layout of
        /// the reply.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, Int32 instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // FromBinary decodes the Int64 as ticks plus DateTimeKind, so the timestamp keeps
            // whether it was UTC or local.
            TimeApplied = DateTime.FromBinary(reader.ReadInt64());
            // If the stream ends early, ReadBytes returns fewer than 16 bytes, and the Guid
            // constructor then throws ArgumentException.
            GUID = new Guid(reader.ReadBytes(16));
            FurnaceBias = reader.ReadSingle();
            HeaterBias = reader.ReadSingle();
            SampleBias = reader.ReadSingle();
        }

        public override string ToString()
        {
            StringBuilder msg = new StringBuilder();
            // TimeApplied and GUID are left out, and the floats use the current culture's decimal
            // separator.
            msg.AppendFormat("Get electronic calibration: FurnaceBias {0} HeaterBias {1} SampleBias {2}", FurnaceBias, HeaterBias, SampleBias);
            msg.AppendLine();
            return msg.ToString();
        }
        #region IMergable Members
        /// <summary>
        /// Copies the time applied, the Guid and the three bias values after the null and type checks.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            TmaCmdGetElectronicCalibrationResponse that = o as TmaCmdGetElectronicCalibrationResponse;
            CheckParameter.ForAsFailure(that);

            GUID = that.GUID;
            TimeApplied = that.TimeApplied;
            FurnaceBias = that.FurnaceBias;
            HeaterBias = that.HeaterBias;
            SampleBias = that.SampleBias;
        }

        public override object Clone()
        {
            TmaCmdGetElectronicCalibrationResponse that = new TmaCmdGetElectronicCalibrationResponse();
            that.CopyFrom(this);
            return that;
        }

        public TmaCmdGetElectronicCalibrationResponse()
        {
        }
        #endregion
        #endregion
    }
}
