/*
 * Holds a reply with one float, StandbyHumidity, read after the base fields. ToString shows it on
 * one line with a trailing newline, and CopyFrom and Clone copy the single value.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Gdm
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Need to collect more details before deciding what to do.")]
    public class SAGetStandbyHumidityResponse :
        MercuryResponse
    {

        public float StandbyHumidity { get; set; }

        #region Overridden Properties & Methods

        /// <summary>
        /// ReadFromBinary
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="instrumentVersion"></param>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // Reads four little-endian bytes. If the stream ends early, ReadSingle throws
            // EndOfStreamException.
            StandbyHumidity = reader.ReadSingle();
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            // Formatting uses the current culture. For example, 45.5 gives "Get Standby humidity:
            // 45.5" followed by Environment.NewLine.
            sb.AppendFormat("Get Standby humidity: {0}", StandbyHumidity);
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
            SAGetStandbyHumidityResponse that = o as SAGetStandbyHumidityResponse;
            CheckParameter.ForAsFailure(that, null);

            // Only StandbyHumidity is added to what the base copies.
            StandbyHumidity = that.StandbyHumidity;
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Clone always returns this exact type, filled by CopyFrom.
            SAGetStandbyHumidityResponse temp = new SAGetStandbyHumidityResponse();
            temp.CopyFrom(this);

            return temp;
        }


        #endregion
    }
}
