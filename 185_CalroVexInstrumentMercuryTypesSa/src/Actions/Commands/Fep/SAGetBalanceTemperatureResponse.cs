/*
 * Holds a reply that carries one temperature as a float. ReadFromBinary reads the base fields and
 * then exactly four bytes for Temperature. CopyFrom and Clone duplicate that single value.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Fep
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Need to collect more details before deciding what to do.")]
    public class SAGetBalanceTemperatureResponse :
        MercuryResponse
    {

        public float Temperature { get; set; }

        /// <summary>
        /// The base fields are read first, and then the payload is read as a single float.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // ReadSingle reads four little-endian bytes and throws EndOfStreamException if fewer
            // remain.
            Temperature = reader.ReadSingle();
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Temperature.ToString uses the current culture, so the decimal separator can differ
            // between machines: 21.5 may print as 21.5 or 21,5.
            return "Balance Temperature = " + Temperature.ToString();
        }

        /// <summary>
        /// CopyFrom
        /// </summary>
        /// <param name="o"></param>
        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            SAGetBalanceTemperatureResponse that = o as SAGetBalanceTemperatureResponse;
            CheckParameter.ForAsFailure(that, null);

            // Only Temperature is added to what the base copy already carries.
            Temperature = that.Temperature;
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Clone always returns this exact type, filled by CopyFrom.
            SAGetBalanceTemperatureResponse temp = new SAGetBalanceTemperatureResponse();
            temp.CopyFrom(this);

            return temp;
        }
    }
}
