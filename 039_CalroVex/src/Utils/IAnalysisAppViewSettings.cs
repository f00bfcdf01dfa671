/*
 * Lists a view's analysis model ids and supports clearing them or deleting one at the next
 * initialization.
 */
using System;
using System.Collections.Generic;

namespace CalroVex.Utils
{
    public interface IAnalysisAppViewSettings
    {
        List<Guid> ModelIds { get; }
        void ClearAnalyses();
        void RegisterAnalysisForDeletionOnNextInitialization(Guid toDelete);
    }
}
