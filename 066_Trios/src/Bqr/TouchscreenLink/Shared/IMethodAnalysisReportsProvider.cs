/*
 * Builds method results from a results document, given whether the user aborted and whether to
 * show a cleaning-temperature warning. It returns a success flag, the results and error details.
 */
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod.MethodResults;

namespace Trios.Bqr.TouchscreenLink.Shared
{
    public interface IMethodAnalysisReportsProvider
    {
        (bool Success, MethodResultsModel Result, ErrorCodeDetails Error) GetAnalysisReports(IResultsDoc document, 
            bool userAborted, bool displayCleaningTemperatureWarning);
    }
}
