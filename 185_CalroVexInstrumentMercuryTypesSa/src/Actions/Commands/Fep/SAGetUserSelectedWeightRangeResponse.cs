/*
 * Holds a reply with two unsigned 32-bit values, AutoRangeEnable and RangeType, read in that order
 * after the base fields. ToString prints both on one line, and CopyFrom and Clone copy them.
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
    public class SAGetUserSelectedWeightRangeResponse :
        MercuryResponse
    {
        public uint AutoRangeEnable { get; set; }
        public uint RangeType { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // Eight bytes follow the base fields, AutoRangeEnable first and then RangeType.
            // Swapping these reads would swap the values. SASetUserSelectedWeightRangeCommand
            // writes the same two values in the same order.
            AutoRangeEnable = reader.ReadUInt32();
            RangeType = reader.ReadUInt32();
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            // For example, 1 and 3 give "AutoRangeEnable: 1  RangeType: 3", with two spaces
            // between them, followed by a newline.
            sb.AppendFormat("AutoRangeEnable: {0}  RangeType: {1}", AutoRangeEnable, RangeType);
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
            SAGetUserSelectedWeightRangeResponse that = o as SAGetUserSelectedWeightRangeResponse;
            CheckParameter.ForAsFailure(that, null);
            AutoRangeEnable = that.AutoRangeEnable;
            RangeType = that.RangeType;
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            SAGetUserSelectedWeightRangeResponse temp = new SAGetUserSelectedWeightRangeResponse();
            temp.CopyFrom(this);

            return temp;
        }
    }
}
