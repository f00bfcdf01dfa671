/*
 * Declares steps that test a results file entry by index, create a zone in another results file,
 * and fill one zone from another.
 */
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.Rheology.Common.RheologyGeneral.FTRheology
{
    public interface IRealTimeTransform
    {
        bool CanTransform(IResultsFile results, int index);
        IResultsZone CreateNewStep(IResultsFile newResults, IResultsZone step);
        bool DoTransform(IResultsZone sourceStep, IResultsZone destinatonStep);
    }
}
