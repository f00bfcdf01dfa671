/*
 * Handles an analysis form and analysis templates. It queries the form for a model, picks one
 * model name from a list, and applies a template path to a document, either directly or through a
 * separate Invoke method.
 */
using CalroVex.Common.PublicInterfaces.Core;
using CalroVex.Utils;
using CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings;
using System.Collections.Generic;


namespace CalroVex.Common.RenmeDor.PyThunk
{
    public interface IAnalysisFormHandler
    {
        bool QueryAnalysisForm(object model);
        string SelectModelFromList(List<string> modelList);
        bool ApplyAnalysisTemplate(IAppDoc doc, string analysisPath);
        bool InvokeApplyAnalysisTemplate(IAppDoc doc, string analysisPath);
    }
}
