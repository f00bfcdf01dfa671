using System;
using Trios.Analysis.BatchAnalysis;
using Trios.Properties;
using Trios.Reports.Classes.Helpers;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler;

namespace Trios.BatchProcessing
{
    /// <summary>
    /// This class supports the application of BATCH only functions on a ResultsDoc just before it would be saved.
    /// It does allow to do analysis templates AT END OF TEST instead of END OF EXPERIMENT.
    /// END OF TEST allows some analysis that EOE will fail on.
    /// The goal is to add support for saving an entire experiment in a single file at end of test via saving the doc when test is complete.
    /// </summary>
    ///
    /// Note: Using try catch in this kind of code is not a good idea.  Waiting for termination of analysis may throw exchanges
    /// while still producing a valid result.
    ///
    /// Note: Wait must be executed on the UI thread. Reports require this, and things do work "better" on that thread.  Trio's objects
    /// do not need this, which means it should be possible to do more of this off the UI thread going forward.
    /// 
    static class InstrumentEOTBatching
    {
        /// <summary>
        /// Runs the batch template and control chart steps on a document just before it is saved at
        /// end of test. Throws when called off the UI thread. InBatchAnalysis is reset in finally,
        /// so an exception still clears it.
        /// </summary>
        internal static void ApplyBatching(IResultsDoc doc, bool saveFiles = true)
        {
            if (MainApp.App.InvokeRequiredForUI)
            {
                throw new ApplicationException("Must be on UI thread to apply batching");
            }
            MainApp.App.InBatchAnalysis = true;
            try
            {
                BatchProcessingHelpers.ApplyBatchSelectionsToDoc(doc);
                // The control chart is saved with the document only when saveFiles is true.
                BatchProcessingHelpers.SaveToControlChart(doc, saveFiles);
                if (saveFiles)
                {
                    doc.Save();
                }
            }
            finally
            {
                MainApp.App.InBatchAnalysis = false;
            }
        }
    }
}
