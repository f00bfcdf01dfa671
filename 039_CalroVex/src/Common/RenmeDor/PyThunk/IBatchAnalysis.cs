/*
 * Batch analysis steps on documents: cloning from a template, creating analysis documents from a
 * template and returning their Guids, waiting on a document for a list of analysis type ids, and
 * adding analyses or step analyses from a file.
 */
using System;
using System.Collections.Generic;
using CalroVex.Utils;

namespace CalroVex.Common.RenmeDor.PyThunk
{
    public interface IBatchAnalysis
    {
        bool CloneFromTemplate(IAppDoc doc, string templateFileName);
        List<Guid> CreateAnalysisDocsFromTemplate(string templateFileName);
        bool WaitAnalysis(IAppDoc doc, List<Guid> analysisTypeIds);
        bool AddAnalysisToDoc(IAppDoc srcDoc, string analysisFileName);
        bool AddStepAnalysisToDoc(IAppDoc srcDoc, string analysisFileName);

    }

}
