/*
 * Notified when a procedure bucket's scalar list changes, for a given scalar id.
 */
using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IInstrumentProcedureScalars
    {
        void ProcedureScalarListChanged(ScalarBucket scalarBucket, Guid scalarId);
    }
}
