/*
 * Defines the parameterless GetProperty request with code 0x0400600Bu. It adds no fields, so Clone
 * copies only base state.
 */
using System.Diagnostics.CodeAnalysis;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Fep
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Need to collect more details before deciding what to do.")]
    public class SAGetMagnetCal :
        MercuryCommand
    {

        public SAGetMagnetCal()
            :base(0x0400600Bu, InstrumentCommandType.GetProperty, "SAGetMagnetCal")
        {
        }

        #region Overridden Properties & Methods


        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "SAGetMagentCal";
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            SAGetMagnetCal temp = new SAGetMagnetCal();
            // ForMismatchedType checks the new instance against this. The inherited CopyFrom then
            // copies the base fields.
            CheckParameter.ForMismatchedType(temp, this);
            temp.CopyFrom(this);

            return temp;
        }
        #endregion

    }
}
