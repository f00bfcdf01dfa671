/*
 * Defines the parameterless GetProperty request with code 0x04008006u. It has no fields, so Clone
 * only builds a new instance and lets the inherited CopyFrom copy the base state.
 */
using System.Diagnostics.CodeAnalysis;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Gdm
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Need to collect more details before deciding what to do.")]
    public class SAGetTotalGasFlowRate :
        MercuryCommand
    {

        /// <summary>
        /// The name passed to the base is the same text that ToString returns.
        /// </summary>
        public SAGetTotalGasFlowRate()
            :base(0x04008006u, InstrumentCommandType.GetProperty, "SAGetTotalGasFlowRate")
        {
        }

        #region Overridden Properties & Methods


        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
       public override string ToString()
        {
            return "SAGetTotalGasFlowRate";
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            SAGetTotalGasFlowRate temp = new SAGetTotalGasFlowRate();
            temp.CopyFrom(this);

            return temp;
        }
        #endregion

    }
}
