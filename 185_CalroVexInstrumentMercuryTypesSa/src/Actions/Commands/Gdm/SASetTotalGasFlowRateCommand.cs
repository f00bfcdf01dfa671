/*
 * Defines the Action command, code 0x04018004u, that sends a single float FlowRate. WriteToBinary
 * emits only those four bytes, and CopyFrom and Clone copy the value.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Gdm
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Need to collect more details before deciding what to do.")]
    public class SASetTotalGasFlowRateCommand :
        MercuryCommand
    {
        public float FlowRate { get; set; }

        public SASetTotalGasFlowRateCommand()
            :base(0x04018004u, InstrumentCommandType.Action, "SASetTotalGasFlowRateCommand")
        {
        }
        #region Overridden Properties & Methods
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // No base.WriteToBinary call comes first, so the written payload is four bytes: for
            // example, 50.0f in its IEEE 754 little-endian form.
            writer.Write(FlowRate);
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
       public override string ToString()
        {
            // Uses current-culture formatting, so 2.5 may print as 2,5.
            return "Total Flow Rate = " + FlowRate.ToString();
        }

        /// <summary>
        /// CopyFrom
        /// </summary>
        /// <param name="o"></param>
        public override void CopyFrom(Object o)
       {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            SASetTotalGasFlowRateCommand that = o as SASetTotalGasFlowRateCommand;
            CheckParameter.ForAsFailure(that, null);

            // Only FlowRate is added beyond what the base copies.
            FlowRate = that.FlowRate;
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            SASetTotalGasFlowRateCommand temp = new SASetTotalGasFlowRateCommand();
            temp.CopyFrom(this);

            return temp;
        }
        #endregion

    }
}
