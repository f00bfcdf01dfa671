/*
 * Exposes a curve together with the results zone it relates to.
 */
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.Graph.Interfaces
{
    public interface IIndirectCurveSelection
    {
        IGraphCurve Curve { get; }
        ResultsZone Zone { get; }
    }
}
