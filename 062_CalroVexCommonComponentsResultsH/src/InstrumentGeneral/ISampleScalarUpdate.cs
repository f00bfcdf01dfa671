/*
 * Callback for reacting to a changed related scalar, given its id and pool.
 */
using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface ISampleScalarUpdate
    {
        void OnRelatedScalarChanged(Guid scalarId, ScalarPool scalars);
    }
}
