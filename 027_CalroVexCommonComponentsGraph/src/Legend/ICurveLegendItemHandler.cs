using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.Graph.Legend
{
	/// <summary>
	/// Interface for classes that handle legend items for curves.
	/// </summary>
	internal interface ICurveLegendItemHandler : ILegendItemHandler, ISubSelection
	{
		/// <summary>
		/// Gets the curve that the legend item handler was created from.
		/// </summary>
		/// <value>GraphCurve that was used to create the legend item handler.</value>
		GraphCurve Curve{get;}
	}
}
