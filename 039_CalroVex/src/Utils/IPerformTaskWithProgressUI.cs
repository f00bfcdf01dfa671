/*
 * Declares a task that reports progress through a settable PercentDone double.
 */
namespace CalroVex.Utils
{
  public interface IPerformTaskProgressUI
  {
    double PercentDone { get; set; }
  }

  public interface IPerformTaskWithProgressUI
  {
    void PerformTask(IPerformTaskProgressUI view);
  }
}
