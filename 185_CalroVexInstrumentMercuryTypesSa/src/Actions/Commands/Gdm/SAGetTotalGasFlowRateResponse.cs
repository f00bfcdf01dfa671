/*
 * Holds a reply with one float, FlowRate. ReadFromBinary reads four bytes into it, and CopyFrom
 * and Clone copy it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Gdm
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Need to collect more details before deciding what to do.")]
    public class SAGetTotalGasFlowRateResponse :
        MercuryResponse
    {

        public float FlowRate { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // This override reads only the four bytes of FlowRate and does not call
            // base.ReadFromBinary. The stream position must therefore be at the float when it
            // runs.
            FlowRate = reader.ReadSingle();
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Uses current-culture formatting. For example, 50 gives "Total Response FlowRate =
            // 50".
            return "Total Response FlowRate = " + FlowRate.ToString();
        }

        /// <summary>
        /// CopyFrom
        /// </summary>
        /// <param name="o"></param>
        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            SAGetTotalGasFlowRateResponse that = o as SAGetTotalGasFlowRateResponse;
            CheckParameter.ForAsFailure(that, null);

            FlowRate = that.FlowRate;
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Clone always returns this exact type.
            SAGetTotalGasFlowRateResponse temp = new SAGetTotalGasFlowRateResponse();
            temp.CopyFrom(this);

            return temp;
        }
    }
}
