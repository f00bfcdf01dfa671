/*
 * Defines a GetProperty request with code 0x0400600Fu and no payload fields of its own. Copying
 * and cloning therefore only pass through the base class and a type check.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Fep
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Need to collect more details before deciding what to do.")]
    public class SAGetBalanceHousingTempCalCommand :
        MercuryCommand
    {

        /// <summary>
        /// The code, command type and name are fixed here. The class sets no other state.
        /// </summary>
        public SAGetBalanceHousingTempCalCommand()
            :base(0x0400600Fu, InstrumentCommandType.GetProperty, "SAGetBalanceHousingTempCalCommand")
        {
        }
        #region Overridden Properties & Methods
        /// <summary>
        /// CopyFrom
        /// </summary>
        /// <param name="o"></param>
        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            SAGetBalanceHousingTempCalCommand that = o as SAGetBalanceHousingTempCalCommand;
            CheckParameter.ForAsFailure(that, null);
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // The clone is always this exact type, even when called on a subclass, because it is
            // created with new before CopyFrom fills it.
            SAGetBalanceHousingTempCalCommand temp = new SAGetBalanceHousingTempCalCommand();
            temp.CopyFrom(this);

            return temp;
        }
        #endregion

    }
}
