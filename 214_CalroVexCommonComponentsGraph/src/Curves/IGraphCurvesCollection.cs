/*
 * Holds the results matrices drawn as curves and is enumerated as IGraphResultsMatrix. Matrices
 * are added singly, as named special curves or as a whole results file, each with a selection and
 * move type. They are removed by matrix, by file or all at once. Grey state is kept as zone id
 * lists, a variable id list and a point range.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.Graph.Curves
{
	internal delegate void InitializeSchemeDelegate();

	internal delegate void MatrixChangedDelegate(MultipleEventArgs e);

	/// <summary>
	/// Summary description for IGraphCurvesCollection.
	/// </summary>
	public interface IGraphCurvesCollection : IEnumerable<IGraphResultsMatrix>
	{
		event EventHandler<CurveEventArgs> CurveMoved;

		int Count { get;}
		List<Guid> NonGreyCurveZoneIds { get; set; }
		List<Guid> HalfGreyCurveZoneIds { get; set; }
		List<Guid> HalfGreyVariableIds { get; set; }
		int[] HalfGreyPointRange { get; set; }

		IGraphResultsMatrix this[int index] { get; }
		/// <summary>
		/// The int-returning Add overloads default to Points selection and None movement, so a
		/// plain Add gives a curve whose points can be picked but not moved.
		/// </summary>
		int Add(ResultsMatrix resultsMatrix, GraphCurveSelectionType selectionType = GraphCurveSelectionType.Points, GraphCurveMoveType moveType = GraphCurveMoveType.None);
		int Add(IGraphResultsMatrix resultsMatrix, GraphCurveSelectionType selectionType = GraphCurveSelectionType.Points, GraphCurveMoveType moveType = GraphCurveMoveType.None);
		void Add(ResultsFile resultsFile, GraphCurveSelectionType selectionType = GraphCurveSelectionType.Points, GraphCurveMoveType moveType = GraphCurveMoveType.None);

		/// <summary>
		/// restrictVariableIds defaults to null when the caller passes none.
		/// </summary>
		int AddSpecialCurve(ResultsMatrix resultsMatrix, [Localizable(false)] string specialCurveName, GraphCurveSelectionType selectionType = GraphCurveSelectionType.Points, GraphCurveMoveType moveType = GraphCurveMoveType.None, List<Guid> restrictVariableIds = null);
		int AddSpecialCurve(IGraphResultsMatrix resultsMatrix, string specialCurveName, GraphCurveSelectionType selectionType = GraphCurveSelectionType.Points, GraphCurveMoveType moveType = GraphCurveMoveType.None);

		void Remove(ResultsMatrix resultsMatrix);
		void Remove(ResultsFile resultsFile);
		void RemoveAll();

		bool Contains(ResultsMatrix resultsMatrix);
		IGraphResultsMatrix Find(ResultsMatrix resultsMatrix);

		/// <summary>
		/// SuspendUpdateAvailableVariables pairs with ResumeUpdateAvailableVariables. Resume takes
		/// the zones added and whether any were removed while suspended.
		/// </summary>
		void SuspendUpdateAvailableVariables();
		void ResumeUpdateAvailableVariables(List<Guid> addedZones, bool anyRemoved);
	}
}
