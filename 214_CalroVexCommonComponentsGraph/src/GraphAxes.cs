using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using System.Drawing;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Initiates and manages interaction between the various axes used in this graph.
    /// </summary>
    internal class GraphAxes : IDisposable
    {
        #region Constants ----------------------------

        public const int InternalX1 = 0;
        public const int InternalX2 = 1;
        public const int InternalY1 = 0;
        public const int InternalY2 = 1;
        public const int InternalY3 = 2;
        public const int InternalY4 = 3;
        public const int NumberOfXAxes = 2;
        public const int NumberOfYAxes = 4;
        public const int NumberOfAxes = 6;

        #endregion


        #region Member Variables ---------------------

        private AxesCommonSettings _axesCommonSettings;
        private AxisDefinition[] _xAxes;
        private AxisDefinition[] _yAxes;
        private AxisDefinition _activeXAxis;
        private AxisDefinition _activeYAxis;
        private readonly MainGraph _mainGraph;

        #endregion


        #region Constructors -------------------------
        public GraphAxes(MainGraph mainGraph)
        {
            CheckParameter.ForNull(mainGraph, null);
            _mainGraph = mainGraph;
            CreateAxes();
        }
        #endregion


        #region Properties ---------------------------
        /// <summary>
        /// Returns the settings that are common to all axes.
        /// </summary>
        public AxesCommonSettings AxesCommonSettings
        {
            get
            {
                return _axesCommonSettings;
            }
        }

        /// <summary>
        /// Returns X-axis1.
        /// </summary>
        public AxisDefinition AxisX1
        {
            get
            {
                return _xAxes[InternalX1];
            }
        }

        /// <summary>
        /// Returns Y-axis1.
        /// </summary>
        public AxisDefinition AxisY1
        {
            get
            {
                return _yAxes[InternalY1];
            }
        }

        /// <summary>
        /// Returns Y-axis 2.
        /// </summary>
        public AxisDefinition AxisY2
        {
            get
            {
                return _yAxes[InternalY2];
            }
        }

        /// <summary>
        /// Returns Y-axis 3.
        /// </summary>
        public AxisDefinition AxisY3
        {
            get
            {
                return _yAxes[InternalY3];
            }
        }

        /// <summary>
        /// Returns y-axis4.
        /// </summary>
        public AxisDefinition AxisY4
        {
            get
            {
                return _yAxes[InternalY4];
            }
        }

        /// <summary>
        /// Returns/sets the axis definition for the x-axis that is active.
        /// </summary>
        public AxisDefinition ActiveXAxis
        {
            get
            {
                return _activeXAxis;
            }
            set
            {
                CheckParameter.ForNull(value, "ActiveXAxis");
                if (value.Horizontal == false)
                {
                    throw new ArgumentException(MakeAxisFailureString("The x axis can only be set to an x axis."));
                }

                // The stored axis is taken from this object's own array at value.Index. An equal
                // axis from another graph is therefore replaced by this graph's axis at the same
                // index.
                _activeXAxis = _xAxes[value.Index];
            }
        }

        /// <summary>
        /// Returns/sets the axis definition for the y-axis that is active.  The active y-axis is the one that is used by default when a new variable is to be added.
        /// </summary>
        public AxisDefinition ActiveYAxis
        {
            get
            {
                return _activeYAxis;
            }
            set
            {
                CheckParameter.ForNull(value, "ActiveYAxis");
                if (value.Vertical == false)
                {
                    throw new ArgumentException(MakeAxisFailureString("The y axis can only be set to a y axis."));
                }
                // The stored axis is taken from this object's own array at value.Index, for the
                // same reason as for the x-axis.
                _activeYAxis = _yAxes[value.Index];
            }
        }

        /// <summary>
        /// Returns all y-axes (internal)
        /// </summary>
        public AxisDefinition[] AxesY
        {
            get
            {
                return _yAxes;
            }
        }

        /// <summary>
        /// Returns all x-axes (internal)
        /// </summary>
        public AxisDefinition[] AxesX
        {
            get
            {
                return _xAxes;
            }
        }

        /// <summary>
        /// Returns all axes in a collection.
        /// </summary>
        public IAxisCollection AllAxes
        {
            get
            {
                // A new collection is built on each call. Callers in a loop should keep one
                // instance.
                return new AxisCollection(_mainGraph);
            }
        }

        /// <summary>
        /// Returns x-axes in a collection.
        /// </summary>
        public IAxisCollection XAxes
        {
            get
            {
                return new AxisCollection(_mainGraph, AxisOrientation.Horizontal);
            }
        }

        /// <summary>
        /// Returns y-axes in a collection.
        /// </summary>
        public IAxisCollection YAxes
        {
            get
            {
                return new AxisCollection(_mainGraph, AxisOrientation.Vertical);
            }
        }

        /// <summary>
        /// Returns the count of the number of variables assigned to the y-axes.
        /// </summary>
        public int CurrentYVariableCount
        {
            get
            {
                // Passing NumberOfYAxes counts the variables on all visible y-axes.
                return GetVariableCountUpToAxis(NumberOfYAxes);
            }
        }
        #endregion


        #region Static and Const Methods -------------
        /// <summary>
        /// Determines if the axis index is a valid XAxis index.
        /// </summary>
        /// <param name="index">The index is usually between [0-1].</param>
        /// <returns>true if valid; false if not.</returns>
        public static bool IsValidXAxisIndex(int index)
        {
            return ((index >= 0) && (index < NumberOfXAxes));
        }

        /// <summary>
        /// Validate the x-axis index passed in.
        /// </summary>
        /// <param name="index">The index is usually between [0-1].</param>
        public static void CheckXAxisIndex(int index)
        {
            CheckParameter.ForOutOfRange(index, 0, NumberOfXAxes - 1, "X axis index");
        }


        /// <summary>
        /// Determines if the axis index is a valid YAxis index.
        /// </summary>
        /// <param name="index">The index is usually between [0-3].</param>
        /// <remarks>
        /// Usually 0 is the left hand axis (LH), 1 the righthand (RH), 2 the left hand overlaid and 3 the right hand overlaid.
        /// However this can be changed using LayoutChanges.AfterMeasurement
        /// </remarks>
        /// <returns>true if valid; false if not.</returns>
        public static bool IsValidYAxisIndex(int index)
        {
            return ((index >= 0) && (index < NumberOfYAxes));
        }

        /// <summary>
        /// Validate the y-axis index passed in.
        /// </summary>
        /// <param name="index">The index is usually between [0-3].</param>
        /// <remarks>
        /// Usually 0 is the left hand axis (LH), 1 the righthand (RH), 2 the left hand overlaid and 3 the right hand overlaid.
        /// However this can be changed using LayoutChanges.AfterMeasurement
        /// </remarks>
        public static void CheckYAxisIndex(int index)
        {
            CheckParameter.ForOutOfRange(index, 0, NumberOfYAxes - 1, "Y axis index");
        }
        #endregion


        #region Methods ------------------------------

        /// <summary>
        /// Returns all x and y-axes.
        /// </summary>
        public AxisDefinition[] GetAxes()
        {
            // The result is a new array in overall index order: x1, x2, y1, y2, y3, y4.
            return new AxisDefinition[] { _xAxes[InternalX1], _xAxes[InternalX2], _yAxes[InternalY1],
                _yAxes[InternalY2], _yAxes[InternalY3], _yAxes[InternalY4] };
        }

        /// <summary>
        /// Returns x-axes.
        /// </summary>
        public AxisDefinition[] GetXAxes()
        {
            // This is a shallow copy. Reordering the array does not affect the axes, but changes
            // made to an axis are shared.
            return _xAxes.Clone() as AxisDefinition[];
        }

        /// <summary>
        /// Returns y-axes.
        /// </summary>
        public AxisDefinition[] GetYAxes()
        {
            return _yAxes.Clone() as AxisDefinition[];
        }

        /// <summary>
        /// Returns a single x-axis.
        /// </summary>
        public AxisDefinition GetXAxis(int index)
        {
            CheckXAxisIndex(index);

            return _xAxes[index];
        }

        /// <summary>
        /// Returns a single y-axis.
        /// </summary>
        public AxisDefinition GetYAxis(int index)
        {
            CheckYAxisIndex(index);

            return _yAxes[index];
        }

        /// <summary>
        /// If any axis (x or y 1-4) is defined with normalized scale
        /// </summary>
        public bool AnyNormalizedAxes
        {
            get
            {
                CheckParameter.ForNull(_xAxes, "XAxes");
                foreach (AxisDefinition xaxis in _xAxes)
                {
                    if (xaxis.NormalizedScale)
                    {
                        return true;
                    }
                }

                CheckParameter.ForNull(_yAxes, "YAxes");
                foreach (AxisDefinition yaxis in _yAxes)
                {
                    if (yaxis.NormalizedScale)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Locates the x-axis that is displaying the given variable.
        /// </summary>
        public AxisDefinition FindXAxisDisplaying(Guid variableId)
        {
            // Loop around the x-axes
            foreach (AxisDefinition axis in _xAxes)
            {
                // Only visible axes are searched, so a variable on a hidden axis gives null.
                if (axis.IsVisible)
                {
                    if (axis.FindVariable(variableId) != null)
                    {
                        return axis;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Locates the y-axis that is displaying the given variable.
        /// </summary>
        public AxisDefinition FindYAxisDisplaying(Guid variableId)
        {
            // Loop around the y-axes
            foreach (AxisDefinition axis in _yAxes)
            {
                if (axis.IsVisible)
                {
                    if (axis.FindVariable(variableId) != null)
                    {
                        return axis;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Counts the variables on all visible y-axes before the axis parameter.
        /// </summary>
        /// <returns>int count of all variables before the axis parameter.</returns>
        public int GetVariableCountUpToAxis(int yAxisIndex)
        {
            int variableCount = 0;

            // The count covers only the visible axes whose index is below yAxisIndex. Example:
            // with 3 variables on y1 and 2 on y2, both visible, an index of 2 gives 5. Values
            // above 4 are capped at 4.
            for (int index = 0; index < NumberOfYAxes && index < yAxisIndex; index++)
            {
                if (_yAxes[index].IsVisible)
                {
                    variableCount += _yAxes[index].DisplayedVariablesCount;
                }
            }
            return variableCount;
        }

        /// <summary>
        /// Return the list of y variables in sequence across the y-axes.
        /// </summary>
        public List<Guid> GetYVariablesAllAxes()
        {
            List<Guid> yVariables = new List<Guid>();
            for (int axisIndex = 0; axisIndex < NumberOfYAxes; axisIndex++)
            {
                if (_yAxes[axisIndex].IsVisible)
                {
                    // The ids follow axis order and then display order on each axis. Hidden axes
                    // are skipped, so their variables are not listed.
                    for (int variableIndex = 0; variableIndex < _yAxes[axisIndex].DisplayedVariables.Count; variableIndex++)
                    {
                        yVariables.Add(_yAxes[axisIndex].DisplayedVariables[variableIndex].Id);
                    }
                }
            }
            return yVariables;
        }

        /// <summary>
        /// Sets the variables displayed on the axes to the GraphAxisDefaultsCollection passed in.
        /// </summary>
        public List<Guid> SetAxisVariables(GraphAxisDefaultsCollection defaults)
        {
            CheckParameter.ForNull(defaults, "Axis defaults");

            List<Guid> axisOldVariables = new List<Guid>();

            // Only x-axis 1 is filled. It takes the defaults of index 0 when they list variables,
            // otherwise those of index 1. x-axis 2 is never set here. When neither index lists
            // variables, x-axis 1 is left unchanged.
            if (defaults[0].Variables.Count > 0)
            {
                axisOldVariables.AddRange(_xAxes[0].SetToDefaults(defaults[0]));
            }
            else if (defaults[1].Variables.Count > 0)
            {
                axisOldVariables.AddRange(_xAxes[0].SetToDefaults(defaults[1]));
            }

            // Defaults indexes 2 to 5 map onto y-axes 1 to 4. This is the layout used by
            // GetAxisVariables and GetOverallAxisIndex.
            axisOldVariables.AddRange(_yAxes[0].SetToDefaults(defaults[2]));

            axisOldVariables.AddRange(_yAxes[1].SetToDefaults(defaults[3]));

            axisOldVariables.AddRange(_yAxes[2].SetToDefaults(defaults[4]));

            axisOldVariables.AddRange(_yAxes[3].SetToDefaults(defaults[5]));

            // The result gathers what SetToDefaults returned for every axis that was set, in order
            // from the x-axis to y-axis 4.
            return axisOldVariables;
        }

        /// <summary>
        /// Gets the variables displayed on the axes, and the scale types (linear or log).
        /// </summary>
        public GraphAxisDefaultsCollection GetAxisVariables()
        {
            // Every one of the six axes is written, in overall index order (x1, x2, y1 to y4).
            // SetAxisVariables and SetAxesSettings read the collection back in this order.
            GraphAxisDefaultsCollection axisDefaults = new GraphAxisDefaultsCollection();
            GetAxisVariables(axisDefaults, 0, _xAxes[0]);
            GetAxisVariables(axisDefaults, 1, _xAxes[1]);
            GetAxisVariables(axisDefaults, 2, _yAxes[0]);
            GetAxisVariables(axisDefaults, 3, _yAxes[1]);
            GetAxisVariables(axisDefaults, 4, _yAxes[2]);
            GetAxisVariables(axisDefaults, 5, _yAxes[3]);
            return axisDefaults;
        }


        /// <summary>
        /// Sets all axes settings, overridden units, etc for all axes.
        /// </summary>
        public List<Guid> SetAxesSettings(GraphAxisDefaultsCollection axisSettings)
        {
            List<Guid> variablesRequiringAssignment = new List<Guid>();

            if (axisSettings != null)
            {
                // Overall indexes 0 and 1 are the x-axes and 2 to 5 are the y-axes. A null
                // axisSettings gives an empty list and changes nothing.
                for (int axisIndex = 0; axisIndex < NumberOfXAxes + NumberOfYAxes; axisIndex++)
                {
                    // Only load the bottom axis if the variables are on that axis
                    if (axisIndex < NumberOfXAxes)
                    {
                        if (axisIndex == 0)
                        {
                            variablesRequiringAssignment.AddRange(AxesX[axisIndex].SetToDefaults(axisSettings[axisIndex]));
                        }
                        else if (axisIndex == 1)
                        {
                            // The settings stored for x-axis 2 are loaded onto x-axis 1, and only
                            // when x-axis 1 has no variables after index 0 was applied. x-axis 2
                            // itself is never set.
                            if ((AxesX[0].DisplayedVariablesCount == 0) && (axisSettings[axisIndex].Variables.Count > 0))
                            {
                                variablesRequiringAssignment.AddRange(AxesX[0].SetToDefaults(axisSettings[axisIndex]));
                            }
                        }
                    }
                    else
                        variablesRequiringAssignment.AddRange(AxesY[axisIndex - NumberOfXAxes].SetToDefaults(axisSettings[axisIndex]));
                }
            }
            return variablesRequiringAssignment;
        }

        /// <summary>
        /// Draws all axes.
        /// </summary>
        public void DrawAxes(Graphics graphics, RectangleF clipRectangle, IGraphObjectsEnabled whatToDraw)
        {
            CheckParameter.ForNull(graphics, null);
            CheckParameter.ForNull(_xAxes, null);
            CheckParameter.ForNull(_yAxes, null);

            foreach (AxisDefinition axis in _xAxes)
            {
                axis.Draw(graphics, clipRectangle, _mainGraph.LogicalToClient(axis.Location), whatToDraw, _mainGraph);
            }
            foreach (AxisDefinition axis in _yAxes)
            {
                axis.Draw(graphics, clipRectangle, _mainGraph.LogicalToClient(axis.Location), whatToDraw, _mainGraph);
            }
        }

        /// <summary>
        /// Prepares all axes for printing.
        /// </summary>
        internal void BeforePrint(RectangleUnits rectangleUnits)
        {
            CheckParameter.ForNull(_xAxes, null);
            CheckParameter.ForNull(_yAxes, null);

            foreach (AxisDefinition axis in _xAxes)
            {
                axis.DisplayObject.BeforePrint(rectangleUnits);
            }

            foreach (AxisDefinition axis in _yAxes)
            {
                axis.DisplayObject.BeforePrint(rectangleUnits);
            }
        }

        /// <summary>
        /// Resets this class after printing.
        /// </summary>
        internal void AfterPrint()
        {
            CheckParameter.ForNull(_xAxes, null);
            CheckParameter.ForNull(_yAxes, null);

            foreach (AxisDefinition axis in _xAxes)
            {
                axis.DisplayObject.AfterPrint();
            }

            foreach (AxisDefinition axis in _yAxes)
            {
                axis.DisplayObject.AfterPrint();
            }
        }

        /// <summary>
        /// Returns the first visible y-axis whose scale has been calculated.
        /// </summary>
        public AxisDefinition FindFirstDefinedYAxis()
        {
            CheckParameter.ForNull(_yAxes, null);

            for (int index = 0; index < _yAxes.Length; index++)
            {
                if (_yAxes[index].IsVisible)
                {
                    if (_yAxes[index].ScaleCalculated)
                    {
                        return _yAxes[index];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first visible x-axis whose scale has been calculated.
        /// </summary>
        public AxisDefinition FindFirstDefinedXAxis()
        {
            CheckParameter.ForNull(_xAxes, null);

            for (int index = 0; index < _xAxes.Length; index++)
            {
                if (_xAxes[index].IsVisible)
                {
                    if (_xAxes[index].ScaleCalculated)
                    {
                        return _xAxes[index];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the y-axis index of the given axis, or -1 if not found
        /// </summary>
        public int GetYAxesIndex(AxisDefinition axis)
        {
            int index = 0;
            foreach (AxisDefinition item in _yAxes)
            {
                if (item == axis)
                {
                    return index;
                }
                index++;
            }

            return -1;
        }

        /// <summary>
        /// Calculates the scale of each axis where required.
        /// </summary>
        public void CalculateScalesIfRequired()
        {
            for (int index = 0; index < NumberOfXAxes; index++)
            {
                _xAxes[index].CalculateScaleIfRequired();
            }
            for (int index = 0; index < NumberOfYAxes; index++)
            {
                _yAxes[index].CalculateScaleIfRequired();
            }
        }

        /// <summary>
        /// Positions all axes, and determines the rectangle left over to draw the graph data in.
        /// </summary>
        /// <remarks>
        /// The rectangle returned is always in client units.
        /// </remarks>
        public RectangleF PositionAxes(Graphics graphics, RectangleF bounds, IGraphObjectsEnabled whatToDraw)
        {
            CheckParameter.ForNull(whatToDraw, null);
            CheckParameter.ForNull(_mainGraph.GraphLayout, null);

            RectangleF graphRectangle = bounds;

            // An empty bounds rectangle is returned as it is, and no axis is positioned.
            if (bounds.IsEmpty == false)
            {
                // remember left over height to check the being too small
                // this failure can happen with manual resize on objects only (if failure occurs then forceReposition is done)
                float maxHeight;
                // The y-axes are removed before the x-axes, so the x-axes are sized to the width
                // that is left between the y-axes. maxHeight collects the tallest y label for the
                // height check below.
                graphRectangle = RemoveYAxesFromRectangle(graphics, bounds, graphRectangle, whatToDraw, out maxHeight);

                graphRectangle = RemoveXAxesFromRectangle(graphics, bounds, graphRectangle, whatToDraw);

                RectangleF graphRectangleOriginal = graphRectangle;

                if (_mainGraph.GraphLayout.AutoSizeAxes)
                {
                    // update borders based on labels (note the border can get larger)
                    graphRectangle = CheckXBorders(graphics, bounds, graphRectangle);
                    graphRectangle = CheckYBorders(graphics, bounds, graphRectangle);
                }

                // get amounts trimmed off the top/bottom and left/right
                float topMargin = graphRectangle.Top - bounds.Top;
                float bottomMargin = bounds.Bottom - graphRectangle.Bottom;

                // redo heights when the height has changed
                if (graphRectangle != graphRectangleOriginal || maxHeight > graphRectangle.Height)
                {
                    // Example: bounds of X=0, W=500 and an original rectangle of X=40, W=420 that
                    // became X=55, W=390 give a new rectangle of X=15 and W=470. The y-axes are
                    // then removed from it again.
                    graphRectangle = new RectangleF(bounds.X + graphRectangle.X - graphRectangleOriginal.X, bounds.Y + topMargin,
                        bounds.Width - (graphRectangleOriginal.Width - graphRectangle.Width), bounds.Height - topMargin - bottomMargin);

                    graphRectangle = RemoveYAxesFromRectangle(graphics, graphRectangle, graphRectangle,
                        whatToDraw, out maxHeight);
                }

                // The rectangle is rounded to whole units before the axes are positioned, so the
                // axes line up with the data area that is drawn.
                graphRectangle = FixGraphRectangle(graphRectangle);

                // The same rectangle is passed as both the current and the original rectangle. The
                // edge-shift branches for Outer axes therefore see no change here.
                PositionXAxes(graphRectangle, graphRectangle);

                PositionYAxes(graphRectangle, graphRectangle);
            }
            return graphRectangle;
        }

        /// <summary>
        /// Determines if at least one x-axis has been defined, or none have been defined.
        /// </summary>
        /// <returns>True if at least one x-axis is defined, false if they are all not defined.</returns>
        public bool IsXAxisDefined()
        {
            bool isDefined = false;

            foreach (AxisDefinition axis in _xAxes)
            {
                if (axis.IsFullyDefined)
                {
                    isDefined = true;
                    break;
                }
            }
            return isDefined;
        }

        /// <summary>
        /// determines if the left hand axes is still being used to draw variable(s)
        /// </summary>
        public bool IsLeftHandYAxisDefined()
        {
            return _yAxes[InternalY1].IsFullyDefined || _yAxes[InternalY3].IsFullyDefined;
        }

        /// <summary>
        /// Determines if the right hand axes is still being used to draw variable(s)
        /// </summary>
        public bool IsRightHandYAxisDefined()
        {
            return _yAxes[InternalY2].IsFullyDefined || _yAxes[InternalY4].IsFullyDefined;
        }

        /// <summary>
        /// Determines if any axis needs to be rescaled.
        /// </summary>
        public bool CheckRescaleRequired(GraphResultsMatrix graphResultsMatrix)
        {
            CheckParameter.ForNull(_mainGraph.ParentControl, null);

            bool rescaling = false;
            foreach (AxisDefinition axisDefinition in _xAxes)
            {
                // Every axis is checked, with no early exit, so each axis updates its own rescale
                // state even after one has already asked for a rescale.
                if (axisDefinition.CheckRescaleRequired(graphResultsMatrix, _mainGraph.DelayedUpdateEnabled || _mainGraph.ParentControl.IgnoreDataChangeIfWithinScaleRange))
                {
                    rescaling = true;
                }
            }

            foreach (AxisDefinition axisDefinition in _yAxes)
            {
                if (axisDefinition.CheckRescaleRequired(graphResultsMatrix, _mainGraph.DelayedUpdateEnabled || _mainGraph.ParentControl.IgnoreDataChangeIfWithinScaleRange))
                {
                    rescaling = true;
                }
            }
            return rescaling;
        }

        /// <summary>
        /// Removes the given variable from the axes displaying it.
        /// </summary>
        public void OnRemovedVariables(GraphResultsMatrix graphResultsMatrix, RemovedVariablesEventArgs e, Guid variableId)
        {
            CheckParameter.ForNull(e.Variables, null);

            // Loop around the x-axes
            foreach (AxisDefinition axis in _xAxes)
            {
                if (axis.FindVariable(variableId) != null)
                {
                    // The variable matched by id is removed from the x-axis. Only the first x-axis
                    // and the first y-axis found holding the variable are changed.
                    axis.DisplayedVariables.Remove(variableId);
                    break;
                }
            }
            
            // Loop around the y-axes
            foreach (AxisDefinition axis in _yAxes)
            {
                if (axis.FindVariable(variableId) != null)
                {
                    // Only the first y-axis found holding the variable is changed. A variable on
                    // several y-axes stays on the others.
                    axis.DisplayedVariables.Remove(variableId);
                    break;
                }
            }
        }

        /// <summary>
        /// Marks all axes as requiring a recalculation of their scale.
        /// </summary>
        public void RescaleAllAxes()
        {
            // Loop around the x-axes
            foreach (AxisDefinition axis in _xAxes)
            {
                axis.RecalculateScaleRequired = true;
            }
            
            // Loop around the y-axes
            foreach (AxisDefinition axis in _yAxes)
            {
                axis.RecalculateScaleRequired = true;
            }
        }


        /// <summary>
        /// Returns true if any y axis is defined.
        /// </summary>
        public bool AnyYAxesDefined
        {
            get
            {
                bool definitionsAreDefined = false;
                foreach (AxisDefinition axisDefinition in _yAxes)
                {
                    // An axis counts as defined when it has any displayed variables, visible or
                    // not. This differs from IsFullyDefined, which CountYAxes uses.
                    if (axisDefinition.DisplayedVariablesCount > 0)
                    {
                        definitionsAreDefined = true;
                        break;
                    }
                }
                return definitionsAreDefined;
            }
        }

        /// <summary>
        /// Assigns the common settings to all axes.
        /// </summary>
        public void ConnectCommonSettingsToAxes()
        {
            foreach (IAxis axisInterface in XAxes)
            {
                AxisDefinition axis = axisInterface as AxisDefinition;
                if (axis != null)
                {
                    axis.AxesCommonSettings = _axesCommonSettings;
                }
            }
            foreach (IAxis axisInterface in YAxes)
            {
                AxisDefinition axis = axisInterface as AxisDefinition;
                if (axis != null)
                {
                    axis.AxesCommonSettings = _axesCommonSettings;
                }
            }
        }

        /// <summary>
        /// Writes all x and y-axes to the writer.
        /// </summary>
        public void FastWriteAxes(BinaryWriter writer, GraphPartsToStore partsToStore)
        {
            FastWriteAxes(writer, _xAxes, partsToStore);
            FastWriteAxes(writer, _yAxes, partsToStore);
        }

        /// <summary>
        /// Writes the settings common to all axes to the writer.
        /// </summary>
        public void FastWriteCommonSettings(BinaryWriter writer, GraphPartsToStore partsToStore)
        {
            _axesCommonSettings.FastWrite(writer, partsToStore);
        }

        /// <summary>
        /// Updates changes made to the variable defaults.
        /// </summary>
        public void ApplyVariableChanges(VariablesEditForm form, MultiCommand command)
        {
            // Only x-axis 1 takes the form's changes, while all four y-axes do.
            ApplyVariableChanges(form, command, _xAxes[0]);

            foreach (AxisDefinition axis in _yAxes)
            {
                ApplyVariableChanges(form, command, axis);
            }
        }

        /// <summary>
        /// Calculate the number of x (or y) axes that are visible and non-empty
        /// </summary>
        /// <param name="axis">The axis whose orientation will determine whether we're looking at x-axes or y-axes</param>
        /// <returns>The count of non-empty axes that match this axis' orientation</returns>
        public int CountAxesofType(AxisDefinition axis)
        {
            int count = 0;
            AxisDefinition[] axes = (axis.Horizontal) ? this._xAxes : this._yAxes;
            foreach (AxisDefinition testAxis in axes)
            {
                // Only axes that are visible and have at least one variable are counted, using the
                // orientation of the axis that was passed in.
                if ((testAxis.DisplayedVariablesCount > 0) && (testAxis.Visible == true))
                    count++;
            }

            return count;
        }

        /// <summary>
        /// Returns the overall index of this axis within the GraphAxes object
        /// </summary>
        internal int GetOverallAxisIndex(IAxis axis)
        {
            CheckParameter.ForNull(axis, null);
            // Example: y-axis index 1 becomes overall index 3, and x-axis index 1 stays 1.
            return (axis.Horizontal) ? axis.Index : NumberOfXAxes + axis.Index;
        }


        /// <summary>
        /// Returns the axis located at the indicated overall index
        /// </summary>
        internal IAxis GetOverallAxis(int index)
        {
            if (index < NumberOfXAxes)
            {
                // A negative index is not checked here. It is passed straight to the x-axes
                // collection.
                return XAxes[index];
            }
            else
            {
                int relIndex = index - NumberOfXAxes;
                // Overall indexes 2 to 5 map to y-axes 0 to 3. Any larger index returns null.
                if (relIndex >= 0 && relIndex < NumberOfYAxes)
                {
                    return YAxes[index - NumberOfXAxes];
                }
            }

            return null;
        }

        /// <summary>
        /// Sets all axes to full scale.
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
        /// Sets the given axis to full scale.
        /// </summary>
        internal void SetAxisFullScale(AxisDefinition axis)
        {
            CheckParameter.ForNull(axis, null);
            AxisScaling scaling = axis.Scaling as AxisScaling;
            if (scaling != null)
            {
                try
                {
                    // Scaling events are turned off while the zoom, manual flag and label offset
                    // are reset, and the finally block always turns them back on. Axes whose
                    // Scaling is not an AxisScaling are left unchanged.
                    scaling.DisableEvents = true;
                    axis.ClearZoom();
                    axis.Scaling.IsManualScale = false;
                    axis.TickMarkCalculation.LabelOffset = 0;
                    axis.RecalculateScaleRequired = true;
                }
                finally
                {
                    scaling.DisableEvents = false;
                }
            }
        }

        /// <summary>
        /// Pans (moves) all axes in the given direction.
        /// </summary>
        public void Pan(SizingAction direction, int speed)
        {
            foreach (AxisDefinition axis in _xAxes)
            {
                _mainGraph.Pan(axis, direction, speed);
            }

            foreach (AxisDefinition axis in _yAxes)
            {
                _mainGraph.Pan(axis, direction, speed);
            }
        }

        /// <summary>
        /// Resets all defaults for all axes.
        /// </summary>
        public void ResetToDefaults()
        {
            _axesCommonSettings.ResetToDefaults();

            foreach (AxisDefinition xAxis in _xAxes)
            {
                xAxis.ResetToDefaults();
            }

            foreach (AxisDefinition yAxis in _yAxes)
            {
                yAxis.ResetToDefaults();
            }
        }

        /// <summary>
        /// Copies the tick mark settings of the source axis to all other axes.
        /// </summary>
        internal void CopyTickMarkSettingsToAllAxes(AxisDefinition axisSource)
        {
            // Nothing is copied when the source presentation is not a TickPresentation.
            TickPresentation sourcePresentation = axisSource.TickMarkPresentation as TickPresentation;
            if (sourcePresentation != null)
            {
                // Union removes duplicates, so each axis gets the settings only once. The source
                // itself is skipped. The orientation of both axes is passed so the copy can handle
                // copying between x and y.
                foreach (AxisDefinition axis in _yAxes.Union(_xAxes))
                {
                    if (axis != axisSource)
                    {
                        sourcePresentation.CopyTo(axis.TickMarkPresentation as TickPresentation, axis.Horizontal, axisSource.Horizontal);
                    }
                }
            }
        }

        /// <summary>
        /// Forces the scaling of all axes to be recalculated.
        /// </summary>
        public void ForceRecalculateScaling()
        {
            ForceRecalculateScaling(_xAxes);
            ForceRecalculateScaling(_yAxes);
        }

        /// <summary>
        /// Forces the scaling of the x-axes to be recalculated.
        /// </summary>
        public void ForceRecalculateScalingX()
        {
            ForceRecalculateScaling(_xAxes);
        }

        /// <summary>
        /// Calculates the total number of fully defined y-axes, and also the axis index of the particular axis gien.
        /// </summary>
        public int CountYAxes(AxisDefinition axis, out int axisIndex)
        {
            int yAxesDefinedCount = 0;
            // yAxisIndex counts the fully defined axes seen so far, minus one. axisIndex is
            // therefore the position of the axis among the defined axes, not its array index.
            // Example: if y1 and y3 are defined and the axis is y3, the result is 2 and axisIndex
            // is 1.
            int yAxisIndex = -1; // default is axisIndex doesn't exist.
            // axisIndex stays -1 when the axis is not in the array or is not fully defined.
            axisIndex = -1;      // default is axisIndex doesn't exist.
            foreach (AxisDefinition axisDefinition in _yAxes)
            {
                if (axisDefinition.IsFullyDefined == true)
                {
                    yAxesDefinedCount += 1;
                    if (axisDefinition == axis)
                    {
                        axisIndex = yAxisIndex + 1;
                    }
                    yAxisIndex += 1;
                }
            }
            return yAxesDefinedCount;
        }

        /// <summary>
        /// Counts the number of y-axes that have variables assigned.
        /// </summary>
        public int CountYAxesWithVariables()
        {
            int yAxesDefinedCount = 0;

            foreach (AxisDefinition axisDefinition in _yAxes)
            {
                if (axisDefinition.IsFullyDefined == true)
                {
                    yAxesDefinedCount += 1;
                }
            }
            return yAxesDefinedCount;
        }

        /// <summary>
        /// Splits all y-axes by stacking it to use the full height of the client area.
        /// </summary>
        public void StackYAxes()
        {
            IGraphLock tabOrderLock = null;
            try
            {
                // Redraw is suspended while the ranges change. If the lock is not granted, nothing
                // is stacked, but UnlockResults is still called, with null.
                tabOrderLock = _mainGraph.LockResults(GraphSuspendRedraw.Yes);

                if (tabOrderLock != null)
                {
                    int fullyDefinedYAxesCount = CountYAxesWithVariables();
                    if (fullyDefinedYAxesCount > 0)
                    {
                        int index = 0;
                        foreach (AxisDefinition axisDefinition in _yAxes)
                        {
                            if (axisDefinition.IsFullyDefined == true)
                            {
                                // Only fully defined axes share the height, and each gets a slot
                                // numbered in array order. Example: with 3 defined axes, they take
                                // slots 0, 1 and 2 of 3.
                                axisDefinition.SetRangeAsStacked(index, fullyDefinedYAxesCount);
                                index += 1;
                            }
                        }
                    }
                }
            }
            finally
            {
                _mainGraph.UnlockResults(tabOrderLock);
            }
        }

        /// <summary>
        /// Activates the first y-axis after the first one that has variables.
        /// </summary>
        public bool FindNextAxisWithVariables(ref int activeYIndex)
        {
            bool axisFound = false;

            // The search always starts at index 1, whatever value activeYIndex had on entry.
            // y-axis 1 is never chosen here. activeYIndex changes only when an axis is found.
            for (int index = 1; index < NumberOfYAxes; index++)
            {
                if (AxesY[index].DisplayedVariablesCount > 0)
                {
                    _mainGraph.SetActiveYAxis(AxesY[index]);
                    activeYIndex = index;
                    axisFound = true;
                    break;
                }
            }

            return axisFound;
        }

        /// <summary>
        /// Activates the previous y-axis that has variables.
        /// </summary>
        public bool FindPreviousAxisWithVariables(ref int activeYIndex)
        {
            bool axisFound = false;

            // The search starts just below activeYIndex, and an activeYIndex of 0 finds nothing.
            // activeYIndex changes only when an axis is found.
            for (int index = activeYIndex - 1; index >= 0; index--)
            {
                if (AxesY[index].DisplayedVariablesCount > 0)
                {
                    _mainGraph.SetActiveYAxis(AxesY[index]);
                    activeYIndex = index;
                    axisFound = true;
                    break;
                }
            }

            return axisFound;
        }

        /// <summary>
        /// Updates the y-axes when the "Axes all on one side" menu item is checked or unchecked.
        /// </summary>
        public void UpdateYAxesLayout()
        {
            if (YAxes != null)
            {
                CheckParameter.ForNull(_mainGraph.GraphLayout, null);
                // Y1 and Y2 are always Outer. With every axis outside, Y3 stays on the left and Y4
                // on the right. Otherwise Y3 goes to the inner right and Y4 to the inner left.
                if (_mainGraph.GraphLayout.AxesAllOutside)
                {
                    AxisY1.SetLeftYAxis(AxisPosition.Outer);
                    AxisY2.SetRightYAxis(AxisPosition.Outer);
                    AxisY3.SetLeftYAxis(AxisPosition.Outer);
                    AxisY4.SetRightYAxis(AxisPosition.Outer);
                }
                else
                {
                    AxisY1.SetLeftYAxis(AxisPosition.Outer);
                    AxisY2.SetRightYAxis(AxisPosition.Outer);
                    AxisY3.SetRightYAxis(AxisPosition.Inner);
                    AxisY4.SetLeftYAxis(AxisPosition.Inner);
                }
                // The new sides affect the space taken by the axes, so the graph is repositioned.
                _mainGraph.ForceReposition(CalroVex.CommonComponents.Graph.Interfaces.ForceUpdate.No);
            }
        }

        /// <summary>
        /// Notifies all axes that the common settings have changed.
        /// </summary>
        public void AxesCommonSettingsChanged(LocalAxisEventArgs e)
        {
            CheckParameter.ForNull(AxesX, null);
            foreach (AxisDefinition axis in AxesX)
            {
                axis.OnAxesCommonSettingsChanged(e);
            }

            CheckParameter.ForNull(AxesY, null);
            foreach (AxisDefinition axis in AxesY)
            {
                axis.OnAxesCommonSettingsChanged(e);
            }
        }

        /// <summary>
        /// Frees resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion


        #region Private and Sub Classes --------------
        /// <summary>
        /// Applies the variable and scale changes from the form to the given axis.
        /// </summary>
        private static void ApplyVariableChanges(VariablesEditForm form, MultiCommand command, AxisDefinition axis)
        {
            CheckParameter.ForNull(form, null);
            CheckParameter.ForNull(axis, null);
            CheckParameter.ForNull(axis.DisplayedVariables, null);
            CheckParameter.ForNull(command, null);

            bool variablesChanged = false;
            VariableDisplayCollection displayedVariables = form.GetDisplayedVariables(axis); 
            // Axes that the form does not list (null) are left unchanged.
            if (displayedVariables != null)
            {
                // The old variables are stored in the command before Set is called. The command is
                // added to the undo set only when Set reports a change.
                AxisCommand axisCommand = axis.StartChangeVariables(axis.AxisVariables, "AxisVariables");

                if (axis.DisplayedVariables.Set(displayedVariables) == true)
                {
                    CheckParameter.ForNull(axisCommand, null);
                    axisCommand.StoreMementoNew( axis.AxisVariables, null);
                    command.AddCommand(axisCommand);
                    variablesChanged = true;
                }

                axisCommand = axis.SetLogScale(form.GetIsLogScale(axis));
                if (axisCommand != null)
                {
                    command.AddCommand(axisCommand);
                }
                // Changing the variables turns off the inverted scale. When only the log setting
                // changed, the inversion is kept.
                if (variablesChanged == true)
                {
                    axisCommand = axis.SetInvertedScale(false);
                    if (axisCommand != null)
                    {
                        command.AddCommand(axisCommand);
                    }
                }
            }
        }

        private static void ForceRecalculateScaling(IEnumerable<AxisDefinition> axes)
        {
            foreach (AxisDefinition axis in axes)
            {
                axis.RecalculateScaleRequired = true;
            }
        }

        /// <summary>
        /// Creates all x and y axes.
        /// </summary>
        private void CreateAxes()
        {
            // The common settings must exist before the axes are created, because each axis is
            // given them in its initializer.
            _axesCommonSettings = new AxesCommonSettings(_mainGraph);

            // Create the x axes
            _xAxes = new AxisDefinition[2];
            CreateXAxis(0);
            CreateXAxis(1);
            // Index 1 becomes the top x-axis, and index 0 keeps the axis default.
            _xAxes[1].SetTopXAxis();

            // create the y axes
            _yAxes = new AxisDefinition[4];
            CreateYAxis(0);
            CreateYAxis(1);
            CreateYAxis(2);
            CreateYAxis(3);

            // setup the default axis'
            _activeYAxis = _yAxes[0];
            _activeXAxis = _xAxes[0];
        }

        /// <summary>
        /// Creates the x-axis at the given index.
        /// </summary>
        private void CreateXAxis(int axisIndex)
        {
            CheckXAxisIndex(axisIndex);
            CheckParameter.ForNull(_mainGraph.ParentControl, "parentControl");

            _xAxes[axisIndex] = new AxisDefinition(_mainGraph, AxisOrientation.Horizontal, axisIndex)
            {
                Preferences = _mainGraph.ParentControl.Preferences,
                AxesCommonSettings = _axesCommonSettings,
            };
        }


        /// <summary>
        /// Creates the y-axis at the given index.
        /// </summary>
        private void CreateYAxis(int axisIndex)
        {
            CheckYAxisIndex(axisIndex);
            CheckParameter.ForNull(_mainGraph.ParentControl, "parentControl");

            _yAxes[axisIndex] = new AxisDefinition(_mainGraph, AxisOrientation.Vertical, axisIndex)
            {
                Preferences = _mainGraph.ParentControl.Preferences,
                AxesCommonSettings = _axesCommonSettings,
            };
        }

        /// <summary>
        /// Stores the variables and display settings of the axis in the defaults at the given index.
        /// </summary>
        private void GetAxisVariables(GraphAxisDefaultsCollection defaults, int axisIndex, AxisDefinition axis)
        {
            CheckParameter.ForNull(defaults, null);
            CheckParameter.ForNull(axis, null);
            CheckParameter.ForNull(axis.Scaling, null);
            // The range allows up to NumberOfAxes inclusive, one more than the highest overall
            // index of 5.
            CheckParameter.ForOutOfRange(axisIndex, 0, NumberOfAxes, null);

            for (int index = 0; index < axis.DisplayedVariablesCount; index++)
            {
                defaults.AddVariable(axisIndex, axis.DisplayedVariables[index].Id);
            }
            defaults.SetScaleType(axisIndex, axis.ScaleType, axis.Scaling.LogBase);
            defaults.SetOverriddenUnits(axisIndex, axis.OverriddenUnits);
            defaults.SetNumberFormat(axisIndex, axis.TickDisplayNumberFormat);
            defaults.SetPrecision(axisIndex, axis.TickDisplayPrecision);
        }

        /// <summary>
        /// Frees resources.
        /// </summary>
        private void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                // Each axis is disposed before the array slots are cleared. After Dispose the
                // arrays still exist but hold nulls, so any later call that reaches an axis will
                // fail.
                foreach (AxisDefinition axis in _xAxes)
                {
                    axis.Dispose();
                }
                foreach (AxisDefinition axis in _yAxes)
                {
                    axis.Dispose();
                }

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

                _activeXAxis = null;
                _activeYAxis = null;
            }
        }

        /// <summary>
        /// Replaces normalized variables that can't be calculated on all axes.
        /// </summary>
        public void CheckNormalizedVariables()
        {
            for (int index = 0; index < NumberOfXAxes; index++)
            {
                CheckNormalizedVariables(_xAxes[index]);
            }
            for (int index = 0; index < NumberOfYAxes; index++)
            {
                CheckNormalizedVariables(_yAxes[index]);
            }
        }

        /// <summary>
        /// Replaces normalized variables that can't be calculated on the given axis.
        /// </summary>
        private void CheckNormalizedVariables(AxisDefinition axis)
        {
            CheckParameter.ForNull(axis, null);
            // newVariables is filled from the current ids. Only the positions that are replaced
            // are changed, and the list is applied only when something changed.
            SuperList<TAGuid> newVariables = axis.DisplayedVariables.Ids;
            bool variablesHaveBeenChanged = false;

            CheckParameter.ForNull(axis.DisplayedVariables, null);
            for (int index = 0; index < axis.DisplayedVariablesCount; index++)
            {
                IVariableDisplay variable = axis.DisplayedVariables[index];
                if (variable != null)
                {
                    if (MainGraph.IsNormalizedVariable(variable))
                    {
                        // A normalized variable is replaced only when the graph reports that
                        // normalized variables cannot be calculated.
                        bool normalizedVariableExists = _mainGraph.CanCalculateNormalizedVariables();
                        if (normalizedVariableExists == false)
                        {
                            // Associate the correct normalized calculation.
                            List<Guid> relatedVariables = MainGraph.GetRelatedNormalizedVariables(variable);
                            if (relatedVariables.Count > 0)
                            {
                                // With one related variable it is used directly. With several, the
                                // first one whose id differs from the current variable is used. If
                                // every related id equals the current one, nothing changes.
                                if (relatedVariables.Count == 1)
                                {
                                    // Matches the same variable, so can be reassigned.
                                    newVariables[index] = new TAGuid(relatedVariables[0]);
                                    variablesHaveBeenChanged = true;
                                }
                                else
                                {
                                    // Examine the list until we find one that is not the same as the one to replace.
                                    foreach (Guid guid in relatedVariables)
                                    {
                                        if (guid != axis.DisplayedVariables[index].Id)
                                        {
                                            newVariables[index] = new TAGuid(guid);
                                            variablesHaveBeenChanged = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (variablesHaveBeenChanged)
            {
                // When updates are delayed, the new list is queued on the graph rather than
                // applied at once.
                if (_mainGraph.DelayedUpdateEnabled)
                {
                    _mainGraph.AddAxisVariableUpdateRequired(axis, newVariables);
                }
                else
                {
                    axis.DisplayedVariables.Set(newVariables);
                }
            }
        }

        /// <summary>
        /// Removes the area of the x-axes from the graph rectangle and sets their display locations.
        /// </summary>
        private RectangleF RemoveXAxesFromRectangle(Graphics graphics, RectangleF bounds, RectangleF graphRectangle,
            IGraphObjectsEnabled whatToDraw)
        {
            CheckParameter.ForNull(_mainGraph.GraphLayout, null);

            // remove x area
            int index = 0;
            bool topTrimmed = false;
            bool bottomTrimmed = false;
            foreach (AxisDefinition axis in _xAxes)
            {
                RectangleF location = RectangleF.Empty;

                if (axis.IsVisible == true)
                {
                    if (whatToDraw.Enabled(DrawingPart.Axes))
                    {
                        if (_mainGraph.GraphLayout.AutoSizeAxes)
                        {
                            // in this case, drawing around the edges is done by axes setLocation
                            location.Height = axis.GetSize(graphics, graphRectangle, whatToDraw).AxisSize.Height;
                        }
                        else
                        {
                            CheckParameter.ForNull(axis.DisplayedVariables, null);
                            if (axis.AnyVariablesDisplayed)
                            {
                                location.Height = _mainGraph.GraphLayout.GetXAxisHeight(index, bounds);
                            }
                        }
                    }
                    else
                    {
                        // When axes are not drawn, 2 units are still reserved so the axis line can
                        // be drawn.
                        location.Height = 2; // this just allows for the axis line
                    }

                    // Only remove the area if the axis is not free floating.
                    if (axis.AxisDisplayLineAtValue == false)
                    {
                        // An x-axis with its line on the Left takes space from the top and one
                        // with its line on the Right takes space from the bottom. Only Outer axes
                        // are removed here. Inner axes and free-floating axes are placed later in
                        // PositionXAxes.
                        if (axis.LinePosition == AxisLinePosition.Left)
                        {
                            if (axis.AxisPosition == AxisPosition.Outer)
                            {
                                location.Y = graphRectangle.Top;
                                graphRectangle.Y += location.Height;
                                graphRectangle.Height -= location.Height;
                                topTrimmed = true;

                                // The extra unit is added after the rectangle was trimmed. The top
                                // axis therefore overlaps the graph area by one unit instead of
                                // taking more space from it.
                                location.Height += 1; // for line swing
                            }
                        }
                        else if (axis.LinePosition == AxisLinePosition.Right)
                        {
                            if (axis.AxisPosition == AxisPosition.Outer)
                            {
                                location.Y = graphRectangle.Bottom - location.Height;
                                graphRectangle.Height -= location.Height;
                                bottomTrimmed = true;
                            }
                        }
                    }
                }
                // Every axis gets a location, even an invisible one (an empty rectangle), so an
                // old location is not kept once the axis is hidden.
                axis.SetDisplayLocation(location, _mainGraph.ClientToLogical(location));
                index++;
            }

            float largestAxisHeight;
            AxisDefinition xAxis = XAxes[0] as AxisDefinition;
            if (xAxis != null)
            {
                // The height of "M" in the tick font of x-axis 1 is the default margin when
                // auto-sizing. If an edge has no x-axis, this space is still kept there for labels
                // that overhang.
                largestAxisHeight = graphics.MeasureString("M", xAxis.GetAxisTickFont(true)).Height;
            }
            else
            {
                largestAxisHeight = 0;
            }

            // if not trimmed, remove a default height at the top or bottom
            if (topTrimmed == false)
            {
                float largestHeight = _mainGraph.GraphLayout.AutoSizeAxes ? largestAxisHeight : _mainGraph.GraphLayout.GetXAxisHeight(1, bounds);
                graphRectangle.Y += largestHeight;
                graphRectangle.Height -= largestHeight;
            }
            if (bottomTrimmed == false)
            {
                float bottomHeight = _mainGraph.GraphLayout.AutoSizeAxes ? largestAxisHeight : _mainGraph.GraphLayout.GetXAxisHeight(0, bounds);
                graphRectangle.Height -= bottomHeight;
            }

            return graphRectangle;
        }

        /// <summary>
        /// Removes the area of the y-axes from the graph rectangle and sets their display locations.
        /// </summary>
        private RectangleF RemoveYAxesFromRectangle(Graphics graphics, RectangleF bounds, RectangleF graphRectangle,
            IGraphObjectsEnabled whatToDraw, out float maxHeight)
        {
            CheckParameter.ForNull(_mainGraph.GraphLayout, null);

            // remove y area
            bool leftTrimmed = false;
            bool rightTrimmed = false;
            maxHeight = 0;
            // The y-axes are walked from the last to the first. The overlaid axes (indexes 2 and
            // 3) are handled first, and they set leftTrimmed and rightTrimmed before axes 0 and 1
            // decide whether they need a reserved width.
            for (int index = NumberOfYAxes - 1; index >= 0; index--)
            {
                AxisDefinition axis = _yAxes[index];
                RectangleF location = RectangleF.Empty;
                if (whatToDraw.Enabled(DrawingPart.Axes) == true)
                {
                    if (_mainGraph.GraphLayout.AutoSizeAxes == true)
                    {
                        // in this case, drawing around the edges is done by axes setLocation
                        bool collapse = false;
                        if (axis.IsVisible == true)
                        {
                            location.Width = axis.GetSize(graphics, bounds, whatToDraw).AxisSize.Width;
                            if (location.Width < 1)
                            {
                                // no titles displayed, so collapse it.
                                collapse = true;
                            }
                            maxHeight = Math.Max(maxHeight, axis.MaxLabelHeight);
                        }
                        else
                        {
                            collapse = true;
                        }
                        // Only the two main y-axes (indexes 0 and 1) get a reserved width when
                        // they are collapsed. They keep one twentieth of the bounds width unless
                        // an overlaid axis already trimmed that side. Example: bounds 600 wide
                        // give a width of 30.
                        if ((collapse == true) && (index < 2))
                        {
                            if (axis.LinePosition == AxisLinePosition.Right)
                            {
                                if (rightTrimmed == false)
                                {
                                    location.Width = bounds.Width / 20;
                                }
                            }
                            else
                            {
                                if (leftTrimmed == false)
                                {
                                    location.Width = bounds.Width / 20;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (axis.IsVisible == true)
                        {
                            location.Width = _mainGraph.GraphLayout.GetYAxisWidth(index, bounds);
                        }
                        else
                        {
                            if (index < 2)
                            {
                                if (axis.LinePosition == AxisLinePosition.Right)
                                {
                                    if (rightTrimmed == false)
                                    {
                                        location.Width = _mainGraph.GraphLayout.GetYAxisWidth(index, bounds);
                                    }
                                }
                                else
                                {
                                    if (leftTrimmed == false)
                                    {
                                        location.Width = _mainGraph.GraphLayout.GetYAxisWidth(index, bounds);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // When axes are not drawn, 2 units are still reserved so the axis line can be
                    // drawn.
                    location.Width = 2; // this just allows for the axis line
                }

                // A y-axis with its line on the Right is placed at the current left edge of the
                // rectangle, and one with its line on the Left is placed at the current right
                // edge. Only Outer axes take space away. Inner axes keep a zero X here and are
                // placed later in PositionYAxes.
                if (axis.LinePosition == AxisLinePosition.Right)
                {
                    if (axis.AxisPosition == AxisPosition.Outer)
                    {
                        location.X = graphRectangle.X;
                        graphRectangle.X += location.Width;
                        graphRectangle.Width -= location.Width;
                        // A side counts as trimmed only when some width was actually taken, so a
                        // zero-width axis still lets axis 0 or 1 reserve the default width.
                        if (location.Width > 0)
                        {
                            rightTrimmed = true;
                        }
                    }
                }
                else if (axis.LinePosition == AxisLinePosition.Left)
                {
                    if (axis.AxisPosition == AxisPosition.Outer)
                    {
                        location.X = graphRectangle.Right - location.Width;
                        graphRectangle.Width -= location.Width;
                        if (location.Width > 0)
                        {
                            leftTrimmed = true;
                        }
                    }
                }
                axis.SetDisplayLocation(location, _mainGraph.ClientToLogical(location));
            }
            return graphRectangle;
        }

        /// <summary>
        /// Checks the borders for all x-axes.
        /// </summary>
        private RectangleF CheckXBorders(Graphics graphics, RectangleF bounds, RectangleF graphRectangle)
        {
            float overlapOnLeft = 0;
            float overlapOnRight = 0;
            foreach (AxisDefinition axis in _xAxes)
            {
                if (axis.Visible == true)
                {
                    // Each axis returns two overlaps: index 0 is the left overhang and index 1 the
                    // right one. The largest of each across the visible x-axes is kept.
                    float[] overlaps = axis.GetLabelOverlapsX(graphics);
                    if (overlaps[0] > overlapOnLeft)
                    {
                        overlapOnLeft = overlaps[0];
                    }
                    if (overlaps[1] > overlapOnRight)
                    {
                        overlapOnRight = overlaps[1];
                    }
                }
            }
            if (graphRectangle.Left - bounds.Left < overlapOnLeft)
            {
                graphRectangle.X += overlapOnLeft;
                graphRectangle.Width -= overlapOnLeft;
            }
            if (bounds.Right - graphRectangle.Right < overlapOnRight)
            {
                graphRectangle.Width -= overlapOnRight;
            }
            return graphRectangle;
        }

        /// <summary>
        /// Checks the borders for all y-axes.
        /// </summary>
        private RectangleF CheckYBorders(Graphics graphics, RectangleF bounds, RectangleF graphRectangle)
        {
            float overlapOnTop = 0;
            float overlapOnBottom = 0;
            foreach (AxisDefinition axis in _yAxes)
            {
                if (axis.Visible == true)
                {
                    // Each axis returns two overlaps: index 0 is the top overhang and index 1 the
                    // bottom one. The largest of each across the visible y-axes is kept.
                    float[] overlaps = axis.GetLabelOverlapsY(graphics);
                    if (overlaps[0] > overlapOnTop)
                    {
                        overlapOnTop = overlaps[0];
                    }
                    if (overlaps[1] > overlapOnBottom)
                    {
                        overlapOnBottom = overlaps[1];
                    }
                }
            }
            // The same rule applies as for the x borders: when the space removed at the top is
            // smaller than the widest top overlap, the whole overlap is removed again. Example: 8
            // units trimmed and an overlap of 12 moves the top down by 12.
            if (graphRectangle.Top - bounds.Top < overlapOnTop)
            {
                graphRectangle.Y += overlapOnTop;
                graphRectangle.Height -= overlapOnTop;
            }
            if (bounds.Bottom - graphRectangle.Bottom < overlapOnBottom)
            {
                graphRectangle.Height -= overlapOnBottom;
            }
            return graphRectangle;
        }

        /// <summary>
        /// Positions the visible x-axes around the graph rectangle.
        /// </summary>
        private void PositionXAxes(RectangleF graphRectangle, RectangleF graphRectangleOriginal)
        {
            RectangleF rectangle = _mainGraph.ClientToLogical(graphRectangle);

            foreach (AxisDefinition axis in _xAxes)
            {
                if (axis.Visible)
                {
                    RectangleF location = axis.Location;

                    location.X = rectangle.X;
                    location.Width = rectangle.Width;

                    // A free-floating axis is placed at the data value AxisLineAtValue, as
                    // measured on the first visible y-axis that has a calculated scale. If no such
                    // axis exists, Y is left where it was.
                    if (axis.AxisDisplayLineAtValue)
                    {
                        // Get the first defined Y position to calculate the line value on.
                        AxisDefinition yAxis = FindFirstDefinedYAxis();
                        if (yAxis != null)
                        {
                            double lineValue = yAxis.GetAxisLineDisplayPosition(axis.AxisLineAtValue, graphRectangle);

                            PointF point = new PointF(0, (float)lineValue);
                            point = _mainGraph.ClientToLogical(point);

                            // When the labels are below the line the axis starts at the line. When
                            // they are above, the axis ends at the line.
                            if (axis.LabelLocation == TickLabelLocation.LeftOrBottom)
                            {
                                location.Y = point.Y;
                            }
                            else
                            {
                                location.Y = point.Y - location.Height;
                            }
                        }
                    }
                    else
                    {
                        // If resizing the rectangle, then use client units and convert to logical.
                        if (axis.AxisPosition == AxisPosition.Inner)
                        {
                            if (axis.LinePosition == AxisLinePosition.Left)
                            {
                                location.Y = rectangle.Top;
                            }
                            else if (axis.LinePosition == AxisLinePosition.Right)
                            {
                                location.Y = rectangle.Bottom - axis.Location.Height;
                            }
                        }
                        else
                        {
                            if (axis.LinePosition == AxisLinePosition.Left)
                            {
                                // An Outer x-axis keeps the location it got in
                                // RemoveXAxesFromRectangle. It is shifted only by how far the
                                // matching edge of the graph rectangle moved, and the shift is
                                // measured in logical units. The 1e-30f threshold treats any real
                                // change as a move.
                                if (Math.Abs(graphRectangle.Top - graphRectangleOriginal.Top) > 1e-30f)
                                {
                                    location.Y = location.Y - (_mainGraph.ClientToLogical(graphRectangleOriginal).Top - rectangle.Top);
                                }
                            }
                            else
                            {
                                if (Math.Abs(graphRectangle.Bottom - graphRectangleOriginal.Bottom) > 1e-30f)
                                {
                                    location.Y = location.Y - (_mainGraph.ClientToLogical(graphRectangleOriginal).Bottom - rectangle.Bottom);
                                }
                            }
                        }
                    }
                    axis.SetDisplayLocation(_mainGraph.LogicalToClient(location), location);
                }
            }
        }

        /// <summary>
        /// Positions the visible y-axes around the graph rectangle.
        /// </summary>
        private void PositionYAxes(RectangleF graphRectangle, RectangleF graphRectangleOriginal)
        {
            RectangleF rectangle = _mainGraph.ClientToLogical(graphRectangle);

            foreach (AxisDefinition axis in _yAxes)
            {
                if (axis.Visible)
                {
                    RectangleF location = axis.Location;
                    location.Y = rectangle.Y;
                    location.Height = rectangle.Height;

                    // A free-floating y-axis is placed at the data value AxisLineAtValue, as
                    // measured on the first visible x-axis that has a calculated scale. If no such
                    // axis exists, X is left as it was.
                    if (axis.AxisDisplayLineAtValue)
                    {
                        // Get the first defined X position to calculate the line value on.
                        AxisDefinition xAxis = FindFirstDefinedXAxis();
                        if (xAxis != null)
                        {
                            double lineValue = xAxis.GetAxisLineDisplayPosition(axis.AxisLineAtValue, graphRectangle);

                            PointF point = new PointF((float)lineValue, 0);
                            point = _mainGraph.ClientToLogical(point);

                            // When the labels are on the left the axis ends at the line. When they
                            // are on the right, the axis starts at the line.
                            if (axis.LabelLocation == TickLabelLocation.LeftOrBottom)
                            {
                                location.X = point.X - location.Width;
                            }
                            else
                            {
                                location.X = point.X;
                            }
                        }
                    }
                    else
                    {
                        // If resizing the rectangle, then use client units and convert to logical.
                        if (axis.AxisPosition == AxisPosition.Inner)
                        {
                            if (axis.LinePosition == AxisLinePosition.Right)
                            {
                                location.X = rectangle.Right - axis.Location.Width;
                            }
                            else if (axis.LinePosition == AxisLinePosition.Left)
                            {
                                location.X = rectangle.Left;
                            }
                        }
                        else
                        {
                            if (axis.LinePosition == AxisLinePosition.Right)
                            {
                                // An Outer y-axis keeps its earlier location and is shifted only
                                // by how far its edge moved. PositionAxes passes the same
                                // rectangle twice, so this shift is zero for those calls.
                                if (Math.Abs(graphRectangle.Left - graphRectangleOriginal.Left) > 1e-30f)
                                {
                                    location.X = location.X - (_mainGraph.ClientToLogical(graphRectangleOriginal).Left - rectangle.Left);
                                }
                            }
                            else
                            {
                                if (axis.LinePosition == AxisLinePosition.Left)
                                {
                                    if (Math.Abs(graphRectangle.Right - graphRectangleOriginal.Right) > 1e-30f)
                                    {
                                        location.X = location.X - (_mainGraph.ClientToLogical(graphRectangleOriginal).Right - rectangle.Right);
                                    }
                                }
                            }
                        }
                    }
                    axis.SetDisplayLocation(_mainGraph.LogicalToClient(location), location);
                }
            }
        }

        /// <summary>
        /// Rounds the graph rectangle inwards to whole units.
        /// </summary>
        private RectangleF FixGraphRectangle(RectangleF graphRectangle)
        {
            // The rectangle is rounded inwards so it never grows past the space left by the axes.
            // Example: Left 10.4 and Right 200.7 become 11 and 200, which gives a width of 189.
            float left = (float)Math.Ceiling(graphRectangle.Left);
            float right = (float)Math.Floor(graphRectangle.Right);
            float top = (float)Math.Ceiling(graphRectangle.Top);
            float bottom = (float)Math.Floor(graphRectangle.Bottom);

            return new RectangleF(left, top, right - left, bottom - top);
        }

        /// <summary>
        /// Writes the count of the axes followed by each axis.
        /// </summary>
        private void FastWriteAxes(BinaryWriter writer, AxisDefinition[] axes, GraphPartsToStore partsToStore)
        {
            CheckParameter.ForNull(writer, null);
            CheckParameter.ForNull(axes, null);

            // Each array is written as its length followed by its axes. The x-axes are written
            // first, then the y-axes, and a reader must use the same order.
            writer.Write(axes.Length);
            foreach (AxisDefinition axis in axes)
            {
                axis.FastWrite(writer, partsToStore);
            }
        }

        /// <summary>
        /// Formats an axis failure message.
        /// </summary>
        private string MakeAxisFailureString(string message)
        {
            return string.Format(Resources.AxisFailure, message);
        }
        #endregion
    }
}
