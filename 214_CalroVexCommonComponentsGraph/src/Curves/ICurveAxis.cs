/*
 * Describes one axis side of a curve: the graph axis and its index, the results matrix and column
 * that supply values, and the variable shown.
 */
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Graph.Curves
{
	public interface ICurveAxis
	{
		IAxis Axis { get;}
		int AxisIndex { get;}
		bool IsDefined { get;}
		IGraphResultsMatrix ResultsMatrix { get;}
		int ColumnIndex { get; }
        IVariableDisplay Variable { get; }
        IVariableDisplay VariableForDisplay { get; }
		int VariableIndex { get; }
	}
}
