/*
 * Lets a script apply a named transformation to a single zone or to a whole results file, each
 * Transform paired with a CanTransform check.
 */
using System;

using CalroVex.Utils.PyThunk;
using CalroVex.Common.RenmeDor.PyThunk;

namespace CalroVex.CommonComponents.ResultsHandler
{
    public interface IScriptTransformation : IAnalysisHandler
    {
        bool CanTransform(String transformName, ResultsZone dm);
        bool Transform(String transformName, ResultsZone dm);
        bool CanTransform(String transformName, IResultsFile ds);
        bool Transform(String transformName, IResultsFile ds);
    }
}
