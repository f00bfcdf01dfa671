/*
 * Declares named transforms that scripts apply to results. Transforms lists the names. Each
 * CanTransform overload pairs with a Transform overload for the same input: a single zone, one
 * file limited to step indices, or a list of files. The zone and file forms return one
 * IResultsFile, and the list form returns a list.
 */
using System.Collections.Generic;
using CalroVex.Common.RenmeDor.PyThunk;

namespace CalroVex.CommonComponents.ResultsHandler
{
    public interface IScriptTransformation : IAnalysisHandler
    {
        List<string>    Transforms          { get; }
        bool            CanTransform        ( string transformName, IResultsZone zone);
        bool            CanTransform        ( string transformName, IResultsFile results, List<int> stepIndecies);
        bool            CanTransform        ( string transformName, List<IResultsFile> resultsSet);
        IResultsFile     Transform           ( string transformName, IResultsZone zone);
        IResultsFile     Transform           ( string transformName, IResultsFile results, List<int> stepIndecies);
        List<IResultsFile> Transform          ( string transformName, List<IResultsFile> resultSet);
    }
}
