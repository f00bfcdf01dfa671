using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.CommonComponents.Graph.Interfaces;
using System.IO;
using CalroVex.CommonComponents.ResultsHandler.ResultsLog;
using CalroVex.Common.General;
using ModalDialogSentinel = CalroVex.Common.General.ModalDialogSentinel;


namespace Trios.DocTabs
{
	public partial class GraphTab
	{
        #region Derivative
        /// <summary>
        /// Computes the derivative of a y variable against an x variable in one zone and stores it
        /// as a new column of that same zone's matrix. Nothing happens unless CanAddDerivative
        /// passes, a host document is attached and the zone exists. With updating true, only points
        /// after the last processed point (plus a trailing margin) are recomputed. requiredYAxis is
        /// passed only to the sensitivity input setup.
        /// </summary>
        public void AddDerivative(Guid zoneId, DerivativeType type, Guid requiredYVariable, IAxis requiredYAxis, Guid requiredXVariable, double windowWidth, bool updating = false)
        {
            if (CanAddDerivative(type, requiredYVariable, requiredXVariable) && (_hostDocument != null))
            {
                IResultsZone zone = _hostDocument.GetZone(zoneId);
                if (zone != null)
                {
                    IGraphLock graphLock = null;

                    try
                    {
                        // The forced redraw suspension lets the column, axis and curve changes
                        // below repaint once; the finally block unlocks even when an exception
                        // escapes.
                        graphLock = this.Graph.LockGraph(GraphSuspendRedraw.Force);
                        if (graphLock != null)
                        {
                            // Guid.Empty means "use the current selection": the first selected y
                            // variable, or the selected x variable. The y fallback indexes [0], so
                            // at least one y must be selected when Empty is passed.
                            Guid requiredYId = (requiredYVariable == Guid.Empty) ? _selectedYVariablesId[0] : requiredYVariable;

                            Guid requiredXId = (requiredXVariable == Guid.Empty) ? _selectedXVariableId : requiredXVariable;

                            // Both variables must already be columns of the zone's matrix; if not,
                            // the method only takes and releases the lock.
                            if (zone.Matrix.ContainsVariable(requiredXId) && zone.Matrix.ContainsVariable(requiredYId))
                            {
                                IVariableDisplay selectedX = FindVariable(requiredXId);
                                IVariablePreferences selectedXPreferences = ApplicationHelper.VariablePreferences;
                                if (selectedX != null)
                                {
                                    // Converting 1.0 gives the factor from stored to display
                                    // units, e.g. 1000 if the display unit is a thousandth of the
                                    // stored one. This factor and the units are part of the key
                                    // used to obtain the derivative id.
                                    double selectedXScale = selectedX.ConvertToDisplay(1.0, selectedXPreferences, null);
                                    string selectedXUnits = selectedX.GetCurrentUnits(selectedXPreferences, null);
                                    // The "{0}" and "{1}" patterns ask for two different name
                                    // forms, and both are passed to GetDerivativeName.
                                    string selectedXName = selectedX.GetCurrentName(selectedXPreferences, "{0}");
                                    string selectedXNameSansName = selectedX.GetCurrentName(selectedXPreferences, "{1}");
                                    // The x values are taken back to log only when the required x
                                    // is the graph's selected x and that axis is log scaled. The
                                    // base always comes from the selected x axis.
                                    bool needsConvertBackToLog = (requiredXId == _selectedXVariableId && _selectedXAxis.LogScale);
                                    LogBase logBase = _selectedXAxis.LogBase;
                                    // For derivatives
                                    IVariableDisplay requiredY = FindVariable(requiredYId);
                                    IAxis requiredYAxisToCheck = null;

                                    IVariablePreferences prefs = ApplicationHelper.VariablePreferences;

                                    // Finds the axis showing y: first the first selected y axis,
                                    // otherwise the first graph y axis that lists the id. Its log
                                    // setting decides whether y is converted to log.
                                    if ((_selectedYAxes.Count > 0) && _selectedYAxes[0].DisplayedVariables.Contains(requiredY))
                                    {
                                        requiredYAxisToCheck = _selectedYAxes[0];
                                    }
                                    if (requiredYAxisToCheck == null)
                                    {
                                        for (int ypl = 0; (ypl < this.Graph.YAxes.Count) && (requiredYAxisToCheck == null); ypl++)
                                        {
                                            if (this.Graph.YAxes[ypl].DisplayedVariables.Contains(requiredYId))
                                            {
                                                requiredYAxisToCheck = this.Graph.YAxes[ypl];
                                            }
                                        }
                                    }
                                    if (requiredY != null)
                                    {
                                        double requiredYScale = requiredY.ConvertToDisplay(1.0, prefs, null);
                                        string unit = requiredY.GetCurrentUnits(prefs, null);
                                        string name = requiredY.GetCurrentName(prefs, "{0}");
                                        string nameSansName = requiredY.GetCurrentName(prefs, "{1}");
                                        // With no axis found, y stays linear and the base defaults
                                        // to Log10.
                                        bool needConvertTolog = (requiredYAxisToCheck != null) && requiredYAxisToCheck.LogScale;
                                        LogBase logbase = (requiredYAxisToCheck != null) ? requiredYAxisToCheck.LogBase : LogBase.Log10;
                                        // Returns the column id for this derivative, built from
                                        // the variables, type, units, scales and log flags. The
                                        // out dependent id is used only when a new derivative
                                        // variable is registered.
                                        Guid actualYId = VariablesManager.Instance.Derivatives.GetSpecificDerivativeId(requiredYId, requiredXId, type, unit, selectedXUnits, requiredYScale, selectedXScale, needConvertTolog, needsConvertBackToLog, out Guid derivativeDependentId);
                                        IVariableDisplay dervedVariable = FindVariable(actualYId);
                                        // Only when no display exists for that id is the
                                        // derivative variable registered, with its name, its name
                                        // variants and a type id built from the types of both
                                        // source variables.
                                        if (dervedVariable == null)
                                        {
                                            string actualYName;
                                            string actualYNameSansUnits;
                                            string actualYNameSansName;
                                            string actualYUnitsSansName;

                                            actualYName = VariablesManager.Instance.Derivatives.GetDerivativeName(type, name, nameSansName, unit, needConvertTolog, selectedXName, selectedXNameSansName, selectedXUnits, needsConvertBackToLog, out actualYNameSansUnits, out actualYNameSansName, requiredXId, requiredYId);
                                            actualYUnitsSansName = VariablesManager.Instance.Derivatives.GetDerivativeTypeId(type, GetVariableTypeId(requiredY), needConvertTolog, GetVariableTypeId(selectedX), needsConvertBackToLog);

                                            VariablesManager.Instance.Derivatives.AddDerivativeVariable(actualYId, derivativeDependentId, actualYName, actualYNameSansUnits, actualYNameSansName, actualYUnitsSansName);
                                        }

                                        // analysisZone receives the model output.
                                        // CanApplyDelayedDerivativeChange controls whether values
                                        // are copied back. index_sensitivity is this variable's
                                        // slot in the update tracking lists.
                                        IResultsZone analysisZone = null;
                                        bool CanApplyDelayedDerivativeChange = true;
                                        int index_sensitivity = 0;

                                        // In the Sensitivity path, a modal dialog seeded with the
                                        // last window width returns the chosen width from the
                                        // form. The third lambda supplies the default result
                                        // through the registered default result provider. Cancel
                                        // skips the calculation.
                                        if (type == DerivativeType.Sensitivity)
                                        {
                                            using(var dialogWrapper = ModalDialogSentinel.WinForms.DialogWrapper.CreateFromForm(new SensitivityForm() { WindowWidth = _sensitivityWindowWidth}))
                                            {
                                                var (dialogResult, windowWidth1) = dialogWrapper.ShowDialog(CalroVex.Utils.MainApp.App.MainForm, (res, dlg) =>
                                                {
                                                    return dlg.WindowWidth;
                                                }, () => ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Trios_DocTabs_GraphTab_GetWindowWidth(_sensitivityWindowWidth));
                                                if (dialogResult == DialogResult.Cancel)
                                                {
                                                    CanApplyDelayedDerivativeChange = false;
                                                }
                                                else
                                                {
                                                    // The width is kept for the next dialog. The
                                                    // smoothing model is set to shortpass with a window
                                                    // given in Hz.
                                                    _sensitivityWindowWidth = windowWidth1;
                                                    AnalysisModel model = AnalysisManager.Instance.Create(AnalysisModels.Smoothing);
                                                    SmoothingModel smoothingModel = model as SmoothingModel;
                                                    if (smoothingModel != null)
                                                    {
                                                        smoothingModel.SmoothingType = SmoothingType.Shortpass;
                                                        smoothingModel.WindowType = DerivativeAndSmoothingWindowType.Hz;
                                                        smoothingModel.Window = _sensitivityWindowWidth;
                                                    }
                                                    // This result stands unless the model cannot run or
                                                    // ends with an error, in which case the branches
                                                    // below set it to false.
                                                    CanApplyDelayedDerivativeChange = AnalysisSetInputData(zoneId, model, requiredXVariable, requiredYVariable, requiredYAxis, 0, false);

                                                    if (!model.CanRun)
                                                    {
                                                        TAMessageBox.Show(this, model.ErrorTitle, model.ErrorMessage, MessageBoxIcon.Exclamation);
                                                        CanApplyDelayedDerivativeChange = false;
                                                    }
                                                    else
                                                    {
                                                        // TerminationReason and the output zone are read
                                                        // right after Start returns, so the smoothed data
                                                        // must be complete by then.
                                                        model.Start(AnalysisModelThreading.Current);
                                                        if (model.TerminationReason == AnalysisStepTerminationReason.Error)
                                                        {
                                                            TAMessageBox.Show(CalroVex.Utils.MainApp.App.MainForm, model.ErrorTitle, model.ErrorMessage, MessageBoxIcon.Exclamation);
                                                            CanApplyDelayedDerivativeChange = false;
                                                        }
                                                        else
                                                        {
                                                            // Only the first output zone is used. It holds the
                                                            // smoothed y values, with the original point number
                                                            // for each row.
                                                            analysisZone = model.GetOutputZone(model.OutputZoneIds.First());
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // The derivative path takes the technique and window
                                            // type from the global analysis options, but the
                                            // window width from the caller.
                                            DerivativeModel model = AnalysisManager.Instance.Create(AnalysisModels.Derivative) as DerivativeModel;
                                            if (model != null)
                                            {
                                                model.DerivativeTechnique = AnalysisOptions.Instance.DerivativeTechnique;
                                                model.DerivativeType = type;
                                                model.WindowType = AnalysisOptions.Instance.DerivativeAndSmoothingWindowType;
                                                model.Window = windowWidth;
                                                int startPoint = 0;
                                                // In an incremental update, a known variable
                                                // restarts one past its last processed point, capped
                                                // so at least 20 trailing points are recomputed. For
                                                // example, last 99 with 105 points gives min(100,
                                                // 85) = 85. With 12 points the cap gives -8, which
                                                // is clamped to 0. An unknown variable is appended
                                                // to both lists with 0 and starts at point 0.
                                                if (updating)
                                                {
                                                    if (_derivativeVariableUpdated.Contains(actualYId))
                                                    {
                                                        index_sensitivity = _derivativeVariableUpdated.IndexOf(actualYId);
                                                        startPoint = _derivativePointUpdated[index_sensitivity] + 1;
                                                        startPoint = Math.Min(startPoint, zone.Matrix.PointCount - 20);
                                                        if (startPoint < 0)
                                                            startPoint = 0;
                                                    }
                                                    else
                                                    {
                                                        index_sensitivity = _derivativeVariableUpdated.Count;
                                                        _derivativeVariableUpdated.Add(actualYId);
                                                        _derivativePointUpdated.Add(0);
                                                    }
                                                }
                                                // Go returns whether it succeeded and hands back the
                                                // output zone. startPoint limits how much of the
                                                // matrix is recomputed.
                                                CanApplyDelayedDerivativeChange = model.Go(zone.Matrix, requiredYId, requiredXId, needConvertTolog, logbase, needsConvertBackToLog, logBase, startPoint, ApplicationHelper.VariablePreferences, out analysisZone);
                                            }
                                        }
                                        if (CanApplyDelayedDerivativeChange)
                                        {
                                            // The result column is created as Single only if it is
                                            // not already present, so repeated updates reuse it.
                                            if (!zone.Matrix.ContainsVariable(actualYId))
                                            {
                                                zone.Matrix.AddVariable(actualYId, ResultsColumn.DefaultValueType.Single);
                                            }
                                            IResultsZone dzone = analysisZone;
                                            int pointCount = dzone.Matrix.PointCount;
                                            try
                                            {
                                                // Each output row names its source row through
                                                // OriginalPointNumber, so results land on the right
                                                // point even when the output covers only part of the
                                                // zone. In the derivative path, the value read is
                                                // stored as is. In the Sensitivity path the stored
                                                // value is original minus smoothed, times the y
                                                // display scale, then the log if the axis is log.
                                                // For example, 10.5 - 10.0 = 0.5 at scale 1, and
                                                // log10(0.5) is about -0.301. A zero or negative
                                                // difference gives -Infinity or NaN from Math.Log.
                                                for (int i = 0; i < pointCount; i++)
                                                {
                                                    // The output zone reuses the requiredYId column for
                                                    // its result values.
                                                    double val = dzone.Matrix.GetDouble(requiredYId, i);
                                                    int tPtNum = dzone.Matrix.GetInt(AnalysisVariableConstants.OriginalPointNumber, i);
                                                    if (type == DerivativeType.Sensitivity)
                                                    {
                                                        double newValue = zone.Matrix.GetDouble(requiredYId, tPtNum);
                                                        val = newValue - val;
                                                        val *= requiredYScale;
                                                        if (needConvertTolog)
                                                        {
                                                            val = (logbase == LogBase.Log10) ? Math.Log10(val) : Math.Log(val);
                                                        }
                                                    }
                                                    zone.Matrix.SetValue(actualYId, tPtNum, val, FromExperiment.No);
                                                }

                                                // Records the last row of the zone as processed, so
                                                // the next incremental update starts after it.
                                                if (updating)
                                                {
                                                    _derivativePointUpdated[index_sensitivity] = zone.Matrix.PointCount - 1;
                                                }

                                                // Announces a change over the whole point range of
                                                // the result column, so curves bound to it refresh
                                                // even if only the tail was rewritten.
                                                zone.Matrix.Events.Changed(new ModifiedPointValuesEventArgs(new PointRange(0, zone.Matrix.PointCount), zone.Matrix.GetVariableIndex(actualYId)));
                                            }
                                            catch (KeyNotFoundException ex)
                                            {
                                                // A missing column or point ends the copy loop.
                                                // Values already written stay, and the exception is
                                                // only traced.
                                                Trace.WriteLine("Failed to GetDouble() in AddDerivative " + ex);
                                            }
                                        }
                                        // Runs whether or not values were copied. The variable
                                        // goes on MostFreeYAxis, with the scale type the matrix
                                        // suggests for it.
                                        if (!IsYVariableDisplayed(actualYId))
                                        {
                                            IAxis axisForNewY = MostFreeYAxis;
                                            axisForNewY.DisplayedVariables.Add(actualYId);
                                            axisForNewY.ScaleType = zone.Matrix.GetDefaultAxisScaleType(actualYId, true);
                                        }
                                        if (DelayedUpdateEnabled)
                                        {
                                            // With delayed update on, the helper is told about
                                            // this derivative. The removal methods below
                                            // unregister through the same helper.
                                            _derivativeHelper.CheckIfNeedToRegisterDerivative(type, requiredYId, requiredXId);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        graphLock?.Unlock();
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Incrementally recomputes a runtime derivative using DerivativeWindow and no y axis. A
        /// new zone id clears both tracking lists, so point indices from another zone are never
        /// reused as start points.
        /// </summary>
        public void UpdateRuntimeDerivative(Guid zoneId, DerivativeType type, Guid requiredYVariable, Guid requiredXVariable)
        {
            if(zoneId != _derivativeZoneUpdated )
            {
                _derivativeZoneUpdated = zoneId;
                _derivativeVariableUpdated.Clear();
                _derivativePointUpdated.Clear();
            }
            AddDerivative(zoneId, type, requiredYVariable, null, requiredXVariable,DerivativeWindow,true);
        }
        public bool CanRemoveDerivative
        {
            get 
            {
                // True only for a selected zone with exactly one selected y that is a derivative
                // variable, and while no manipulation is active.
                return (_selectedZoneId != Guid.Empty) && (_selectedYVariablesId.Count == 1) && VariablesManager.Instance.Derivatives.IsDerivativeVariable(_selectedYVariablesId[0]) && !IsManipulationActive;
            }
        }

        /// <summary>
        /// Unregisters the selected derivative and drops its column. It then removes every analysis
        /// on this zone that used it as x or y, and refreshes the cached selection.
        /// </summary>
        public void RemoveDerivative()
        {
            if (CanRemoveDerivative && (_hostDocument != null))
            {
                IResultsZone zone = _hostDocument.GetZone(_selectedZoneId);
                Guid derivativeVariableId = _selectedYVariablesId[0];
                Guid zoneId = _selectedZoneId;
                if (zone != null)
                {
                    _derivativeHelper.CheckIfNeedToUnregisterDerivative(zone.Id, derivativeVariableId);
                    if (zone.Matrix.ContainsVariable(derivativeVariableId))
                    {
                        zone.Matrix.RemoveVariable(derivativeVariableId);
                    }
                    // Loops over a copy so that RemoveAnalysis can change AnalysisModelIds during
                    // the loop.
                    List<Guid> IdsToBeDeleted = new List<Guid>(AnalysisModelIds);
                    foreach (Guid id in IdsToBeDeleted)
                    {
                        AnalysisModel analysis = GetAnalysis(id);
                        if ((analysis.AnalysedYVariable == derivativeVariableId || analysis.AnalysedXVariable == derivativeVariableId) && (analysis.InputZoneId == zoneId))
                        {
                            RemoveAnalysis(id);
                        }
                    }
                    CacheSelection();
                }
            }
        }

        public bool CanRemoveAllDerivatives
        {
            get
            {
                // True if any variable id listed for the current non-analysis zones is a
                // derivative variable, and no manipulation is active.
                bool derivativeExist = false;
                if ((_hostDocument != null) && (_currentNonAnalysisZoneVariableIds != null))
                {
                    foreach (Guid yId in _currentNonAnalysisZoneVariableIds)
                    {
                        if (VariablesManager.Instance.Derivatives.IsDerivativeVariable(yId))
                        {
                            derivativeExist = true;
                            break;
                        }
                    }
                }
                return derivativeExist && !IsManipulationActive;
            }
        }

        public void RemoveAllDerivatives()
        {
            // For each current non-analysis zone, taken from a copy of the list: unregisters all
            // derivatives, removes every derivative column in one call, then removes analyses on
            // that zone that analysed any removed column. Zones without derivative columns skip
            // the analysis scan.
            List<Guid> zoneIdCopy = new List<Guid>(_currentNonAnalysisZoneIds);
            foreach (Guid zoneId in zoneIdCopy)
            {
                List<Guid> derivatveVid = new List<Guid>();
                _derivativeHelper.CheckIfNeedToUnregisterAllDerivatives(zoneId);
                IResultsZone zone = _hostDocument.GetZone(zoneId);
                if (zone != null)
                {
                    List<Guid> IdsToBeDeleted;
                    List<Guid> vids = zone.Matrix.GetVariables();
                    for (int i = 0; i < vids.Count; i++)
                    {
                        if (VariablesManager.Instance.Derivatives.IsDerivativeVariable(vids[i]))
                        {
                            derivatveVid.Add(vids[i]);
                        }
                    }
                    if (derivatveVid.Count > 0)
                    {
                        zone.Matrix.RemoveVariables(derivatveVid);
                        IdsToBeDeleted = new List<Guid>(AnalysisModelIds);
                        foreach (Guid id in IdsToBeDeleted)
                        {
                            AnalysisModel analysis = GetAnalysis(id);
                            if ((analysis.InputZoneId == zoneId) && (derivatveVid.Contains(analysis.AnalysedYVariable) || derivatveVid.Contains(analysis.AnalysedXVariable)))
                            {
                                RemoveAnalysis(id);
                            }
                        }
                    }
                }
            }
        }
        #region Analysis Database

        public bool CanLinkToAnalysisDatabase 
        {
            get
            {
                // Linking is offered whenever the tab supports analysis at all.
                return SupportsAnalysis;
            }
        }

        public Guid AnalysisDatabaseId
        {
            get { return _analysisDatabaseId; }
            set { _analysisDatabaseId = value; }
        }

        public bool HasDatabase
        {
            get 
            {
                // Guid.Empty means no analysis database is linked.
                return AnalysisDatabaseId != Guid.Empty;
            }
        }

        public bool AnalysisDatabaseMirrorMode
        {
            get { return _analysisDatabaseMirrorMode; }
            set { 
                // Only a false-to-true switch sends all analyses, and it does so before the flag
                // is stored. Setting true again, or setting false, only stores the value.
                if(value && !AnalysisDatabaseMirrorMode)
                {
                    EnterMirrorMode();
                }
                _analysisDatabaseMirrorMode = value;
            }
        }

        public bool AnalysisDatabaseAppendOnly
        {
            get { return _analysisDatabaseAppendOnly; }
            set { _analysisDatabaseAppendOnly = value; }
        }

        public bool CanSendToAnalysisDatabase
        {
            get 
            {
                // Requires a linked database outside mirror mode and a selected analysis that is
                // finished and supports a control chart.
                bool result = false;
                if (HasDatabase && !AnalysisDatabaseMirrorMode)
                {
                    AnalysisModel model = SelectedAnalysis;
                    if (model != null)
                    {
                        if ((model.State == AnalysisStepState.Finished) && model.SupportsControlChart)
                        {
                            result = true;
                        }
                    }
                }
                return result;
            }
        }

        public bool CanSendAllToAnalysisDatabase
        {
            get 
            {
                // Also requires the view to hold at least one analysis.
                return CanSendToAnalysisDatabase && AnalysisViewSettings.AnalysisCount > 0;
            }
        }

        public bool CanRemoveAllFromAnalysisDatabase
        {
            get 
            {
                // Needs a linked database outside mirror mode and at least one analysis in the
                // view. Unlike sending, it does not depend on the selected analysis.
                return HasDatabase && !AnalysisDatabaseMirrorMode && AnalysisViewSettings.AnalysisCount > 0;
            }
        }

        public void SendToAnalysisDatabase()
        {
            if (HasDatabase)
            {
                // The selected analysis is added only in the Finished state. The other conditions
                // are left to CanSendToAnalysisDatabase.
                AnalysisModel model = SelectedAnalysis;

                if (model.State == AnalysisStepState.Finished)
                {
                    AddAnalysisToDatabase(model);
                }   
            }
        }

        /// <summary>
        /// Adds one analysis to the database's results inside a transaction on that document,
        /// honouring the append-only setting. It also writes a results log record to the host
        /// document. The UI manager is told to reactivate the view after the transaction is
        /// disposed.
        /// </summary>
        private void AddAnalysisToDatabase(AnalysisModel model)
        {
            ResultsDoc analysisDb = AnalysisDatabase;
            if (analysisDb != null)
            {
                using (Transaction transaction = Transaction.On(analysisDb))
                {
                    model.AddToAnalysisZone(analysisDb.Results, AnalysisDatabaseAppendOnly);
                    _hostDocument.AddResultsLogRecord(ResultsLogItemType.Instrument, 12106, string.Format(Trios.Properties.Resources.ResultsLogAddAnalysisToControlChartTemplate, model.Name), model.AnalyzedStepName);
                }
                Trios.Analysis.AnalysisUIManager.Instance.ViewActivated(this);
            }
        }

        /// <summary>
        /// Removes one analysis's entries from the database inside a transaction. Nothing happens
        /// when the database document cannot be found.
        /// </summary>
        private void RemoveAnalysisFromDatabase(AnalysisModel model)
        {
            ResultsDoc analysisDb = AnalysisDatabase;
            if (analysisDb != null)
            {
                using (Transaction transaction = Transaction.On(analysisDb))
                {
                    model.RemoveFromAnalysisZone(analysisDb.Results);
                }
            }
        }

        private ResultsDoc AnalysisDatabase
        {
            get
            {
                // Looks the database up by id in the application's results manager. The result is
                // null when the document is not found or is not a ResultsDoc.
                return EuphylliaAppWrap.Instance.ResultsManager.Find(AnalysisDatabaseId) as ResultsDoc;
            }
        }

        public void SendAllToAnalysisDatabase()
        {
            SendAllToAnalysisDatabase(AnalysisDatabaseAppendOnly);
        }
        /// <summary>
        /// Sends every qualifying analysis in one transaction. An analysis qualifies when its y is
        /// displayed, its x equals the selected x, none of its output zones has a hidden special
        /// curve, and it is Finished. append is false when called from EnterMirrorMode.
        /// </summary>
        private void SendAllToAnalysisDatabase(bool append)
        {
            if (HasDatabase)
            {
                ResultsDoc analysisDb = AnalysisDatabase;
                if (analysisDb != null)
                {
                    using (Transaction transaction = Transaction.On(analysisDb))
                    {
                        foreach (Guid modelId in AnalysisViewSettings.Analyses)
                        {
                            AnalysisModel model = GetAnalysis(modelId);
                            bool result = IsYVariableDisplayed(model.AnalysedYVariable) && model.AnalysedXVariable == SelectedXVariableId;
                            if (result)
                            {
                                foreach (Guid zoneId in model.OutputZoneIds)
                                {
                                    // A special curve of an output zone that is not displayed
                                    // excludes the whole analysis.
                                    if (this.Graph.Curves.Any(x => x.ZoneId == zoneId && x.IsSpecialCurve && !x.Displayed))
                                    {
                                        result = false;
                                        break;
                                    }
                                }
                            }
                            if (result && model.State == AnalysisStepState.Finished) // We do not want to fill the control chart with "current" analysis
                            {
                                model.AddToAnalysisZone(analysisDb.Results, append);
                                _hostDocument.AddResultsLogRecord(ResultsLogItemType.Instrument, 12106, string.Format(Trios.Properties.Resources.ResultsLogAddAnalysisToControlChartTemplate, model.Name), model.AnalyzedStepName);
                            }
                        }
                    }
                    // Runs after the transaction is disposed, and only when the database document
                    // was found.
                    Trios.Analysis.AnalysisUIManager.Instance.ViewActivated(this);
                }
            }
        }

        /// <summary>
        /// Removes every analysis of the view from the database in one transaction, skipping ids
        /// that GetAnalysis does not resolve. Mirror mode is checked only by
        /// CanRemoveAllFromAnalysisDatabase.
        /// </summary>
        public void RemoveAllFromAnalysisDatabase()
        {
            if (HasDatabase)
            {
                ResultsDoc analysisDb = AnalysisDatabase;
                if (analysisDb != null)
                {
                    using (Transaction transaction = Transaction.On(analysisDb))
                    {
                        foreach (Guid modelId in AnalysisViewSettings.Analyses)
                        {
                            AnalysisModel model = GetAnalysis(modelId);
                            if (model != null)
                            {
                                model.RemoveFromAnalysisZone(analysisDb.Results);
                            }
                        }
                    }
                }
            }
        }

        private void EnterMirrorMode()
        {
            // Passes false for append, whatever AnalysisDatabaseAppendOnly says.
            SendAllToAnalysisDatabase(false);
        }

        #endregion
        #region Transform
        /// <summary>
        /// The host document for this view
        /// </summary>
        public IResultsDoc HostDocument
        {
            get { return _hostDocument; }
        }
        /// <summary>
        /// Selects the specified zone and variable, if allowed.
        /// </summary>
        /// <param name="zoneId">The zone</param>
        /// <param name="yVariableId">The variable</param>
        public void SelectZoneAndVariable(Guid zoneId, Guid yVariableId)
        {
            // After selecting the curve for the variable in the zone's matrix, CacheSelection
            // refreshes the cached zone and variable ids. UnlockGraph is called in finally even
            // when the lock was not obtained.
            if ((_hostDocument != null) && (Graph != null))
            {
                IGraphLock graphLock = null;
                try
                {
                    graphLock = this.Graph.LockGraph(GraphSuspendRedraw.Force);
                    if (graphLock != null)
                    {
                        IResultsZone zone = _hostDocument.GetZone(zoneId);
                        if (zone != null)
                        {
                            this.Graph.Selection.SelectCurve(yVariableId, zone.Matrix, false);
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
        /// <summary>
        /// Selects the specified data zone, preserving whatever y variable is already selected.
        /// </summary>
        /// <param name="zoneId">The zone.</param>
        public void SelectZone(Guid zoneId)
        {
            // Requires an existing y selection, and keeps its first entry.
            if ((_hostDocument != null) && (Graph != null) && (_currentNonAnalysisZoneIds.Count > 0) && (_selectedYVariablesId.Count > 0))
            {
                SelectZoneAndVariable(zoneId, _selectedYVariablesId[0]);
            }
        }
        /// <summary>
        /// Selects the specified y variable, preserving whatever zone is already selected.
        /// </summary>
        /// <param name="yVariableId">The variable.</param>
        public void SelectVariable(Guid yVariableId)
        {
            if ((_hostDocument != null) && (Graph != null) && (_currentNonAnalysisZoneIds.Count > 0))
            {
                // Falls back to the first non-analysis zone and to the first selected y. The y
                // fallback needs a non-empty selection.
                Guid zoneId = (_selectedZoneId == Guid.Empty) ? _currentNonAnalysisZoneIds[0] : _selectedZoneId;
                Guid variableId = (yVariableId == Guid.Empty) ? _selectedYVariablesId[0] : yVariableId;
                SelectZoneAndVariable(zoneId, variableId);
            }
        }

        /// <summary>
        /// Creates the MWD template model once, and only when the MWD option is present. Without
        /// it, _mwdModel stays null and every MWD query returns false or does nothing.
        /// </summary>
        private void MWDCheckInitialized()
        {
            if ((_mwdModel == null) && MWDOption.Present)
            {
                _mwdModel = AnalysisManager.Instance.Create(AnalysisModels.MWD);
            }
        }

        public bool CanMWDStart
        {
            get
            {
                bool ok = false;
                MWDCheckInitialized();
                if (_mwdModel != null)
                {
                    // Refused while the template model is running. The first required input of the
                    // model decides whether the current graph can start it.
                    if (SupportsAnalysis && AnalysisViewSettings != null && !(_mwdModel.State == AnalysisStepState.Running))
                    {
                        AnalysisMatrixInputDefinition inputDef = _mwdModel.RequiredInputs()[0] as AnalysisMatrixInputDefinition;
                        ok = CanStartModelAnalysis(inputDef, _mwdModel.AllowOneOnly, _mwdModel.OriginalTypeId);
                    }
                }
                return (ok);
            }
        }

        public void MWDStart()
        {
            MWDCheckInitialized();
            if (_mwdModel != null)
            {
                // Uses the selected zone, or the first non-analysis zone when none is selected.
                IResultsZone zone = _hostDocument.GetZone((SelectedZoneId != Guid.Empty) ? SelectedZoneId : _currentNonAnalysisZoneIds[0]);
                if (zone != null)
                {
                    // Each run gets a new model of the template's type, so _mwdModel itself is
                    // never started here.
                    AnalysisModel model = AnalysisManager.Instance.Create(_mwdModel.TypeId);
                    // Only the first selected point range limits the run. Without a selection, the
                    // whole matrix from 0 to PointCount - 1 is used.
                    if (GetSelectedPointRanges(out PointRangeCollection ranges, false))
                    {
                        int min = ranges[0].Start;
                        int max = ranges[0].End;
                        SetModelLimits(zone, min, max, model);
                    }
                    else
                    {
                        SetModelLimits(zone, 0, zone.Matrix.PointCount - 1, model);
                    }
                    // Set before the input data is prepared, and stays set even if
                    // AnalysisSetInputData fails.
                    _notDisplayingCursors = true;
                    if (AnalysisSetInputData(model))
                    {
                        StartAnalysis(model, true, true);
                    }
                }
            }
        }

        public bool CanMWDMatchVariables
        {
            get
            {
                bool ok = false;
                MWDCheckInitialized();
                System.Diagnostics.Trace.WriteLine("MWDModel.State = " + _mwdModel?.State.ToString());
                // Also needs _mwdAvailable, and the template must not be running. The swap flags
                // are computed but not used.
                if (_mwdModel != null && _mwdAvailable && !(_mwdModel.State == AnalysisStepState.Running))
                {
                    bool swapX, swapY;
                    ok = NeedToMatchAnalysisVariables(_mwdModel, true, out swapX, out swapY);
                }
                return (ok);
            }
        }

        public void MWDMatchVariables()
        {
            MWDCheckInitialized();
            if (_mwdModel != null)
            {
                MatchAnalysisVariables(_mwdModel, true);
            }
        }

        /// <summary>
        /// Reads _mwdModel.TypeId, so it is false while the MWD model has not been created.
        /// </summary>
        public bool CanMWDTransform
        {
            get
            {
                // Needs a general transform to be possible and the selected analysis to be of the
                // MWD model's type.
                return (_mwdModel != null && CanAnalysisTransform && GetAnalysis(_selectedAnalysisId).TypeId == _mwdModel.TypeId);
            }
        }

        public void MWDTransform()
        {
            // Transforms the selected analysis through the general path, which is not limited to
            // MWD.
            AnalysisTransform();
        }

        public void MWDDelete()
        {
            // Deletes the selected analysis through the general path.
            DeleteAnalysis();
        }

        #endregion // Transform
	}
}
