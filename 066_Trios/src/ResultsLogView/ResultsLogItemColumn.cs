/*
 * Columns a results-log item shows, from code to analysis id.
 */
namespace Trios.ResultsLogView
{
    public enum ResultsLogItemColumn
    {
        Code,
        Time,
        Description,
        StepName,
        User,
        AnalysisId
      }
}
