/*
 * Declares a factory that creates or loads analysis documents, and the wrapper it hands back
 * around the document and its file name.
 */
using System;
using System.Runtime.InteropServices;
using CalroVex.Utils.PyThunk;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;

using CalroVex.Utils.Views;
using System.Windows;

namespace CalroVex.CommonComponents.ResultsHandler
{
    public interface IAnalysisDocFactory : IAnalysisDocBaseHandler
    {
        IAnalysisDocWrapper Create();
        IAnalysisDocWrapper Load(string fileName);
    }

    public interface IAnalysisDocWrapper
    {
        IAppDoc Doc { get; }

        bool AddAnalysis(IScriptModelInterface model);
        /// <summary>
        /// Unlike AddAnalysis, names the model by its Guid plus a separately passed document
        /// instead of a model instance.
        /// </summary>
        bool AddAnalysisFromId(IAppDoc doc, Guid modelId);

        string FileName { get; set; }

    }
}
