/*
 * Defines the parameterless GetProperty request with code 0x0400600Du. It has no fields of its
 * own, so Clone only builds a new instance and copies the base state.
 */
using System.Diagnostics.CodeAnalysis;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Fep
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Need to collect more details before deciding what to do.")]
    public class SAGetInitialWeightCommand :
        MercuryCommand
    {

        public SAGetInitialWeightCommand()
            :base(0x0400600Du, InstrumentCommandType.GetProperty, "SAGetInitialWeightCommand")
        {
        }

        #region Overridden Properties & Methods


        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "SAGetInitialWeightCommand";
        }
        

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            SAGetInitialWeightCommand temp = new SAGetInitialWeightCommand();
            // ForMismatchedType runs on the new instance and this before the copy. The CopyFrom
            // below is the inherited one, because this class does not override it.
            CheckParameter.ForMismatchedType(temp, this);
            temp.CopyFrom(this);

            return temp;
        }
        #endregion

    }
}
