/*
 * Defines the parameterless GetProperty request with code 0x04006012u. The class adds no fields,
 * so its Clone only reproduces the base state after a type check.
 */
using System.Diagnostics.CodeAnalysis;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Fep
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Need to collect more details before deciding what to do.")]
    public class SAGetUserSelectedWeightRange :
        MercuryCommand
    {

        /// <summary>
        /// The name string passed to the base is the same text that ToString returns.
        /// </summary>
        public SAGetUserSelectedWeightRange()
            :base(0x04006012u, InstrumentCommandType.GetProperty, "SAGetUserSelectedWeightRange")
        {
        }

        #region Overridden Properties & Methods


        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "SAGetUserSelectedWeightRange";
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            SAGetUserSelectedWeightRange temp = new SAGetUserSelectedWeightRange();
            // ForMismatchedType compares the fresh instance with this before CopyFrom runs. This
            // class inherits CopyFrom unchanged.
            CheckParameter.ForMismatchedType(temp, this);
            temp.CopyFrom(this);

            return temp;
        }
        #endregion

    }
}
