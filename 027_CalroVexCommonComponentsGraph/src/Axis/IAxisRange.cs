/*
 * Single-method contract turning a graph results matrix into a DoubleRange; IAxis declares the
 * same GetRange signature.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.PropertyHandling;
using CalroVex.CommonComponents.ResultsHandler;


namespace CalroVex.CommonComponents.Graph.Axis
{
    public interface IAxisRange
    {
        DoubleRange GetRange(IGraphResultsMatrix resultsMatrix);
    }
}
