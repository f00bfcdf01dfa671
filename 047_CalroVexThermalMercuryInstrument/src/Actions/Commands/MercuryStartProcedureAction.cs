/*
 * Command that starts a procedure. It carries no fields of its own, only the fixed code, Action
 * type and name given to the base, and Clone copies it through CopyFrom.
 */
using System;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
    #region StartProcedure Request

    public class MercuryStartProcedureAction : CalroVex.MercuryDeviceSupport.MercuryCommand
    {
        public MercuryStartProcedureAction()
            : base(0x00010006u, InstrumentCommandType.Action, "MercuryStartProcedureAction")
        {
        }

        public override object Clone()
        {
            var clone = new MercuryStartProcedureAction();
            clone.CopyFrom(this);

            return clone;
        }
    }

    #endregion
}
