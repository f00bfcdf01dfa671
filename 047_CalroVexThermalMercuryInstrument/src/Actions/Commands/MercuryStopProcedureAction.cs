/*
 * Command that stops a procedure. It carries no fields of its own, only the fixed code, Action
 * type and name given to the base, and Clone copies it through CopyFrom.
 */
using System;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
    #region StopProcedure Request

    public class MercuryStopProcedureAction : CalroVex.MercuryDeviceSupport.MercuryCommand
    {
        public MercuryStopProcedureAction()
            : base(0x00010007u, InstrumentCommandType.Action, "MercuryStopProcedureAction")
        {
        }

        public override object Clone()
        {
            var clone = new MercuryStopProcedureAction();
            clone.CopyFrom(this);

            return clone;
        }
    }

    #endregion
}
