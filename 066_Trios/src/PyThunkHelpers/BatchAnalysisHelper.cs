using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.Utils;
using Trios.Analysis.BatchAnalysis;
using Trios.BatchProcessing;
using Trios.Reports.Classes.Helpers;

namespace Trios.PyThunkHelpers
{
    /// <summary>
    /// Gives scripts batch analysis: applying an analysis template to documents, waiting for their
    /// analyses, and copying analyses into analysis documents.
    /// </summary>
    internal class BatchAnalysisHelper : IBatchAnalysis
    {
        private static BatchAnalysisHelper _instance;

        protected BatchAnalysisHelper()
        {
        }

        internal static BatchAnalysisHelper Instance()
        {
            if (_instance == null)
                _instance = new BatchAnalysisHelper();
            return _instance;
        }

        /// <summary>
        /// Applies the analysis template to the document on the UI thread. False when the document
        /// is not a results document or the template file is missing.
        /// </summary>
        public bool CloneFromTemplate(IAppDoc doc, string templateFileName)
        {
            var resultsDoc = doc as IResultsDoc;
            if (resultsDoc == null || !File.Exists(templateFileName))
                return false;

            EuphylliaAppWrap.Instance.InvokeForUI(new Action(() =>
            {
                var helper = new AnalysisTemplateLoadHelper(null);
                helper.GenerateNewReportFromTemplate(resultsDoc, templateFileName);
            }));
            return true;
        }

        /// <summary>
        /// The ids of the analysis models the template holds, in template order; empty when the
        /// template cannot be read.
        /// </summary>
        public List<Guid> CreateAnalysisDocsFromTemplate(string templateFileName)
        {
            var ids = new List<Guid>();
            if (!File.Exists(templateFileName))
                return ids;

            string errorMessage = string.Empty;
            ResultsDocViewsWrapper wrapper = ResultsDocTemplateLoadHelperBase.LoadDocumentTemplate(
                EuphylliaAppWrap.Instance.Instrument, templateFileName, out bool loaded, ref errorMessage);
            if (loaded && wrapper.AnalysisModels != null)
                ids.AddRange(wrapper.AnalysisModels.ModelIds);
            return ids;
        }

        /// <summary>
        /// Waits until the document's analyses stop running, then reports whether every listed
        /// model is present in it.
        /// </summary>
        public bool WaitAnalysis(IAppDoc doc, List<Guid> analysisTypeIds)
        {
            if (doc == null || !BatchProcessingHelpers.WaitDoneAnalysisTemplate(doc))
                return false;

            if (analysisTypeIds == null || analysisTypeIds.Count == 0)
                return true;

            var models = (doc as IResultsAnalysisDoc)?.AnalysisModels;
            return models != null && analysisTypeIds.All(id => models.GetAnalysis(id) != null);
        }

        /// <summary>
        /// Adds the analyses of every analysis view of the document to the analysis document file.
        /// </summary>
        public bool AddAnalysisToDoc(IAppDoc srcDoc, string analysisFileName)
        {
            var resultsDoc = srcDoc as IResultsDoc;
            if (resultsDoc == null)
                return false;
            return BatchAnalysisDoc.AddAnalysisToDoc(resultsDoc, analysisFileName, Guid.Empty);
        }

        /// <summary>
        /// Adds only the analyses of the document's active view to the analysis document file.
        /// </summary>
        public bool AddStepAnalysisToDoc(IAppDoc srcDoc, string analysisFileName)
        {
            var resultsDoc = srcDoc as IResultsDoc;
            if (resultsDoc == null || resultsDoc.ActiveView == null)
                return false;
            return BatchAnalysisDoc.AddAnalysisToDoc(resultsDoc, analysisFileName, resultsDoc.ActiveView.Id);
        }
    }
}
