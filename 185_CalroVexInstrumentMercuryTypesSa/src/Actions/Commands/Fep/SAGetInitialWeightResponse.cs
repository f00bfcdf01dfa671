/*
 * Holds a reply carrying one double, InitialWeight, read after the base fields. ToString formats
 * it on one line ending in a newline. CopyFrom and Clone carry the single value across.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Fep
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Need to collect more details before deciding what to do.")]
    public class SAGetInitialWeightResponse :
        MercuryResponse
    {

        public double InitialWeight { get; set; }

        #region Overridden Properties & Methods

        /// <summary>
        /// ReadFromBinary
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="instrumentVersion"></param>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // ReadDouble consumes eight little-endian bytes and throws EndOfStreamException on a
            // shorter stream.
            InitialWeight = reader.ReadDouble();
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            // AppendFormat uses the current culture. For example, 12.5 gives "Get Initial Weight:
            // 12.5", and AppendLine then adds Environment.NewLine.
            sb.AppendFormat("Get Initial Weight: {0}", InitialWeight);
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
            SAGetInitialWeightResponse that = o as SAGetInitialWeightResponse;
            CheckParameter.ForAsFailure(that, null);

            // Only InitialWeight is added beyond what the base copies.
            InitialWeight = that.InitialWeight;
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            SAGetInitialWeightResponse temp = new SAGetInitialWeightResponse();
            temp.CopyFrom(this);

            return temp;
        }


        #endregion

    }
}
