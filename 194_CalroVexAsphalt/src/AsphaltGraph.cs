/*
 * Static helpers that prepare ElteVan graphs, and the in-memory results files they plot, for
 * asphalt tests. InitializeRepeatTestResultsFile builds a results file whose zones hold the
 * variables named by a ZoneGraph's axes. InitializeGraph applies that definition to a graph:
 * colours, preferences, axis variables, hidden legends, no user interaction and curve styles,
 * ending with no curves. Curves are then attached from the results file through AddCurves,
 * AddCurve or AddSpecialCurve; AddSpecialCurve uses the "FitLine" name that InitializeGraphFitLine
 * registers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Diagnostics;
using System.Linq;

using CalroVex.Asphalt.Definitions;
using CalroVex.Asphalt.Properties;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.Asphalt
{
    internal class AsphaltGraph
    {
        /// <summary>
        /// Returns null when the definition or its axes are missing. A normal test gets 8 zones and
        /// a failure test gets 9, the same count as the manual curve styles InitializeCurveSettings
        /// sets for failure tests.
        /// </summary>
        public static IResultsFile InitializeRepeatTestResultsFile(ZoneGraph graphDefinition, TestDefinition testDefinition)
        {
            bool isFailureTest = testDefinition.GetIsFailureTest();

            if (graphDefinition != null && graphDefinition.Axes != null)
            {
                // Union merges the failure parameters with the axis variables and drops repeated
                // names. The query is deferred, so it is evaluated again for every zone. Repeats
                // in the plain axis list do no harm because AddVariableToMatrix skips Ids already
                // present.
                IEnumerable<string> variablesNeeded = isFailureTest ?
                    graphDefinition.Axes.Select(x => x.Variable).Union(testDefinition.FailureTest.GetParameters())
                    : graphDefinition.Axes.Select(x => x.Variable);

                IResultsFile resultsFileForDisplay = new ResultsFile();
                for(int i=0; i<8; i++)
                    AddZoneForRepeatTest(resultsFileForDisplay, variablesNeeded);
                if (isFailureTest)
                    AddZoneForRepeatTest(resultsFileForDisplay, variablesNeeded);

                return resultsFileForDisplay;
            }

            return null;
        }

        /// <summary>
        /// Adds a zone, then reads it back as the last entry (index Count - 1) and fills its
        /// matrix.
        /// </summary>
        private static void AddZoneForRepeatTest(IResultsFile resultsFileForDisplay, IEnumerable<string> variables)
        {
            resultsFileForDisplay.AddZone();

            ResultsMatrix matrix = resultsFileForDisplay[resultsFileForDisplay.Count - 1].Matrix;
            foreach (string variable in variables)
                AddVariableToMatrix(variable, matrix);
        }

        /// <summary>
        /// Adds the Id of the named variable unless the matrix already has it. Names that
        /// AsphaltVariableSupport cannot resolve are traced and skipped rather than thrown.
        /// </summary>
        public static void AddVariableToMatrix(string variableName, ResultsMatrix matrix)
        {
            IVariableDisplay variable = AsphaltVariableSupport.Instance.FindVariable(variableName);
            if (variable != null)
            {
                if (!matrix.ContainsVariable(variable.Id))
                    matrix.AddVariable(variable.Id);
            }
            else
                Trace.WriteLine("trying to add unknown variable " + variableName + " to matrix");
        }

        /// <summary>
        /// Does nothing for a null definition, and only writes a trace line when the graph or its
        /// axis list is null. The one colour fills both background colours.
        /// </summary>
        public static void InitializeGraph(ElteVan graph, ZoneGraph graphDefinition, Color backgroundColor, bool isFailureTest)
        {
            if (graphDefinition != null)
            {
                var axisDefinitions = graphDefinition.Axes;
                if(axisDefinitions != null && graph != null)
                {
                    graph.BackgroundColor1 = backgroundColor;
                    graph.BackgroundColor2 = backgroundColor;
                    UpdatePreferences(graph);

                    // Initialize the graph axes
                    InitializeGraphAxes(graph, axisDefinitions);

                    // We don't need to show the axes or the legend
                    graph.WhatToDraw.Set(DrawingPart.Axes, false);
                    graph.WhatToDraw.Set(DrawingPart.LegendMain, false);
                    graph.WhatToDraw.Set(DrawingPart.LegendVerbose, false);
                    graph.WhatToDraw.Set(DrawingPart.LegendAdditional, false);

                    // We don't show a title for the axes
                    graph.Title.Visible = false;

                    // Autoscale whenever we add data to the graph.
                    graph.AutoSizeAxes = true;

                    // We don't want to allow the user to interract with the graph
                    GraphDisallowInterraction(graph);

                    // There is no need for cursors
                    graph.Cursors.RemoveAllCursors();

                    // Initialize the graph curve settings
                    InitializeCurveSettings(graph, graphDefinition, isFailureTest);

                    // Remove any existing curves. We will add curves as we need them.
                    graph.Curves.RemoveAll();

                    return;
                }
                else
                    Trace.WriteLine("No axes defined for the graph");
            }
        }

        public static void AddCurves(ElteVan graph, IResultsFile resultsFileForDisplay)
        {
            if(graph != null && resultsFileForDisplay != null)
            {
                graph.Curves.Add(resultsFileForDisplay, GraphCurveSelectionType.File, GraphCurveMoveType.Active);
            }
        }

        /// <summary>
        /// Adds one zone's matrix as a curve. An index at or past Count is ignored; e.g. with 9
        /// zones, index 9 adds nothing.
        /// </summary>
        public static void AddCurve(ElteVan graph, IResultsFile resultsFileForDisplay, int zoneIndex)
        {
            if (graph != null && resultsFileForDisplay != null && zoneIndex < resultsFileForDisplay.Count)
            {
                graph.Curves.Add(resultsFileForDisplay[zoneIndex].Matrix, GraphCurveSelectionType.File, GraphCurveMoveType.Active, (IPlottingDataSource)null);
            }
        }

        /// <summary>
        /// Feeds a zone's matrix into the special curve named "FitLine", the key
        /// InitializeGraphFitLine registers, with automatic selection and the same index check as
        /// AddCurve.
        /// </summary>
        public static void AddSpecialCurve(ElteVan graph, IResultsFile resultsFileForDisplay, int zoneIndex)
        {
            if (graph != null && resultsFileForDisplay != null && zoneIndex < resultsFileForDisplay.Count)
            {
                graph.Curves.AddSpecialCurve(resultsFileForDisplay[zoneIndex].Matrix, "FitLine", GraphCurveSelectionType.Automatic, GraphCurveMoveType.Active, (List<Guid>)null);
            }
        }

        /// <summary>
        /// Fixed layout and behaviour settings. AutoSizeAxes starts false here and InitializeGraph
        /// turns it on. The graph starts hidden, and nothing in this class sets Visible back to
        /// true.
        /// </summary>
        public static void SetGraphDefaults(ElteVan graph)
        {
            graph.AutoSizeAxes = false;
            graph.AxisToLabelSpacing = 200;
            graph.BackgroundArea = BackgroundArea.Inside;
            graph.BackgroundColor1 = SystemColors.Window;
            graph.BackgroundColor2 = SystemColors.Window;
            graph.DelayedUpdateEnabled = false;

            graph.GraphNotDefinedString = Resources.AsphaltGraph_SetGraphDefaults_The_graph_has_not_been_defined_yet;
            graph.IgnoreDataChangeIfWithinScaleRange = false;
            graph.InformationOnPrinterDefault = GraphInformationDisplay.Main;
            graph.InformationOnScreenDefault = GraphInformationDisplay.Main;
            graph.Location = new Point(0, 5);
            graph.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            graph.Size = new Size(590, 300);
            graph.TabIndex = 43;
            graph.UseLocalBuffering = true;
            graph.Visible = false;

            // We don't need more than one curve per x axis
            graph.YAxesLayout = YAxesLayout.OneYAxisPerXAxis;
        }

        /// <summary>
        /// First clears the displayed variables of every axis, so a repeated call replaces the
        /// earlier mapping, then maps each definition by name. A name is trimmed and upper-cased.
        /// It must be X or Y followed by an integer, parsed with the invariant culture, that is
        /// below that collection's count; e.g. " y1 " becomes "Y1" and selects YAxes[1].
        /// </summary>
        private static void InitializeGraphAxes(ElteVan graph, IEnumerable<GraphAxisDefinition> axisDefinitions)
        {
            foreach (CalroVex.CommonComponents.Graph.IAxis axis in graph.AllAxes)
            {
                axis.DisplayedVariables.Clear();
            }

            foreach (GraphAxisDefinition definition in axisDefinitions)
            {
                string axisName = definition.Axis;
                if (axisName != null)
                {
                    axisName = axisName.Trim();
                    // Null names and names of one character or less are skipped without a trace
                    // line; e.g. "X" has no index.
                    if(axisName.Length > 1)
                    {
                        axisName = axisName.ToUpper();
                        if (axisName[0] == 'X' || axisName[0] == 'Y')
                        {
                            int index;
                            if (int.TryParse(axisName.Substring(1), NumberStyles.Integer, CultureInfo.InvariantCulture, out index))
                            {
                                CalroVex.CommonComponents.Graph.Axis.IAxisCollection axisCollection = axisName[0] == 'X' ? graph.XAxes : graph.YAxes;
                                if(axisCollection != null && index < axisCollection.Count)
                                {
                                    string variable = definition.Variable;
                                    if (!string.IsNullOrEmpty(variable))
                                    {
                                        IVariableDisplay variableDisplay = AsphaltVariableSupport.Instance.FindVariable(variable);
                                        if (variableDisplay != null)
                                        {
                                            // Only a resolved variable sets the axis's variable,
                                            // major tick labels and log-scale flag; otherwise the
                                            // axis stays cleared.
                                            axisCollection[index].DisplayedVariables.Add(variableDisplay.Id);
                                            axisCollection[index].TickMarkPresentation.LabelStyle = CalroVex.CommonComponents.Graph.Axis.TickLabelStyle.Major;
                                            axisCollection[index].LogScale = definition.LogScale;
                                        }
                                        else
                                            Trace.WriteLine("Unknown axis variable " + axisName + " - " + variable);
                                    }
                                    else
                                        Trace.WriteLine("Invalid axis variable " + axisName + " - " + variable);
                                }
                                else
                                    Trace.WriteLine("Invalid axis number " + definition.Axis);
                            }
                            else
                                Trace.WriteLine("Invalid axis name " + definition.Axis);
                        }
                        else
                            Trace.WriteLine("Invalid axis name " + definition.Axis);
                    }
                }
            }
        }

        /// <summary>
        /// Attaches the application's variable handler. When it exists, the graph gets the object
        /// returned by Clone() with "style" set to "text", so the handler's own VariablePreferences
        /// object is not changed here.
        /// </summary>
        private static void UpdatePreferences(ElteVan graph)
        {
            graph.VariablesHandler = ApplicationHelper.VariablesHandler;
            if (graph.VariablesHandler != null)
            {
                IVariablePreferences preferences = graph.VariablesHandler.VariablePreferences.Clone();
                preferences["style"] = "text";
                graph.Preferences = preferences;
            }
        }

        /// <summary>
        /// Turns off selection of these parts and every command, leaving the graph display-only.
        /// </summary>
        private static void GraphDisallowInterraction(ElteVan graph)
        {
            graph.WhatCanBeSelected.Set(DrawingPart.Undefined, false);
            graph.WhatCanBeSelected.Set(DrawingPart.AxisLabel, false);
            graph.WhatCanBeSelected.Set(DrawingPart.CurveLabel, false);
            graph.Capabilities.AllAllowed = false;
            graph.Capabilities.ClearCommands();
            graph.Capabilities.AllowListedCommands = CalroVex.CommonComponents.Graph.Capabilities.ListedCommands.None;
        }

        /// <summary>
        /// PreventReplaceSettings is set first, then AutoGenerateStyle follows the definition's
        /// AutoCurveSettings. When it is on, files and zones get sequential styles and variables
        /// share one style. Manual styles are set only when the settings object implements
        /// ICurvesManualSettings.
        /// </summary>
        public static void InitializeCurveSettings(ElteVan graph, ZoneGraph graphDefinition, bool isFailureTest)
        {
            graph.CurvesDisplaySettings.PreventReplaceSettings = true;
            
            // Set Automatic and Manual settings.
            graph.CurvesDisplaySettings.AutoGenerateStyle = graphDefinition.AutoCurveSettings;
            if (graphDefinition.AutoCurveSettings)
            {
                ICurvesDisplaySettings settings = graph.CurvesDisplaySettings;
                settings.AutomaticFileSelection = CurveStyleSettings.Sequential;
                settings.AutomaticVariableSelection = CurveStyleSettings.Same;
                settings.AutomaticZoneSelection = CurveStyleSettings.Sequential;
            }

            ICurvesManualSettings curveManualSettings = graph.CurvesDisplaySettings as ICurvesManualSettings;
            if (curveManualSettings != null)
            {
                // Failure test: slot 0 is black, then i + 1 fills slots 1 to 8 with blue, nine
                // slots for the nine zones of a failure-test results file. A normal test sets only
                // slots 0 and 1.
                if (isFailureTest)
                {
                    curveManualSettings.SetManualSettings(0, new CurveSettings(Color.Black, -1, -1, LineSettings.ThinSolid));
                    for (int i = 0; i < 8; i++)
                        curveManualSettings.SetManualSettings(i + 1, new CurveSettings(Color.Blue, 46, -1, LineSettings.ThinSolid));
                }
                else
                {
                    curveManualSettings.SetManualSettings(0, new CurveSettings(Color.Blue, 46, -1, LineSettings.ThinSolid));
                    curveManualSettings.SetManualSettings(1, new CurveSettings(Color.Green, 42, -1, LineSettings.ThinSolid));
                }
            }
        }

        /// <summary>
        /// Registers the black "FitLine" special curve. The Contains check stops repeated calls
        /// from adding it twice, and a null graph is ignored.
        /// </summary>
        internal static void InitializeGraphFitLine(ElteVan graph)
        {
            // Add a special FitLine curve that we will update as we get fit data.
            if (graph != null)
                if (!graph.CurvesDisplaySettings.SpecialCurves.Contains("FitLine"))
                    graph.CurvesDisplaySettings.SpecialCurves.Add("FitLine", "FitLine", Color.Black);
        }
    }
}
