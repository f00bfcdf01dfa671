/*
 * Exposes the variable ids a view displays and two ways to swap them for matches in a given list
 * of available variables.
 */
using System;
using System.Collections.Generic;

namespace CalroVex.Utils
{
    public interface IAppViewVariableDataProcedureSettings
    {
        List<Guid> DisplayedVariables { get; }
        void ReplaceVariablesWithEquivalents(List<Guid> availableVariables);
        void ReplaceVariablesWithEquivalentUnits(List<Guid> availableVariables);
    }
}
