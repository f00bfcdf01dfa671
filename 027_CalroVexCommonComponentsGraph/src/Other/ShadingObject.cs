using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;

using Immutable2;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Cursor;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;

namespace CalroVex.CommonComponents.Graph.Other
	{
	/// <summary>
	/// Graph object that defines a shaded area (or polygon) bounded by x and y boundaries with various lines or curves
	/// </summary>
	public class ShadingObject : GraphBaseObject, IShading, IVersionable
		{
		private const int SerializationVersion = 1;

		public static Color DefaultFillColor = Color.FromArgb(50, Color.Bisque);
		private TAColor _fillColor = new TAColor(DefaultFillColor);
		private readonly List<ShadingEdge> _edges = new List<ShadingEdge>();

		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="parent">The parent Decom graph</param>
		public ShadingObject(MainGraph parent)
			: base(parent, GraphObjectActions.None, false)
			{
			HasProperties = false;
			}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="parent">The parent Decom graph</param>
		/// <param name="xAxis">The x axis for this shading</param>
		/// <param name="yAxis">The y axis for this shading</param>
		/// <param name="xStart">The start position on the x axis</param>
		/// <param name="yStart">The start position on the y axis</param>
		/// <param name="curves">Defined curves used as inital boundaries</param>
		/// <param name="fillColor">The color of the shaded area</param>
		public ShadingObject(MainGraph parent, IAxis xAxis, IAxis yAxis, double xStart, double yStart, IGraphCurve[] curves, Color fillColor)
			: base(parent, GraphObjectActions.None, false)
			{
			HasProperties = false;

			XAxis = xAxis;
			YAxis = yAxis;
			XStart = xStart;
			YStart = yStart;
			AddCurves(curves, false);

			_fillColor = new TAColor(fillColor);
			}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="parent">The parent Decom graph</param>
		/// <param name="xAxis">The x axis for this shading</param>
		/// <param name="yAxis">The y axis for this shading</param>
		/// <param name="xStart">The start position on the x axis</param>
		/// <param name="yStart">The start position on the y axis</param>
		/// <param name="fillColor">The color of the shaded area</param>
		public ShadingObject(MainGraph parent, IAxis xAxis, IAxis yAxis, double xStart, double yStart, Color fillColor)
			: this(parent, xAxis, yAxis, xStart, yStart, new IGraphCurve[0], fillColor)
			{
			}
		#endregion

		#region Properties

		/// <summary>
		/// Property: The fill color
		/// </summary>
		public Color FillColor
			{
			get
				{
				return _fillColor.Color;
				}
			set
				{
				if (_fillColor.Color != value)
					{
					_fillColor = new TAColor(value);
					ParentInvalidate();
					}
				}
			}

		/// <summary>
		/// Return the object type
		/// </summary>
		[Browsable(false)]
		public override GraphObjectType ObjectType
			{
			get
				{
				return GraphObjectType.ShadingObject;
				}
			}

		/// <summary>
		/// Return the object drawing part
		/// </summary>
		[Browsable(false)]
		public override DrawingPart ObjectDrawingPart
			{
			get
				{
				return DrawingPart.Shading;
				}
			}

		/// <summary>
		/// Return the collection of defined edges
		/// </summary>
		public ReadOnlyCollection<ShadingEdge> Edges
			{
			get
				{
				return new ReadOnlyCollection<ShadingEdge>(_edges);
				}
			}

		/// <summary>
		/// Property: Are boundary curves valid/complete
		/// </summary>
		public bool IsValid
			{
			get
				{
				bool isValid = true;

				AxisDefinition xAxisDefinition = XAxis as AxisDefinition;
				AxisDefinition yAxisDefinition = YAxis as AxisDefinition;
				// Both axes must be axis definitions and visible. Beyond that, each curve edge
				// must still have its X variable on its X axis and its Y variable among the
				// displayed ones; non-curve edges are not checked.
				if ((xAxisDefinition != null) && (xAxisDefinition.IsVisible) && (yAxisDefinition != null) && (yAxisDefinition.IsVisible))
					{
					foreach (ShadingEdge edge in _edges)
						{
						if (edge.IsCurve)
							{
							if (! edge.Curve.XAxis.Axis.ContainsVariable(edge.Curve.XAxis.Variable.Id))
								{
								isValid = false;
								break;
								}
							if (! edge.Curve.YAxis.Axis.DisplayedVariables.Contains(edge.Curve.YAxis.Variable))
								{
								isValid = false;
								break;
								}
							}
						}
					}
				else
					{
					isValid = false;
					}
				return isValid;
				}
			}

		/// <summary>
		/// Property: The fast serialize load object
		/// </summary>
		public ShadingObjectLoad LoadedObject
			{
			get;
			set;
			}

		/// <summary>
		/// Property: The visibility of this shading any time prior to experiment being associated to the decom
		/// </summary>
		public OriginalVisibility OriginallyVisible
			{
			get;
			set;
			}
		#endregion

		#region Public properties
		/// <summary>
		/// Property: This shadings X axis
		/// </summary>
		[Browsable(false)]
		public IAxis XAxis
			{
			get;
			private set;
			}

		/// <summary>
		/// Property: The X minimum value 
		/// </summary>
		[Browsable(false)]
		public double XMin
			{
			get;
			private set;
			}

		/// <summary>
		/// Property: The X maximum value
		/// </summary>
		[Browsable(false)]
		public double XMax
			{
			get;
			private set;
			}

		/// <summary>
		/// Property: The XStart value
		/// </summary>
		[Browsable(false)]
		public double XStart
			{
			get;
			private set;
			}

		/// <summary>
		/// Property: This shadings Y axis
		/// </summary>
		[Browsable(false)]
		public IAxis YAxis
			{
			get;
			private set;
			}

		/// <summary>
		/// Property: The Y minimum value
		/// </summary>
		[Browsable(false)]
		public double YMin
			{
			get;
			private set;
			}

		/// <summary>
		/// Property: The Y maximum value
		/// </summary>
		[Browsable(false)]
		public double YMax
			{
			get;
			private set;
			}

		/// <summary>
		/// Property: The YStart value
		/// </summary>
		[Browsable(false)]
		public double YStart
			{
			get;
			private set;
			}
		#endregion

		#region Public methods
		/// <summary>
		/// Set the start and end value along the X axis that this object encompasses or NaN to use graph bounderies
		/// </summary>
		/// <param name="xMinNew">The new minimum value or NaN</param>
		/// <param name="xMaxNew">The new maximum value or NaN</param>
		public void SetXMinAndMax(double xMinNew, double xMaxNew)
			{
			bool bDirty = false;

			// The old limit must still be in XMin when UpdateMinOrMax runs, because it uses that
			// value to decide whether a line edge already exists; so the assignment comes after
			// the call.
			if (! DoubleRange.AreValuesEqual(XMin, xMinNew))
				{
				UpdateMinOrMax(XAxis, XMin, xMinNew, ShadingEdgeLineType.Vertical, 0);
				XMin = xMinNew;
				bDirty = true;
				}

			if (! DoubleRange.AreValuesEqual(XMax, xMaxNew))
				{
				UpdateMinOrMax(XAxis, XMax, xMaxNew, ShadingEdgeLineType.Vertical, 1);
				XMax = xMaxNew;
				bDirty = true;
				}

			if (bDirty)
				{
				// Cached positions are cleared before the repaint so the display recomputes them
				// from the new limits.
				ShadingDisplay display = DisplayObject as ShadingDisplay;
				if (display != null)
					{
					display.ClearCachedPositions();
					}

				ParentInvalidate();
				}
			}

		/// <summary>
		/// Set the start and end value along the Y axis that this shading object encompasses or NaN to use graph bounderies
		/// </summary>
		/// <param name="yMinNew">The new minimum value or NaN</param>
		/// <param name="yMaxNew">The new maximum value or NaN</param>
		public void SetYMinAndMax(double yMinNew, double yMaxNew)
			{
			bool bDirty = false;

			// The same ordering rule as for X applies: UpdateMinOrMax must see the old YMin before
			// it is overwritten.
			if (! DoubleRange.AreValuesEqual(YMin, yMinNew))
				{
				UpdateMinOrMax(YAxis, YMin, yMinNew, ShadingEdgeLineType.Horizontal, 0);
				YMin = yMinNew;
				bDirty = true;
				}

			if (! DoubleRange.AreValuesEqual(YMax, yMaxNew))
				{
				UpdateMinOrMax(YAxis, YMax, yMaxNew, ShadingEdgeLineType.Horizontal, 1);
				YMax = yMaxNew;
				bDirty = true;
				}

			if (bDirty)
				{
				ShadingDisplay display = DisplayObject as ShadingDisplay;
				if (display != null)
					{
					display.ClearCachedPositions();
					}

				ParentInvalidate();
				}
			}

		/// <summary>
		/// Set the start values for the shading
		/// </summary>
		/// <param name="xStartNew">The new X start value</param>
		/// <param name="yStartNew">The new Y start value</param>
		public void SetStartPosition(double xStartNew, double yStartNew)
			{
			bool dirty = false;

			if (! DoubleRange.AreValuesEqual(XStart, xStartNew))
				{
				XStart = xStartNew;
				dirty = true;
				}

			if (! DoubleRange.AreValuesEqual(YStart, yStartNew))
				{
				YStart = yStartNew;
				dirty = true;
				}

			if (dirty)
				{
				ShadingDisplay display = DisplayObject as ShadingDisplay;
				if (display != null)
					{
					display.ClearCachedPositions();
					}

				ParentInvalidate();
				}
			}

		/// <summary>
		/// Add a curve to the shading edge
		/// </summary>
		/// <param name="curve">The curve to add</param>
		public void AddCurve(IGraphCurve curve)
			{
			if (curve != null)
				{
				AddEdge(new ShadingEdge(curve));
				}
			}

		/// <summary>
		/// Add a curve to the shading edge
		/// </summary>
		/// <param name="resultsMatrix">The curve to add</param>
		public void AddCurve(IGraphResultsMatrix resultsMatrix)
			{
			if (resultsMatrix != null)
				{
				// Uses the first displayed Y variable, so the Y axis must display at least one
				// variable.
				AddEdge(new ShadingEdge(new GraphCurve(resultsMatrix, XAxis, XAxis.GetDisplayedVariableWithOverride(0),
					YAxis, YAxis.DisplayedVariables[0])));
				}
			}

		/// <summary>
		/// Add a curve to the shading edge
		/// </summary>
		/// <param name="resultsMatrix">The curve to add</param>
		/// <param name="yVariableId">The Y Variable for the curve</param>
		public void AddCurve(IGraphResultsMatrix resultsMatrix, Guid yVariableId)
			{
			// No edge is added if the Y axis does not know the variable id or the matrix is null.
			IVariableDisplay yVariable = YAxis.FindVariable(yVariableId);
			if (yVariable != null)
				{
				if (resultsMatrix != null)
					{
					AddEdge(new ShadingEdge(new GraphCurve(resultsMatrix, XAxis, XAxis.GetDisplayedVariableWithOverride(0), YAxis, yVariable)));
					}
				}
			}

		/// <summary>
		/// Add an edge to the shading object
		/// </summary>
		/// <param name="edge">The edge to add</param>
		public void AddEdge(ShadingEdge edge)
			{
			if (edge != null)
				{
				_edges.Add(edge);
				// The graph is repainted only when the shading is visible.
				if (Visible)
					{
					ParentInvalidate();
					}
				}
			}

		/// <summary>
		/// Add an edge to the shading object
		/// </summary>
		/// <param name="graphObject">The boundary object to add</param>
		public void AddEdge(IGraphBaseObject graphObject)
			{
			if (graphObject != null)
				{
				ShadingEdge edge = new ShadingEdge(graphObject);
				if (edge.IsCursor)
					{
					GraphCursor cursor = graphObject as GraphCursor;
					if (cursor != null)
						{
						cursor.CursorMoved += CursorCursorMoved;
						}
					}
				else
					{
					GraphBaseObject baseObject = graphObject as GraphBaseObject;
					if (baseObject != null)
						{
						baseObject.PositionChanged += DrawingObjectPositionChanged;
						}
					}
				AddEdge(edge);
				}
			}

		/// <summary>
		/// Remove a specific curve from the shading
		/// </summary>
		/// <param name="curve">The curve to remove</param>
		public void RemoveCurve(IGraphCurve curve)
			{
			RemoveCurve(curve, true);
			}

		/// <summary>
		/// Remove a specific curve from the shading
		/// </summary>
		/// <param name="curve">The curve to remove</param>
		/// <param name="forceUpdate">Update the graph after removal</param>
		public void RemoveCurve(IGraphCurve curve, bool forceUpdate)
			{
			// Removes only the first matching edge and stops, since changing the list inside the
			// foreach would otherwise throw on the next step.
			foreach (ShadingEdge storedEdge in _edges)
				{
				if (storedEdge.IsCurve)
					{
					if (curve == storedEdge.Curve)
						{
						_edges.Remove(storedEdge);
						break;
						}
					}
				}
			ParentInvalidate();
			}

		/// <summary>
		/// Remove a specific curve from the shading
		/// </summary>
		/// <param name="resultsMatrix">The curve to remove</param>
		/// <param name="forceUpdate">Update the graph after removal</param>
		public void RemoveCurve(IGraphResultsMatrix resultsMatrix, bool forceUpdate = true)
		{
			foreach (ShadingEdge storedEdge in _edges)
			{
				if (storedEdge.IsCurve)
				{
				}
			}
			ParentInvalidate();
		}

		/// <summary>
		/// Remove a specific boundary object from the shading
		/// </summary>
		/// <param name="graphObject">The boundary object to remove</param>
		/// <param name="forceUpdate">Update the graph after removal</param>
		public void RemoveEdge(IGraphBaseObject graphObject, bool forceUpdate = true)
			{
			foreach (ShadingEdge storedEdge in _edges)
				{
				if (! storedEdge.IsCurve)
					{
					if (graphObject == storedEdge.GraphObject)
						{
						_edges.Remove(storedEdge);
						break;
						}
					}
				}
			ParentInvalidate();
			}

		/// <summary>
		/// Remove the supplied edge
		/// </summary>
		/// <param name="edgeToRemove">The edge to remove</param>
		/// <param name="forceUpdate">Force an update to repaint the graph</param>
		public void RemoveEdge(ShadingEdge edgeToRemove, bool forceUpdate)
			{
			// Edges are compared by reference, so an equal but separate ShadingEdge instance is
			// not removed.
			foreach (ShadingEdge storedEdge in _edges)
				{
				if (storedEdge == edgeToRemove)
					{
					_edges.Remove(storedEdge);
					break;
					}
				}
			if (forceUpdate)
				{
				ParentInvalidate();
				}
			}

		/// <summary>
		/// Remove all curves from this shading
		/// </summary>
		public void ClearEdges()
			{
			ClearEdges(true);
			}

		/// <summary>
		/// Remove all curves from this shading
		/// </summary>
		/// <param name="forceUpdate">True to update the screen; false to not force an update</param>
		public void ClearEdges(bool forceUpdate)
			{
			// Detaches the cursor and position handlers before clearing so removed edges no longer
			// trigger repaints; curve edges go through the non-cursor branch, where the cast
			// simply yields null.
			foreach (ShadingEdge storedEdge in _edges)
				{
				if (storedEdge.IsCursor)
					{
					GraphCursor cursor = storedEdge.GraphObject as GraphCursor;
					if (cursor != null)
						{
						cursor.CursorMoved -= CursorCursorMoved;
						}
					}
				else
					{
					GraphBaseObject graphObject = storedEdge.GraphObject as GraphBaseObject;

					if (graphObject != null)
						{
						graphObject.PositionChanged -= DrawingObjectPositionChanged;
						}
					}
				}

			_edges.Clear();
			if (forceUpdate)
				{
				ParentInvalidate();
				}
			}

		/// <summary>
		/// Is a specific curve used in this shading
		/// </summary>
		/// <param name="curve">The curve to check</param>
		/// <returns>True if contained; false otherwise</returns>
		public bool ContainsCurve(IGraphCurve curve)
			{
			bool contains = false;

			foreach (ShadingEdge storedEdge in _edges)
				{
				if (storedEdge.IsCurve)
					{
					if (curve == storedEdge.Curve)
						{
						contains = true;
						break;
						}
					}
				}

			return contains;
			}

		/// <summary>
		/// Is a specific curve used in this shading
		/// </summary>
		/// <param name="edgeToFind">The edge to locate</param>
		/// <returns>True if contained; false otherwise</returns>
		public bool ContainsEdge(ShadingEdge edgeToFind)
			{
			bool contains = false;

			foreach (ShadingEdge storedEdge in _edges)
				{
				if (storedEdge == edgeToFind)
					{
					contains = true;
					break;
					}
				}

			return contains;
			}

		/// <summary>
		/// Is a specific matrix curve used in this shading >
		/// </summary>
		/// <param name="matrix">The curve to check</param>
		/// <returns>True if contained; false otherwise</returns>
		public bool ContainsCurve(GraphResultsMatrix matrix)
			{
			bool contains = false;

			foreach (ShadingEdge storedEdge in _edges)
				{
				if (storedEdge.IsCurve)
					{
					if (storedEdge.Curve.GraphResultsMatrix == matrix)
						{
						contains = true;
						break;
						}
					}
				}

			return contains;
			}

		/// <summary>
		/// Is a specific curve used in this shading
		/// </summary>
		/// <param name="boundingObject">The curve to check</param>
		/// <returns>True if contained; false otherwise</returns>
		public bool ContainsBoundingObject(IGraphBaseObject boundingObject)
			{
			bool contains = false;

			foreach (ShadingEdge storedEdge in _edges)
				{
				if (! storedEdge.IsCurve)
					{
					if (boundingObject == storedEdge.GraphObject)
						{
						contains = true;
						break;
						}
					}
				}

			return contains;
			}

		/// <summary>
		/// Locate an edge line
		/// </summary>
		/// <param name="lineType">The edge line type</param>
		/// <param name="id">The line id</param>
		/// <returns>The located shading edge</returns>
		public ShadingEdge FindEdge(ShadingEdgeLineType lineType, int id)
		{
			// Only local line edges are searched; the id tells the min line (0) apart from the max
			// line (1) of the same line type.
			ShadingEdge foundLine = null;

			foreach (ShadingEdge storedEdge in _edges)
				{
				if (storedEdge.IsLocalLine)
					{
					if (storedEdge.EdgeLineType == lineType)
						{
						if (storedEdge.Id == id)
							{
							foundLine = storedEdge;
							break;
							}
						}
					}
				}

			return foundLine;
			}
		#endregion

		#region Event handling
		private void DrawingObjectPositionChanged(object sender, EventArgs e)
			{
			ShadingDisplay display = DisplayObject as ShadingDisplay;
			if (display != null)
				{
				display.ClearCachedPositions();
				}
			ParentInvalidate();
			}

		/// <summary>
		/// A cursor move only clears cached positions and does not repaint on its own, unlike
		/// DrawingObjectPositionChanged.
		/// </summary>
		private void CursorCursorMoved(object sender, GraphCursorMovedEventArgs e)
			{
			ShadingDisplay display = DisplayObject as ShadingDisplay;
			if (display != null)
				{
				display.ClearCachedPositions();
				}
			}
		#endregion

		#region Internal or protected methods
		/// <summary>
		/// Add the supplied curves to the shadding object
		/// </summary>
		/// <param name="curves">The curves to add</param>
        /// <param name="forceUpdate">True to update the display; false to simply store the curve</param>
		public void AddCurves(IGraphCurve[] curves, bool forceUpdate)
			{
			// Any existing edges are replaced, not added to. Curves whose axes are not this
			// shading's X and Y axes are skipped, and if either axis is null no curves are added
			// at all.
			ClearEdges(false);
			if ((YAxis != null) && (XAxis != null))
				{
				foreach (IGraphCurve curve in curves)
					{
					if ((curve.XAxis.Axis == XAxis) && (curve.YAxis.Axis == YAxis))
						{
						AddCurve(curve);
						}
					}
				}
			if (forceUpdate)
				{
				ParentInvalidate();
				}
			}

		/// <summary>
		/// Add the current x axis as a boundary
		/// </summary>
		public void AddXAxisAsBoundary()
			{
			AddEdge(XAxis as AxisDefinition);
			}

		/// <summary>
		/// Add the current y axis as a boundary
		/// </summary>
		public void AddYAxisAsBoundary()
			{
			AddEdge(YAxis as AxisDefinition);
			}

        /// <summary>
        /// Reinstate access to a graph curve after a new graph curve has been created
        /// </summary>
        /// <param name="curve">The current curve</param>
        public void Reinstate(GraphCurve curve)
            {
            // Does nothing unless a load is pending. Each newly created curve is offered here, and
            // any stored curve edge whose matrix id matches is pointed at it; the edges are only
            // added later by CompleteReinstate.
            if (LoadedObject != null)
                {
                // Axes are taken from the first reinstated curve only when none were set, so a
                // shading loaded through the parameterless constructor gets its axes here.
                XAxis ??= curve.XAxis.Axis;

                YAxis ??= curve.YAxis.Axis;

                // Reset axis curve from loaded object
                foreach (ShadingEdgeStore storedEdge in LoadedObject.Edges)
                    {
                    if (storedEdge.IsCurve)
                        {
                        if (storedEdge.MatrixId == curve.GraphResultsMatrix.MatrixId)
                            {
                            storedEdge.Curve = curve;
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Complete the reinstate process
        /// </summary>
        /// <param name="makeShadingVisible">True to make the shading visible; false to leave as is</param>
        public void CompleteReinstate(bool makeShadingVisible)
            {
            // Applies the pending load once. Any edge that is not a curve with a defined curve
            // makes the whole load be dropped and leaves the shading with no edges, because graph
            // objects and local lines cannot be restored from the store.
            if (LoadedObject != null)
                {
                bool curvesFound = true;

                // Reset axis curves from loaded object
                foreach (ShadingEdgeStore storedEdge in LoadedObject.Edges)
                    {
                    if (storedEdge.IsCurve)
                        {
                        if (storedEdge.Curve.IsDefined)
                            {
                            AddCurve(storedEdge.Curve);
                            }
                        else
                            {
                            curvesFound = false;
                            }
                        }
                    else if (storedEdge.IsGraphObject)
                        {
                        curvesFound = false;
                        }
                    else if (storedEdge.IsLocalLine)
                        {
                        curvesFound = false;
                        }
                    }

                if (! curvesFound)
                    {
                    // On failure the stored limits, start values and colour are not applied, so
                    // the shading keeps its current values.
                    ClearEdges();
                    }
                else
                    {
                    XMin = LoadedObject.XMin;
                    XMax = LoadedObject.XMax;
                    XStart = LoadedObject.XStart;
                    YMin = LoadedObject.YMin;
                    YMax = LoadedObject.YMax;
                    YStart = LoadedObject.YStart;
                    FillColor = LoadedObject.FillColor.Color;

                    // Visibility is restored only when the caller asks for it and the file
                    // recorded the shading as visible.
                    if (makeShadingVisible && (OriginallyVisible == OriginalVisibility.FromFileVisible))
                        {
                        Visible = true;
                        }
                    }

                // No longer needed here
                LoadedObject = null;
                }
            }

        /// <summary>
        /// Retrieve the required size for this object
        /// </summary>
        /// <param name="graphics">The graphics object to use</param>
        /// <param name="whatToDraw">What objects to be drawn</param>
        /// <returns>The required size</returns>
        public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
			{
			return CalculatePosition(graphics).Size;
			}

		/// <summary>
		/// Calculate this objects position
		/// </summary>
		/// <returns>The objects position</returns>
		public RectangleF CalculatePosition(Graphics graphics)
			{
			AxisDefinition xAxisDefinition = XAxis as AxisDefinition;
			AxisDefinition yAxisDefinition = YAxis as AxisDefinition;
			if ((xAxisDefinition != null) && (yAxisDefinition != null) && 
				(xAxisDefinition.ScaleCalculated) && (yAxisDefinition.ScaleCalculated))
				{
				double xLeft = xAxisDefinition.DisplayValueToDisplayPosition(XMin);
				double xRight = xAxisDefinition.DisplayValueToDisplayPosition(XMax);
				double yTop = yAxisDefinition.DisplayValueToDisplayPosition(YMin);
				double yBottom = yAxisDefinition.DisplayValueToDisplayPosition(YMax);

				// Y display positions can run either way, so the top is the smaller of the two
				// positions and the height is their absolute difference. Example: yTop=300 and
				// yBottom=100 give Y=100 and height 200. The width is not made positive, so XMax
				// left of XMin gives a negative width.
				return new RectangleF((float) xLeft, (float) Math.Min(yTop, yBottom), (float) (xRight - xLeft), (float) Math.Abs(yBottom - yTop));
				}

			Trace.WriteLine("ShadingObject CalculatePosition - scale not set up");
			// Without calculated scales on both axes the size is empty and a trace line is
			// written.
			return RectangleF.Empty;
			}

		/// <summary>
		/// Set position of the object
		/// </summary>
		/// <param name="xMinPosition">The position for the X minimum value</param>
		/// <param name="xMaxPosition">The position for the X maximum value</param>
		/// <param name="yMinPosition">The position for the Y minimum value</param>
		/// <param name="yMaxPosition">The position for the Y maximum value</param>
		public void SetPosition(float xMinPosition, float xMaxPosition, float yMinPosition, float yMaxPosition)
			{
			AxisDefinition xAxisDefinition = XAxis as AxisDefinition;
			AxisDefinition yAxisDefinition = YAxis as AxisDefinition;
			if ((xAxisDefinition != null) && (yAxisDefinition != null) &&
				(xAxisDefinition.ScaleCalculated) && (yAxisDefinition.ScaleCalculated))
				{
				XMin = xAxisDefinition.DisplayPositionToDisplayValue(xMinPosition, AxisValueType.ActualValue);
				XMax = xAxisDefinition.DisplayPositionToDisplayValue(xMaxPosition, AxisValueType.ActualValue);
				YMin = yAxisDefinition.DisplayPositionToDisplayValue(yMinPosition, AxisValueType.ActualValue);
				YMax = yAxisDefinition.DisplayPositionToDisplayValue(yMaxPosition, AxisValueType.ActualValue);

				// The values are swapped so YMin ≤ YMax whichever way the positions came in; X is
				// not reordered.
				if (YMin > YMax)
					{
					double temp = YMin;
					YMin = YMax;
					YMax = temp;
					}
				}
			}

		/// <summary>
		/// Called from MainGraph prior to drawing this graph object
		/// </summary>
		/// <param name="graphics">The graphics object to use</param>
		/// <param name="bounds">The bounds to set the object to</param>
        /// <param name="mainGraphDisplay">The parent graph</param>
        /// <param name="limitToClient">How to limit displaying object to client area</param>
        /// <param name="whatToDraw">What graph objects are to be drawn</param>
		/// <param name="ignoreWidthAndHeight">Ignore object width and height</param>
		/// <returns>The actual area covered</returns>
		public override RectangleF Position(Graphics graphics, RectangleF bounds, MainGraphDisplay mainGraphDisplay, LimitWithinFlags limitToClient, IGraphObjectsEnabled whatToDraw, bool ignoreWidthAndHeight = false)
			{
			CheckParameter.ForNull(mainGraphDisplay, null);
			CheckParameter.ForNull(mainGraphDisplay.MainGraph, null);

			RectangleF actual = CalculatePosition(graphics);
			// The display keeps client coordinates, while Location is kept in logical coordinates.
			DisplayObject.Location = actual;
			Location = mainGraphDisplay.MainGraph.ClientToLogical(actual);

			if (limitToClient != LimitWithinFlags.None)
				{
				LimitObjectToClient(mainGraphDisplay, limitToClient);
				}

			// Returns the bounds unchanged rather than the area calculated above.
			return bounds;
			}

		/// <summary>
		/// Does this shading object match the supplied that that the X/Y min and max are ignored
		/// </summary>
		/// <param name="shadingObject">The object to compare against</param>
		/// <returns>True if they match; false otherwise</returns>
		public bool SameEdges(ShadingObject shadingObject)
			{
			bool matches = true;

			// Two shadings with no edges never match. Otherwise every edge here must be found by
			// reference in the other and the counts must agree; duplicate edges could make unequal
			// lists pass.
			if (_edges.Count > 0 && _edges.Count == shadingObject._edges.Count)
				{
				foreach (ShadingEdge thisEdge in _edges)
					{
					if (! shadingObject.ContainsEdge(thisEdge))
						{
						matches = false;
						break;
						}
					}
				}
			else
				{
				matches = false;
				}

			return matches;
			}
		#endregion

		#region Private methods
		/// <summary>
		/// Update the edges based on a min or max change for an axis
		/// </summary>
		/// <param name="axis">The axis that changed</param>
		/// <param name="oldValue">The old value</param>
		/// <param name="newValue">The new value</param>
		/// <param name="lineType">The line type to create</param>
		/// <param name="edgeId">The edge id</param>
		private void UpdateMinOrMax(IAxis axis, double oldValue, double newValue, ShadingEdgeLineType lineType, int edgeId)
			{
			// Keeps the local vertical or horizontal line edge for a limit in step with the limit.
			// Id 0 is the min line and id 1 the max line. A NaN old value means no line exists
			// yet; a NaN new value removes the line so the graph boundary is used instead.
			if (axis != null)
				{
				ShadingEdge foundXEdge = null;

				if (! Double.IsNaN(oldValue))
					{
					foundXEdge = FindEdge(lineType, edgeId);
					}

				if (! Double.IsNaN(newValue))
					{
					AxisDefinition xAxisDefinition = axis as AxisDefinition;
					if (xAxisDefinition != null)
						{
						// The line stores a rounded display position, not an axis value, so it
						// must be recomputed whenever the axis scale changes.
						int newPosition = (int) Math.Round(xAxisDefinition.DisplayValueToDisplayPosition(newValue));
						if (foundXEdge != null)
							{
							foundXEdge.LineValue = newPosition;
							}
						else
							{
							AddEdge(new ShadingEdge(lineType, newPosition, edgeId));
							}
						}
					}
				else
					{
					if (foundXEdge != null)
						{
						RemoveEdge(foundXEdge, false);
						}
					}

				ParentInvalidate();
				}
			}

		/// <summary>
		/// Clean up
		/// </summary>
		/// <param name="isDisposing">True if disposing; false if called from destructor</param>
		protected override void Dispose(bool isDisposing)
			{
			if (isDisposing)
				{
				// Clears the edges without a repaint so event handlers are detached from the
				// boundary objects before the base dispose runs.
				if (_edges != null)
					{
					ClearEdges(false);
					}
				}

			base.Dispose(isDisposing);
			}

		/// <summary>
		/// Called when the visibility has changed
		/// </summary>
		protected override void OnVisibilityChanged()
			{
			// Visibility changes made while settings changes are ignored do not cause a repaint.
			if (! IgnoreSettingsChanged)
				{
				ParentInvalidate();
				}
			}

		/// <summary>
		/// Retrieve the tool tip text for the supplied screen position
		/// </summary>
		/// <param name="subSelection">The selected sub object</param>
		/// <returns>Tool tip text or null if none available</returns>
		public override string GetToolTipText(ISubSelection subSelection)
			{
			return null;
			}

		/// <summary>
		/// Call the parent invalidate
		/// </summary>
		private void ParentInvalidate()
			{
			if (Parent != null)
				{
				Parent.Invalidate(ForceUpdate.Yes);
				}
			}
        #endregion

        #region Serialization
        /// <summary>
        /// The identifier for the deserializer; if this object has a base object, this needs to change
        /// </summary>
        public Int16 ObjectTypeId
            {
            get
                {
                // This id tags the stream for the deserializer; changing it stops existing files
                // from being matched to this class.
                return 8757;
                }
            }


        /// <summary>
        /// Reads fields in the fixed legacy order that FastWriteContent emits: X flag and block, Y
        /// flag and block, fill colour, edge count, edges, then the base object. Changing the order
        /// on either side makes older files unreadable.
        /// </summary>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog? log, object? o)
            {
            ShadingObjectLoad loadedObject = new ShadingObjectLoad();

            loadedObject.XAxisDefined = reader.ReadBoolean();
            // The variable id, min, max and start are present only when the flag is true, so the
            // flag must be read before deciding whether to consume those 16 + 3×8 bytes.
            if (loadedObject.XAxisDefined)
                {
                byte[] guidBytes = reader.ReadBytes(16);
                loadedObject.XVariableId = new Guid(guidBytes);
                loadedObject.XMin = reader.ReadDouble();
                loadedObject.XMax = reader.ReadDouble();
                loadedObject.XStart = reader.ReadDouble();
                }
            loadedObject.YAxisDefined = reader.ReadBoolean();
            if (loadedObject.YAxisDefined)
                {
                byte[] guidBytes = reader.ReadBytes(16);
                loadedObject.YVariableId = new Guid(guidBytes);
                loadedObject.YMin = reader.ReadDouble();
                loadedObject.YMax = reader.ReadDouble();
                loadedObject.YStart = reader.ReadDouble();
                }

            // Fill color
            TAColor fillColor = default(TAColor);
            // If the colour fails to read, the edge count and edges are skipped and the whole read
            // reports failure.
            bool result = fillColor.Read(reader, log, o);
            if (result)
                {
                loadedObject.FillColor = fillColor;

                // Edges
                int count = reader.ReadInt32();
                // Stops at the first edge that fails to read, so only the edges read before it are
                // kept.
                for (int i = 0; i < count && result; i++)
                    {
                    ShadingEdgeStore edgeStore = new ShadingEdgeStore();
                    result = edgeStore.Read(reader, log, o);
                    if (result)
                        {
                        loadedObject.Edges.Add(edgeStore);
                        }
                    }
                }

            // The loaded values are not applied here; they wait in LoadedObject until Reinstate
            // has matched the stored matrix ids to live curves and CompleteReinstate has applied
            // them.
            if (result)
                {
                // Stash in case curves aren't loaded right now
                LoadedObject = loadedObject;

                // The base state is read after this object's own fields, matching the write order,
                // and Visible is only meaningful once it has been read.
                result = base.Read(reader, log, o);

                //Remember original visibility for future use
                OriginallyVisible = Visible ? OriginalVisibility.FromFileVisible : OriginalVisibility.FromFileNotVisible;
                }

            return result;
            }


        /// <summary>
        /// An axis counts as defined only when it has at least one displayed variable, because the
        /// first displayed variable's id is what gets saved for it.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
            {
            //*** XAxis ***
            bool xAxisDefined = ((XAxis != null) && (XAxis.DisplayedVariablesCount > 0));
            writer.WriteLegacyFormatOnly(xAxisDefined);
            if (xAxisDefined)
                {
                writer.WriteField(
                    entityId, // Entity the field is being added to
                    Fields.XVariableId, // Field keyword identifier
                    XAxis.GetDisplayedVariableWithOverride(0).Id); // Actual value

                writer.WriteField(entityId, Fields.XMin, XMin);
                writer.WriteField(entityId, Fields.XMax, XMax);
                writer.WriteField(entityId, Fields.XStart, XStart);
                }

            //*** YAxis ***
            bool yAxisDefined = ((YAxis != null) && (YAxis.DisplayedVariablesCount > 0));
            writer.WriteLegacyFormatOnly(yAxisDefined);
            if (yAxisDefined)
                {
                writer.WriteField(entityId, Fields.YVariableId, YAxis.DisplayedVariables[0].Id);

                writer.WriteField(entityId, Fields.YMin, YMin);
                writer.WriteField(entityId, Fields.YMax, YMax);
                writer.WriteField(entityId, Fields.YStart, YStart);
                }

            EntityId? fillColorEID = _fillColor.Write(writer, context);
            writer.WriteField(entityId, Fields.FillColor, fillColorEID);

            List<ShadingEdge> edges = _edges;
            int count = edges.Count;
            // The count is written only for the legacy format; the EAV format instead records each
            // edge's index through PositionInParent.
            writer.WriteLegacyFormatOnly(_edges.Count);
            for (int i = 0; i < count; i++)
                {
                ShadingEdgeStore savedEdge = new ShadingEdgeStore(edges[i]);
                EntityId? edgeEID = savedEdge.Write(writer, context);
                // PositionInParent keeps the edge order, since edges are otherwise only linked to
                // the parent as a list of fields.
                writer.WriteField(edgeEID.Value, Fields.PositionInParent, i, TargetFormatFlags.EavFormat);
                writer.WriteField(entityId, Fields.ShadingEdge, edgeEID);
                }

            // The base object is written last so the legacy reader finds it after the edges.
            base.Write(writer, context, entityId);
            }
#pragma warning disable 1591
        public override bool Read(BinaryReader reader, IFastSerializationLog? log, object? o)
            {
            // PreRead checks the stored type id and version against this object before any content
            // is read; content is read only when it succeeds.
            FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(this.ObjectTypeId, this.Version, reader, log, this);

            bool result = readHelper.PreRead(out _, out _);
            if (result)
                {
                result = FastReadContent(reader, log, o);
                readHelper.PostRead();
                }

            return result;
            }

        public override EntityId? Write(IWriter writer, object? context, EntityId? entityIdToUse = null, Keyword? elementKeyword = null)
            {
            EntityId? entityId = Functions.WriteObject(writer, context, entityIdToUse, this.ObjectTypeId, this.Version, FastWriteContent);

            return entityId;
            }

        [Browsable(false)]
        public byte Version => SerializationVersion;
        #endregion
        }

    /// <summary>
    /// Holds a shading's saved state between reading and CompleteReinstate, keyed to curves by
    /// matrix id.
    /// </summary>
    public class ShadingObjectLoad
        {
        #region Constructors

        public ShadingObjectLoad()
            {
            }
        #endregion
        #region Public properties
        public bool XAxisDefined
            {
            get;
            set;
            }

        public Guid XVariableId
            {
            get;
            set;
            }

        public double XMin
            {
            get;
            set;
            }

        public double XMax
            {
            get;
            set;
            }

        public double XStart
            {
            get;
            set;
            }

        public bool YAxisDefined
            {
            get;
            set;
            }

        public Guid YVariableId
            {
            get;
            set;
            }

        public double YMin
            {
            get;
            set;
            }

        public double YMax
            {
            get;
            set;
            }

        public double YStart
            {
            get;
            set;
            }

        public TAColor FillColor
            {
            get;
            set;
            }

        public List<ShadingEdgeStore> Edges => _edges;
        #endregion

        #region Internal methods
        /// <summary>
        /// Do the supplied curves exist
        /// </summary>
        /// <param name="curves">The curves to locate</param>
        /// <returns>True if the entire list is located; false otherwise</returns>
        internal bool CurvesExist(GraphCurvesCollection curves)
            {
            bool foundAll = true;

            foreach (ShadingEdgeStore storedEdge in _edges)
                {
                if (storedEdge.IsCurve)
                    {
                    if (curves.Find(storedEdge.MatrixId) == null)
                        {
                        foundAll = false;
                        break;
                        }
                    }
                }

            return foundAll;
            }

        /// <summary>
        /// Does this supplied value match a contained matrix id
        /// </summary>
        /// <param name="guid">The id to check</param>
        /// <returns>True if found; false otherwise</returns>
        internal bool MatchesMatrixId(Guid guid)
            {
            bool match = false;

            foreach (ShadingEdgeStore storedEdge in _edges)
                {
                if (storedEdge.IsCurve)
                    {
                    if (storedEdge.MatrixId == guid)
                        {
                        match = true;
                        break;
                        }
                    }
                }

            return match;
            }
        #endregion

        #region Private members
        private readonly List<ShadingEdgeStore> _edges = new List<ShadingEdgeStore>();
        #endregion
        }
	}
