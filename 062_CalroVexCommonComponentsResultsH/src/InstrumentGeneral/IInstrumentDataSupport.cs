/*
 * Instrument hooks for variable preferences, limits, procedure scalar changes and file loading.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IInstrumentDataSupport
    {
        void SetInstrumentVariablePreferences(IVariablePreferences preferences);

	    ILimitsPool Limits { get; }
        /// <summary>
        /// Unlike IInstrumentProcedureScalars.ProcedureScalarListChanged, this also passes the
        /// scalar's index.
        /// </summary>
        void ProcedureScalarChanged(ScalarBucket scalarBucket, Guid scalarId, int scalarIndex);
        void OnFileLoaded(IResultsDoc document);
    }
}
