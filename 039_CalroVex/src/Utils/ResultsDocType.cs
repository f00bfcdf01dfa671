/*
 * Declares four distinct document kinds, 0 to 3; Experiment, Results and Standard all equal 0,
 * while Thdb and ControlChartDoc equal Analysis (2).
 */
namespace CalroVex.Utils
{
  public enum ResultsDocType
  {
    ResultsOrExperiment = 0,
    Overlay = 1,
    Analysis = 2,
    Report = 3,
    Thdb = Analysis,
    ControlChart = Analysis,
    Experiment = ResultsOrExperiment,
    Results = ResultsOrExperiment,
    ResultsDocument = ResultsOrExperiment,
    Doc = ResultsOrExperiment,
    Standard = ResultsOrExperiment,
    ControlChartDoc = ControlChart,
  }
}
