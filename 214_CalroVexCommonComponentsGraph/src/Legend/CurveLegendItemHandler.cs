namespace CalroVex.CommonComponents.Graph.Legend
{
	using System;

	using CalroVex.CommonComponents.General;
	using CalroVex.CommonComponents.Graph.Curves;


	#region --- class CurveLegendItemHandler : ILegendItemHandler ---

	/// <summary>
	/// Simple handler class that helps track legend item properties and the overrides used to modify them
	/// </summary>
	internal class CurveLegendItemHandler : ICurveLegendItemHandler
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CurveLegendItemHandler"/> class.
		/// </summary>
		/// <param name="curve">The curve to create a handler for.</param>
		/// <param name="mainGraph">Main graph object</param>
		public CurveLegendItemHandler(GraphCurve curve, MainGraph mainGraph)
		{
			// The curve itself is not checked for null; IsSelected, Select, the override lookups
			// and ToString all use it.
			CheckParameter.ForNull(mainGraph, "mainGraph");

			Curve = curve;
			this.MainGraph = mainGraph;
		}

        /// <summary>
        /// Creates a new CurveLegendItemHandler that can be used to read legend data from the file system.
        /// </summary>
        protected CurveLegendItemHandler()
        {
        }

		#region +++ properties +++

		#region ++++ IGraphLegend.Interfaces.ILegendItemHandler ++++

		/// <summary>
		/// Gets the <see cref="GraphCurve"/> of this curve.
		/// </summary>
		/// <value>The GraphCurve.</value>
		public GraphCurve Curve { get; private set; }

		/// <summary>
		/// Gets or sets <see cref="MainGraph"/> overall graph
		/// </summary>
		public MainGraph MainGraph { get; private set; }

		#endregion ++++ IGraphLegend.Interfaces.ILegendItemHandler ++++

		#region ++++ ISubSelection ++++

		/// <summary>
		/// Gets whether the curve is the one within the sub-selection ring belt.
		/// </summary>
		public bool IsSelected
		{
			// The selection is read live from the main graph, so it reflects clicks made in the
			// graph area as well.
			get { return MainGraph.IsCurveSelected(Curve); }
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
			// The second argument is passed as true on every legend-driven selection.
			MainGraph.SelectCurve(Curve, true);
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
			// Keyed by the curve object, unlike the file and zone handlers, which use Guid ids.
			return overrideCollection.Find(Curve);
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
			return overrideCollection.Add(Curve);
		}

		/// <summary>
		/// Retreives the override that matches this item from the override collection, deleting one if needed
		/// </summary>
		/// <param name="overrideCollection">Collection of overrides currently in use</param>
		/// <exception cref="ArgumentNullException">overrideList is null</exception>
		public void RemoveCurveOverride(CurveOverrideCollection overrideCollection)
		{
			// There is no null check here, unlike Find and Add.
			overrideCollection.Remove(Curve);
		}

		/// <summary>
		/// Replaces an override with a modified version that contains preview and like
		/// data but does not add a new undo point.
		/// </summary>
		/// <param name="overrideCollection">Collection of overrides currently in use</param>
		/// <param name="curveOverride">New override instance</param>
		public void ReplaceCurveOverride(CurveOverrideCollection overrideCollection, CurveOverride curveOverride)
		{
			overrideCollection.Replace(Curve, curveOverride);
		}

		/// <summary>
		/// Used to match handlers with this item from an alternative source - for example there might
		/// be multiple instances of the handler created for each item in a list and this matching method
		/// can help discover matching pairs.
		/// </summary>
		/// <param name="handler">Test item handler against this handler</param>
		/// <returns>True if matching</returns>
		public bool IsMatchingItem(ILegendItemHandler handler)
		{
			CurveLegendItemHandler handlerLegend = handler as CurveLegendItemHandler;
			// The check runs on the original argument after the as-cast.
			CheckParameter.ForAsFailure(handler, "handler");
			if (handlerLegend != null)
			{
				// Reference equality on the curve: two handlers match only when they hold the same
				// GraphCurve instance.
				return (Curve == handlerLegend.Curve);
			}

			return false;
		}

		/// <summary>
		/// Gets whether this item behaves like a special selection (such as covering the zone used in a
		/// calibration reference material). 
		/// </summary>
		/// <remarks>
		/// <para>
		/// Subselections for such items may not be resizable like normal legend
		/// items and instead only permit moving or may not support partial text or color overrides
		/// at all.
		/// </para>
		/// <para>
		/// Some legend items such as the ARC calibration regions represent a both
		/// a file <b>and</b> a region within that file - thus it is not practical to support partial
		/// width or partial color changes without affecting the whole region.
		/// </para>
		/// <para>
		/// By setting this property to true the legend will tell the user they can't make partial
		/// color changes for such curves.
		/// </para>
		/// </remarks>
		/// <exception cref="InvalidProgramException">Curve has no output parameters.</exception>
		public bool IsSpecialCurve
		{
			get
			{
				// A curve without a results matrix makes this getter throw instead of returning
				// false.
				CheckParameter.ForNull(Curve.GraphResultsMatrix, "Curve.GraphResultsMatrix");
				return Curve.GraphResultsMatrix.IsSpecialCurve;
			}
		}

		/// <summary>
		/// Gets a debugging description of this item.
		/// </summary>
		/// <returns>A debugging string</returns>
		[System.ComponentModel.Localizable(false)]
		public override string ToString()
		{
			// Throws if Curve is null, which the constructor allows.
			return "CurveLegendItemHandler " + Curve.ToString();
		}

		#endregion ++++ IGraphLegend.Interfaces.ILegendItemHandler ++++

		#endregion +++ methods +++

	}

	#endregion --- class CurveLegendItemHandler : ILegendItemHandler ---
}
