/*
 * Declares a contract for types that expose their ResultsDocAnalysisModels through a read-only
 * property.
 */
using CalroVex.CommonComponents.ApplicationSupport.Results;


namespace Trios
{
    public interface IResultsDocAnalysisModelsContainer
    {
        ResultsDocAnalysisModels AnalysisModels { get; }
    }
}
