/*
 * Exposes a curve and a results zone that belong to a selection.
 */
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.Graph.Interfaces
{
    public interface IIndirectCurveSelection
    {
        IGraphCurve Curve { get; }
        IResultsZone Zone { get; }
    }
}
