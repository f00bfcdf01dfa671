namespace CalroVex.CommonComponents.Graph.Legend
{
	using System;

	using CalroVex.CommonComponents.General;
	using CalroVex.CommonComponents.Graph.Curves;


	#region --- class FileLegendItemHandler : ILegendItemHandler ---

	/// <summary>
	/// Simple handler class that helps track legend item properties and the overrides used to modify them
	/// </summary>
	internal class FileLegendItemHandler : ICurveLegendItemHandler
	{
		/// <summary>
		/// Initializes a new instance of the FileLegendItemHandler class.
		/// </summary>
		/// <param name="resultsMatrix"><see cref="IGraphResultsMatrix"/> involved with this legend</param>
		/// <param name="mainGraph"><see cref="MainGraph"/> used to draw public curves</param>
		public FileLegendItemHandler(IGraphResultsMatrix resultsMatrix, MainGraph mainGraph)
		{
			// check parameter
			CheckParameter.ForNull(resultsMatrix, "resultsMatrix");
			// Both arguments are required, because FileId and IsSelected read through them.
			CheckParameter.ForNull(mainGraph, "mainGraph");

			ResultsMatrix = resultsMatrix;
			this.MainGraph = mainGraph;
		}

		#region +++ properties +++

		#region ++++ IGraphLegend.Interfaces.ILegendItemHandler ++++

		/// <summary>
		/// Gets or sets <see cref="IGraphResultsMatrix"/> for this legend
		/// </summary>
		private IGraphResultsMatrix ResultsMatrix { get; set; }

		/// <summary>
		/// Gets or sets <see cref="MainGraph"/> overall graph
		/// </summary>
		public MainGraph MainGraph { get; private set; }

		/// <summary>
		/// Gets id of the file this curve is for.
		/// <see cref="IGraphCurve.FileId"/>.
		/// </summary>
		public Guid FileId
		{
			// Overrides and matching are keyed by file id, so all curves of one file share one
			// override.
			get { return ResultsMatrix.FileId; }
		}

		/// <summary>
		/// A curve must be selected for proper external operation.
		/// Get focus from main graph by calling <see cref="MainGraph.SelectFile"/>
		/// </summary>
		public GraphCurve Curve { get; private set; }

		#endregion ++++ IGraphLegend.Interfaces.ILegendItemHandler ++++

		#region ++++ ISubSelection ++++

		/// <summary>
		/// Gets whether the file is selected (ISubSelection)
		/// </summary>
		public bool IsSelected
		{
			get { return MainGraph.IsFileSelected(ResultsMatrix); }
		}

		#endregion ++++ ISubSelection ++++

		#endregion +++ properties +++

		#region +++ methods +++

		#region ++++ ISubSelection ++++

		/// <summary>
		/// Selects this item as if it were selected with a mouse up in the graph area
		/// </summary>
		public void Select()
		{
			// Curve is null until Select runs. The double cast defers any type mismatch until run
			// time.
			Curve = (GraphCurve)(object)MainGraph.SelectFile(ResultsMatrix);
		}

		#endregion ++++ ISubSelection ++++

		#region ++++ IGraphLegend.Interfaces.ILegendItemHandler ++++

		/// <summary>
		/// Retreives the override that matches this item from the override collection
		/// </summary>
		/// <param name="overrideCollection">Collection of overrides currently in use</param>
		/// <returns>The override that matches this legend item</returns>
		/// <exception cref="ArgumentNullException">overrideList is null</exception>
		public CurveOverride FindCurveOverride(CurveOverrideCollection overrideCollection)
		{
			CheckParameter.ForNull(overrideCollection, "overrideCollection");
			// Looked up by file id, so every curve drawn from this file shares the one override.
			return overrideCollection.Find(FileId);
		}

		/// <summary>
		/// Retreives the override that matches this item from the override collection, adding one if needed
		/// </summary>
		/// <param name="overrideCollection">Collection of overrides currently in use</param>
		/// <returns>The override that matches this legend item - a new item will be created and added to the
		/// override list if needed.</returns>
		/// <exception cref="ArgumentNullException">overrideList is null</exception>
		public CurveOverride AddCurveOverride(CurveOverrideCollection overrideCollection)
		{
			CheckParameter.ForNull(overrideCollection, "overrideCollection");
			return overrideCollection.Add(FileId);
		}

		/// <summary>
		/// Retreives the override that matches this item from the override collection, deleting one if needed
		/// </summary>
		/// <param name="overrideCollection">Collection of overrides currently in use</param>
		/// <exception cref="ArgumentNullException">overrideList is null</exception>
		public void RemoveCurveOverride(CurveOverrideCollection overrideCollection)
		{
			// There is no null check here, unlike Find and Add.
			overrideCollection.Remove(FileId);
		}

		/// <summary>
		/// Replaces an override with a modified version that contains preview and like
		/// data but does not add a new undo point.
		/// </summary>
		/// <param name="overrideCollection">Collection of overrides currently in use</param>
		/// <param name="curveOverride">New override instance</param>
		public void ReplaceCurveOverride(CurveOverrideCollection overrideCollection, CurveOverride curveOverride)
		{
			overrideCollection.Replace(FileId, curveOverride);
		}

		/// <summary>
		/// Used to match handlers with this item from an alternative source - for example there might
		/// be multiple instances of the handler created for each item in a list and this matching method
		/// can help discover matching pairs.
		/// </summary>
		/// <param name="handler">Test item handler against this handler</param>
		/// <returns>True if matching, else false (ie different curves, files, titles...etc)</returns>
		public bool IsMatchingItem(ILegendItemHandler handler)
		{
			FileLegendItemHandler handlerLegend = handler as FileLegendItemHandler;
			// The check runs on the original argument after the as-cast.
			CheckParameter.ForAsFailure(handler, "handler");
			if (handlerLegend != null)
			{
				// Matching is by file id, so separate handler instances for the same file count as
				// equal.
				return (FileId == handlerLegend.FileId);
			}

			return false;
		}

		/// <summary>
		/// Gets whether this item behaves like a special selection (such as covering the zone used in a
		/// calibration reference material). Subselections for such items may not
		/// </summary>
		public bool IsSpecialCurve
		{
			get { return false; }
		}

		/// <summary>
		/// Gets a debugging description of this item.
		/// </summary>
		/// <returns>A debugging string</returns>
		[System.ComponentModel.Localizable(false)]
		public override string ToString()
		{
			return "FileLegendItemHandler " + FileId.ToString();
		}

		#endregion ++++ IGraphLegend.Interfaces.ILegendItemHandler ++++

		#endregion +++ methods +++

	}

	#endregion --- class FileLegendItemHandler : ILegendItemHandler ---
}
