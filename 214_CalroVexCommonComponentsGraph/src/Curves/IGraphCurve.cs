/*
 * One plotted curve: a results matrix with an X and a Y curve axis and a colour. Its point methods
 * take a point index and return a display position or text for X, Y or both. OnVariablesChanged
 * notifies it of variable changes.
 */
using System.Drawing;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.Graph.Curves
{
	public interface IGraphCurve
	{
		IGraphResultsMatrix GraphResultsMatrix { get; }
		ICurveAxis XAxis { get; }
		ICurveAxis YAxis { get; }
		bool IsDefined { get; }
		Color CurveColor { get; }

		bool DoShowProperties { get; set; }

		DisplayValue GetXValueDisplayPosition(int pointIndex);
		DisplayValue GetYValueDisplayPosition(int pointIndex);
		string FormatPoint(int pointIndex);
		string FormatXValue(int pointIndex);
		string FormatYValue(int pointIndex);
		string FormatPointStamp(int pointIndex, string command);

		bool Equals(object obj);
		void OnVariablesChanged();
	}
}
