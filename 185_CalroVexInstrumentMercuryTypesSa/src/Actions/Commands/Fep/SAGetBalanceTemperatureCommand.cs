/*
 * Defines a parameterless GetProperty request, code 0x0400600Eu, with a fixed ToString. Its Clone
 * copies through the inherited CopyFrom, since the class adds no fields.
 */
using System.Diagnostics.CodeAnalysis;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Fep
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Need to collect more details before deciding what to do.")]
    public class SAGetBalanceTemperatureCommand :
        MercuryCommand
    {

        public SAGetBalanceTemperatureCommand()
            :base(0x0400600Eu, InstrumentCommandType.GetProperty, "SAGetBalanceTemperatureCommand")
        {
        }
        #region Overridden Properties & Methods

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "SAGetBalanceTemperatureCommand";
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // This class has no CopyFrom override, so Clone copies only what the base class
            // copies. The result is always this exact type.
            SAGetBalanceTemperatureCommand temp = new SAGetBalanceTemperatureCommand();
            temp.CopyFrom(this);

            return temp;
        }
        #endregion

    }
}
