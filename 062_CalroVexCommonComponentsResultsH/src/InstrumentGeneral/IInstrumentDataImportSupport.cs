/*
 * Lists the variable ids allowed for import, creates a results file for the import, and sets a
 * step's procedure and ramp type from the variables.
 */
using System;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IInstrumentDataImportSupport
    {
        List<Guid> AllowedVariablesForImport { get; }

        IResultsFile CreateResultsFileForImport();
        void SetProcedureAndRampTypeForImport(IResultsZone step, List<Guid> variables);
    }
}
