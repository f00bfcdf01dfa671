/*
 * Starts as a copy of the queued analyses on the model's Step and keeps the model in
 * OriginalModel; a null model is first passed to CheckParameter.ForNull.
 */
using System.Collections.Generic;

using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Analysis
{
    public class QueuedAnalyses : List<QueuedAnalysis>
    {
        public AnalysisModel OriginalModel { get; protected set; }

        public QueuedAnalyses(AnalysisModel originalModel) : base()
        {
            CheckParameter.ForNull(originalModel, null);
            OriginalModel = originalModel;
            AddRange(originalModel.Step.QueuedAnalyses);
        }

    }

}
