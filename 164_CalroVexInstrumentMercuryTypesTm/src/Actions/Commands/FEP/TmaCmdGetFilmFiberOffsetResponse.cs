/*
 * Parses a film fiber offset reply. After the base part come a 16-byte Guid, a binary-encoded
 * timestamp and a double offset, read in that order. CopyFrom copies all three values, Clone
 * builds on CopyFrom, and ToString reports only the offset.
 */
using System;
using System.IO;
using System.Text;

using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    public class TmaCmdGetFilmFiberOffsetResponse : MercuryResponse
    {
        #region Properties ------------------------------------------------------------

        public Guid GUID { get; set; }

        public DateTime TimeApplied { get; set; }

        public double OffsetValue { get; set; }

        #endregion ----------------------------------------------------------------
        #region Implemented Methods
        /// <summary>
        /// Expects 32 payload bytes after the base part: 16 for the Guid, 8 for the timestamp and 8
        /// for the double. Here the Guid comes before the time, which is the reverse of the
        /// calibration reply's order.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, Int32 instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // If fewer than 16 bytes remain, ReadBytes returns a short array, and the Guid
            // constructor then throws ArgumentException.
            GUID = new Guid(reader.ReadBytes(16));
            TimeApplied = DateTime.FromBinary(reader.ReadInt64());
            OffsetValue = reader.ReadDouble();
        }

        public override string ToString()
        {
            StringBuilder msg = new StringBuilder();
            // Uses the current culture, so an offset of 1.25 prints as 1.25 or 1,25; AppendLine
            // ends the text with a newline.
            msg.AppendFormat("Get film fiber offset: {0}", OffsetValue);
            msg.AppendLine();
            return msg.ToString();
        }
        #region IMergable Members
        /// <summary>
        /// Copies GUID, TimeApplied and OffsetValue after the null and type checks.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            TmaCmdGetFilmFiberOffsetResponse that = o as TmaCmdGetFilmFiberOffsetResponse;
            CheckParameter.ForAsFailure(that);

            GUID = that.GUID;
            TimeApplied = that.TimeApplied;
            OffsetValue = that.OffsetValue;
        }

        public override object Clone()
        {
            TmaCmdGetFilmFiberOffsetResponse that = new TmaCmdGetFilmFiberOffsetResponse();
            that.CopyFrom(this);
            return that;
        }

        public TmaCmdGetFilmFiberOffsetResponse()
        {
        }
        #endregion
        #endregion
    }
}
