/*
 * Defines the parameterless Action command with code 0x0301100Bu. It has no payload fields, so
 * CopyFrom only copies the base state and checks the source's type, and Clone builds a new
 * instance through it.
 */
using System.Diagnostics.CodeAnalysis;
using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Fep.WeightTaring
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Need to collect more details before deciding what to do.")]
    public class SAStopWeightTareCommand :
        MercuryCommand
    {
        public SAStopWeightTareCommand()
            :base(0x0301100Bu, InstrumentCommandType.Action, "SAStopWeightTareCommand")
        {
        }
        #region Overridden Properties & Methods


        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            SAStopWeightTareCommand that = o as SAStopWeightTareCommand;
            CheckParameter.ForAsFailure(that, null);
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Clone always returns this exact type, with the base state copied by CopyFrom.
            SAStopWeightTareCommand temp = new SAStopWeightTareCommand();
            temp.CopyFrom(this);

            return temp;
        }
        #endregion

    }
}
