/*
 * Declares a task run against a batch progress view, with settable selections.
 */
using CalroVex.Common.RenmeDor.BatchProcessing;

namespace CalroVex.Utils
{
  public interface IPerformBatchProcessing
  {
    void PerformTask(IBatchProcessingProgressUI view);
    IBatchProcessingSelectionsLocal Selections { get; set; }
  }
}
