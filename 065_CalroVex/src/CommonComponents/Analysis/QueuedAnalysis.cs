using System;

namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// An analysis that a step queues to run after it, in order, on the model it names.
    /// </summary>
    public class QueuedAnalysis
    {
        public QueuedAnalysis(AnalysisModel model, bool useDerivative, bool useSpecifiedYVariable, int order = 0)
        {
            Model = model;
            UseDerivative = useDerivative;
            UseSpecifiedYVariable = useSpecifiedYVariable;
            Order = order;
        }

        public AnalysisModel Model { get; }

        /// <summary>
        /// The analysis runs on the first derivative of the associated auto analysis's Y variable.
        /// </summary>
        public bool UseDerivative { get; }

        public bool UseSpecifiedYVariable { get; }

        public int Order { get; }

        /// <summary>
        /// The Y variable to analyse; Guid.Empty keeps the model's own.
        /// </summary>
        public Guid AnalysisYVariableToUse { get; set; }
    }
}
