/*
 * Wraps a results matrix for graphing. It exposes numeric values per variable and point, legend
 * text, display, legend and foreground state, and selection and move permissions. It also links
 * back to the original matrix, file and zone. The second interface stores one X shift factor and
 * one shift factor per Y variable.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Graph.Curves
{
	/// <summary>
	/// Summary description for IGraphResultsMatrix.
	/// </summary>
	public interface IGraphResultsMatrix
	{
		bool AnyData(IAxis axis);
		/// <summary>
		/// These capability flags can be queried before any selection or move; SelectionType and
		/// MoveType hold the chosen modes.
		/// </summary>
		bool CanMoveCurve { get;}
		bool CanMovePoints { get; }
		bool CanOnlySelectContiguousPoints { get; }
		bool CanSelect { get;}
		bool CanSelectAnyPoints { get; }
		bool CanSelectMultiplePoints { get; }
		bool ContainsVariable(Guid variable);
		bool ContainsVariable(Guid variable, out int foundIndex);
		bool Displayed { get; set; }
		bool DisplayedInLegend { get; set; }
		bool DoDisplayInLegend { get;}
		string GetLegendText(List<Guid> automaticTextIds);
		string GetLegendText(List<Guid> automaticTextIds, Guid fileOrZoneId);
		string GetLegendText(List<Guid> automaticTextIds, IAxis xAxis, IAxis yAxis, int yVariableIndex);
		/// <summary>
		/// Variables are addressed either by column index or by id, both for single values and for
		/// runs. For a run, startPointNumber 10 with pointCount 5 asks for points 10 through 14.
		/// </summary>
		double GetNumericValue(int variableIndex, int pointNumber);
		double GetNumericValue(Guid variableId, int pointNumber);
		double[] GetNumericValues(int variableIndex, int startPointNumber, int pointCount);
		double[] GetNumericValues(Guid variableId, int startPointNumber, int pointCount);
		double GetValue(int pointIndex, ICurveAxis curveAxis, int yAxisIndex);
		DisplayValue GetValueDisplayPosition(int pointIndex, CurveAxis curveAxis, int yAxisIndex);
		bool IsForeground { get; set; }
		Guid MatrixId { get; }
		TransactedEventsManager MatrixEvents { get;}
		GraphCurveMoveType MoveType { get; set; }
		string OverriddenLegendText { get; set; }
		ResultsZone PreviousResultsZone { get; }
		ResultsFile ResultsFile { get; }
		ResultsMatrix OriginalResultsMatrix { get;}
		int NumberOfPoints { get;}
		int NumberOfCachedPoints { get;}
		int NumberOfVariables { get; }
		string SpecialCurveName { get; }
		bool IsSpecialCurve { get; }
		GraphCurveSelectionType SelectionType { get; set; }
		bool UseOverriddenLegendText { get; set; }
		Guid ZoneId { get; }
		Guid FileId { get; }
		bool DoShowProperties { get; set; }
		ResultsZone Zone { get; }
		List<Guid> RestrictVariableIds { get; set; }
    }

	/// <summary>
	/// Y shift factors are reachable either by variable id or by Y axis index plus Y variable
	/// index. ResetShiftFactors resets every stored factor.
	/// </summary>
	public interface IGraphResultsMatrixShiftFactors
	{
		double XShiftFactor { get; set; }
		double GetYShiftFactor(Guid variableId);
		double GetYShiftFactor(int yAxisIndex, int yVariableIndex);
		void SetYShiftFactor(Guid variableId, double shiftFactor);
		void SetYShiftFactor(int yAxisIndex, int yVariableIndex, double shiftFactor);
        void ResetShiftFactors();
    }
}
