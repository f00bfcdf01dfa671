/*
 * Selection state on one curve: whether the curve is selected, which points and point ranges are
 * chosen, the anchor point and the last selected point. It also has the text for the selected
 * point and calls to stamp the selection, clear back to the anchor point, or force an update.
 */
using System;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Graph.Curves
{
	/// <summary>
	/// Summary description for IGraphCurveSelection.
	/// </summary>
	public interface IGraphCurveSelection
	{
        int AnchorDisplayPointIndex { get; }
        bool AnyPointsSelected { get; }
		IGraphCurve Curve { get; }
		bool IsSelected { get; }
		bool DoShowProperties { get; }
		string SelectedPointText { get; }

		/// <summary>
		/// The three overloads check a results matrix alone, narrowed by a Y variable display, or
		/// narrowed by a Y variable id.
		/// </summary>
		bool IsResultsMatrixSelected(IGraphResultsMatrix resultsMatrix, IVariableDisplay yVariable);
		bool IsResultsMatrixSelected(IGraphResultsMatrix resultsMatrix, Guid yVariableId);
		bool IsResultsMatrixSelected(IGraphResultsMatrix resultsMatrix);

		int LastSelectedDisplayPointIndex { get; }
        SelectedPointCollection SelectedPoints { get; }
		SelectedPointRangeCollection SelectedPointRanges { get; }

		void StampSelectedPoints();
        void ClearToAnchorPoint();
        void ForceUpdateSelectedPoints();
	}
}
