/*
 * Connects analysis models to the graph in this tab. AnalysisSetInputData builds an analysis
 * step's x/y variables, axes and graph-value flags, then passes them to the model inside a
 * transaction on the zone. AddAnalysis registers a model with the host document and the view
 * settings, creates its primary x cursors, subscribes to its events and selects it. Each
 * cursor-creation method reads positions from the model's Geometry parameters and converts them
 * from base to axis to display values. It then places the cursors, reads their positions back and
 * writes them to the model while _ignoreAnalysisParameterChanged is set. Geometry holds n primary
 * x values, then n primary y values, then the secondary x values, then the tertiary x values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CalroVex.CommonComponents;
using CalroVex.Utils;
using System.Drawing;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

using CalroVex.CommonComponents.Graph.Cursor;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.RibbonSupport;
using static CalroVex.CommonComponents.Graph.GraphSettings;

namespace Trios.DocTabs
{
    public partial class GraphTab : ResultsTabBase, CalroVex.Utils.IViewPreferences, CalroVex.Utils.IPropertiesView, CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IHasPointData, CalroVex.CommonComponents.Graph.Interfaces.IGraphAxisDefaults, CalroVex.CommonComponents.Analysis.IAnalyseableView, CalroVex.Utils.IAppView, CalroVex.Utils.ICmdConsumer, CalroVex.Utils.IEditableView, CalroVex.Common.PublicInterfaces.Utils.Interfaces.IPrintableView, CalroVex.Utils.ISelectableView, Trios.Analysis.TTS.IHasTTSView, CalroVex.Utils.IImageExportSupport, CalroVex.Utils.IViewSelectionText, CalroVex.RibbonSupport.ICmdConsumerExtended, IViewInitialized, IAnalyseVariables, CalroVex.Common.RenmeDor.PyThunk.IGraphTabHelper, CalroVex.CommonComponents.Graph.Interfaces.IGraphCommandAllowedHandler
    {
        /// <summary>
        /// Returns false only when the model rejects the input. It returns true when the first
        /// required input is not a matrix definition or there is no host document, even though
        /// nothing was set in those cases. With useGraphValues true, the x entry takes the selected
        /// x axis and the first y entry takes an axis found on the graph.
        /// </summary>
        public bool AnalysisSetInputData(Guid zoneId, AnalysisModel thisModel, Guid xVariableId, List<Guid> yVariableIds, bool showSetInputError, bool useGraphValues = false)
        {
            // Only the first required input definition is checked. The matched definition is not
            // read again in this method.
            if (thisModel.Step.RequiredInputDefinitions[0] is AnalysisMatrixInputDefinition definition && _hostDocument != null)
            {
                var zone = _hostDocument.GetZone(zoneId);
                // The zone is cast to ITransactionable, so a zone that does not implement it makes
                // the cast throw before any input is set.
                using (Transaction.On((ITransactionable)zone))
                {
                    // This changes the caller's list. An empty y list becomes a one-item list
                    // holding the x variable, so index 0 below always exists.
                    if (yVariableIds.Count == 0) { yVariableIds.Add(xVariableId); } // for cp (event marker, no y variable)
                    var analysisVariables = new AnalysisVariables(xVariableId, yVariableIds, AnalysisAxesType.XYY);
                    // analysisVariables[0] is the x variable. The null check below runs on that
                    // variable's display.
                    var firstVariableDisplay = FindVariable(analysisVariables[0]);

                    //I want this to bomb if we are trying to get a variable that no longer exists
                    CheckParameter.ForNull(firstVariableDisplay);

                    if (firstVariableDisplay != null)
                    {
                        //using actual axes for Graph Values?
                        //Assumption: Size of axes and yVariableIds will match
                        var axes = new IAxis[yVariableIds.Count + 1];
                        var needGraphValue = new bool[yVariableIds.Count + 1];
                        for (var ii = 0; ii < needGraphValue.Length; ii++)
                        {
                            needGraphValue[ii] = useGraphValues;
                            // Only indices 0 and 1 get an axis. Further y entries keep a null axis
                            // even though their graph-value flag is true.
                            if (useGraphValues && ii < 2)
                            {
                                if (ii == 0)
                                {
                                    axes[ii] = _selectedXAxis;
                                }
                                else
                                {
                                    IAxis foundAxis = null;
                                    // The first axis showing the first y variable wins. An axis
                                    // showing TimeAndTemperature also counts for
                                    // ExperimentTimeSeconds, and TemperatureAndTime counts for
                                    // Temperature. If nothing matches, the axis stays null.
                                    foreach (var axis in Graph.AllAxes)
                                    {
                                        if (axis.DisplayedVariables.Contains(yVariableIds[0]))
                                        {
                                            foundAxis = axis;
                                            break;
                                        }
                                        else if (yVariableIds[0] == VariableConstants.ExperimentTimeSeconds)
                                        {
                                            if (axis.DisplayedVariables.Contains(VariableConstants.TimeAndTemperature))
                                            {
                                                foundAxis = axis;
                                                break;
                                            }
                                        }
                                        else if (yVariableIds[0] == VariableConstants.Temperature)
                                        {
                                            if (axis.DisplayedVariables.Contains(VariableConstants.TemperatureAndTime))
                                            {
                                                foundAxis = axis;
                                                break;
                                            }
                                        }
                                    }
                                    axes[ii] = foundAxis;
                                }
                            }
                        }
                        // The flags are built from the same values for every index, so either
                        // every entry uses graph values or none does.
                        var neededValues = new AnalysisAxesNeedGraphValues(needGraphValue, AnalysisAxesType.XYY);

                        //get input variables for new routine

                        if (!thisModel.SetInputData(this, zone, GetZoneFileName(zone), zone.Name, analysisVariables, CastAxesForAnalysis(axes), neededValues))
                        {
                            // The model's own error title and text are shown. The method returns
                            // false whether or not the box is shown.
                            if (showSetInputError)
                            {
                                TAMessageBox.Show(this, thisModel.ErrorTitle, thisModel.ErrorMessage, MessageBoxIcon.Exclamation);
                            }
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Changes entry 0 of the passed arrays only when the variables accept any x. An empty Guid
        /// picks the currently selected x variable and axis and reads graph values. Any other Guid
        /// uses that variable with no axis and internal values.
        /// </summary>
        private void GetXVariableInputSettings(Guid xVarForOldRoutine, AnalysisVariables analysisVariables, IAxis[] axes, bool[] needGraphValue, AnalysisMatrixInputDefinition definition)
        {
            if (analysisVariables.CanTakeAnyX)
            {
                //Get XVariable Current
                if (xVarForOldRoutine == Guid.Empty)
                {
                    analysisVariables[0] = _selectedXVariableId;
                    axes[0] = _selectedXAxis;
                    needGraphValue[0] = true;
                }
                else
                {
                    analysisVariables[0] = xVarForOldRoutine;
                    axes[0] = null;
                    needGraphValue[0] = false;
                }
            }
        }
        /// <summary>
        /// Writes entry axisIndex, taking the selected y variable and axis from position
        /// yVariableIndex when no variable is given. With a given variable, graph values are needed
        /// only if an axis also came with it. Nothing changes when canTakeAnyY is false.
        /// </summary>
        private void GetYVariableInputSettings(bool canTakeAnyY, int yVariableIndex, Guid yVarForOldRoutine, IAxis yAxisForOldRoutine, AnalysisVariables analysisVariables, IAxis[] axes, bool[] needGraphValue, int axisIndex, AnalysisMatrixInputDefinition definition)
        {
            //assumption - index 0 is axis 0 - i.e. for CV routines, xVariable=y0, yVariable=y1
            if (canTakeAnyY)
            {
                //Get YVariable Current
                if (yVarForOldRoutine == Guid.Empty)
                {
                    analysisVariables[axisIndex] = _selectedYVariablesId[yVariableIndex];
                    axes[axisIndex] = _selectedYAxes[yVariableIndex];
                    needGraphValue[axisIndex] = true;
                }
                else
                {
                    analysisVariables[axisIndex] = yVarForOldRoutine;
                    axes[axisIndex] = yAxisForOldRoutine;
                    needGraphValue[axisIndex] = yAxisForOldRoutine != null;
                }
            }
        }
        /// <summary>
        /// Each entry follows the definition's setting for the same index: Internal sets the flag
        /// to true, Graph sets it to false, and any other value keeps the earlier flag.
        /// VariableUnits needs at least as many entries as needGraphValue.
        /// </summary>
        private void CheckVariableUnitsOverrides(bool[] needGraphValue, AnalysisMatrixInputDefinition definition)
        {
            //Since we are using only the actual variables, the "units overrides" really end up overriding NeedGraphValue
            for (int ii = 0; ii < needGraphValue.Length; ii++)
            {
                var variableUnitOverride = definition.VariableUnits[ii];
                switch (variableUnitOverride)
                {
                    case (int)AnalysisVariableUnitsType.Internal:
                        needGraphValue[ii] = true;
                        break;
                    case (int)AnalysisVariableUnitsType.Graph:
                        needGraphValue[ii] = false;
                        break;
                }
            }
        }



        /// <summary>
        /// Wraps the variable behind the display in a new VariableWithOverride. Its Local override
        /// is built from the axis's overridden units when the axis has them, and set to null
        /// otherwise.
        /// </summary>
        private VariableWithOverride MakeVariableOverride(IVariableDisplay variableDisplay, IAxis axis)
        {
            Variable variable = GetVariable(variableDisplay);

            VariableWithOverride variableOverride = new VariableWithOverride(variable);

            if (axis != null)
            {
                // The axis override copies main units, the units preference index and one multiplier
                // setting per multiplier type, taken from consecutive enum values starting at
                // MultiplierType0. With no axis, or no override, any earlier axis override is
                // cleared.
                bool overridden = axis.OverriddenUnits != null;
                if (overridden)
                {
                    VariableOverride varOverride = new VariableOverride();
                    varOverride.AddSetting(OverrideSetting.MainUnits, axis.Preferences.Clone(), axis.OverriddenUnits.Units);
                    varOverride.AddSetting(OverrideSetting.UnitsIndex, axis.Preferences.Clone(), axis.OverriddenUnits.Preference);
                    for (int ii = 0; ii < axis.OverriddenUnits.MultiplierTypes.Length; ii++)
                    {
                        varOverride.AddSetting(OverrideSetting.MultiplierType0 + ii, (int)axis.OverriddenUnits.MultiplierTypes[ii]);
                    }

                    variableOverride.SetOverride(VariableOverrideType.Local, varOverride);
                }
                else
                {
                    variableOverride.SetOverride(VariableOverrideType.Local, null);
                }
            }
            else
            {
                variableOverride.SetOverride(VariableOverrideType.Local, null);
            }

            return variableOverride;
        }

        /// <summary>
        /// Chooses the y axis that shows the fewest variables. The scan runs from the last axis
        /// down with a strict less-than, so ties go to the higher index. For example, counts
        /// [1,0,0] give axis 2. An axis showing 100 or more variables is never chosen over axis 0,
        /// and an empty YAxes list makes the final index throw.
        /// </summary>
        private IAxis MostFreeYAxis
        {
            get
            {
                //Returns the y-axis with the greatest amount of free space
                int indexLargestSpace = 0;
                int minDisplayedVariables = 100;
                for (int ii = Graph.YAxes.Count - 1; ii >= 0; ii--)
                {
                    int displayVariableCount = Graph.YAxes[ii].DisplayedVariables.Count;
                    if (displayVariableCount < minDisplayedVariables)
                    {
                        indexLargestSpace = ii;
                        minDisplayedVariables = displayVariableCount;
                    }
                }
                return Graph.YAxes[indexLargestSpace];
            }
        }

        /// <summary>
        /// True if any y axis shows the variable. The loop checks every axis and does not stop at
        /// the first match.
        /// </summary>
        private bool IsYVariableDisplayed(Guid variable)
        {
            bool result = false;
            for (int ii = 0; ii < Graph.YAxes.Count; ii++)
            {
                if (Graph.YAxes[ii].DisplayedVariables.Contains(variable))
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Builds the model's primary x cursors and stores them under the model id. Each cursor's
        /// position is taken from Geometry and written back after the graph has placed it. Nothing
        /// happens without cursor support or a host document.
        /// </summary>
        private void CreateAnalysisXCursors(AnalysisModel model, List<GraphCursorStyles> cursorStyles, List<GraphCursorImageType> cursorImageTypes, List<Color> cursorColors)
        {
            if (model != null && model.SupportsXCursors && _hostDocument != null)
            {
                var matrix = _hostDocument.GetZone(model.InputZoneId).Matrix;

                //Need to do this in case we changed the Variable Indexes to lock
                //Choosing first Y for now - potentially adding X as Y2 for G' routines
                var yVariable = (model.AnalysedVariables.Count == 2 || (model.AnalysedVariables.Count == 3 && model.State == AnalysisStepState.Finished)) ? model.AnalysedYVariable : _selectedYVariablesId[0];

                //Need to try and capture the cursor being moved from the graph

                //determine X and Y indexes
                int yIndex = 1; //assume Trio file for now, need y2 to apply to secondary cursors for G'
                // With two required y inputs and the third analysed variable chosen, the cursors
                // follow y index 2. That index is also stored in YVariableIndexLimitsApplyTo,
                // which the secondary and tertiary cursor methods read.
                if (model.RequiredInputVariables()[0].YCount == 2 && yVariable == model.AnalysedVariables[2])
                {
                    yIndex = 2;
                    model.YVariableIndexLimitsApplyTo = 2;
                }
                var yVariableDisplay = FindVariable(yVariable);
                var yAxisIndex = model.AnalysedAxes[yIndex].Index;

                // These lists are indexed by cursor number: paramTypes picks each cursor's color
                // and paramsEnabled lists the visible cursors.
                int xCursorCount = model.XCursorCount;
                List<int> paramTypes = model.XCursorParameterTypes;
                List<int> paramsEnabled = model.XCursorParametersEnabled;

                List<IGraphCursor> modelCursors = new List<IGraphCursor>();
                // The list is registered before it is filled, so later lookups by model id find
                // these cursors.
                _modelCursors.Add(model.Id, modelCursors);

                IGraphLock graphLock = null;
                try
                {
                    // If no lock is granted, no cursors are made and CursorsAdded is not called.
                    // UnlockGraph still runs in the finally block.
                    graphLock = Graph.LockGraph(GraphSuspendRedraw.On);
                    if (graphLock != null)
                    {
                        var tooltips = model.XCursorParametersTooltip;

                        for (int ii = 0; ii < xCursorCount; ii++)
                        {
                            // Cursor ii reads x at Geometry[ii] and y at Geometry[ii + count]. For
                            // example, with 2 cursors, x is at 0 and 1 and y is at 2 and 3.
                            double start_x = model.GetParameter(AnalysisParameterType.Geometry, ii);//do we need type stuff stored?
                            double copy_x = start_x;

                            double start_y = model.GetParameter(AnalysisParameterType.Geometry, ii + xCursorCount);
                            double copy_y = start_y;

                            // A missing style falls back to the first one, so cursorStyles must
                            // hold at least one entry.
                            GraphCursorStyles cursorStyle = ii < cursorStyles.Count ? cursorStyles[ii] : cursorStyles[0];
                            GraphCursorImageType imageType = GraphCursorImageType.None;
                            // Cursors without a listed image type keep None.
                            if (cursorImageTypes != null)
                            {
                                if (ii < cursorImageTypes.Count)
                                {
                                    imageType = cursorImageTypes[ii];
                                }
                            }


                            var axX = model.AnalysedAxes[0] as IAxisConvert;
                            var xAxisBase_to_graph = axX;
                            var axY = model.AnalysedAxes[yIndex] as IAxisConvert;
                            var yAxisBase_to_graph = axY;

                            CheckParameter.ForNull(xAxisBase_to_graph);
                            CheckParameter.ForNull(yAxisBase_to_graph);

                            // A cursor is placed only when both analysed axes can convert values.
                            // Otherwise this pass adds nothing.
                            if (xAxisBase_to_graph != null && yAxisBase_to_graph != null)
                            {
                                // Stored values are in base units unless the model asked for graph
                                // values, so only then are they moved to axis units. Both
                                // coordinates always go from axis to display units.
                                if (!model.NeedGraphValues[0])
                                {
                                    start_x = xAxisBase_to_graph.BaseValueToAxisValue(start_x, model.AnalysedXVariable);
                                }
                                if (!model.NeedGraphValues[yIndex])
                                {
                                    start_y = yAxisBase_to_graph.BaseValueToAxisValue(start_y, model.AnalysedVariables[yIndex]);
                                }

                                start_x = xAxisBase_to_graph.AxisValueToDisplayValue(start_x, model.AnalysedXVariable);
                                start_y = yAxisBase_to_graph.AxisValueToDisplayValue(start_y, model.AnalysedVariables[yIndex]);

                                // When the round trip changes a value by less than one part in a
                                // million, the original is kept. For example, 5.0 coming back as
                                // 5.0000001 differs by 2e-8, so 5.0 is used. A zero value divides
                                // to NaN or infinity, fails the test and keeps the converted
                                // value.
                                if (Math.Abs((copy_x - start_x) / start_x) < 0.000001)
                                {
                                    start_x = copy_x;
                                }
                                if (Math.Abs((copy_y - start_y) / start_y) < 0.000001)
                                {
                                    start_y = copy_y;
                                }

                                // The color is chosen by the cursor's parameter type, so each type
                                // value must be a valid index into cursorColors. The two-color
                                // default only covers types 0 and 1.
                                modelCursors.Add(Graph.Cursors.AddCursor(cursorStyle, matrix, 0, yAxisIndex, yVariableDisplay, start_x, start_y, cursorColors[paramTypes[ii]]));
                                modelCursors[ii].Id = model.Id;
                                // A cursor is shown only if its index is listed as enabled. A
                                // missing tooltip gives an empty name.
                                modelCursors[ii].Visible = paramsEnabled.Contains(ii);
                                modelCursors[ii].Name = ii < tooltips.Length ? tooltips[ii] : string.Empty;
                                modelCursors[ii].ImageType = imageType;

                                // The graph may place the cursor somewhere other than requested.
                                // Its actual position is turned back through display, axis and
                                // base units and stored, so the model matches the cursor. The flag
                                // is set only around these writes.
                                _ignoreAnalysisParameterChanged = true;
                                start_x = modelCursors[ii].CursorXPosition;
                                start_x = xAxisBase_to_graph.DisplayValueToAxisValue(start_x, model.AnalysedXVariable);
                                if (!model.NeedGraphValues[0])
                                {
                                    start_x = xAxisBase_to_graph.AxisValueToBaseValue(start_x, model.AnalysedXVariable);
                                }
                                model.SetParameter(AnalysisParameterType.Geometry, ii, start_x);

                                start_y = modelCursors[ii].CursorYPosition;
                                start_y = yAxisBase_to_graph.DisplayValueToAxisValue(start_y, model.AnalysedVariables[yIndex]);
                                if (!model.NeedGraphValues[yIndex])
                                {
                                    start_y = yAxisBase_to_graph.AxisValueToBaseValue(start_y, model.AnalysedVariables[yIndex]);
                                }
                                model.SetParameter(AnalysisParameterType.Geometry, model.XCursorCount + ii, start_y);
                                _ignoreAnalysisParameterChanged = false;

                                // Handlers are attached after the stored positions are written, so
                                // the initial placement does not fire them.
                                modelCursors[ii].CursorMoved += cursor_CursorMoved;
                                modelCursors[ii].EndCursorMoving += cursor_EndCursorMoving;
                            }
                        }

                        // Called once after every cursor has been added, inside the lock.
                        model.CursorsAdded();
                    }
                }
                finally
                {
                    Graph.UnlockGraph(graphLock);
                }
            }
        }

        /// <summary>
        /// Adds the secondary x cursors. They use the y index chosen when the primary cursors were
        /// created, have a fixed y of 0, and are red down-triangles. Redraw is suspended here
        /// rather than using a graph lock.
        /// </summary>
        private void CreateSecondaryAnalysisXCursors(AnalysisModel model)
        {
            if (model != null && model.SupportsSecondaryXCursors && _hostDocument != null)
            {
                var matrix = _hostDocument.GetZone(model.InputZoneId).Matrix;

                //Need to do this in case we changed the Variable Indexes to lock
                var yIndex = model.YVariableIndexLimitsApplyTo;
                var yVariable = model.AnalysedVariables[yIndex];

                //Need to try and capture the cursor being moved from the graph

                //determine X and Y indexes
                var yVariableDisplay = FindVariable(yVariable);
                var yAxisIndex = model.AnalysedAxes[yIndex].Index;

                int xCursorCount = model.SecondaryXCursorCount;
                List<int> paramsEnabled = model.SecondaryXCursorParametersEnabled;

                List<IGraphCursor> modelCursors = new List<IGraphCursor>();
                _secondaryModelCursors.Add(model.Id, modelCursors);

                Graph.SuspendRedraw();

                var tooltips = model.SecondaryXCursorParametersTooltip;
                for (int ii = 0; ii < xCursorCount; ii++)
                {
                    // Secondary x values come after the n primary x and n primary y values. For
                    // example, with XCursorCount 2, secondary cursor 0 reads Geometry[4].
                    double start_x = model.GetParameter(AnalysisParameterType.Geometry, model.XCursorCount * 2 + ii);//do we need type stuff stored?

                    var axX = model.AnalysedAxes[0] as IAxisConvert;
                    var xAxisBase_to_graph = axX;

                    CheckParameter.ForNull(xAxisBase_to_graph);

                    if (xAxisBase_to_graph != null)
                    {
                        if (!model.NeedGraphValues[0])
                        {
                            start_x = xAxisBase_to_graph.BaseValueToAxisValue(start_x, model.AnalysedXVariable);
                        }

                        start_x = xAxisBase_to_graph.AxisValueToDisplayValue(start_x, model.AnalysedXVariable);

                        modelCursors.Add(Graph.Cursors.AddCursor(GraphCursorStyles.StyleV_DownTriangle | GraphCursorStyles.Bit0, matrix, 0, yAxisIndex, yVariableDisplay, start_x, 0, Color.Red));
                        modelCursors[ii].Id = model.Id;
                        modelCursors[ii].Visible = paramsEnabled.Contains(ii);
                        // There is no fallback here: the tooltip array needs an entry for every
                        // secondary cursor.
                        modelCursors[ii].Name = tooltips[ii];
                        modelCursors[ii].ImageType = GraphCursorImageType.VdownTriangle;

                        // The cursor's actual x is turned back into the model's units and stored
                        // at the same Geometry slot it was read from.
                        _ignoreAnalysisParameterChanged = true;
                        start_x = modelCursors[ii].CursorXPosition;
                        start_x = xAxisBase_to_graph.DisplayValueToAxisValue(start_x, model.AnalysedXVariable);
                        if (!model.NeedGraphValues[0])
                        {
                            start_x = xAxisBase_to_graph.AxisValueToBaseValue(start_x, model.AnalysedXVariable);
                        }
                        model.SetParameter(AnalysisParameterType.Geometry, model.XCursorCount * 2 + ii, start_x);
                        _ignoreAnalysisParameterChanged = false;

                        modelCursors[ii].CursorMoved += cursor_CursorMoved;
                        modelCursors[ii].EndCursorMoving += cursor_EndCursorMoving;
                    }
                }

                model.CursorsAdded();
                Graph.ResumeRedraw();
            }
        }

        /// <summary>
        /// Adds the tertiary x cursors in the same way as the secondary ones, but with their own
        /// count, enabled list, tooltips and registry.
        /// </summary>
        private void CreateTertiaryAnalysisXCursors(AnalysisModel model)
        {
            if (model != null && model.SupportsTertiaryXCursors && _hostDocument != null)
            {
                var matrix = _hostDocument.GetZone(model.InputZoneId).Matrix;

                //Need to do this in case we changed the Variable Indexes to lock
                var yIndex = model.YVariableIndexLimitsApplyTo;
                var yVariable = model.AnalysedVariables[yIndex];

                //Need to try and capture the cursor being moved from the graph

                //determine X and Y indexes
                var yVariableDisplay = FindVariable(yVariable);
                var yAxisIndex = model.AnalysedAxes[yIndex].Index;

                int xCursorCount = model.TertiaryXCursorCount;
                List<int> paramsEnabled = model.TertiaryXCursorParametersEnabled;

                List<IGraphCursor> modelCursors = new List<IGraphCursor>();
                _tertiaryModelCursors.Add(model.Id, modelCursors);

                Graph.SuspendRedraw();

                var tooltips = model.TertiaryXCursorParametersTooltip;
                for (int ii = 0; ii < xCursorCount; ii++)
                {
                    // Tertiary values follow the secondary ones. For example, 2 primary and 2
                    // secondary cursors put tertiary cursor 0 at Geometry[6].
                    double start_x = model.GetParameter(AnalysisParameterType.Geometry, model.XCursorCount * 2 + model.SecondaryXCursorCount + ii);//do we need type stuff stored?

                    var axX = model.AnalysedAxes[0] as IAxisConvert;
                    var xAxisBase_to_graph = axX;

                    CheckParameter.ForNull(xAxisBase_to_graph);

                    if (xAxisBase_to_graph != null)
                    {
                        if (!model.NeedGraphValues[0])
                        {
                            start_x = xAxisBase_to_graph.BaseValueToAxisValue(start_x, model.AnalysedXVariable);
                        }

                        start_x = xAxisBase_to_graph.AxisValueToDisplayValue(start_x, model.AnalysedXVariable);

                        modelCursors.Add(Graph.Cursors.AddCursor(GraphCursorStyles.StyleV_DownTriangle | GraphCursorStyles.Bit0, matrix, 0, yAxisIndex, yVariableDisplay, start_x, 0, Color.Red));
                        modelCursors[ii].Id = model.Id;
                        modelCursors[ii].Visible = paramsEnabled.Contains(ii);
                        modelCursors[ii].Name = tooltips[ii];
                        modelCursors[ii].ImageType = GraphCursorImageType.VdownTriangle;

                        _ignoreAnalysisParameterChanged = true;
                        start_x = modelCursors[ii].CursorXPosition;
                        start_x = xAxisBase_to_graph.DisplayValueToAxisValue(start_x, model.AnalysedXVariable);
                        if (!model.NeedGraphValues[0])
                        {
                            start_x = xAxisBase_to_graph.AxisValueToBaseValue(start_x, model.AnalysedXVariable);
                        }
                        model.SetParameter(AnalysisParameterType.Geometry, (model.XCursorCount * 2) + model.SecondaryXCursorCount + ii, start_x);
                        _ignoreAnalysisParameterChanged = false;

                        modelCursors[ii].CursorMoved += cursor_CursorMoved;
                        modelCursors[ii].EndCursorMoving += cursor_EndCursorMoving;
                    }
                }

                model.CursorsAdded();
                Graph.ResumeRedraw();
            }
        }

        /// <summary>
        /// Copies the color of the curve being analysed into the model's appearance, using the
        /// curve that GetAnalysedCurve returns.
        /// </summary>
        private void SetAnalysisAnalysedCurveColor(AnalysisModel model)
        {
            IGraphCurve curve = GetAnalysedCurve(model);
            model.Appearance.CurveColor = curve.CurveColor;
        }

        /// <summary>
        /// Returns the cached curve for the model. It looks the curve up again when there is no
        /// cached curve or its x axis is no longer attached, and it caches whatever it finds, null
        /// included.
        /// </summary>
        private IGraphCurve GetAnalysedCurve(AnalysisModel model)
        {
            IGraphCurve curve = null;
            if (_modelAnalysedCurve.ContainsKey(model.Id))
            {
                curve = _modelAnalysedCurve[model.Id] as IGraphCurve;
            }

            if (curve == null || curve.XAxis.Axis == null)
            {
                if (_hostDocument != null)
                {
                    var zone = _hostDocument.GetZone(model.InputZoneId);
                    if (zone != null)
                    {
                        var matrix = zone.Matrix;
                        var resultMatrix = Graph.Curves.Find(matrix);
                        // The x axis, y axis and y variable index come from the model, so the
                        // curve found matches the analysed axes, not the current selection.
                        GetAnalysedAxes(model, out IAxis xAxis, out IAxis yAxis, out int yVariableIndex);
                        curve = Graph.FindGraphCurve(resultMatrix, xAxis, yAxis, yVariableIndex);
                        _modelAnalysedCurve[model.Id] = curve;
                    }
                }
            }

            return curve;
        }

        /// <summary>
        /// Applies defaults: one style, which every cursor gets through the fallback to the first
        /// style, six down-triangle images and two black colors.
        /// </summary>
        private void AddAnalysis(AnalysisModel model, GraphCursorStyles cursorStyle)
        {
            //Defaulted Params
            var cursorImageTypes = new List<GraphCursorImageType>() { GraphCursorImageType.VdownTriangle
            , GraphCursorImageType.VdownTriangle
            , GraphCursorImageType.VdownTriangle
            , GraphCursorImageType.VdownTriangle
            , GraphCursorImageType.VdownTriangle
            , GraphCursorImageType.VdownTriangle};

            var cursorColors = new List<Color>() { Color.Black, Color.Black };

            AddAnalysis(model, new List<GraphCursorStyles>()
            {
                cursorStyle
            }, cursorImageTypes, cursorColors);
        }

        /// <summary>
        /// The model is added to the host document and the view settings only if it is absent from
        /// each. Cursor creation, event monitoring and selection run on every call.
        /// </summary>
        public void AddAnalysis(AnalysisModel model, List<GraphCursorStyles> cursorStyles, List<GraphCursorImageType> imageTypes, List<Color> cursorColors)
        {
            if (model != null && _hostDocument != null)
            {
                if (!_hostDocument.ContainsAnalysis(model.Id))
                {
                    _hostDocument.AddAnalysis(model);
                }

                if (!AnalysisViewSettings.Analyses.Contains(model.Id))
                {
                    AnalysisViewSettings.AddAnalysis(model.Id);
                }
                CreateAnalysisXCursors(model, cursorStyles, imageTypes, cursorColors);

                //We need to monitor the analysis models for manual cursor position updates
                MonitorAnalysis(model);
                // Selection happens last, after the cursors exist and the events are attached.
                SelectedAnalysisId = model.Id;
            }
        }
        /// <summary>
        /// Subscribes eight handlers. Point-calculation changes and pass/fail changes share one
        /// handler, and no handler is removed here.
        /// </summary>
        private void MonitorAnalysis(AnalysisModel model)
        {
            model.CursorListChanged += model_CursorListChanged;
            model.SecondaryCursorListChanged += model_SecondaryCursorListChanged;
            model.TertiaryCursorListChanged += model_TertiaryCursorListChanged;
            model.ParameterChanged += model_ParameterChanged;
            model.LabelVisibility.Changed += model_LabelVisibilityChanged;
            model.Appearance.Changed += model_AppearanceChanged;
            model.PointCalculations.Changed += model_PointValuesOrPassFailChanged;
            model.PassFailDefinitions.Changed += model_PointValuesOrPassFailChanged;
        }
    }
}
