/*
 * Runs the batch step at the end of a results file. It first checks that the procedure has
 * batching turned on and holds all six batch scalars. It then copies the procedure's template and
 * control-chart settings into the results file's scalars, and asks the application to apply its
 * batch selections to the document. If there is no batching, the step is skipped and counted as
 * success.
 */
using System;
using System.Linq;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

using CalroVex.Common.ResultsHandler;
using CalroVex.Common.RenmeDor.BatchProcessing;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;
using System.Diagnostics.CodeAnalysis;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public class ProcedureBatchHelper
    {
        #region Static methods

        /// <summary>
        /// Try sending control chart, applying analysis templates, and report templates at the end of procedure end.
        /// </summary>
        /// <param name="Results">Results object with procedure. </param>
        /// <returns>True if successful or if no batching or no results.</returns>
        public static bool PerformEndResultFileTask(IResultsFile Results)
        {
            // With no file, procedure, document or batching, nothing is done and true is returned,
            // so a missing batch setup is not reported as a failure.
            if (hasBatchScalars(Results))
            {
                // The value returned here is not used; success depends only on
                // ApplyBatchSelectionsToDoc.
                extractBatchScalars(Results);
                bool b = ((IPerformBatchOnDoc)MainApp.App).ApplyBatchSelectionsToDoc(Results.Doc);
                // On failure, a warning with code 10497 is raised without a dialog, and false is
                // returned to the caller.
                if (!b)
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, (ushort)10497,
                        CalroVex.Common.ResultsHandler.Properties.Resources.ProcedureBatchHelper_Failed);
                return b;
            }
            else
            {
                MainAppNotify.NotifyNoDialogDebug(CalroVex.Common.ResultsHandler.Properties.Resources.ProcedureBatchHelper_NoResults);
                return true;
            }
        }

        /// <summary>
        /// Copy over batch stuff.
        /// </summary>
        static bool extractBatchScalars(IResultsFile rf)
        {
            bool ret = false;
            if (hasBatchScalars(rf))
            {
                ScalarBucket sb = ((IHasScalars)rf).ScalarPool.MainBucket;
                // hasBatchScalars checked the procedure's bucket, but this bucket belongs to the
                // results file. If any of the six ids is missing here, nothing is copied.
                if (!batchScalars.All(g => sb.Contains(g)))
                    return ret;
                // Each batch scalar gets the procedure property of the same name, and each entry
                // is cast to SuperValue before it is set.
                IProcedure p = ((IHasProcedure)rf).Procedure;
                ((SuperValue)sb[ScalarIds.ApplyAnalysisTemplate]).SetValue(p.ApplyAnalysisTemplate);
                ((SuperValue)sb[ScalarIds.AnalysisTemplatePath]).SetValue(p.AnalysisTemplatePath);
                ((SuperValue)sb[ScalarIds.SendResultsToControlChart]).SetValue(p.SendResultsToControlChart);
                ((SuperValue)sb[ScalarIds.ControlChartPath]).SetValue(p.ControlChartPath);
                ((SuperValue)sb[ScalarIds.ApplyReportTemplate]).SetValue(p.ApplyReportTemplate);
                ((SuperValue)sb[ScalarIds.ReportTemplatePath]).SetValue(p.ReportTemplatePath);
            }
            return ret;
        }

        /// <summary>
        /// Check scalars.
        /// </summary>
        public static bool hasBatchScalars(IResultsFile rf)
        {
            // The null checks come first so that the batching flag and the bucket are only read
            // when all three objects exist.
            if (rf != null && rf.Procedure != null && rf.Doc != null && rf.Procedure.HasBatching)
            {
                ScalarBucket sb = ((IHasScalars)rf.Procedure).ScalarPool.MainBucket;
                foreach (Guid g in batchScalars)
                {
                    if (!sb.Contains(g))
                        return false;
                }
                return true;
            }
            return false;
        }

        #endregion
        #region Static Fields

        /// <summary>
        /// The six ids that make up the batch settings. Both checks require every one of them, so
        /// their order here does not matter.
        /// </summary>
        static readonly Guid[] batchScalars = {
            ScalarIds.ApplyAnalysisTemplate, 
            ScalarIds.ApplyReportTemplate, 
            ScalarIds.SendResultsToControlChart, 
            ScalarIds.AnalysisTemplatePath, 
            ScalarIds.ReportTemplatePath, 
            ScalarIds.ControlChartPath,
        };

        #endregion
    }
}
