/*
 * Runs a batch task that reports to a progress UI, using settable Selections.
 */
using CalroVex.Common.RenmeDor.BatchProcessing;
using CalroVex.Utils;

namespace Trios.BatchProcessing
{
    public interface IPerformBatchProcessing
    {
        void PerformTask(IBatchProcessingProgressUI view);

        IBatchProcessingSelectionsLocal Selections { get; set; }
    }
}
