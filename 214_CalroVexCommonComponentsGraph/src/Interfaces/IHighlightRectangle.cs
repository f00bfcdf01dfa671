/*
 * A highlighted area on an X and a Y axis, with each edge read in the requested AxisValueType.
 */
using CalroVex.CommonComponents.Graph.Axis;

namespace CalroVex.CommonComponents.Graph.Interfaces
{
	public interface IHighlightRectangle
	{
		IAxis XAxis { get; }
		IAxis YAxis { get; }
		double GetXMin(AxisValueType valueType);
		double GetXMax(AxisValueType valueType);
		double GetYMin(AxisValueType valueType);
		double GetYMax(AxisValueType valueType);
	}
}
