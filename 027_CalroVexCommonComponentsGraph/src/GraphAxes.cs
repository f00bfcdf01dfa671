using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;
using AxisLinePosition = CalroVex.CommonComponents.Graph.Axis.AxisLinePosition;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// the axes associated with a graph
    /// </summary>
    public class GraphAxes : IDisposable
    {
        #region Fields

        /// <summary>
        /// Index for the bottom
        /// </summary>
        public const int InternalX1 = 0;

        /// <summary>
        /// Index for the top
        /// </summary>
        public const int InternalX2 = 1;

        /// <summary>
        /// Index for the left hand side (1)
        /// </summary>
        public const int InternalY1 = 0;

        /// <summary>
        /// Index for the right hand side (1)
        /// </summary>
        public const int InternalY2 = 1;

        /// <summary>
        /// Index for the left hand side (2)
        /// </summary>
        public const int InternalY3 = 2;

        /// <summary>
        /// Index for the left hand side (2)
        /// </summary>
        public const int InternalY4 = 3;

        /// <summary>
        /// the number of x axes a graph has
        /// </summary>
        public const int NumberOfXAxes = 2;

        /// <summary>
        /// the number of y axes a graph has
        /// </summary>
        public const int NumberOfYAxes = 4;

        /// <summary>
        /// the total number of axes a graph has
        /// </summary>
        public const int NumberOfAxes = NumberOfXAxes + NumberOfYAxes;

        /// <summary>
        /// axis settings that are common between all the axes
        /// such as position and colour
        /// </summary>
        private AxesCommonSettings _axesCommonSettings;

        /// <summary>
        /// the axes defined for the graph on the x axis
        /// </summary>
        private AxisDefinition[] _xAxes;

        /// <summary>
        /// the axes defined for the graph on the y axis
        /// </summary>
        private AxisDefinition[] _yAxes;

        /// <summary>
        /// the axis whose currently active
        /// </summary>
        private AxisDefinition _activeXAxis;

        /// <summary>
        /// the axis whose currently active
        /// </summary>
        private AxisDefinition _activeYAxis;

        /// <summary>
        /// Save a reference to the main graph for use across methods
        /// </summary>
        private readonly MainGraph _mainGraph;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Constructor for the Graph Axes.
        /// </summary>
        /// <param name="mainGraph">The main graph.</param>
        public GraphAxes(MainGraph mainGraph)
        {
            // Compatibilty check
            CheckParameter.ForNull(mainGraph, null);

            // store reference to graph
            _mainGraph = mainGraph;

            // build the axis objects
            CreateAxes();
        }

        #endregion Constructors

        #region Class Properties and Methods

        /// <summary>
        /// axis settings that are common between all the axes
        /// such as position and colour
        /// </summary>
        public AxesCommonSettings AxesCommonSettings
        {
            get { return _axesCommonSettings; }
        }

        /// <summary>
        /// the axis defined for the graph on the bottom of the graph
        /// </summary>
        public AxisDefinition AxisX1
        {
            get
            {
                return _xAxes[InternalX1];
            }
        }

        /// <summary>
        /// the axis defined for the graph on the left of the graph
        /// </summary>
        public AxisDefinition AxisY1
        {
            get
            {
                return _yAxes[InternalY1];
            }
        }

        /// <summary>
        /// the axis defined for the graph on the y2 axis
        /// </summary>
        public AxisDefinition AxisY2
        {
            get
            {
                return _yAxes[InternalY2];
            }
        }

        /// <summary>
        /// the axis defined for the graph on the y3 axis
        /// </summary>
        public AxisDefinition AxisY3
        {
            get
            {
                return _yAxes[InternalY3];
            }
        }

        /// <summary>
        /// the axis defined for the graph on the y4 axis
        /// </summary>
        public AxisDefinition AxisY4
        {
            get
            {
                return _yAxes[InternalY4];
            }
        }

        /// <summary>
        /// Gets or sets the active x axis for the control
        /// </summary>
        /// <value>The active X axis.</value>
        public AxisDefinition ActiveXAxis
        {
            get
            {
                return _activeXAxis;
            }

            set
            {
                // Compatibility check
                CheckParameter.ForNull(value, "ActiveXAxis");
                // Orientation is checked first, so a y axis cannot index into the x array.
                if (!value.Horizontal)
                {
                    throw new ArgumentException(MakeAxisFailureString("The x axis can only be set to an x axis."));
                }

                // store the reference to the x axis
                _activeXAxis = _xAxes[value.Index];
            }
        }

        /// <summary>
        /// Gets or sets the active Y axis for the control.
        /// </summary>
        /// <value>The active Y axis.</value>
        public AxisDefinition ActiveYAxis
        {
            get
            {
                return _activeYAxis;
            }

            set
            {
                // Compatibility check
                CheckParameter.ForNull(value, "ActiveYAxis");
                if (!value.Vertical)
                {
                    throw new ArgumentException(MakeAxisFailureString("The y axis can only be set to a y axis."));
                }

                // store the reference to the y axis
                _activeYAxis = _yAxes[value.Index];
            }
        }

        /// <summary>
        /// Gets the Y axes.
        /// </summary>
        /// <value>The axes Y.</value>
        public AxisDefinition[] AxesY
        {
            get { return _yAxes; }
        }

        /// <summary>
        /// Gets the X axes.
        /// </summary>
        /// <value>The axes X.</value>
        public AxisDefinition[] AxesX
        {
            get { return _xAxes; }
        }

        /// <summary>
        /// Gets all of the axes
        /// </summary>
        /// <value>The axes X.</value>
        public IAxisCollection AllAxes
        {
            // A new collection is built on every read, so repeated reads should be held in a
            // local.
            get { return new AxisCollection(_mainGraph); }
        }

        /// <summary>
        /// Gets the X axes.
        /// </summary>
        /// <value>The axes X.</value>
        public IAxisCollection XAxes
        {
            get { return new AxisCollection(_mainGraph, AxisOrientation.Horizontal); }
        }

        /// <summary>
        /// Gets the Y axes.
        /// </summary>
        /// <value>The axes Y.</value>
        public IAxisCollection YAxes
        {
            get { return new AxisCollection(_mainGraph, AxisOrientation.Vertical); }
        }

        /// <summary>
        /// Gets a count of the number of variables on the graph. Use this instead of
        /// DisplayedVariables.Count until DisplayedVariables is renamed DisplayedYVariables.
        /// </summary>
        public int CurrentYVariableCount
        {
            get
            {
                // Passing the number of y axes counts every visible y axis.
                return GetVariableCountUpToAxis(NumberOfYAxes);
            }
        }

        #endregion Class Properties and Methods

        #region Class Methods

        /// <summary>
        /// Checks whether the x axis index is valid
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>True if the axis index is within range.</returns>
        public static bool IsValidXAxisIndex(int index)
        {
            return (index >= 0) && (index < NumberOfXAxes);
        }

        /// <summary>
        /// Checks the X axis index.
        /// </summary>
        /// <param name="index">The index.</param>
        public static void CheckXAxisIndex(int index)
        {
            CheckParameter.ForOutOfRange(index, InternalX1, InternalX2, "X axis index");
        }

        /// <summary>
        /// Checks whether the y axis index is valid
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>True if the axis index is within range</returns>
        public static bool IsValidYAxisIndex(int index)
        {
            return (index >= 0) && (index < NumberOfYAxes);
        }

        /// <summary>
        /// Checks the Y axis index.
        /// </summary>
        /// <param name="index">The index.</param>
        public static void CheckYAxisIndex(int index)
        {
            CheckParameter.ForOutOfRange(index, InternalY1, InternalY4, "Y axis index");
        }

        /// <summary>
        /// Gets all the graph axis instances
        /// </summary>
        /// <returns>An array of all the graph axis instances</returns>
        public AxisDefinition[] GetAxes()
        {
            AxisDefinition[] axes = new AxisDefinition[NumberOfAxes];
            axes[InternalX1] = _xAxes[InternalX1];
            axes[InternalX2] = _xAxes[InternalX2];
            axes[NumberOfXAxes + InternalY1] = _yAxes[InternalY1];
            axes[NumberOfXAxes + InternalY2] = _yAxes[InternalY2];
            axes[NumberOfXAxes + InternalY3] = _yAxes[InternalY3];
            axes[NumberOfXAxes + InternalY4] = _yAxes[InternalY4];
            return axes;
        }

        /// <summary>
        /// Gets all the x axis instances
        /// </summary>
        /// <returns>An array of all the x axes</returns>
        public AxisDefinition[] GetXAxes()
        {
            // Array.Clone gives a new array that holds the same axis objects. Replacing an element
            // in it leaves this object's array unchanged.
            return _xAxes.Clone() as AxisDefinition[];
        }

        /// <summary>
        /// Gets all the y axis instances
        /// </summary>
        /// <returns>An array of all the y axes</returns>
        public AxisDefinition[] GetYAxes()
        {
            return _yAxes.Clone() as AxisDefinition[];
        }

        /// <summary>
        /// Gets a specific x axis instance
        /// </summary>
        /// <param name="index">the index of the x axis, this is not the visual location of the axis
        /// it will always be one of the default values <see cref="InternalX1"/> or <see cref="InternalX2"/>
        /// </param>
        /// <returns>The specified axis</returns>
        public AxisDefinition GetXAxis(int index)
        {
            CheckXAxisIndex(index);
            return _xAxes[index];
        }

        /// <summary>
        /// Gets a specific y axis instance
        /// </summary>
        /// <param name="index">the index of the y axis, this is not the visual location of the axis
        /// it will always be one of the default values <see cref="InternalY1"/> or <see cref="InternalY2"/>
        /// or <see cref="InternalY3"/> or <see cref="InternalY4"/>
        /// </param>
        /// <returns>The specified axis</returns>
        public AxisDefinition GetYAxis(int index)
        {
            CheckYAxisIndex(index);
            return _yAxes[index];
        }

        /// <summary>
        /// gets the indication for if any axes have been normalized
        /// each must be checked individually as we can have more than one
        /// axes normalized
        /// </summary>
        /// <returns>True if any axes have been normalized</returns>
        public bool AnyNormalizedAxes
        {
            get
            {
                CheckParameter.ForNull(_xAxes, "XAxes");
                foreach (AxisDefinition axisDefinition in _xAxes)
                {
                    if (axisDefinition.NormalizedScale)
                    {
                        return true;
                    }
                }

                CheckParameter.ForNull(_yAxes, "YAxes");
                foreach (AxisDefinition axisDefinition in _yAxes)
                {
                    if (axisDefinition.NormalizedScale)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Find the x axis amongst all visible x axes that displays the given variable
        /// </summary>
        /// <param name="variableId">The id of the variable to be displayed.</param>
        /// <returns>The axis displaying this variable, or null if not found.</returns>
        public AxisDefinition FindXAxisDisplaying(Guid variableId)
        {
            foreach (AxisDefinition axis in _xAxes)
            {
                if (axis.IsVisible)
                {
                    if (null != axis.FindVariable(variableId))
                    {
                        return axis;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Find the y axis amongst all visible y axes that displays the given variable
        /// </summary>
        /// <param name="variableId">The id of the variable to be displayed.</param>
        /// <returns>The axis displaying this variable, or null if not found.</returns>
        public AxisDefinition FindYAxisDisplaying(Guid variableId)
        {
            foreach (AxisDefinition axis in _yAxes)
            {
                if (axis.IsVisible)
                {
                    if (null != axis.FindVariable(variableId))
                    {
                        return axis;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the variable count up to axis. Hidden axes are not counted.
        /// </summary>
        /// <param name="yAxisIndex">Exclusive index up to which to count.</param>
        /// <returns>A count of the number of variables on the y axes before the given yAxis</returns>
        public int GetVariableCountUpToAxis(int yAxisIndex)
        {
            int varCount = 0;
            // The index is exclusive. For example, passing InternalY3 counts Y1 and Y2 only, and
            // hidden axes add nothing.
            for (int axisIndex = InternalY1; axisIndex < NumberOfYAxes && axisIndex < yAxisIndex; axisIndex++)
            {
                if (_yAxes[axisIndex].IsVisible)
                {
                    varCount += _yAxes[axisIndex].DisplayedVariablesCount;
                }
            }

            return varCount;
        }

        /// <summary>
        /// Get a list of all variables displayed on all the y Axes.
        /// </summary>
        /// <returns>List of variable ids.</returns>
        public List<Guid> GetYVariablesAllAxes()
        {
            List<Guid> varsToGraph = new List<Guid>();
            for (int yaxisIndex = InternalY1; yaxisIndex <= InternalY4; yaxisIndex++)
            {
                if (_yAxes[yaxisIndex].IsVisible)
                {
                    for (int variableIndex = 0; variableIndex < _yAxes[yaxisIndex].DisplayedVariables.Count; variableIndex++)
                    {
                        varsToGraph.Add(_yAxes[yaxisIndex].DisplayedVariables[variableIndex].Id);
                    }
                }
            }

            return varsToGraph;
        }

        /// <summary>
        /// sets the axis defined for this graph axis to the collection passed in
        /// Removes any variables linked to the axis that are not in the defaults
        /// Adding any variables not currently linked to the axis
        /// </summary>
        /// <param name="defaults">the collection of defaults for the axes</param>
        /// <returns>A list of the variable ids got added.</returns>
        public List<Guid> SetAxisVariables(GraphAxisDefaultsCollection defaults)
        {
            CheckParameter.ForNull(defaults, "Axis defaults");
            List<Guid> variableIdAdded = new List<Guid>();
            // Only X1 is ever filled from the defaults. When X1 has no default variables, the X2
            // defaults go onto X1, so a single x axis carries the variables.
            if (defaults[InternalX1].Variables.Count > 0)
            {
                variableIdAdded.AddRange(_xAxes[InternalX1].SetToDefaults(defaults[InternalX1]));
            }
            else if (defaults[InternalX2].Variables.Count > 0)
            {
                variableIdAdded.AddRange(_xAxes[InternalX1].SetToDefaults(defaults[InternalX2]));
            }

            variableIdAdded.AddRange(_yAxes[InternalY1].SetToDefaults(defaults[NumberOfXAxes + InternalY1]));
            variableIdAdded.AddRange(_yAxes[InternalY2].SetToDefaults(defaults[NumberOfXAxes + InternalY2]));
            variableIdAdded.AddRange(_yAxes[InternalY3].SetToDefaults(defaults[NumberOfXAxes + InternalY3]));
            variableIdAdded.AddRange(_yAxes[InternalY4].SetToDefaults(defaults[NumberOfXAxes + InternalY4]));
            return variableIdAdded;
        }

        /// <summary>
        /// gets the axis defined for the graph axis
        /// Writes any variables linked to the axis to the defaults collection</summary>
        /// <returns>the collection of defaults for the axis</returns>
        public GraphAxisDefaultsCollection GetAxisVariables()
        {
            GraphAxisDefaultsCollection defaults = new GraphAxisDefaultsCollection();
            GetAxisVariables(defaults, InternalX1, _xAxes[InternalX1]);
            GetAxisVariables(defaults, InternalX2, _xAxes[InternalX2]);
            GetAxisVariables(defaults, NumberOfXAxes + InternalY1, _yAxes[InternalY1]);
            GetAxisVariables(defaults, NumberOfXAxes + InternalY2, _yAxes[InternalY2]);
            GetAxisVariables(defaults, NumberOfXAxes + InternalY3, _yAxes[InternalY3]);
            GetAxisVariables(defaults, NumberOfXAxes + InternalY4, _yAxes[InternalY4]);
            return defaults;
        }

        /// <summary>
        /// Sets the axis settings.
        /// </summary>
        /// <param name="axisSettings">The axis settings.</param>
        /// <returns>List of variable associated with the axis</returns>
        public List<Guid> SetAxesSettings(GraphAxisDefaultsCollection axisSettings)
        {
            List<Guid> output = new List<Guid>();
            if (axisSettings != null)
            {
                for (int axisIndex = 0; axisIndex < NumberOfAxes; axisIndex++)
                {
                    if (axisIndex < NumberOfXAxes)
                    {
                        // X axes settings
                        if (axisIndex == InternalX1)
                        {
                            // X1 always takes its settings, even an empty list, so it is cleared
                            // before the X2 check.
                            output.AddRange(AxesX[axisIndex].SetToDefaults(axisSettings[axisIndex]));
                        }
                        else if (axisIndex == InternalX2 && AxesX[InternalX1].DisplayedVariablesCount == 0 && axisSettings[axisIndex].Variables.Count > 0)
                        {
                            // only set the x2 axis if the x1 is not set, as there can only be one displayed
                            output.AddRange(AxesX[InternalX1].SetToDefaults(axisSettings[axisIndex]));
                        }
                    }
                    else
                    {
                        // Y axes defaults
                        output.AddRange(AxesY[axisIndex - NumberOfXAxes].SetToDefaults(axisSettings[axisIndex]));
                    }
                }
            }
            return output;
        }

        /// <summary>
        /// Draws all axes that need to be
        /// </summary>
        /// <param name="graphics">the graphics object to paint to</param>
        /// <param name="clipRectangle">a rectangle outlining the area we need to paint</param>
        /// <param name="whatToDraw">states what to draw</param>
        public void DrawAxes(Graphics graphics, RectangleF clipRectangle, IGraphObjectsEnabled whatToDraw)
        {
            CheckParameter.ForNull(graphics, null);
            CheckParameter.ForNull(_xAxes, null);
            CheckParameter.ForNull(_yAxes, null);

            // draw the x axes
            foreach (AxisDefinition axisDefinition in _xAxes)
            {
                // Each axis's logical location is turned into client coordinates on every draw, so
                // zoom and resize take effect without a new layout.
                axisDefinition.Draw(graphics, clipRectangle, _mainGraph.LogicalToClient(axisDefinition.Location), whatToDraw, _mainGraph);
            }

            // draw the y axes
            foreach (AxisDefinition axisDefinition in _yAxes)
            {
                axisDefinition.Draw(graphics, clipRectangle, _mainGraph.LogicalToClient(axisDefinition.Location), whatToDraw, _mainGraph);
            }
        }

        /// <summary>
        /// Tells each of the axis components to prepare for printing. The greater-than-
        /// ten-times resolution of printer results in the famous "only draws the first results quadrant"
        /// bug when the axis generates positions and lengths on a virtual scale in a scale of tenths,
        /// hundredths, or thousandths of points. So before printing, we need to get the drawing components
        /// to scale up to printer resolution.
        /// </summary>
        /// <param name="rectangleUnits">The rectangle units of the printer.</param>
        internal void BeforePrint(RectangleUnits rectangleUnits)
        {
            CheckParameter.ForNull(this._xAxes, null);
            CheckParameter.ForNull(this._yAxes, null);

            // prepare the x axes
            foreach (AxisDefinition axisDefinition in _xAxes)
            {
                // Each axis rescales its own drawing parts for printer resolution. AfterPrint must
                // follow to return them to screen scale.
                axisDefinition.DisplayObject.BeforePrint(rectangleUnits);
            }

            // draw the y axes
            foreach (AxisDefinition axisDefinition in _yAxes)
            {
                axisDefinition.DisplayObject.BeforePrint(rectangleUnits);
            }
        }

        /// <summary>
        /// Undoes the printer adaptation stuff now that printing is done.
        /// </summary>
        internal void AfterPrint()
        {
            CheckParameter.ForNull(this._xAxes, null);
            CheckParameter.ForNull(this._yAxes, null);

            // prepare the x axes
            foreach (AxisDefinition axisDefinition in _xAxes)
            {
                axisDefinition.DisplayObject.AfterPrint();
            }

            // draw the y axes
            foreach (AxisDefinition axisDefinition in _yAxes)
            {
                axisDefinition.DisplayObject.AfterPrint();
            }
        }

        /// <summary>
        /// Finds the first defined y axis, or returns null if there are none.
        /// </summary>
        /// <returns>The first defined Y axis found</returns>
        public AxisDefinition FindFirstDefinedYAxis()
        {
            CheckParameter.ForNull(_yAxes, null);
            for (int index = 0; index < _yAxes.Length; index++)
            {
                // The first axis returned must be visible and already have a calculated scale. It
                // is used as the reference for axis lines drawn at a value.
                if (_yAxes[index].IsVisible && _yAxes[index].ScaleCalculated)
                {
                    return _yAxes[index];
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the first defined x axis, or returns null if there are none.
        /// </summary>
        /// <returns>the first defined X axis that has been found</returns>
        public AxisDefinition FindFirstDefinedXAxis()
        {
            CheckParameter.ForNull(this._xAxes, null);
            for (int index = 0; index < _xAxes.Length; index++)
            {
                // The first axis returned must be visible and already have a calculated scale. It
                // is used as the reference for axis lines drawn at a value.
                if (_xAxes[index].IsVisible && _xAxes[index].ScaleCalculated)
                {
                    return _xAxes[index];
                }
            }

            return null;
        }

        /// <summary>
        /// Find the index of the axis given, or -1 if it isn't a y axis.
        /// </summary>
        /// <param name="axis">The axis to look for.</param>
        /// <returns>the index of the Y axis, ranging from 0 to 3, -1 if the given axis is not found</returns>
        public int GetYAxesIndex(AxisDefinition axis)
        {
            int index = 0;

            foreach (AxisDefinition yAxis in _yAxes)
            {
                if (yAxis == axis)
                {
                    return index;
                }
                index++;
            }

            // it wasn't in the collection
            return -1;
        }

        /// <summary>
        /// Calculates the scale of all axes if required.
        /// </summary>
        public void CalculateScalesIfRequired()
        {
            // store whether things have changed
            List<(AxisDefinition Axis, bool IsHorizontal, bool ScaleCalculated)> anythingChanged = new List<(AxisDefinition Axis, bool IsHorizontal, bool ScaleCalculated)>();

            // do the x axes
            for (int axisIndex = 0; axisIndex < NumberOfXAxes; axisIndex++)
            {
                // store horizontal axes first.
                AxisDefinition axis = _xAxes[axisIndex];
                bool result = axis.CalculateScaleIfRequired().Item2;
                anythingChanged.Add((axis, true, result));
            }

            // do the y axes
            for (int axisIndex = 0; axisIndex < NumberOfYAxes; axisIndex++)
            {
                AxisDefinition axis = _yAxes[axisIndex];
                bool result = axis.CalculateScaleIfRequired().Item2;
                anythingChanged.Add((axis, false, result));
            }
        }

        /// <summary>
        /// Positions all the axes using the specified graphics object.
        /// </summary>
        /// <param name="graphics">Where to test sizes</param>
        /// <param name="bounds">The rectangle of the whole control, that a thing can divy up.</param>
        /// <param name="whatToDraw">An object which describes what the control should draw.</param>
        /// <returns>The rectangle that represents the graph plotting area</returns>
        public RectangleF PositionAxes(Graphics graphics, RectangleF bounds, IGraphObjectsEnabled whatToDraw)
        {
            CheckParameter.ForNull(whatToDraw, null);
            CheckParameter.ForNull(_mainGraph.GraphLayout, null);
            RectangleF graphRectangle = bounds;
            // Empty bounds are returned unchanged, and no axis is moved.
            if (!bounds.IsEmpty)
            {
                // store the bounds for RemoveYAxes ..., we cannot use yAxisMaximalHeight otherwise, since it can be unititialized
                float yAxisMaximalHeight;
                // Take away the y axes space
                graphRectangle = RemoveYAxesFromRectangle(graphics, bounds, graphRectangle, whatToDraw, out yAxisMaximalHeight);

                // Take away the x axes space
                graphRectangle = RemoveXAxesFromRectangle(graphics, bounds, graphRectangle, whatToDraw);

                RectangleF graphRectangleOrginal = graphRectangle;

                // check the x borders
                // fix for DTC Issue 4678: 6200: Overlapping x axis
                // fix for DTC Issue 4943: [TGA 650] - Left side of x axis labels not showing

                if (_mainGraph.GraphLayout.AutoSizeAxes)
                {
                    // The label overflow checks run only when auto-sizing. Fixed layouts keep the
                    // sizes set by the layout.
                    graphRectangle = CheckXBorders(graphics, bounds, graphRectangle);

                    // check the y borders
                    // Fix for DTC Issue 4913: DMA display issue.
                    graphRectangle = CheckYBorders(graphics, bounds, graphRectangle);
                }

                // potentially we need to change the scale by adjusting offset TickMark.LabelOffset directly influences the graphrectangle size
                // this change can be determined by comparing the graphRectangle with the customRectangle
                // check the new heights
                float topChange = graphRectangle.Top - bounds.Top;
                float bottomChange = bounds.Bottom - graphRectangle.Bottom;

                // and re-reposition the axes, if needed only
                if (graphRectangle != graphRectangleOrginal || yAxisMaximalHeight > graphRectangle.Height)
                {
                    // The plot area shrank or moved after the border checks, so the y axes are
                    // laid out again inside a rectangle trimmed by the same amounts. For example,
                    // with bounds (0,0,800,600), an original plot area X of 60 that moved to 70
                    // and a width that dropped by 25, the custom rectangle starts at X 10 and is
                    // 775 wide. Its top and height follow the change measured against the bounds.
                    RectangleF customRectangle = new RectangleF(bounds.X + graphRectangle.X - graphRectangleOrginal.X,
                                                                bounds.Y + topChange,
                                                                bounds.Width - (graphRectangleOrginal.Width - graphRectangle.Width),
                                                                bounds.Height - topChange - bottomChange);
                    graphRectangle = RemoveYAxesFromRectangle(graphics, customRectangle, customRectangle, whatToDraw, out yAxisMaximalHeight);
                }

                // round down/up rectangle edges to limit diffusive definition
                graphRectangle = FixGraphRectangle(graphRectangle);

                // Lay the axes out
                PositionXAxes(graphRectangle, graphRectangle);
                PositionYAxes(graphRectangle, graphRectangle);
            }

            return graphRectangle;
        }

        /// <summary>
        /// Determines whether at least one x axis is fully defined.
        /// </summary>
        public bool IsXAxisDefined()
        {
            // if either is one fully defined (i.e., range and labels), return true
            bool isSet = false;
            foreach (AxisDefinition axis in _xAxes)
            {
                if (axis.IsFullyDefined)
                {
                    isSet = true;
                    break;
                }
            }
            return isSet;
        }

        /// <summary>
        /// Whether the left-hand y axes are non-empty and defined.
        /// </summary>
        public bool IsLeftHandYAxisDefined()
        {
            return _yAxes[InternalY1].IsFullyDefined
                || _yAxes[InternalY3].IsFullyDefined;
        }

        /// <summary>
        /// Whether the right-hand y axes are non-empty and defined.
        /// </summary>
        public bool IsRightHandYAxisDefined()
        {
            return _yAxes[InternalY2].IsFullyDefined
                || _yAxes[InternalY4].IsFullyDefined;
        }

        /// <summary>
        /// Whether any axes report scaling info that is outside the current axes scale info.
        /// </summary>
        /// <param name="graphResultsMatrix">Matrix of results in the graph.</param>
        public bool RescaleRequired(GraphResultsMatrix graphResultsMatrix)
        {
            CheckParameter.ForNull(this._mainGraph.ParentControl, null);
            bool isRescaleRequired = false;
            foreach (AxisDefinition axis in _xAxes)
            {
                // The blow-up factor applies while delayed updates are on, or when the parent
                // control ignores data that still fits the scale range. Small data changes then
                // need no rescale.
                bool useBlowupFactor = _mainGraph.DelayedUpdateEnabled || _mainGraph.ParentControl.IgnoreDataChangeIfWithinScaleRange;
                // Every axis is evaluated, with no early exit, so each one updates its own rescale
                // state even after one has already asked for a rescale.
                if (axis.CalculateRescaleState(graphResultsMatrix, useBlowupFactor))
                {
                    isRescaleRequired = true;
                }
            }

            foreach (AxisDefinition axis in _yAxes)
            {
                bool useBlowupFactor = _mainGraph.DelayedUpdateEnabled || _mainGraph.ParentControl.IgnoreDataChangeIfWithinScaleRange;

                if (axis.CalculateRescaleState(graphResultsMatrix, useBlowupFactor))
                {
                    isRescaleRequired = true;
                }
            }

            return isRescaleRequired;
        }

        /// <summary>
        /// Removes the given variable from axes it appears on.
        /// </summary>
        /// <param name="graphResultsMatrix">Matrix of results in the graph.</param>
        /// <param name="e">event args</param>
        /// <param name="variableId">Unique id of the variable.</param>
        public void OnRemovedVariables(GraphResultsMatrix graphResultsMatrix, RemovedVariablesEventArgs e, Guid variableId)
        {
            CheckParameter.ForNull(e.Variables, null);

            foreach (AxisDefinition axis in _xAxes)
            {
                if (null != axis.FindVariable(variableId))
                {
                    axis.DisplayedVariables.Remove(variableId);
                    break;
                }
            }

            foreach (AxisDefinition axis in _yAxes)
            {
                if (null != axis.FindVariable(variableId))
                {
                    axis.DisplayedVariables.Remove(variableId);
                    break;
                }
            }
        }

        /// <summary>
        /// Rescales all of the axes.
        /// </summary>
        public void RescaleAllAxes()
        {
            foreach (AxisDefinition axes in _xAxes)
            {
                axes.RecalculateScaleRequired = true;
            }

            foreach (AxisDefinition axis in _yAxes)
            {
                axis.RecalculateScaleRequired = true;
            }
        }

        /// <summary>
        /// Whether any of the Y axes have variables displayed.
        /// </summary>
        public bool AnyYAxesDefined
        {
            get
            {
                bool isAnyYAxisDefined = false;
                foreach (var yaxis in _yAxes)
                {
                    if (yaxis.DisplayedVariablesCount > 0)
                    {
                        isAnyYAxisDefined = true;
                        break;
                    }
                }

                return isAnyYAxisDefined;
            }
        }

        /// <summary>
        /// Connects the common axes settings, which control axis position and such, to
        /// each individual axis.
        /// This was introduced to reduce the disaster of having threads accessing axes
        /// and graphs in other threads, which would route through axis-to-graph conversion
        /// functions, which in turn used the axes common settings.
        /// </summary>
        public void ConnectCommonSettingsToAxes()
        {
            foreach (IAxis axis in XAxes)
            {
                AxisDefinition axisDefinition = axis as AxisDefinition;
                if (axisDefinition != null)
                {
                    axisDefinition.AxesCommonSettings = _axesCommonSettings;
                }
            }

            foreach (IAxis axis in YAxes)
            {
                AxisDefinition axisDefinition = axis as AxisDefinition;
                if (axisDefinition != null)
                {
                    axisDefinition.AxesCommonSettings = _axesCommonSettings;
                }
            }
        }

        /// <summary>
        /// Writes the axes to a file
        /// </summary>
        /// <param name="writer">The file writer</param>
        /// <param name="entityId">The entity identifier</param>
        /// <param name="partsToStore">The parts to store</param>
        public void FastWriteAxes(IWriter writer, EntityId entityId, GraphPartsToStore partsToStore)
        {
            FastWriteAxes(writer, entityId, Fields.XAxisDefinition, _xAxes, partsToStore);
            FastWriteAxes(writer, entityId, Fields.YAxisDefinition, _yAxes, partsToStore);
        }

        /// <summary>
        /// Fast the write common settings.
        /// this is used when the we use the thumbnail viewer, as it contains no
        /// axes.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="partsToStore">The parts to store.</param>
        /// <returns>The entity Id thats being written</returns>
        public EntityId? FastWriteCommonSettings(IWriter writer, GraphPartsToStore partsToStore)
        {
            // Only the shared settings are written here, with no parent entity.
            return _axesCommonSettings.Write(writer, partsToStore, null);
        }

        /// <summary>
        /// Applies changes to the graph and stores the undo/redo logic.
        /// </summary>
        /// <param name="getDisplayedVariables">How to get variables from an axis. Usually lambda "that => that.DisplayedVariables".</param>
        /// <param name="getIsLogScale">How to determine whether an axis should be in logarithmic scale. Usually lambda "that => that.Scaling.LogScale".</param>
        /// <param name="command">For logging undo events.</param>
        public void ApplyVariableChanges(Func<IAxis, VariableDisplayCollection> getDisplayedVariables, Func<IAxis, bool> getIsLogScale, MultiCommand command)
        {
            // Only X1 takes variable changes, matching the single displayed x axis. X2 is never
            // passed.
            ApplyVariableChanges(getDisplayedVariables, getIsLogScale, command, _xAxes[InternalX1]);
            foreach (AxisDefinition axis in _yAxes)
            {
                ApplyVariableChanges(getDisplayedVariables, getIsLogScale, command, axis);
            }
        }

        /// <summary>
        /// returns the number of axis that are currently using the
        /// specified axis type
        /// </summary>
        /// <param name="axis">the axis to count the axis for</param>
        /// <returns>the number of axis using the specified axis type</returns>
        public int CountAxesofType(AxisDefinition axis)
        {
            int count = 0;
            AxisDefinition[] axes = axis.Horizontal ? _xAxes : _yAxes;
            foreach (AxisDefinition axisToCount in axes)
            {
                // Only axes that are visible and have at least one variable are counted.
                if (axisToCount.DisplayedVariablesCount > 0 && axisToCount.Visible)
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Returns an index suitable for moving the given axis from its current orientation to an opposite/perpendicular one.
        /// </summary>
        /// <param name="axis">What axis to look at. Get by AxesY and AxesX.</param>
        /// <returns>An index in the range 0-5.</returns>
        internal int GetOverallAxisIndex(IAxis axis)
        {
            CheckParameter.ForNull(axis, null);
            // X axis indecies are 0, 1
            // Y axis indecies are 2, 3, 4, 5
            return axis.Horizontal ? axis.Index : NumberOfXAxes + axis.Index;
        }

        /// <summary>
        /// Get an axis by the (overall) index it would have in GetOverallAxisIndex(), above.
        /// </summary>
        /// <param name="index">The (overall) index of the axis to get. Anything other than 0-5 returns null.</param>
        /// <returns>A graphics axis in the graph axes collection, or null if none is found at the given index. If you specify one of the default y axes, the type is returned as its derived value, AxisDefinition. You must cast it appropriately.</returns>
        internal IAxis GetOverallAxis(int index)
        {
            if (index < NumberOfXAxes)
            {
                return XAxes[index];
            }
            else
            {
                // Y indices outside 0 to 3 give null instead of throwing.
                int yIndex = index - NumberOfXAxes;
                if (0 <= yIndex && yIndex < NumberOfYAxes)
                {
                    return YAxes[index - NumberOfXAxes];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Sets the all axes to the full axis range, removing the offset, log,
        /// normalize and manual scale modifications
        /// </summary>
        internal void SetAllAxesFullScale()
        {
            foreach (AxisDefinition axis in _xAxes)
            {
                SetAxisFullScale(axis);
            }

            foreach (AxisDefinition axis in _yAxes)
            {
                SetAxisFullScale(axis);
            }
        }

        /// <summary>
        /// Sets the axis to the full axis range, removing the offset, log,
        /// normalize and manual scale modifications on the given axis
        /// </summary>
        /// <param name="axis">The axis.</param>
        internal void SetAxisFullScale(AxisDefinition axis)
        {
            // compatibility check
            CheckParameter.ForNull(axis, null);

            // set the axis to the full range
            // this is the equivalent of the old "autoscale entire range" option
            var axisScalingDefinition = axis.Scaling as AxisScaling;
            // Axes whose scaling is not an AxisScaling are left untouched.
            if (axisScalingDefinition != default(AxisScaling))
            {
                // Events are turned off so clearing the zoom, manual scale and offset does not
                // raise an event for each step. The finally block turns them back on even if a
                // step throws.
                try
                {
                    // we don't want to fire zoom/offset or y axis changed events
                    axisScalingDefinition.DisableEvents = true;
                    // remove any zoom settings
                    axis.ClearZoom();
                    // remove any manual changes to the scale
                    axis.Scaling.IsManualScale = false;

                    // remove any offset
                    axis.TickMarkCalculation.LabelOffset = 0;

                    // this forces a recalculation of the scale on the next redraw, it is slightly
                    // heavy handed as it basically recalculates the scale completely. However, this
                    // operation is reasonably infrequent and carries no penalty other than the full
                    // axis is recalculated.
                    axis.RecalculateScaleRequired = true;
                }
                finally
                {
                    // reset the flag as required
                    axisScalingDefinition.DisableEvents = false;
                }
            }
        }

        /// <summary>
        /// Pan the all graph axis in the given direction (de)/(in)creasing the offset by 10% of the scale of the axis.
        /// </summary>
        /// <param name="direction">indecator as to whether the pan direction points towards top or bottom, left or right.</param>
        /// <param name="speed">The speed.</param>
        public void Pan(SizingAction direction, int speed)
        {
            foreach (AxisDefinition axis in _xAxes)
            {
                // Each axis pans separately through the graph, so x and y axes all move for the
                // same direction.
                _mainGraph.Pan(axis, direction, speed);
            }

            foreach (AxisDefinition axis in _yAxes)
            {
                _mainGraph.Pan(axis, direction, speed);
            }
        }

        /// <summary>
        /// Resets the axes common settings and the indivudual axes to their defaults
        /// </summary>
        public void ResetToDefaults()
        {
            // The shared settings are reset before the axes, so each axis resets against the
            // default shared values.
            _axesCommonSettings.ResetToDefaults();
            foreach (AxisDefinition axis in _xAxes)
            {
                axis.ResetToDefaults();
            }

            foreach (AxisDefinition axis in _yAxes)
            {
                axis.ResetToDefaults();
            }
        }

        /// <summary>
        /// Copy the tick mark settings from the axis given to all other axes in the axis collections.
        /// </summary>
        /// <param name="axisSource">The axis whose tick mark visibility settings will be copied. Must be a graph axis.</param>
        internal void CopyTickMarkSettingsToAllAxes(AxisDefinition axisSource)
        {
            var sourceSettings = axisSource.TickMarkPresentation as TickPresentation;
            if (sourceSettings != null)
            {
                // Union combines both arrays into one list without duplicates. The source axis is
                // skipped by reference in the loop below.
                AxisDefinition[] axesToUpdate = _yAxes.Union(_xAxes).ToArray();
                foreach (AxisDefinition axis in axesToUpdate)
                {
                    // Oops! Standard == comparison failed to produce false compares in debugger. Use ReferenceEquals instead.
                    if (!ReferenceEquals(axis, axisSource))
                    {
                        // The orientation of both axes is passed, so settings can be mapped
                        // between horizontal and vertical axes.
                        sourceSettings.CopyTo(axis.TickMarkPresentation as TickPresentation, axis.Horizontal, axisSource.Horizontal);
                    }
                }
            }
        }

        /// <summary>
        /// Forces the recalculation of the scaling. the scaling is required whenever the panes change
        /// that are associated with the plot area.
        /// </summary>
        public void ForceRecalculateScaling()
        {
            // mark the x axes as needing recalculation
            ForceRecalculateScaling(_xAxes);

            // mark the y axes as needing recalculation
            ForceRecalculateScaling(_yAxes);
        }

        /// <summary>
        /// Forces the recalculate scaling only X.
        /// </summary>
        public void ForceRecalculateScalingX()
        {
            // mark the x axes as needing recalculation
            ForceRecalculateScaling(_xAxes);
        }

        /// <summary>
        /// Count how many displayed y axes we have, and pass the index of the axis given in the first argument.
        /// </summary>
        /// <param name="axis">The axis to find in the list of y axes.</param>
        /// <param name="axisIndex">(output) The index of the found axis, or -1 if the given one is not fully defined.</param>
        /// <returns>The number of fully defined axes, 0, 1, ... 4, including the one given in the first argument.</returns>
        public int CountYAxes(AxisDefinition axis, out int axisIndex)
        {
            int numberAxes = 0;
            int index = -1;
            axisIndex = -1;
            foreach (AxisDefinition yAxis in _yAxes)
            {
                if (yAxis.IsFullyDefined)
                {
                    numberAxes++;
                    if (yAxis == axis)
                    {
                        // This is the position among fully defined axes, not the array index. For
                        // example, with only Y2 and Y4 defined, Y4 gets 1 and the count returned
                        // is 2.
                        axisIndex = index + 1;
                    }

                    index++;
                }
            }

            return numberAxes;
        }

        /// <summary>
        /// Count how many displayed y axes we have
        /// </summary>
        /// <returns>The number of fully defined axes, 0, 1, ... 4</returns>
        public int CountYAxesWithVariables()
        {
            int numberAxes = 0;
            foreach (AxisDefinition yAxis in _yAxes)
            {
                if (yAxis.IsFullyDefined)
                {
                    numberAxes++;
                }
            }

            return numberAxes;
        }

        /// <summary>
        /// Find a range of values for the axes, force them to update, and squeeze them closer
        /// to each other without any gap between the bottom and top.
        /// </summary>
        public void StackYAxes()
        {
            // now let's set the range of the values.
            IGraphLock graphLock = null;
            try
            {
                // Results stay locked and redraw is suspended while each axis range is set. The
                // finally block unlocks even when the lock came back null or a step threw.
                graphLock = _mainGraph.LockResults(GraphSuspendRedraw.Yes);
                if (null != graphLock)
                {
                    // Calculate the range values depending on the number of axes we want to display
                    int axesWithVariables = CountYAxesWithVariables();
                    if (axesWithVariables > 0)
                    {
                        int index = 0;

                        foreach (AxisDefinition yAxis in _yAxes)
                        {
                            if (yAxis.IsFullyDefined)
                            {
                                // The index counts only fully defined axes, so stacked bands stay
                                // contiguous. For example, with Y1 and Y3 defined, Y1 gets band 0
                                // of 2 and Y3 gets band 1 of 2.
                                yAxis.SetRangeAsStacked(index, axesWithVariables);
                                index++;
                            }
                        }
                    }
                }
            }
            finally
            {
                _mainGraph.UnlockResults(graphLock);
            }
        }

        /// <summary>
        /// Method called when we want to switch to next axis.
        /// </summary>
        public bool FindNextAxisWithVariables(ref int activeYIndex)
        {
            // Try to find an axis in the Y axis collection
            bool isValid = false;
            for (int index = InternalY2; index < NumberOfYAxes; index++)
            {
                if (AxesY[index].DisplayedVariablesCount > 0)
                {
                    _mainGraph.SetActiveYAxis(AxesY[index]);
                    activeYIndex = index;
                    isValid = true;
                    break;
                }
            }

            return isValid;
        }

        /// <summary>
        /// Method called when we want to switch to the previous axis.
        /// </summary>
        public bool FindPreviousAxisWithVariables(ref int activeYIndex)
        {
            // Try to find an axis in the Y axis collection
            bool isValid = false;
            // The search goes down from the axis just below the current one. The ref index is
            // updated only when an axis with variables is found.
            for (int index = activeYIndex - 1; index >= 0; index--)
            {
                if (AxesY[index].DisplayedVariablesCount > 0)
                {
                    _mainGraph.SetActiveYAxis(AxesY[index]);
                    activeYIndex = index;
                    isValid = true;
                    break;
                }
            }

            return isValid;
        }

        /// <summary>
        /// Decides which axes have variables and which differ from the default positions,
        ///  and updates the stacking of the axes so they follow the preferences set by the
        ///  user, that is inner or outer.
        /// </summary>
        public void UpdateYAxesLayout()
        {
            if (YAxes != null)
            {
                // Compatibility check
                CheckParameter.ForNull(_mainGraph.GraphLayout, null);

                // Grab the position from the preferences.
                if (_mainGraph.GraphLayout.AxesAllOutside)
                {
                    // All outside
                    AxisY1.SetLeftYAxis(AxisPosition.Outer);
                    AxisY2.SetRightYAxis(AxisPosition.Outer);
                    AxisY3.SetLeftYAxis(AxisPosition.Outer);
                    AxisY4.SetRightYAxis(AxisPosition.Outer);
                }
                else
                {
                    // The first two axes are outer, the others inner.
                    AxisY1.SetLeftYAxis(AxisPosition.Outer);
                    AxisY2.SetRightYAxis(AxisPosition.Outer);
                    AxisY3.SetRightYAxis(AxisPosition.Inner);
                    // Outside this mode, Y3 and Y4 sit on the inner side of the plot.
                    AxisY4.SetLeftYAxis(AxisPosition.Inner);
                }

                // Send a request to update the graph. Using redraw as DataUpdate will also attempt
                // to recalculate, but the axes don't actually change.
                _mainGraph.ForceReposition(ForceUpdate.No);
            }
        }

        /// <summary>
        /// Handles AxesCommonSettingChanged events.
        /// </summary>
        /// <remarks>
        /// We don't register for any AxesCommonSettingChanged events at the moment, but we
        /// trigger this from elsewhere because it's easier to decode the number of axes
        /// than to calculate which axes (plural) are going to be triggered by a common setting
        /// changing.
        /// </remarks>
        /// <param name="e">The EventArgs parameter, in fact, a LocalAxisEventArgs.</param>
        public void AxesCommonSettingsChanged(LocalAxisEventArgs e)
        {
            // Compatibility check
            CheckParameter.ForNull(AxesX, null);

            foreach (AxisDefinition axisDefinition in AxesX)
            {
                axisDefinition.OnAxesCommonSettingsChanged(e);
            }

            // Compatibility check
            CheckParameter.ForNull(AxesY, null);

            // Loop through all the axes
            foreach (AxisDefinition axisDefinition in AxesY)
            {
                axisDefinition.OnAxesCommonSettingsChanged(e);
            }
        }

        #endregion Class Methods

        #region instance methods

        /// <summary>
        /// Called to clean up after this object.
        /// Regular documented boilerplate.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion instance methods

        #region private methods

        /// <summary>
        /// assigns the displayed variable collections to test
        /// </summary>
        /// <param name="getDisplayedVariables">How to get variables from an axis. Usually lambda "that => that.DisplayedVariables".</param>
        /// <param name="getIsLogScale">How to get whether an axis uses log scale. Usually lambda "that => that.Scaling.LogScale"</param>
        /// <param name="command">The command.</param>
        /// <param name="axis">The axis parameter.</param>
        private static void ApplyVariableChanges(Func<IAxis, VariableDisplayCollection> getDisplayedVariables, Func<IAxis, bool> getIsLogScale, MultiCommand command, AxisDefinition axis)
        {
            // We're not going to check the axis properties for nulls, except for the variable collection,
            // because the code will handle nulls and normal graphs will not have nulls in the axes.
            CheckParameter.ForNull(getDisplayedVariables, null);
            CheckParameter.ForNull(getIsLogScale, null);
            CheckParameter.ForNull(axis, null);
            CheckParameter.ForNull(axis.DisplayedVariables, null);
            CheckParameter.ForNull(command, null);

            // Use this flag to tell whether a change to the variables changes the inverted setting.
            bool aVariableChanged = false;

            // See if any axes got new variable list
            var newVariables = getDisplayedVariables.Invoke(axis);
            if (newVariables != null)
            {
                // cache the existing values so the axis can be restored during undo
                AxisCommand undo = axis.StartChangeVariables(axis.AxisVariables, "AxisVariables");
                if (axis.DisplayedVariables.Set(newVariables))
                {
                    CheckParameter.ForNull(undo, null);
                    undo.StoreMementoNew(axis.AxisVariables, null);
                    command.AddCommand(undo);
                    aVariableChanged = true;
                }

                // check if the axis is in logarithmic or linear scale; the axis scale overrides anything the property window thinks it should be after updating (we are here inside OK button processing)
                undo = axis.SetLogScale(getIsLogScale.Invoke(axis));
                if (undo != null)
                {
                    command.AddCommand(undo);
                }

                // Inverted scale is reset only when the variable list really changed. Keeping the
                // flag for an unchanged axis preserves the user's setting.
                if (aVariableChanged)
                {
                    undo = axis.SetInvertedScale(false);
                    if (undo != null)
                    {
                        command.AddCommand(undo);
                    }
                }
            }
        }

        /// <summary>
        /// Forces the recalculation of the scaling. the scaling is required whenever the panes change
        /// that are associated with the plot area.
        /// </summary>
        /// <param name="axes">the axes to do the recalculating on</param>
        private static void ForceRecalculateScaling(IEnumerable<AxisDefinition> axes)
        {
            foreach (AxisDefinition axis in axes)
            {
                // mark the x axes as needing recalculation
                axis.RecalculateScaleRequired = true;
            }
        }

        /// <summary>
        /// Creates all the axes necessary to build the graph
        /// </summary>
        private void CreateAxes()
        {
            // create the shared settings
            _axesCommonSettings = new AxesCommonSettings(_mainGraph);

            // create the x axes
            _xAxes = new AxisDefinition[NumberOfXAxes];
            // The shared settings must exist before the axes are built, because each axis is
            // handed a reference to them.
            CreateXAxis(InternalX1);
            CreateXAxis(InternalX2);

            // set the x2 axis to the top of the graph, by default
            _xAxes[InternalX2].SetTopXAxis();

            // create the y axes
            _yAxes = new AxisDefinition[NumberOfYAxes];
            CreateYAxis(InternalY1);
            CreateYAxis(InternalY2);
            CreateYAxis(InternalY3);
            CreateYAxis(InternalY4);

            // by default the active axis is the Y1 axis
            _activeYAxis = _yAxes[InternalY1];

            // and the x1 axis
            _activeXAxis = _xAxes[InternalX1];
        }

        /// <summary>
        /// Creates an x axis
        /// </summary>
        /// <param name="axisIndex">The index in the axis collection</param>
        private void CreateXAxis(int axisIndex)
        {
            // check to see if the axis index is valid
            CheckXAxisIndex(axisIndex);

            // check the preferences object
            CheckParameter.ForNull(_mainGraph.ParentControl, "parentControl");

            // create the x axis
            _xAxes[axisIndex] = new AxisDefinition(_mainGraph, AxisOrientation.Horizontal, axisIndex)
            {
                Preferences = _mainGraph.ParentControl.Preferences,
                AxesCommonSettings = _axesCommonSettings,
            };
        }

        /// <summary>
        /// Creates a y axis
        /// </summary>
        /// <param name="axisIndex">The index in the axis collection</param>
        private void CreateYAxis(int axisIndex)
        {
            // check to see if the axis index is valid
            CheckYAxisIndex(axisIndex);

            // check the preferences object
            CheckParameter.ForNull(_mainGraph.ParentControl, "parentControl");

            // create the y axis
            _yAxes[axisIndex] = new AxisDefinition(_mainGraph, AxisOrientation.Vertical, axisIndex)
            {
                Preferences = _mainGraph.ParentControl.Preferences,
                AxesCommonSettings = _axesCommonSettings,
            };
        }

        /// <summary>
        /// Gets the axis variables.
        /// </summary>
        /// <param name="defaults">The defaults.</param>
        /// <param name="axisIndex">Index of the axis.</param>
        /// <param name="axis">The axis.</param>
        private void GetAxisVariables(GraphAxisDefaultsCollection defaults, int axisIndex, AxisDefinition axis)
        {
            CheckParameter.ForNull(defaults, null);
            CheckParameter.ForNull(axis, null);
            CheckParameter.ForNull(axis.Scaling, null);
            // The overall index runs over all six axes: X1 and X2 at 0 and 1, then Y1 to Y4 at 2
            // to 5.
            CheckParameter.ForOutOfRange(axisIndex, 0, NumberOfAxes, null);
            for (int index = 0; index < axis.DisplayedVariablesCount; index++)
            {
                defaults.AddVariable(axisIndex, axis.DisplayedVariables[index].Id);
            }

            // store the scaling (log and so on) in the defaults
            defaults.SetScaleType(axisIndex, axis.ScaleType, axis.Scaling.LogBase);

            // store the offsets, scalings, units and format flags
            defaults.SetOverriddenUnits(axisIndex, axis.OverriddenUnits);
            defaults.SetNumberFormat(axisIndex, axis.TickDisplayNumberFormat);
            defaults.SetPrecision(axisIndex, axis.TickDisplayPrecision);
        }

        /// <summary>
        /// Called by Dispose() to clean up this instance.
        /// Regular documented boilerplate.
        /// </summary>
        /// <param name="isDisposing">True if really disposing.</param>
        private void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                // dispose of the axes
                foreach (AxisDefinition axis in _xAxes)
                {
                    axis.Dispose();
                }

                foreach (AxisDefinition axis in _yAxes)
                {
                    axis.Dispose();
                }

                // clear the value
                if (_xAxes != null)
                {
                    for (int index = 0; index < _xAxes.Length; index++)
                    {
                        _xAxes[index] = null;
                    }
                }

                if (_yAxes != null)
                {
                    for (int index = 0; index < _yAxes.Length; index++)
                    {
                        _yAxes[index] = null;
                    }
                }

                // remove the reference to the active axes
                _activeXAxis = null;
                _activeYAxis = null;
            }
        }

        /// <summary>
        /// Checks any normalized variables to ensure that we still have that data in the matrix
        /// this is to handle any quality get better changes
        /// </summary>
        public void CheckNormalizedVariables()
        {
            for (int xAxisIndex = 0; xAxisIndex < NumberOfXAxes; xAxisIndex++)
            {
                CheckNormalizedVariables(_xAxes[xAxisIndex]);
            }

            for (int yAxisIndex = 0; yAxisIndex < NumberOfYAxes; yAxisIndex++)
            {
                CheckNormalizedVariables(_yAxes[yAxisIndex]);
            }
        }

        /// <summary>
        /// Checks the normalized variables for the axis given
        /// </summary>
        /// <param name="axis">The axis parameter.</param>
        private void CheckNormalizedVariables(AxisDefinition axis)
        {
            CheckParameter.ForNull(axis, null);
            List<Guid> variableList = axis.DisplayedVariables.Ids;
            bool versionChange = false;
            CheckParameter.ForNull(axis.DisplayedVariables, null);
            for (int variableIndex = 0; variableIndex < axis.DisplayedVariablesCount; variableIndex++)
            {
                IVariableDisplay variableDisplay = axis.DisplayedVariables[variableIndex];
                if (variableDisplay != null)
                {
                    // check we can normalize data on the variable
                    if (MainGraph.IsNormalizedVariable(variableDisplay))
                    {
                        // are we able to normalize this variable, we need the results from the related variable in the results matrix
                        bool canNormalize = _mainGraph.CanCalculateNormalizedVariables();
                        if (!canNormalize)
                        {
                            // we need to find out which variable we can expect to swap this with
                            List<Guid> relatedVariables = MainGraph.GetRelatedNormalizedVariables(variableDisplay);
                            if (relatedVariables.Count > 0)
                            {
                                // if the variables related to the variable on the axes we can assume that it is the normalized version of
                                // this variable, so we should switch this to the raw version we need no smarts all the normalized versions of number variables will be normalized
                                if (relatedVariables.Count == 1)
                                {
                                    // A single related variable is taken to be the raw form of
                                    // this normalized one, and it replaces it in the same slot.
                                    variableList[variableIndex] = relatedVariables[0];
                                    versionChange = true;
                                }
                                else
                                {
                                    // there are more than one variable associated with this variable currently on the axis
                                    // this means we are able to visualize a "raw" version, and a "normalized" version of the same variable
                                    // hence we need to find the variable that doesn't have the same id as the one currently on the axis
                                    foreach (Guid variable in relatedVariables)
                                    {
                                        // With several related variables, the first id that
                                        // differs from the one on the axis is taken.
                                        if (variable != axis.DisplayedVariables[variableIndex].Id)
                                        {
                                            variableList[variableIndex] = variable;
                                            versionChange = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (versionChange)
            {
                // While delayed updates are on, the swap is queued on the graph and applied on the
                // next update. Otherwise the list is set on the axis at once.
                if (_mainGraph.DelayedUpdateEnabled)
                {
                    // if we have to handle a delayed update, as required by QB100; store this
                    // version change so that we can handle it when we get the update event
                    _mainGraph.AddAxisVariableUpdateRequired(axis, variableList);
                }
                else
                {
                    // set the variables back onto the axis as required
                    axis.DisplayedVariables.Set(variableList);
                }
            }
        }

        /// <summary>
        /// Removes the x axes from rectangle.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        /// <param name="bounds">The bounds.</param>
        /// <param name="graphRectangle">The graph rectangle.</param>
        /// <param name="whatToDraw">The what to draw.</param>
        /// <returns>The rectangle that represents the graph plotting area</returns>
        private RectangleF RemoveXAxesFromRectangle(Graphics graphics, RectangleF bounds, RectangleF graphRectangle, IGraphObjectsEnabled whatToDraw)
        {
            // Compatibility check
            CheckParameter.ForNull(_mainGraph.GraphLayout, null);

            // position the x axis on graph canvas
            int xAxisIndex = 0;
            bool hasOuterX1Axes = false;
            bool hasOuterX2Axes = false;
            foreach (AxisDefinition xAxis in _xAxes)
            {
                // make a variable for the axis rectangle
                RectangleF axisRectangle = RectangleF.Empty;

                if (xAxis.IsVisible)
                {
                    if (whatToDraw.Enabled(DrawingPart.Axes))
                    {
                        // calculate the height using the current layout
                        if (_mainGraph.GraphLayout.AutoSizeAxes)
                        {
                            // The auto-sized height is measured against the current plot
                            // rectangle, after the y axes were removed.
                            axisRectangle.Height = xAxis.GetSize(graphics, graphRectangle, whatToDraw).AxisSize.Height;
                        }
                        else
                        {
                            CheckParameter.ForNull(xAxis.DisplayedVariables, null);
                            // In a fixed layout, an x axis with no variables takes no height.
                            if (xAxis.AnyVariablesDisplayed)
                            {
                                // If there are variables we need to display, figure out the height
                                // we need to use using the layout parameters
                                axisRectangle.Height = (float)_mainGraph.GraphLayout.GetXAxisHeight(xAxisIndex, bounds);
                            }
                        }
                        // Else we don't want any height printed
                    }
                    else
                    {
                        // the graph width/height is supposed to be a float
                        axisRectangle.Height = 2.0F;
                    }

                    // trim the graph area as needed
                    if (!xAxis.AxisDisplayLineAtValue)
                    {
                        if (xAxis.LinePosition == AxisLinePosition.BottomOrLeft)
                        {
                            if (xAxis.AxisPosition == AxisPosition.Outer)
                            {
                                axisRectangle.Y = graphRectangle.Top;
                                graphRectangle.Y += axisRectangle.Height;
                                graphRectangle.Height -= axisRectangle.Height;
                                hasOuterX1Axes = true;

                                // The extra unit is added after the plot area was trimmed. It
                                // widens only the axis's own rectangle, so its line overlaps the
                                // plot edge, and it does not shrink the plot further.
                                axisRectangle.Height += 1;
                            }
                        }
                        else if (xAxis.LinePosition == AxisLinePosition.TopOrRight && xAxis.AxisPosition == AxisPosition.Outer)
                        {
                            hasOuterX2Axes = true;
                            axisRectangle.Y = graphRectangle.Bottom - axisRectangle.Height;
                            graphRectangle.Height -= axisRectangle.Height;
                        }
                    }
                }

                // That also forces the position and scale to update
                xAxis.SetDisplayLocation(axisRectangle, _mainGraph.ClientToLogical(axisRectangle));
                xAxisIndex++;
            }

            // if we don't have both the x1 and x2 axes defined on the graph as provided by
            // the preferences we need to adjust the graph rectangle to compensate
            float fontHeight = 0;
            if (XAxes[InternalX1] is AxisDefinition defaultAxis)
            {
                // The height of "M" in the tick font is used as one text line. When a side has no
                // outer x axis, this much room is still kept so the edge labels of the y axes are
                // not clipped.
                fontHeight = graphics.MeasureString("M", defaultAxis.GetAxisTickFont(true)).Height;
            }

            if (!hasOuterX1Axes)
            {
                // When no outer axis reserved the top edge, the plot is pushed down by one text
                // line when auto-sizing, or by the fixed height from the layout otherwise.
                float offset = _mainGraph.GraphLayout.AutoSizeAxes ? fontHeight : _mainGraph.GraphLayout.GetXAxisHeight(1, bounds);
                graphRectangle.Y += offset;
                graphRectangle.Height -= offset;
            }

            if (!hasOuterX2Axes)
            {
                // This is the bottom edge counterpart. Only the height is reduced, because the top
                // edge stays put.
                float offset = _mainGraph.GraphLayout.AutoSizeAxes ? fontHeight : _mainGraph.GraphLayout.GetXAxisHeight(0, bounds);
                graphRectangle.Height -= offset;
            }

            return graphRectangle;
        }

        /// <summary>
        /// Removes the y axes from rectangle.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        /// <param name="bounds">The bounds.</param>
        /// <param name="graphRectangle">The graph rectangle.</param>
        /// <param name="whatToDraw">The what to draw.</param>
        /// <param name="maxHeight">The y axis maximal height value</param>
        /// <returns>The rectangle that represents the graph plotting area</returns>
        private RectangleF RemoveYAxesFromRectangle(Graphics graphics, RectangleF bounds, RectangleF graphRectangle, IGraphObjectsEnabled whatToDraw, out float maxHeight)
        {
            // Compatibility check
            CheckParameter.ForNull(_mainGraph.GraphLayout, null);

            // Start from the inside and go out. As you need to take away space to calculate the proper
            // font size. If isOuterLeft and isOuterRight are set then no more axes are required for the axis lines, and empty axes areas can be set to zero width.
            bool isOuterLeft = false;
            bool isOuterRight = false;
            // maxHeight is an out value and is set on every path, even when axes are not drawn.
            // PositionAxes reads it in all cases.
            maxHeight = 0f;
            // The y axes are walked from Y4 down to Y1 so the inner axes take their space first.
            // Y1 and Y2 then know, through isOuterLeft and isOuterRight, whether an outer axis
            // already holds that side.
            for (int yAxisIndex = InternalY4; yAxisIndex >= 0; yAxisIndex--)
            {
                // Specify the axis to process
                AxisDefinition yAxis = _yAxes[yAxisIndex];

                // make a variable for the axis rectangle
                RectangleF axisRectangle = RectangleF.Empty;
                if (whatToDraw.Enabled(DrawingPart.Axes))
                {
                    if (_mainGraph.GraphLayout.AutoSizeAxes)
                    {
                        bool isAxisWidthToZero = false;
                        if (yAxis.IsVisible)
                        {
                            // calculate the width using the current layout
                            axisRectangle.Width = yAxis.GetSize(graphics, bounds, whatToDraw).AxisSize.Width;

                            // zero out the empty axis space
                            if (axisRectangle.Width < 1.0F)
                            {
                                isAxisWidthToZero = true;
                            }

                            // This records the tallest label of any visible y axis. PositionAxes
                            // compares it with the final plot height to decide on a second layout
                            // pass.
                            maxHeight = Math.Max(maxHeight, yAxis.MaxLabelHeight);
                        }
                        else
                        {
                            // Not visible so zero out
                            isAxisWidthToZero = true;
                        }

                        // Only Y1 and Y2 keep a placeholder strip when empty or hidden, so the
                        // plot area does not reach the control edge. Y3 and Y4 collapse to zero
                        // width.
                        if (isAxisWidthToZero && yAxisIndex < InternalY3)
                        {
                            if (yAxis.LinePosition == AxisLinePosition.TopOrRight)
                            {
                                if (!isOuterRight)
                                {
                                    // The placeholder strip is one twentieth of the control width.
                                    // For example, bounds 800 wide give a strip 40 wide.
                                    axisRectangle.Width = bounds.Width / 20.0F;
                                }
                            }
                            else
                            {
                                if (!isOuterLeft)
                                {
                                    axisRectangle.Width = bounds.Width / 20.0F;
                                }
                            }
                        }
                    }
                    else
                    {
                        // If there are variables we need to display, figure out the width
                        // we need to use using the layout parameters
                        if (yAxis.IsVisible)
                        {
                            // In a fixed layout, a visible y axis takes its width from the layout
                            // whether or not it has variables.
                            axisRectangle.Width = (float)_mainGraph.GraphLayout.GetYAxisWidth(yAxisIndex, bounds);
                        }
                        else
                        {
                            // Not visible so zero out if on the outside
                            if (yAxisIndex < InternalY3)
                            {
                                if (yAxis.LinePosition == AxisLinePosition.TopOrRight)
                                {
                                    if (!isOuterLeft)
                                    {
                                        axisRectangle.Width = (float)_mainGraph.GraphLayout.GetYAxisWidth(yAxisIndex, bounds);
                                    }
                                }
                                else
                                {
                                    if (!isOuterRight)
                                    {
                                        axisRectangle.Width = (float)_mainGraph.GraphLayout.GetYAxisWidth(yAxisIndex, bounds);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // if drawing is not enabled collapse the rectangle
                    // the graph width/height is supposed to be a float
                    axisRectangle.Width = 2.0F;
                }

                // update the rectangles if required
                if (yAxis.LinePosition == AxisLinePosition.TopOrRight)
                {
                    if (yAxis.AxisPosition == AxisPosition.Outer)
                    {
                        axisRectangle.X = graphRectangle.X;
                        graphRectangle.X += axisRectangle.Width;
                        graphRectangle.Width -= axisRectangle.Width;

                        // An outer axis only marks its side as taken when it actually has width. A
                        // zero-width outer axis must not cancel the placeholder strip for Y1 or
                        // Y2.
                        if (axisRectangle.Width > 0) // check for unit test to ensure the previous fix for DTC Issue 4913: DMA display issue still remains
                        {
                            isOuterRight = true;
                        }
                    }
                }
                else if (yAxis.LinePosition == AxisLinePosition.BottomOrLeft)
                {
                    if (yAxis.AxisPosition == AxisPosition.Outer)
                    {
                        // For an outer axis on this side the strip is cut from the right edge of
                        // what remains of the plot rectangle, and X stays as it was.
                        axisRectangle.X = graphRectangle.Right - axisRectangle.Width;
                        graphRectangle.Width -= axisRectangle.Width;
                        if (axisRectangle.Width > 0)
                        {
                            isOuterLeft = true;
                        }
                    }
                }

                yAxis.SetDisplayLocation(axisRectangle, _mainGraph.ClientToLogical(axisRectangle));
            }

            return graphRectangle;
        }

        /// <summary>
        /// Checks the X borders to see if there are any labels that stick outside of
        /// the graph rectangle. This is 'Get it Right' QB100 specific code.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        /// <param name="bounds">The bounds.</param>
        /// <param name="graphRectangle">The graph rectangle.</param>
        /// <returns>The rectangle that represents the graph plotting area</returns>
        private RectangleF CheckXBorders(Graphics graphics, RectangleF bounds, RectangleF graphRectangle)
        {
            float leftOverlap = 0F;
            float rightOverlap = 0F;
            foreach (AxisDefinition axis in _xAxes)
            {
                if (axis.Visible)
                {
                    // Element 0 is the overlap past the left edge and element 1 the overlap past
                    // the right edge. The largest overlap of any visible x axis wins.
                    float[] axisOverlaps = axis.GetLabelOverlapsX(graphics);

                    // Find maximum overlaps
                    if (axisOverlaps[0] > leftOverlap)
                    {
                        leftOverlap = axisOverlaps[0];
                    }

                    if (axisOverlaps[1] > rightOverlap)
                    {
                        rightOverlap = axisOverlaps[1];
                    }
                }
            }

            // Reduce the plot area
            if ((graphRectangle.Left - bounds.Left) < leftOverlap)
            {
                graphRectangle.X += leftOverlap;
                graphRectangle.Width -= leftOverlap;
            }

            // Reduce the plot area
            if ((bounds.Right - graphRectangle.Right) < rightOverlap)
            {
                graphRectangle.Width -= rightOverlap;
            }

            return graphRectangle;
        }

        /// <summary>
        /// Checks the Y borders to see if there are any labels that stick outside of
        /// the graph rectangle. This is 'Get it Right' QB100 specific code.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        /// <param name="bounds">The bounds.</param>
        /// <param name="graphRectangle">The graph rectangle.</param>
        /// <returns>The rectangle that represents the graph plotting area</returns>
        private RectangleF CheckYBorders(Graphics graphics, RectangleF bounds, RectangleF graphRectangle)
        {
            float topOverlap = 0f;
            float bottomOverlap = 0f;
            foreach (AxisDefinition axis in _yAxes)
            {
                if (axis.Visible)
                {
                    float[] axisOverlaps = axis.GetLabelOverlapsY(graphics);

                    // Find maximum overlaps
                    if (axisOverlaps[0] > topOverlap)
                    {
                        topOverlap = axisOverlaps[0];
                    }

                    if (axisOverlaps[1] > bottomOverlap)
                    {
                        bottomOverlap = axisOverlaps[1];
                    }
                }
            }

            // Reduce the plot area
            if ((graphRectangle.Top - bounds.Top) < topOverlap)
            {
                graphRectangle.Y += topOverlap;
                graphRectangle.Height -= topOverlap;
            }

            // Reduce the plot area
            if ((bounds.Bottom - graphRectangle.Bottom) < bottomOverlap)
            {
                graphRectangle.Height -= bottomOverlap;
            }

            return graphRectangle;
        }

        /// <summary>
        /// Positions the x axes.
        /// </summary>
        /// <param name="graphRectangle">The graph rectangle.</param>
        /// <param name="graphRectangleOriginal">The graph rectangle after collapsing the axes.</param>
        private void PositionXAxes(RectangleF graphRectangle, RectangleF graphRectangleOriginal)
        {
            // convert the position to virtual graph space
            RectangleF clipRectangle = _mainGraph.ClientToLogical(graphRectangle);

            // We're going to have to store these rectangles because it turns out that
            // displayPart.Location & calculatedParts[index] don't exist until after
            // sizing. So we store the results in this array while doing the sizing
            // and apply everything at the end.
            foreach (AxisDefinition xAxis in _xAxes)
            {
                // To display or not to display
                if (xAxis.Visible)
                {
                    // Take the logical rectangle and update the x & width.
                    RectangleF axisRectangle = xAxis.Location;
                    // X axes always span the full plot width. Only their vertical position depends
                    // on the settings below.
                    axisRectangle.X = clipRectangle.X;
                    axisRectangle.Width = clipRectangle.Width;

                    // Calculate the proper y offset or height.
                    if (xAxis.AxisDisplayLineAtValue)
                    {
                        // trying to display a line at a specified value
                        AxisDefinition yAxis = FindFirstDefinedYAxis();
                        if (yAxis != null)
                        {
                            // Ask the axis what it wants, passing in our calculated graphRectangle
                            double axisLineLocation = yAxis.GetAxisLineDisplayPosition(xAxis.AxisLineAtValue, graphRectangle);
                            PointF axisPoint = new PointF(0.0F, (float)axisLineLocation);

                            // Also, convert it to virtual space
                            axisPoint = _mainGraph.ClientToLogical(axisPoint);

                            // Did this axis ask to be drawn on the left or right, that affects the y location
                            if (xAxis.LabelLocation == TickLabelLocation.LeftOrBottom)
                            {
                                // With labels below, the axis rectangle starts at the line, so the
                                // labels hang beneath it.
                                axisRectangle.Y = axisPoint.Y;
                            }
                            else
                            {
                                // If we are wanting the axis lines on the right/top then we need to ensure the line moves with the tick
                                axisRectangle.Y = axisPoint.Y - axisRectangle.Height;
                            }
                        }
                    }
                    else
                    {
                        // backup plan, work from where you're asked to
                        if (xAxis.AxisPosition == AxisPosition.Inner)
                        {
                            if (xAxis.LinePosition == AxisLinePosition.BottomOrLeft)
                            {
                                axisRectangle.Y = clipRectangle.Top;
                            }
                            else if (xAxis.LinePosition == AxisLinePosition.TopOrRight)
                            {
                                axisRectangle.Y = clipRectangle.Bottom - xAxis.Location.Height;
                            }
                        }
                        else
                        {
                            // outer axes are shifted by the change in the plot area edge
                            if (xAxis.LinePosition == AxisLinePosition.BottomOrLeft)
                            {
                                // An outer axis moves only when the plot edge has actually moved.
                                // The tiny tolerance stops a float comparison from being used for
                                // equality.
                                if (Math.Abs(graphRectangle.Top - graphRectangleOriginal.Top) > 1e-30f)
                                {
                                    // The axis moves by the distance the top edge moved in logical
                                    // space, so it stays attached to the plot edge.
                                    axisRectangle.Y -= (_mainGraph.ClientToLogical(graphRectangleOriginal).Top - clipRectangle.Top);
                                }
                            }
                            else
                            {
                                if (Math.Abs(graphRectangle.Bottom - graphRectangleOriginal.Bottom) > 1e-30f)
                                {
                                    axisRectangle.Y -= (_mainGraph.ClientToLogical(graphRectangleOriginal).Bottom - clipRectangle.Bottom);
                                }
                            }
                        }
                    }

                    // set the axes display locations
                    xAxis.SetDisplayLocation(_mainGraph.LogicalToClient(axisRectangle), axisRectangle);
                }
            }
        }

        /// <summary>
        /// Positions the y axes.
        /// </summary>
        /// <param name="graphRectangle">The graph rectangle.</param>
        /// <param name="graphRectangleOriginal">The graph rectangle after collapsing the axes.</param>
        private void PositionYAxes(RectangleF graphRectangle, RectangleF graphRectangleOriginal)
        {
            // convert the position to virtual graph space
            RectangleF clipRectangle = _mainGraph.ClientToLogical(graphRectangle);

            // We're going to have to store these rectangles because it turns out that
            // displayPart.Location & calculatedParts[index] don't exist until after
            // sizing. So we store the results in this array while doing the sizing
            // and apply everything at the end.
            foreach (AxisDefinition yAxis in _yAxes)
            {
                // To display or not to display
                if (yAxis.Visible)
                {
                    // Take the logical rectangle and update the y & height.
                    RectangleF axisRectangle = yAxis.Location;
                    // Y axes always span the full plot height. Only their horizontal position
                    // depends on the settings below.
                    axisRectangle.Y = clipRectangle.Y;
                    axisRectangle.Height = clipRectangle.Height;

                    // Calculate the proper x offset.
                    if (yAxis.AxisDisplayLineAtValue)
                    {
                        // trying to display a line at a specified value
                        AxisDefinition xAxis = FindFirstDefinedXAxis();
                        if (xAxis != null)
                        {
                            // Ask the axis what it wants, passing in our calculated graphRectangle
                            double axisLineLocation = xAxis.GetAxisLineDisplayPosition(yAxis.AxisLineAtValue, graphRectangle);
                            PointF axisPoint = new PointF((float)axisLineLocation, 0.0F);

                            // Also, convert it to virtual space
                            axisPoint = _mainGraph.ClientToLogical(axisPoint);

                            // Did this axis ask to be drawn on the left or right, that affects the x location
                            if (yAxis.LabelLocation == TickLabelLocation.LeftOrBottom)
                            {
                                // With labels on the left, the rectangle ends at the line
                                // position, so the labels sit to the left of the line.
                                axisRectangle.X = axisPoint.X - axisRectangle.Width;
                            }
                            else
                            {
                                // If we are wanting the axis line on the right/top then we need to ensure that the line moves with the tick
                                axisRectangle.X = axisPoint.X;
                            }
                        }
                    }
                    else
                    {
                        // Figure out where the axes should go
                        if (yAxis.AxisPosition == AxisPosition.Inner)
                        {
                            if (yAxis.LinePosition == AxisLinePosition.TopOrRight)
                            {
                                axisRectangle.X = clipRectangle.Right - yAxis.Location.Width;
                            }
                            else if (yAxis.LinePosition == AxisLinePosition.BottomOrLeft)
                            {
                                axisRectangle.X = clipRectangle.Left;
                            }
                        }
                        else
                        {
                            if (yAxis.LinePosition == AxisLinePosition.TopOrRight)
                            {
                                // The axis moves only when the left plot edge changed. It is then
                                // shifted by that change in logical units.
                                if (Math.Abs(graphRectangle.Left - graphRectangleOriginal.Left) > 1e-30f)
                                {
                                    axisRectangle.X -= (_mainGraph.ClientToLogical(graphRectangleOriginal).Left - clipRectangle.Left);
                                }
                            }
                            else
                            {
                                if (yAxis.LinePosition == AxisLinePosition.BottomOrLeft)
                                {
                                    if (Math.Abs(graphRectangle.Right - graphRectangleOriginal.Right) > 1e-30f)
                                    {
                                        axisRectangle.X -= (_mainGraph.ClientToLogical(graphRectangleOriginal).Right - clipRectangle.Right);
                                    }
                                }
                            }
                        }
                    }

                    // set the axes display locations
                    yAxis.SetDisplayLocation(_mainGraph.LogicalToClient(axisRectangle), axisRectangle);
                }
            }
        }

        /// <summary>
        /// rounds the edges of the rectangle to prevent diffusion
        /// fix for DTC Issue 2639
        /// </summary>
        /// <param name="graphRectangle">The graph rectangle parameter.</param>
        /// <returns>The rectangle that represents the graph plotting area</returns>
        private RectangleF FixGraphRectangle(RectangleF graphRectangle)
        {
            // Edges are rounded inward so the plot area sits on whole pixels and never grows. For
            // example, (10.3, 5.6, 100.5, 50.2) becomes (11, 6, 99, 49).
            float left = (float)Math.Ceiling(graphRectangle.Left);
            float right = (float)Math.Floor(graphRectangle.Right);
            float top = (float)Math.Ceiling(graphRectangle.Top);
            float bottom = (float)Math.Floor(graphRectangle.Bottom);
            return new RectangleF(left, top, right - left, bottom - top);
        }

        /// <summary>
        /// Writes the x or y axes to the fast file
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="entityId">The entity identifier.</param>
        /// <param name="axisDefinitionField">The axis definition field.</param>
        /// <param name="axes">The axes.</param>
        /// <param name="partsToStore">The parts to store.</param>
        private void FastWriteAxes(IWriter writer, EntityId entityId, Immutable2.Field<long> axisDefinitionField, AxisDefinition[] axes, GraphPartsToStore partsToStore)
        {
            // always write them even if there aren't any
            int axesNumber = axes.Length;

            // Just for TRI
            writer.WriteLegacyFormatOnly(axesNumber);

            for (int index = 0; index < axesNumber; index++)
            {
                // Each axis is written as its own entity. Its position is recorded for the
                // entity/attribute/value format, and the parent entity gets a link to the axis under the x or y field.
                EntityId? axisDefinitionId = axes[index].Write(writer, partsToStore, null);
                writer.WriteField(
                    axisDefinitionId.Value,
                    Fields.PositionInParent,
                    index,
                    TargetFormatFlags.NonLegacyOnly);
                writer.WriteField(entityId, axisDefinitionField, axisDefinitionId);
            }
        }

        /// <summary>
        /// Creates the axis failure string
        /// </summary>
        /// <param name="message">The message to add to the end of the string.</param>
        /// <returns>The failure string to display</returns>
        private string MakeAxisFailureString(string message)
        {
            return string.Format(CultureInfo.CurrentCulture, Graph.Properties.Resources.AxisFailure, message);
        }
        #endregion Private methods
    }
}
