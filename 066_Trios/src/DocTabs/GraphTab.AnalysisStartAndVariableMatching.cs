/*
 * Starts analysis models on this graph tab, makes the graph display the variables an analysis
 * needs, hands the analysis its input zone, variables and axes, and rebuilds analyses restored
 * with the view. StartAnalysis marks analyses as running, registers the model with the analysis
 * manager, and caches its cursor limits in base units for later cursor placement.
 * MatchAnalysisVariables asks NeedToMatchAnalysisVariables whether the X or Y variables are
 * missing. If they are, it edits the axes' displayed variables and reselects the analysed curve
 * under a graph lock. AnalysisSetInputData and ReconsileViewAnalyses both rely on
 * FindAnalysisAxes, which fills arrays of axes and need-graph-value flags that are indexed like
 * the analysis variables. Fields such as _selectedZoneId, _presentYVariableIds and
 * _reconsileSucceeded carry state between calls, so a completed ReconsileViewAnalyses makes
 * ApplyReportAnalyses return at once.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Xml.Linq;
using ActiproSoftware.UIStudio;
using ActiproSoftware.UIStudio.Dock;
using Infragistics.Win.UltraWinGrid;
using Microsoft.VisualBasic;
using CalroVex.Common.Analysis.Models.IntelligentAnalysis.Rheology;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models.Thermal2;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Cursor;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Text;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.LightListView;
using CalroVex.Common.GeneralUI;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.RibbonSupport;
using CalroVex.Utils;
using Trios.Analysis;
using Trios.Analysis.TTS;
using Trios.DocTabs;
using IPrintableView = CalroVex.Common.PublicInterfaces.Utils.Interfaces.IPrintableView;



namespace Trios.DocTabs
{
    public partial class GraphTab : ResultsTabBase, IViewPreferences, IPropertiesView, IHasPointData, IGraphAxisDefaults, IAnalyseableView, IAppView, ICmdConsumer, IEditableView, IPrintableView, ISelectableView, IHasTTSView, IImageExportSupport, IViewSelectionText, ICmdConsumerExtended, IViewInitialized, IAnalyseVariables, IGraphTabHelper, IGraphCommandAllowedHandler
    {
        #region Analysis Support

        /// <summary>
        /// Writes the zone to _selectedZoneId before delegating with ProcedureType.Undefined. Later
        /// calls such as AnalysisSetInputData and the curve reselection in MatchAnalysisVariables
        /// then use this zone instead of the first current non-analysis zone, as long as it is not
        /// Guid.Empty.
        /// </summary>
        private bool CanStartModelAnalysis(AnalysisMatrixInputDefinition definition, ModelAllowOneOptions allowOneOnly,
            Guid originalTypeId, Guid selectedZoneId)
        {
            _selectedZoneId = selectedZoneId;
            return CanStartModelAnalysis(definition, allowOneOnly, originalTypeId, ProcedureType.Undefined);
        }

        private void StartAnalysis(AnalysisModel model, bool log, bool informUser = true)
        {
            // Focus moves to the ribbon before the CanRun check, so it moves even when the model
            // cannot run.
            EuphylliaAppWrap.Instance.SetFocusToRibbon();
            var thisModel = model;

            // A model that cannot run only shows its error, and only when informUser is set. It
            // returns before any running state, registration or limit caching is touched.
            if (!thisModel.CanRun)
            {
                if (informUser)
                {
                    TAMessageBox.Show(this, thisModel.ErrorTitle, thisModel.ErrorMessage, MessageBoxIcon.Warning);
                }
                return;
            }

            // The running flag, the graph paint override and the manager registration are all in
            // place before Start is called. A model run on the UI thread therefore already finds
            // them set while it executes.
            AnalysesRunning = true;

            this.Graph.OverrideSuspendPaint = true;

            AnalysisManager.Instance.AddRunningModel(thisModel, this);

            if (log)
            {
                // Log ids are kept unique: a model started twice with log set is listed only once
                // in _analysesToLog.
                if (_analysesToLog.Contains(thisModel.Id) == false)
                {
                    _analysesToLog.Add(thisModel.Id);
                }
            }
            // UseUIThreadForNextAnalysis is a one-shot switch. It picks the threading mode for
            // this start only and is cleared straight after, which is why ApplyReportAnalyses sets
            // it again before each report analysis.
            thisModel.Start(UseUIThreadForNextAnalysis ? AnalysisModelThreading.UsesUIThread : AnalysisModelThreading.UsesWorkerThread);
            UseUIThreadForNextAnalysis = false;
            // updates the cached limit values
            // for use by an examined curve
            // if a curve with an analysis is examined then
            // after the analysis is closed then
            // the cursor is moved to the analysis input point
            // Fix for DSCD-899 where some X-only and multiCalib analyses did not have analysis point examined as it was exited
            if ((_notDisplayingCursors == false) && (thisModel.Step.XCursorCount > 0)) //analysis model has cursors
            {
                // _lastLimits is rebuilt as all X limits followed by all Y limits. With 2 cursors,
                // LimitParameters[0] and [1] are the X limits and [2] and [3] are the Y limits,
                // giving a list of four values in that order.
                int cursorCount = thisModel.XCursorCount;

                _lastLimits.Clear();
                for (int i = 0; i < cursorCount; i++)
                {
                    double lim = thisModel.Step.LimitParameters[i].Value;

                    // An X limit is converted to a base value only when the model needs graph
                    // values for X and its X axis implements IAxisConvert. Otherwise the raw limit
                    // parameter is cached as it is.
                    if (model.NeedGraphValues[0] && model.AnalysedAxes[0] is IAxisConvert)
                    {
                        // x
                        lim = (model.AnalysedAxes[0] as IAxisConvert).AxisValueToBaseValue(lim, model.AnalysedVariables[0]);
                    }
                    _lastLimits.Add(lim);
                }
                for (int i = 0; i < cursorCount; i++)
                {
                    // Y limits are read from offset cursorCount in LimitParameters, after the X
                    // limits. They are converted through the Y axis under the same conditions as
                    // X.
                    double lim = thisModel.Step.LimitParameters[cursorCount + i].Value;

                    if (model.NeedGraphValues[1] && model.AnalysedAxes[1] is IAxisConvert)
                    {
                        // y
                        lim = (model.AnalysedAxes[1] as IAxisConvert).AxisValueToBaseValue(lim, model.AnalysedVariables[1]);
                    }
                    _lastLimits.Add(lim);
                }

                // Records which X and Y variables and which model type id the cached limits belong
                // to.
                _lastLimitsXVariable = model.AnalysedXVariable;
                _lastLimitsYVariable = model.AnalysedYVariable;
                _lastLimitsModelId = thisModel.TypeId;
            }
            // _notDisplayingCursors suppresses limit caching for one start only. It is reset here
            // whether or not the caching branch ran.
            _notDisplayingCursors = false;
        }
        /// <summary>
        /// Match the displayed variables to the analysis, if they're not already there.
        /// </summary>
        private void MatchAnalysisVariables(AnalysisModel model, bool fromFunctionChunk)
        {
            // A null model does nothing. The work happens only when the tab supports analysis, has
            // analysis view settings, and NeedToMatchAnalysisVariables reports a missing X or Y
            // variable.
            if (model == null) return;
            
			// optimization to not re-display action functions if the same variable is already shown
			if (_analysisHelper.SupportsAnalysis && _analysisHelper.AnalysisViewSettings != null)
			{
				bool xOk, yOk;
				// xOk and yOk say which side needs changing. Each side is rewritten only when its
				// own flag is false, so a correct X axis is left alone while Y is fixed, and the
				// other way round.
				if (NeedToMatchAnalysisVariables(model, fromFunctionChunk, out xOk, out yOk))
				{
					// yVariable ends up holding the last required Y variable handled below and is
					// later passed to SelectCurve. If Y was already fine it is still Guid.Empty at
					// that point.
					Guid yVariable = Guid.Empty;

                    // Only the first required input is used, and it must be a matrix input
                    // definition. CheckParameter.ForNull reports a null, and the null check below
                    // guards the rest of the method.
                    AnalysisMatrixInputDefinition inputDef = model.RequiredInputs()[0] as AnalysisMatrixInputDefinition;
                    CheckParameter.ForNull(inputDef, "The AnalysisMatrixInputDefinition is null!");
                    if (inputDef != null)
                    {
                        if (xOk == false)
                        {
                            // only if there isn't already a variable of x displayed

                            Guid xVariable = inputDef.RequiredVariables[0];

                            // The required X variable is mapped through GetEquivalent against the
                            // variables of the current non-analysis zones before it is displayed.
                            xVariable = VariablesManager.Instance.GetEquivalent(xVariable, _currentNonAnalysisZoneVariableIds);
                            // The selected X axis takes the variable if there is one; otherwise
                            // the first X axis takes it. The axis's displayed variables are
                            // cleared first, so it ends up showing only the analysis X variable.
                            if (_selectedXAxis != null)
                            {
                                IAxis xAxis = _selectedXAxis;
                                xAxis.DisplayedVariables.Clear();
                                xAxis.DisplayedVariables.Add(xVariable);
                            }
                            else
                            {
                                graphPanel.Graph.XAxes[0].DisplayedVariables.Clear();
                                graphPanel.Graph.XAxes[0].DisplayedVariables.Add(xVariable);
                            }
                            
                        }

                        if (yOk == false)
                        {	// only if there isn't already a variable of y displayed

                            // Picks the first Y axis that shows no variables and falls back to
                            // axis 0 when every Y axis is in use. For example, with three Y axes
                            // where only axis 1 is empty, whichAxis becomes 1 and the loop stops
                            // there.
                            int axisCount = graphPanel.Graph.YAxes.Count;
                            int whichAxis = -1;

                            for (int i = 0; i < axisCount && whichAxis == -1; i++)
                            {
                                if (graphPanel.Graph.YAxes[i].DisplayedVariables.Count == 0)
                                {
                                    whichAxis = i;
                                }
                            }

                            if (whichAxis == -1)
                            {
                                whichAxis = 0;
                            }

                            // axisCount is reused for the number of required Y variables. These
                            // sit at indices 1 to YCount of RequiredVariables, with index 0
                            // holding X.
                            axisCount = inputDef.RequiredVariables.YCount;
                            for (int i = 0; i < axisCount; i++)
                            {
                                yVariable = inputDef.RequiredVariables[i + 1];

                                yVariable = VariablesManager.Instance.GetEquivalent(yVariable, _currentNonAnalysisZoneVariableIds);
                                // A mapped Y variable already present on the graph is not added
                                // again, so repeated calls do not duplicate it. Every Y variable
                                // that is added goes onto the single axis chosen above.
                                if (_presentYVariableIds.Contains(yVariable) == false)
                                {
                                    graphPanel.Graph.YAxes[whichAxis].DisplayedVariables.Add(yVariable);
                                }
                            }
                        }

                        // Bug 41072 - [Thermal, Modulated Magnitude of Complex Cp Ratio Linear Integral, Low-Temp, Baseline Accepted] Properly resolving the Y Variable
                        // On the final step of the analysis verify if the displayed variable is the one being analyzed
                        // and if not update the selected curve to the variable being analyzed
                        if (inputDef != null && _currentNonAnalysisZoneIds.Count > 0)
                        {
                            // The lock is taken inside try, so UnlockGraph runs even if selecting
                            // the curve throws. UnlockGraph is also reached when LockGraph
                            // returned null.
                            IGraphLock graphLock = null;
                            try
                            {
                                graphLock = this.Graph.LockGraph(GraphSuspendRedraw.LockUpdatesDuringRender);

                                if (graphLock != null)
                                {
                                    // A set _selectedZoneId wins. Otherwise the first current
                                    // non-analysis zone is used, which the Count > 0 check above
                                    // keeps in range.
                                    var inputZoneIdToUse = _selectedZoneId == Guid.Empty ? _currentNonAnalysisZoneIds[0] : _selectedZoneId;

                                    ResultsMatrix matrix = _hostDocument.GetZone(inputZoneIdToUse).Matrix;

                                    // once Converted from interactions It appears that the matrix property was pointing to a different instance of the results matrix than what we have on the graph
                                    // so this needs to point to the correct instance. If the curve is of this matrix_1, then we are safe to proceed, Bug DSCD-687 fixed this condition
                                    if (this.Graph.Curves.Find(matrix) != null)
                                    {
                                        // The selection is replaced, not extended: selected
                                        // objects are cleared, the analysed Y curve of this matrix
                                        // is selected, and the new selection is then cached.
                                        this.Graph.Selection.ClearSelectedObjects(false, false);
                                        this.Graph.Selection.SelectCurve(yVariable, matrix, false);

                                        CacheSelection();
                                    }                                   
                                }
                            }
                            finally
                            {
                                this.Graph.UnlockGraph(graphLock);
                            }                           
                        }
                    }
				}
			}
            
        }

        /// <summary>
        /// Match the displayed variables to the analysis, if they're not already there.
        /// </summary>
        public void MatchAnalysisVariables(AnalysisVariables variables)
        {
            // Follows the same flow as the model-based overload but takes an AnalysisVariables set
            // directly, with no function-chunk or Kinetics check. variables[0] is X and indices 1
            // to YCount are Y.
            if (variables == null) return;

            // optimization to not re-display action functions if the same variable is already shown
            if (_analysisHelper.SupportsAnalysis && _analysisHelper.AnalysisViewSettings != null)
            {
                bool xOk, yOk;
                if (NeedToMatchAnalysisVariables(variables, out xOk, out yOk))
                {
                    Guid yVariable = Guid.Empty;
                    
                    // X is handled exactly as in the model overload: the equivalent variable
                    // replaces whatever the selected X axis, or the first X axis, showed.
                    if (xOk == false)
                    {
                        // only if there isn't already a variable of x displayed
                        Guid xVariable = variables[0];

                        xVariable = VariablesManager.Instance.GetEquivalent(xVariable, _currentNonAnalysisZoneVariableIds);
                        if (_selectedXAxis != null)
                        {
                            IAxis xAxis = _selectedXAxis;
                            xAxis.DisplayedVariables.Clear();
                            xAxis.DisplayedVariables.Add(xVariable);
                        }
                        else
                        {
                            graphPanel.Graph.XAxes[0].DisplayedVariables.Clear();
                            graphPanel.Graph.XAxes[0].DisplayedVariables.Add(xVariable);
                        }

                    }

                    if (yOk == false)
                    {   // only if there isn't already a variable of y displayed
                        // The target Y axis is chosen as in the model overload: the first empty Y
                        // axis, else axis 0.
                        int axisCount = graphPanel.Graph.YAxes.Count;
                        int whichAxis = -1;

                        for (int i = 0; i < axisCount && whichAxis == -1; i++)
                        {
                            if (graphPanel.Graph.YAxes[i].DisplayedVariables.Count == 0)
                            {
                                whichAxis = i;
                            }
                        }

                        if (whichAxis == -1)
                        {
                            whichAxis = 0;
                        }

                        axisCount = variables.YCount;
                        for (int i = 0; i < axisCount; i++)
                        {
                            // Each required Y is mapped to its equivalent among the current
                            // non-analysis zone variables and added only if it is not already
                            // present.
                            yVariable = variables[1 + i];

                            yVariable = VariablesManager.Instance.GetEquivalent(yVariable, _currentNonAnalysisZoneVariableIds);
                            if (_presentYVariableIds.Contains(yVariable) == false)
                            {
                                graphPanel.Graph.YAxes[whichAxis].DisplayedVariables.Add(yVariable);
                            }
                        }
                    }

                    // Bug 41072 - [Thermal, Modulated Magnitude of Complex Cp Ratio Linear Integral, Low-Temp, Baseline Accepted] Properly resolving the Y Variable
                    // On the final step of the analysis verify if the displayed variable is the one being analyzed
                    // and if not update the selected curve to the variable being analyzed
                    if (_currentNonAnalysisZoneIds.Count > 0)
                    {
                        // No input definition is involved here, so only the presence of a current
                        // non-analysis zone gates the curve reselection.
                        IGraphLock graphLock = null;
                        try
                        {
                            graphLock = this.Graph.LockGraph(GraphSuspendRedraw.LockUpdatesDuringRender);

                            if (graphLock != null)
                            {
                                var inputZoneIdToUse = _selectedZoneId == Guid.Empty ? _currentNonAnalysisZoneIds[0] : _selectedZoneId;

                                ResultsMatrix matrix = _hostDocument.GetZone(inputZoneIdToUse).Matrix;

                                // once Converted from interactions It appears that the matrix property was pointing to a different instance of the results matrix than what we have on the graph
                                // so this needs to point to the correct instance. If the curve is of this matrix_1, then we are safe to proceed, Bug DSCD-687 fixed this condition
                                if (this.Graph.Curves.Find(matrix) != null)
                                {
                                    this.Graph.Selection.ClearSelectedObjects(false, false);
                                    this.Graph.Selection.SelectCurve(yVariable, matrix, false);

                                    CacheSelection();
                                }
                            }
                        }
                        finally
                        {
                            this.Graph.UnlockGraph(graphLock);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Both flags start true and the result starts false, so a tab without analysis support or
        /// a null model reports that nothing needs changing. A call from a function chunk while the
        /// Kinetics tab is selected leaves models outside the Kinetics combobox list alone.
        /// Otherwise, if the first required input is a matrix definition, the variables overload
        /// decides.
        /// </summary>
        private bool NeedToMatchAnalysisVariables(AnalysisModel model, bool fromFunctionsChunk, out bool xOk, out bool yOk)
        {
            xOk = yOk = true;
            bool needToMatchAnalysisVariables = false;

            if (SupportsAnalysis == true && model != null)
            {
                if (fromFunctionsChunk && AnalysisUIManager.Instance.KineticsTabSelected() && !AnalysisManager.Instance.KineticsComboboxAnalysisModels.Contains(model.OriginalTypeId))
                {
                    return needToMatchAnalysisVariables;
                }

                AnalysisMatrixInputDefinition inputDef = model.RequiredInputs()[0] as AnalysisMatrixInputDefinition;

                if (inputDef != null)
                {
                    needToMatchAnalysisVariables = NeedToMatchAnalysisVariables(inputDef.RequiredVariables, out xOk, out yOk);
                }
            }

            return needToMatchAnalysisVariables;
        }

        /// <summary>
        /// X is fine when the analysis takes any X, or when the selected X variable equals the
        /// equivalent of the required X among the current non-analysis zone variables. Y is fine
        /// when the analysis takes any Y, or when each required Y, or its equivalent among the
        /// present Y variables, is already present. A match is needed when either side fails.
        /// </summary>
        private bool NeedToMatchAnalysisVariables(AnalysisVariables requiredVariables, out bool xOk, out bool yOk)
        {
            yOk = true;
            bool needToMatchAnalysisVariables = false;

            xOk = requiredVariables.CanTakeAnyX || (!requiredVariables.CanTakeAnyX && (_selectedXVariableId == VariablesManager.Instance.GetEquivalent(requiredVariables[0],
                        _currentNonAnalysisZoneVariableIds)));

            if (requiredVariables.CanTakeAnyY == false)
            {
                // A single missing Y variable clears yOk, and nothing later in the loop sets it
                // back. For example, with required Y variables A and B, where only A is present
                // and B has no present equivalent, yOk ends false.
                for (int i = 0; i < requiredVariables.YCount; i++)
                {
                    if (_presentYVariableIds.Contains(requiredVariables[1 + i]) == false && _presentYVariableIds.Contains(VariablesManager.Instance.GetEquivalent(requiredVariables[1 + i],
                        _presentYVariableIds)) == false)
                    {
                        // if we both are not showing the y value require AND
                        // if the equivalent of what we are showing is not what we need Then
                        // - we need to match the anlysis variables
                        yOk = false;
                    }
                }
            }

            if (xOk == false || yOk == false)
            {
                needToMatchAnalysisVariables = true;
            }

            return needToMatchAnalysisVariables;
        }

        public bool AnalysisSetInputData(AnalysisModel thisModel, Guid yVariableToUse = default) // Guid.Empty needs to default to the overload otherwise, breaks updating pre analysis.
        {
            // A model that is updating its pre-analysis keeps its own input zone. Otherwise the
            // selected zone is used, with the first current non-analysis zone as the fallback.
            Guid zoneId = thisModel.State == AnalysisStepState.UpdatingPreAnalysis ? thisModel.InputZoneId :
                          _selectedZoneId == Guid.Empty ? _currentNonAnalysisZoneIds[0] : _selectedZoneId;
            // yVariableToUse is passed on as the old-routine Y variable, with Guid.Empty for X, no
            // Y axis, minimum point index 0, and errors shown.
            return AnalysisSetInputData(zoneId, thisModel, Guid.Empty, yVariableToUse, null, 0, true);
        }

        /// <summary>
        /// xVariableToUse and yVariableToUse should be Gui.Empty except in the case of the legacy dialog based baseline routine to get around
        /// the analysis view settings check
        /// </summary>
        /// <param name="zoneId"></param>
        /// <param name="thisModel"></param>
        /// <param name="xVarForOldRoutine">Older flow that supported overlays, that this AnalysisPlugin/TRIOSP AnalysisModel usage is bridging onto</param>
        /// <param name="yVarForOldRoutine">Older flow that supported overlays, that this AnalysisPlugin/TRIOSP AnalysisModel usage is bridging onto</param>
        /// <param name="yAxisForOldRoutine">Older flow that supported overlays, that this AnalysisPlugin/TRIOSP AnalysisModel usage is bridging onto</param>
        /// <param name="showSetInputError"></param>
        /// <returns></returns>
        private bool AnalysisSetInputData(Guid zoneId, AnalysisModel thisModel, Guid xVarForOldRoutine, Guid yVarForOldRoutine, IAxis yAxisForOldRoutine, int minimumPointIndex, bool showSetInputError)
        {
            // Returns false only when the model's SetInputData rejects the data, after showing or
            // notifying its error if showSetInputError is set. It returns true when the data is
            // accepted, when the first required input is not a matrix definition, when there is no
            // host document, or when the X variable has no variable display.
            AnalysisMatrixInputDefinition inputDef = thisModel.Step.RequiredInputDefinitions[0] as AnalysisMatrixInputDefinition;
            if (inputDef != null && _hostDocument != null)
            {
                #region Find Analysis Input Axes
                var inputZone = _hostDocument.GetZone(zoneId);
                // All work on the input zone runs inside a transaction on that zone. The using
                // block disposes it on every exit, including the early false return.
                using (CalroVex.CommonComponents.General.Transaction tx = Transaction.On(inputZone))
                {
                    AnalysisVariables requiredVariables = inputDef.RequiredVariables;
                    // analysisAxes and needGraphValue run parallel to the required variables, with
                    // index 0 for X and 1 to YCount for Y. They are filled in stages: the X and Y
                    // input settings first, then FindAnalysisAxes for any slot still null.
                    IAxis[] analysisAxes = new IAxis[requiredVariables.AxisCount];
                    bool[] needGraphValue = new bool[requiredVariables.AxisCount];

                    GetXVariableInputSettings(xVarForOldRoutine, requiredVariables, analysisAxes, needGraphValue, inputDef);
                    GetYVariableInputSettings(requiredVariables.CanTakeAnyY1, 0, yVarForOldRoutine, yAxisForOldRoutine, requiredVariables, analysisAxes, needGraphValue, 1, inputDef);

                    if (requiredVariables.YCount == 2)
                    {
                        // A second Y that can be any variable takes a selected Y variable: index 1
                        // of the selected Y variables when Y1 can also be any, otherwise index 0.
                        // It is always flagged as needing graph values.
                        if (requiredVariables.CanTakeAnyY2)
                        {
                            requiredVariables[2] = _selectedYVariablesId[requiredVariables.CanTakeAnyY1 ? 1 : 0];
                            needGraphValue[2] = true;
                        }
                    }

                    // Equivalence checks are on here, so a variable with no displaying axis may be
                    // replaced by an equivalent from the selected or present Y variables. That
                    // rewrites entries of requiredVariables before they are handed to the model.
                    FindAnalysisAxes(requiredVariables, analysisAxes, needGraphValue, false);

                    CheckVariableUnitsOverrides(needGraphValue, inputDef);

                    // Scales are recalculated on every axis that was found before the axes go to
                    // the model. Null slots are skipped.
                    if (analysisAxes[0] != null)
                    {
                        analysisAxes[0].CalculateScale();
                    }
                    for (int i = 0; i < requiredVariables.YCount; i++)
                    {
                        if (analysisAxes[1 + i] != null)
                        {
                            analysisAxes[1 + i].CalculateScale();
                        }
                    }
                    #endregion
                    var graphValue = new AnalysisAxesNeedGraphValues(needGraphValue);
                    #region Inform analysis of input data
                    // Input data is handed over only when the X variable has a variable display on
                    // this graph; without one the method falls through to return true.
                    IVariableDisplay varDisplay = FindVariable(requiredVariables[0]);
                    CheckParameter.ForNull(varDisplay, "The IVariableDisplay corresponding to the X-axis Variable is null!");
                    if (varDisplay != null)
                    {
                        if (thisModel.SetInputData(this, inputZone, GetZoneFileName(inputZone), inputZone.Name, requiredVariables, CastAxesForAnalysis(analysisAxes),
                            graphValue) == false)
                        {
                            // Interactive sessions get a message box. In batch analysis the error
                            // becomes an error notification started on a separate task, so this
                            // call does not wait for it.
                            if (showSetInputError == true)
                            {
                                if (!MainApp.App.InBatchAnalysis)
                                {
                                    TAMessageBox.Show(this, thisModel.ErrorTitle, thisModel.ErrorMessage, MessageBoxIcon.Warning);
                                }
                                else Task.Factory.StartNew(() => MainAppNotify.NotifyDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 15002, thisModel.ErrorMessage));
                            }
                            return false;
                        }
                    }
                    #endregion
                }
            }

            return true;
        }
        public void ReconsileViewAnalyses()
        {
            const string VIEW_SETTINGS_NOT_LOADED = "View Settings not loaded";
            // Returns without doing anything, and without setting _reconsileSucceeded, while the
            // graph or its view settings are not loaded or when the view settings suppress
            // reconciliation.
            if (this.Graph == null || !graphPanel.GraphLoaded || !graphPanel.ViewSettingsLoaded)
            {
                Debug.WriteLine(VIEW_SETTINGS_NOT_LOADED);
                return;
            }
            if (AnalysisViewSettings.SuppressReconsileViewAnalyses)
            { //DSCD-156:  Bug In Analysis Data On Startup With A New Microsoft Office Word Version
                Debug.WriteLine("Suppressing Reconsile View Analysises");
                return;
            }

            var failed = new List<Guid>();
            // Ids marked for deletion on initialization go straight to the failed list. Models
            // that already have entries in _modelCursors are skipped, so a repeated call does not
            // rebuild their cursors.
            foreach (Guid id in AnalysisModelIds)
            {
                if (AnalysisViewSettings.AnalysesToDeleteOnInitialization.Contains(id))
                {
                    failed.Add(id);
                }
                else
                {
                    AnalysisModel model = GetAnalysis(id);

                    if ((model != null) && (_modelCursors.ContainsKey(id) == false))
                    {
                        // A model whose input zone no longer exists is kept but has editing
                        // disabled, not removed. Only a model with an existing zone is
                        // re-registered with the auto-analysis helper and rebuilt.
                        if (_hostDocument.GetZone(model.InputZoneId) != null)
                        {
                            _autoAnalysisHelper.RegisterViewWithModel(model);

                            //re-find the axes using the stored variable information
                            List<Guid> modelVariables = model.AnalysedVariables;
                            // AnalysedVariables holds X at index 0 and the Y variables after it.
                            // For example, [X, Y1, Y2] becomes X with the Y list [Y1, Y2], rebuilt
                            // into an AnalysisVariables so the axes can be found again.
                            Guid xVariable = modelVariables[0];
                            List<Guid> yVariables = new List<Guid>();

                            for (int i = 1; i < modelVariables.Count; i++)
                            {
                                yVariables.Add(modelVariables[i]);
                            }

                            AnalysisVariables analysisVariables = new AnalysisVariables(xVariable, yVariables);
                            IAxis[] axes = new IAxis[analysisVariables.Items.Count];
                            bool[] needGraphValue = new bool[analysisVariables.Items.Count];
                            // Equivalence swaps are suppressed, and combineAxes is false, so X
                            // must be shown on AllAxes[0] and each Y is searched on AllAxes[1]
                            // onward. The axes are assigned to the model and the matrix pointers
                            // are reinitialised whether or not the search succeeded.
                            bool success = FindAnalysisAxes(analysisVariables, axes, needGraphValue, true, false);

                            model.AnalysedAxes = CastAxesForAnalysis(axes);

                            //re-initialize matrix pointers
                            model.Step.InitializeMatrixPointers();

                            if (success)
                            {
                                //re-create graphical information like cursors
                                List<GraphCursorStyles> cursorStyles = new List<GraphCursorStyles>();

                                cursorStyles.Add(GraphCursorStyles.DownTriangleLine); //line and target

                                List<GraphCursorImageType> imageTypes = new List<GraphCursorImageType>(
                                    new[] { GraphCursorImageType.PointMarker, GraphCursorImageType.PointMarker, GraphCursorImageType.PointMarker,
                                GraphCursorImageType.PointMarker, GraphCursorImageType.PointMarker, GraphCursorImageType.PointMarker });

                                List<System.Drawing.Color> cursorColors = new List<System.Drawing.Color>();
                                cursorColors.Add(System.Drawing.Color.Black);
                                cursorColors.Add(System.Drawing.Color.Black);

                                //Create (all) the xCursors
                                CreateAnalysisXCursors(model, cursorStyles, imageTypes, cursorColors);
                                MonitorAnalysis(model);

                                model.LabelCreated = true;
                            }
                            else
                            {
                                // A model whose axes cannot all be found is collected for removal.
                                failed.Add(id);
                            }
                        }
                        else
                        {
                            model.EditingDisabled = true;
                        }
                    }
                }
            }

            // Failed ids are removed only after the loop over AnalysisModelIds has finished.
            foreach (Guid id in failed)
            {
                AnalysisModel model = GetAnalysis(id);
                RemoveAnalysisHelper(model, false);
            }

            // Graph annotations are linked to analyses by sharing the analysis model id.
            foreach (IAnnotation annotation in this.Graph.Annotations)
            {
                if (AnalysisModelIds.Contains(annotation.Id))
                {
                    _modelAnnotations.Add(annotation.Id, annotation);
                }
            }

            // Curve colours are updated, the deletion list in the view settings is cleared, and
            // reconciliation is marked done, which ApplyReportAnalyses checks.
            UpdateAllAnalysisAnalysedCurveColors();
            AnalysisViewSettings.ClearAnalysesForDeletionOnNextInitialization();
            _reconsileSucceeded = true;
        }

        public void ApplyReportAnalyses()
        {
            // Runs only after the graph and view settings have loaded, and only if reconciliation
            // has not already succeeded.
            if (this.Graph == null || !graphPanel.GraphLoaded || !graphPanel.ViewSettingsLoaded || _reconsileSucceeded)
            {
                return;
            }

            var failed = new List<Guid>();

            // A model is applied only if it has no cursors yet, CheckKeyOptions allows its
            // original type, and its input zone exists. A model whose zone is missing is removed
            // after the loop.
            foreach (Guid id in AnalysisModelIds)
            {
                AnalysisModel model = GetAnalysis(id);
                if (model != null && (_modelCursors.ContainsKey(id) == false) && AnalysisManager.Instance.CheckKeyOptions(model.OriginalTypeId))
                {
                    var zone = _hostDocument.GetZone(model.InputZoneId);
                    if (zone != null)
                    {
                        // _applyingReportAnalyses is true only while each single model is being
                        // applied. The model's curve is selected and the next start is forced onto
                        // the UI thread before it is applied.
                        _applyingReportAnalyses = true;
                        _reportAnalyses.Add(model);
                        this.SelectAnalysisCurve(model, model.InputZoneId, null);
                        UseUIThreadForNextAnalysis = true;
                        this.ApplyReportAnalysis(model);
                        _applyingReportAnalyses = false;
                    }
                    else
                    {
                        failed.Add(id);
                    }
                }
            }
            foreach (Guid id in failed)
            {
                AnalysisModel model = GetAnalysis(id);
                RemoveAnalysisHelper(model, false);
            }

            // When no report analysis has been queued, completion is signalled at once through
            // ReportAnalysesFinished and the ReportAnalysesFinishing event.
            if (_reportAnalyses.Count == 0)
            {
                ReportAnalysesFinished = true;
                ReportAnalysesFinishing?.Invoke(this, EventArgs.Empty);
            }
            _reconsileSucceeded = true;
        }

        /// <summary>
        /// Supporting Thermal DSC, TGA and Rheology Tg auto models.
        /// </summary>
        /// <param name="model"></param>
        private void ApplyReportAnalysis(AnalysisModel model)
        {
            // Does nothing unless InitializeAnalysis returns non-null. The view is set on the
            // first auto-options interface the model implements, tested in the order DSC, TGA,
            // Rheology Tg. For TGA, the input line colour comes from the curve of the first graph
            // selection. AcceptAnalysis runs for every initialised model, handler or not.
            if (model != null)
            {
                if (InitializeAnalysis(model, true, default(Guid)) != null)
                {
                    if ((model as IDSCAutoOptionsHandler) != null)
                    {
                        (model as IDSCAutoOptionsHandler).View = this;
                    }
                    else if ((model as ITGAAutoOptionsHandler) != null)
                    {
                        (model as ITGAAutoOptionsHandler).View = this;
                        (model as CalroVex.CommonComponents.Analysis.Models.Thermal2.TGAAutoModel).InputLineColor = (Graph.Selection[0] as IGraphCurveSelection).Curve.CurveColor;
                    }
                    else if ((model as IRheologyTgAutoOptionsHandler) != null)
                    {
                        (model as IRheologyTgAutoOptionsHandler).View = this;
                    }

                    AcceptAnalysis();
                }
            }
        }

        /// <summary>
        /// Find the axes that correspond to the sought-after variables.
        /// If we don't have the specific variable we may still find an
        /// axis which we can translate the sought-after variable into.
        /// For example X because "Time.min" when looking for
        /// "ExperimentTimeSeconds" because _all_ the intelligent analysis
        /// models store the X-axis value internally as seconds, so the
        /// alternative is a conversion, which has to be done inside the
        /// GraphCurve.
        /// </summary>
        private bool FindAnalysisAxes(AnalysisVariables analysisVariables, IAxis[] axes, bool[] needGraphValue, bool suppressEquivalenceCheck, bool combineAxes = true)
        {
            // Fills null axis slots for each analysis variable and returns false as soon as one
            // cannot be placed; slots already filled are kept. With equivalence checks on, exactly
            // one required Y and exactly one selected Y variable, that Y is first swapped for its
            // equivalent among the selected Y variables.
            int itemCount, i;
            if (suppressEquivalenceCheck == false)
            {
                if (analysisVariables.YCount == 1 && _selectedYVariablesId.Count == 1)
                {
                    analysisVariables[1] = VariablesManager.Instance.GetEquivalent(analysisVariables[1], _selectedYVariablesId);
                }
            }

            if (combineAxes == true)
            {
                // With combined axes, every variable, X included, may be matched on any axis in
                // AllAxes.
                for (i = 0, itemCount = analysisVariables.Items.Count; i < itemCount; i++)
                {
                    if (FindAnalysisAxesHelper(analysisVariables, axes, needGraphValue, suppressEquivalenceCheck, i, 0, this.Graph.AllAxes.Count - 1) == false)
                    {
                        return false;
                    }
                }

                return true;
            }
            else
            {
                //Try to find a single axis suited to house all the variables
                if (FindAnalysisAxesHelper(analysisVariables, axes, needGraphValue, suppressEquivalenceCheck, 0, 0, 0))
                {
                    // Without combined axes, X is looked for only on AllAxes[0]. If the graph has
                    // just one axis, the Y range 1 to 0 is empty, so any Y slot still null fails.
                    for (i = 1, itemCount = analysisVariables.Items.Count; i < itemCount; i++)
                    {
                        if (FindAnalysisAxesHelper(analysisVariables, axes, needGraphValue, suppressEquivalenceCheck, i, 1, this.Graph.AllAxes.Count - 1) == false)
                        {
                            return false;
                        }
                    }

                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        private bool FindAnalysisAxesHelper(AnalysisVariables analysisVariables, IAxis[] axes, bool[] needGraphValue, bool suppressEquivalenceCheck, int analysisVariableIndex, int graphAxisFrom, int graphAxisTo)
        {
            // Searches AllAxes from graphAxisFrom to graphAxisTo, both inclusive. The first axis
            // that shows the variable, or a combined time and temperature variable standing in for
            // it, wins and marks the slot as not needing graph values.
            bool returnVal = true;

            if (axes[analysisVariableIndex] == null)
            {
                bool found = false;
                for (int i = graphAxisFrom; (found == false) && (i <= graphAxisTo); i++)
                {
                    Guid var = analysisVariables[analysisVariableIndex];
                    IAxisVariables displayedVariables = this.Graph.AllAxes[i].DisplayedVariables;
                    if (displayedVariables.Contains(var))
                    {
                        axes[analysisVariableIndex] = this.Graph.AllAxes[i];
                        needGraphValue[analysisVariableIndex] = false;
                        found = true;
                    }
                    else if (var == VariableConstants.ExperimentTimeSeconds &&
                        displayedVariables.Contains(VariableConstants.TimeAndTemperature) ||
                        var == VariableConstants.Temperature &&
                        displayedVariables.Contains(VariableConstants.TemperatureAndTime))
                    {
                        axes[analysisVariableIndex] = this.Graph.AllAxes[i];
                        needGraphValue[analysisVariableIndex] = false;
                        found = true;
                    }
                }

                // When the direct search fails and equivalence checks are on, the variable is
                // mapped against the selected Y variables, then that result against the present Y
                // variables, and the same range is searched again. The mapped value stays in
                // analysisVariables even if this second search also fails.
                if (found == false && suppressEquivalenceCheck == false)
                {
                    analysisVariables[analysisVariableIndex] = VariablesManager.Instance.GetEquivalent(analysisVariables[analysisVariableIndex], _selectedYVariablesId);
                    analysisVariables[analysisVariableIndex] = VariablesManager.Instance.GetEquivalent(analysisVariables[analysisVariableIndex], _presentYVariableIds);

                    for (int i = graphAxisFrom; (found == false) && (i <= graphAxisTo); i++)
                    {
                        Guid var = analysisVariables[analysisVariableIndex];
                        IAxisVariables displayedVariables = this.Graph.AllAxes[i].DisplayedVariables;
                        if (displayedVariables.Contains(var))
                        {
                            axes[analysisVariableIndex] = this.Graph.AllAxes[i];
                            needGraphValue[analysisVariableIndex] = false;
                            found = true;
                        }
                        else if (var == VariableConstants.ExperimentTimeSeconds &&
                            displayedVariables.Contains(VariableConstants.TimeAndTemperature) ||
                            var == VariableConstants.Temperature &&
                            displayedVariables.Contains(VariableConstants.TemperatureAndTime))
                        {
                            axes[analysisVariableIndex] = this.Graph.AllAxes[i];
                            needGraphValue[analysisVariableIndex] = false;
                            found = true;
                        }
                    }
                }

                // Only a found axis has its scale recalculated. A miss leaves the slot null and
                // makes the helper return false.
                if (found == true)
                {
                    axes[analysisVariableIndex].CalculateScale();
                }
                else
                {
                    returnVal = false;
                }
            }
            return returnVal;
        }
        #endregion
    }
}
