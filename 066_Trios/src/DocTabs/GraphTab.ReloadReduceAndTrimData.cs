/*
 * Adds the graph tab's data-editing commands: deleting MWD analyses, checking file-transform
 * support, showing or hiding even harmonics in oscillation-strain zones, reloading zones from
 * their source files, and reducing or trimming zone data. Each command that changes data wraps its
 * changes in Transaction.On for a zone or for the host document. Reduce and trim first show a
 * modal form filled from the current axes and zones, then lock graph redraw and show a wait
 * cursor. They then run a per-zone step on either the selected zone or every current non-analysis
 * zone, as form.SingleStep chooses. Each step records the point counts before and after and
 * registers an undoable command with matching results-log messages.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Trios.Analysis;
using Trios.DocTabs;
using Trios.Graph;
using Trios.DocumentManagers;

using CalroVex.Utils;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ApplicationSupport;



using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.ResultsLog;

using CalroVex.CommonComponents.Variables;



using CalroVex.RibbonSupport;


using CalroVex.Common.RenmeDor.PyThunk;

using Trios.Properties;
using CalroVex.Common.General.ModalDialogSentinel;

namespace Trios.DocTabs
{
    public partial class GraphTab : ResultsTabBase, 
                            IViewPreferences, 
                            IPropertiesView, 
                            IHasPointData,
                            CalroVex.CommonComponents.Graph.Interfaces.IGraphAxisDefaults, 
                            IAnalyseableView,
                            IAppView,
                            ICmdConsumer,
                            IEditableView,
                            CalroVex.Common.PublicInterfaces.Utils.Interfaces.IPrintableView,
                            ISelectableView, 
                            Trios.Analysis.TTS.IHasTTSView,
                            IImageExportSupport,
                            IViewSelectionText,
                            CalroVex.RibbonSupport.ICmdConsumerExtended,
                            IViewInitialized,
                            IAnalyseVariables,
                            IGraphTabHelper,
                            IGraphCommandAllowedHandler
    {
        #region  Prop

        /// <summary>
        /// True only when an MWD model exists, analysis deletion is allowed, and the selected
        /// analysis has the same TypeId as that model.
        /// </summary>
        public bool CanMWDDelete => _mwdModel != null && CanDeleteAnalysis && SelectedAnalysis.TypeId == _mwdModel.TypeId;
        /// <summary>
        /// Calls the general DeleteAllAnalyses, so what it removes is not narrowed to the MWD type
        /// here.
        /// </summary>
        public void MWDDeleteAll()
        {
            DeleteAllAnalyses();
        }
        public bool CanMWDDeleteAll => CanDeleteAllAnalyses;

        #endregion

        #region File Transforms
        /// <summary>
        /// Returns true when at least one even-harmonic point in an oscillation-strain zone has a
        /// validity flag equal to hide, so the matching show or hide command has something to
        /// change. With hide true it looks for valid points to hide; with hide false it looks for
        /// invalid points to show. The loops do not stop at the first match.
        /// </summary>
        private bool FTCanShowOrHideEvenHarmonics(bool hide)
        {
            var result = false;
            if (_hostDocument != null)
            {
                foreach (Guid zoneId in _currentNonAnalysisZoneIds)
                {
                    var zone = _hostDocument.GetZone(zoneId);
                    if (zone != null && zone.ProcedureType == ProcedureType.OscillationStrain)
                    {
                        if (zone.Matrix.ContainsVariable(VariableConstants.Harmonic))
                        {
                            var ptCount = zone.Matrix.PointCount;
                            for (var pt = 0; pt < ptCount; pt++)
                            {
                                // Adding 0.1 before truncating to int absorbs small floating
                                // error: a stored 1.9999999 becomes 2.0999999, then 2, and counts
                                // as even, where plain truncation would give 1.
                                var harm = (int)(zone.Matrix.GetDouble(VariableConstants.Harmonic, pt) + 0.1);
                                // Harmonic 0 also passes the even test.
                                if (harm % 2 == 0 && zone.Matrix.GetPointValid(pt) == hide)
                                {
                                    result = true;
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Becomes true as soon as any current non-analysis zone accepts one of the four named
        /// transformations; the break skips the remaining zones.
        /// </summary>
        private bool FTSupported
        {
            get
            {
                var ftSupported = false;
                foreach (Guid zoneId in _currentNonAnalysisZoneIds)
                {
                    if (CanFileTransform("FTToPowerSpectrumTransformation", zoneId)
                        || CanFileTransform("FTToOscillationTransformation", zoneId)
                        || CanFileTransform("FTToTransientTransformation", zoneId)
                        || CanFileTransform("FTRecastHarmonics", zoneId))
                    {
                        ftSupported = true;
                        break;
                    }
                }
                return ftSupported;
            }
        }

        /// <summary>
        /// Uses the same zone and point filter as FTCanShowOrHideEvenHarmonics, so the two stay in
        /// agreement about which points count.
        /// </summary>
        private void FTShowOrHideEvenHarmonics(bool hide)
        {
            if (_hostDocument != null)
            {
                foreach (Guid zoneId in _currentNonAnalysisZoneIds)
                {
                    var zone = _hostDocument.GetZone(zoneId);
                    if (zone != null && zone.ProcedureType == ProcedureType.OscillationStrain)
                    {
                        if (zone.Matrix.ContainsVariable(VariableConstants.Harmonic))
                        {
                            // One transaction per zone groups all of that zone's validity changes
                            // together.
                            using (Transaction transaction = Transaction.On(zone))
                            {
                                var ptCount = zone.Matrix.PointCount;
                                for (var pt = 0; pt < ptCount; pt++)
                                {
                                    var harm = (int)(zone.Matrix.GetDouble(VariableConstants.Harmonic, pt) + 0.1);
                                    // Only points whose validity equals hide are touched: with
                                    // hide true, valid even points are marked invalid; with hide
                                    // false, invalid ones are marked valid again.
                                    if (harm % 2 == 0 && zone.Matrix.GetPointValid(pt) == hide)
                                    {
                                        zone.Matrix.SetPointInvalid(pt, hide);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Reload Data

        /// <summary>
        /// Reload is blocked while delayed update, any analysis or auto-analysis, or
        /// variable-adjust mode is active.
        /// </summary>
        private bool CanReloadData => !DelayedUpdateEnabled && !IsAnalysisOrAutoAnalysisActive && !IsVariableAdjustMode;

        private void ReloadData()
        {
            // The lambda supplies the default answer from the registered
            // ITriosModalDialogDefaultResultProvider; nothing changes unless the result is Yes.
            if (TAMessageBox.Show(
                MainApp.App.MainForm,
                Resources.GraphTab_ReloadData_Title,
                Resources.GraphTab_ReloadData_Text,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question,
                () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Trios_DocTabs_GraphTab_PromptGraphTabReloadData()) ==
                DialogResult.Yes)
            {
                // A single document transaction covers the removal of analyses, the point
                // restores, the file reloads and the log record.
                using (Transaction transaction = Transaction.On(_hostDocument))
                {
                    StringBuilder rangeString = new StringBuilder();
                    List<IResultsFile> filesToReload = new List<IResultsFile>();
                    foreach (Guid zoneId in _currentNonAnalysisZoneIds)
                    {
                        var zone = _hostDocument.GetZone(zoneId);
                        if (zone != null)
                        {
                            // Analyses tied to the zone are removed before its points are
                            // restored, with Guid.Empty passed as the second argument.
                            RemoveAnalysesForZoneAnyGraph(zoneId, Guid.Empty);
                            // Several zones can share one file, so each file is collected once and
                            // CompleteReloadData runs once per file.
                            if (!filesToReload.Contains(zone.File))
                            {
                                filesToReload.Add(zone.File);
                            }
                           
                            zone.RestorePoints(); // restore all may not work with some overridden zones.
                            // Zone names are joined with "; ", so zones A and B give "A; B" in the
                            // log record.
                            if (rangeString.Length > 0)
                                rangeString.Append("; ");
                            rangeString.Append(zone.Name);
                        }
                    }


                    foreach (IResultsFile file in filesToReload)
                    {
                        // Files that do not implement IResultsFileDataLoad are skipped without
                        // reloading.
                        IResultsFileDataLoad fileDataLoad = file as IResultsFileDataLoad;
                        if (fileDataLoad != null)
                        {
                            fileDataLoad.CompleteReloadData();
                        }
                    }
                    // The log entry is written only after every file has been reloaded, still
                    // inside the transaction.
                    _hostDocument.AddResultsLogRecord(ResultsLogItemType.Information, (ushort)TAEventId.ResultsLogDataReloaded, Resources.ResultsLogDataReloaded, rangeString.ToString());
                }
            }
        }
        #endregion

        #region Reduce Data

        /// <summary>
        /// Unlike reload, reduce also needs a selected zone and analysis support.
        /// </summary>
        private bool CanReduceData => !DelayedUpdateEnabled && _selectedZoneId != Guid.Empty && SupportsAnalysis && !IsAnalysisOrAutoAnalysisActive && !IsVariableAdjustMode;

        private void ReduceData()
        {
            if (_hostDocument != null)
            {
                List<IResultsZone> currentZones = new List<IResultsZone>();
                // Builds the list of zones in the same order as _currentNonAnalysisZoneIds; this
                // list is what the form shows and what the all-zones branch walks.
                for (int i = 0; i < _currentNonAnalysisZoneIds.Count; i++)
                {
                    currentZones.Add(_hostDocument.GetZone(_currentNonAnalysisZoneIds[i]));
                }

                //Only actually used if the user toggled to step through zones
                IResultsZone selectedZone = currentZones.Count > 0 ? currentZones[0] : null;
                if (_selectedZoneId != Guid.Empty)
                    selectedZone = _hostDocument.GetZone(_selectedZoneId);

                // Only the first Y variable and the first Y axis's log-scale flag are passed, so
                // both _selectedYVariablesId and _selectedYAxes must hold at least one entry.
                using (AnalysisReduceForm form = new AnalysisReduceForm(
                    currentZones,
                    selectedZone,
                    AnalysisOptions.Instance.ReductionTechnique,
                    _selectedXVariableId,
                    _selectedXAxis.LogScale,
                    _selectedYVariablesId[0],
                    _selectedYAxes[0].LogScale,
                    _hostDocument.VariablePreferences))
                {
                    // SingleStep is the inverse of GraphShowHide.HideAllSteps, and the user's
                    // choice is written back after OK so the next dialog opens the same way.
                    form.SingleStep = !GraphShowHide.HideAllSteps;
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        GraphShowHide.HideAllSteps = !form.SingleStep;
                        Cursor originalCursor = MainApp.App.MainForm.Cursor;
                        CalroVex.CommonComponents.Graph.Interfaces.IGraphLock graphLock = null;
                        try
                        {
                            // Redraw stays suspended while the lock is held. If LockGraph returns
                            // null, nothing is reduced, yet the finally block still passes the
                            // null lock to UnlockGraph.
                            graphLock = this.Graph.LockGraph(CalroVex.CommonComponents.Graph.Interfaces.GraphSuspendRedraw.WhileLocked);
                            if (graphLock != null)
                            {
                                try
                                {
                                    // The inner finally restores the original cursor even if a
                                    // reduce step throws.
                                    MainApp.App.MainForm.Cursor = Cursors.WaitCursor;
                                    // Single step reduces only selectedZone; otherwise each zone
                                    // in currentZones is reduced in turn, each in its own
                                    // transaction.
                                    if (form.SingleStep)
                                    {
                                        ReduceStep(selectedZone, form);
                                    }
                                    else
                                    {
                                        for (int i = 0; i < currentZones.Count; i++)
                                        {
                                            ReduceStep(currentZones[i], form);
                                        }
                                    }
                                }
                                finally
                                {
                                    MainApp.App.MainForm.Cursor = originalCursor;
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
        /// Each call gets its own transaction on the zone. The point counts before and after
        /// reduction, for example 1000 and 250, fill both the do and undo log messages. The command
        /// is then registered as an undoable Reduce action, with the same event id for both
        /// directions.
        /// </summary>
        private void ReduceStep(IResultsZone selectedZone, AnalysisReduceForm form)
        {
            using (Transaction transaction = Transaction.On(selectedZone))
            {
                int startPtCount = selectedZone.Matrix.PointCount;
                AnalysisReduce reduceAnalysis = new AnalysisReduce(form);

                reduceAnalysis.Reduce(selectedZone);
                int endPtCount = selectedZone.Matrix.PointCount;
                string resultsLogMessage = string.Format(Resources.ResultsLogReduceData, startPtCount, endPtCount);
                string undoResultsLogMessage = string.Format(Resources.ResultsLogReduceDataUndo, startPtCount, endPtCount);
                AddResultsDocCommand(selectedZone, ResultsDocUndoableAction.Reduce, Resources.UndoReduceData, null, null, resultsLogMessage, (ushort)TAEventId.AnalysisReduceExecuted, undoResultsLogMessage, (ushort)TAEventId.AnalysisReduceExecuted);
            }
        }
        #endregion

        #region Trim Data

        /// <summary>
        /// Uses the same gate as reduce: a selected zone, analysis support, and no delayed update,
        /// active analysis or variable-adjust mode.
        /// </summary>
        private bool CanTrimData => !DelayedUpdateEnabled && _selectedZoneId != Guid.Empty && SupportsAnalysis && !IsAnalysisOrAutoAnalysisActive && !IsVariableAdjustMode;

        /// <summary>
        /// First derives preset x limits in display units from the selected points, then shows the
        /// trim form. The limits the user chooses are then converted back to base values, and the
        /// chosen zones are trimmed.
        /// </summary>
        private void TrimData(AnalysisTrimForm.TrimType trimType)
        {
            //determine limits from selection range
            bool haveAllowedSelection = false;
            // Starting at +infinity and -infinity lets the first value read set both limits.
            // Without a usable selection, NaN is passed to the form instead.
            double XLimit1 = double.PositiveInfinity;
            double XLimit2 = double.NegativeInfinity;
            if (_selectedZoneId != Guid.Empty && _hostDocument != null)
            {
                IResultsZone zone = _hostDocument.GetZone(_selectedZoneId);
                if (zone != null)
                {
                    PointRangeCollection pointRanges;
                    GetSelectedPointRanges(out pointRanges, false);
                    if (pointRanges != null)
                    {
                        IAxisConvert xAxisConvert = _selectedXAxis as IAxisConvert;
                        if (xAxisConvert != null)
                        {
                            // Start and End are both inclusive. Points 10..20 with x values from
                            // 5.2 to 9.8 give limits of 5.2 and 9.8.
                            for (int i = 0; i < pointRanges.Count; i++)
                            {
                                haveAllowedSelection = true;
                                int ptStart = pointRanges[i].Start;
                                int ptStop = pointRanges[i].End;
                                for (int ptIndex = ptStart; ptIndex <= ptStop; ptIndex++)
                                {
                                    // Converts the base value to an axis value and then to a
                                    // display value, so the preset limits match the units and
                                    // scale the axis shows.
                                    double value = xAxisConvert.AxisValueToDisplayValue(
                                        xAxisConvert.BaseValueToAxisValue(
                                        zone.Matrix.GetDouble(_selectedXVariableId, ptIndex), _selectedXVariableId), _selectedXVariableId);
                                    if (value < XLimit1)
                                    {
                                        XLimit1 = value;
                                    }

                                    if (value > XLimit2)
                                    {
                                        XLimit2 = value;
                                    }
                                }
                            }
                        }
                    }
                }
            }


            IVariableDisplay alternativeX = FindVariable(_selectedXVariableId);
            // Overridden axis units win; otherwise the variable's current units under the document
            // preferences are used; otherwise the string is empty.
            string units = _selectedXAxis.OverriddenUnits != null ? _selectedXAxis.OverriddenUnits.Units :
                (alternativeX != null ? alternativeX.GetCurrentUnits(_hostDocument.VariablePreferences, null) : String.Empty);

            IResultsZone selectedZone = null;
            if (_selectedZoneId != Guid.Empty)
                selectedZone = _hostDocument.GetZone(_selectedZoneId);
            List<IResultsZone> currentZones = new List<IResultsZone>();
            for (int i = 0; i < _currentNonAnalysisZoneIds.Count; i++)
            {
                currentZones.Add(_hostDocument.GetZone(_currentNonAnalysisZoneIds[i]));
            }


            using (AnalysisTrimForm form = new AnalysisTrimForm(
                currentZones,
                selectedZone,
                trimType,
                _selectedXVariableId,
                haveAllowedSelection ? XLimit1 : double.NaN,
                haveAllowedSelection ? XLimit2 : double.NaN,
                units))
            {
                form.SingleStep = !GraphShowHide.HideAllSteps;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    GraphShowHide.HideAllSteps = !form.SingleStep;
                    // If the x axis does not implement IAxisConvert, OK only stores the SingleStep
                    // choice and trims nothing.
                    IAxisConvert xAxisConvert = _selectedXAxis as IAxisConvert;
                    if (xAxisConvert != null)
                    {
                        // Reverses the earlier conversion (display, then axis, then base) so the
                        // limits can be compared with stored matrix values.
                        XLimit1 = xAxisConvert.DisplayValueToAxisValue(form.LowerLimit, _selectedXVariableId); //remove axis scale
                        XLimit1 = xAxisConvert.AxisValueToBaseValue(XLimit1, _selectedXVariableId);
                        XLimit2 = xAxisConvert.DisplayValueToAxisValue(form.UpperLimit, _selectedXVariableId); //remove axis scale
                        XLimit2 = xAxisConvert.AxisValueToBaseValue(XLimit2, _selectedXVariableId);
                        CalroVex.CommonComponents.Graph.Interfaces.IGraphLock graphLock = null;
                        try
                        {
                            graphLock = this.Graph.LockGraph(CalroVex.CommonComponents.Graph.Interfaces.GraphSuspendRedraw.WhileLocked);
                            if (graphLock != null)
                            {
                                Cursor originalCursor = MainApp.App.MainForm.Cursor;
                                try
                                {
                                    MainApp.App.MainForm.Cursor = Cursors.WaitCursor;
                                    // The log text uses the display-unit limits from the form, not
                                    // the converted base values, so the log shows the numbers the
                                    // user saw.
                                    string rangeStringForResultsLog = MakeRangeStringForTrim(units, form);
                                    // As in ReduceData, single step trims only the selected zone;
                                    // otherwise each current zone is trimmed with the same limits
                                    // and log text.
                                    if (form.SingleStep)
                                    {
                                        TrimStep(selectedZone, form.TrimTypeToUse, form.XVariable, form.UseLowerLimit, XLimit1, form.UseUpperLimit, XLimit2, rangeStringForResultsLog);
                                    }
                                    else
                                    {
                                        for (int i = 0; i < currentZones.Count; i++)
                                        {
                                            TrimStep(currentZones[i], form.TrimTypeToUse, form.XVariable, form.UseLowerLimit, XLimit1, form.UseUpperLimit, XLimit2, rangeStringForResultsLog);
                                        }
                                    }

                                }
                                finally
                                {
                                    MainApp.App.MainForm.Cursor = originalCursor;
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
        /// Builds the log text for four cases: both limits, lower only, upper only, or neither,
        /// which gives the all-data resource text. Each limit is formatted through the
        /// SignificantFigures1 variable with the application's variable preferences. The units are
        /// appended to every case except the no-limit one.
        /// </summary>
        private static string MakeRangeStringForTrim(string units, AnalysisTrimForm form)
        {
            string rangeStringForResultsLog;
            IVariablePreferences variablePreferences = ApplicationHelper.VariablePreferences;
            IVariableDisplay sigFigs = FindVariable(VariableConstants.SignificantFigures1);
            if (form.UseLowerLimit)
            {
                if (form.UseUpperLimit)
                    rangeStringForResultsLog = string.Format(DocumentManagerResources.GraphTab_MakeRangeStringForTrim_range__0_____1___2_,
                        sigFigs.Format(form.LowerLimit, variablePreferences, null, false, 0, false),
                        sigFigs.Format(form.UpperLimit, variablePreferences, null, false, 0, false),
                        units);
                else
                    rangeStringForResultsLog = string.Format(DocumentManagerResources.GraphTab_MakeRangeStringForTrim_, sigFigs.Format(form.LowerLimit, variablePreferences, null, false, 0, false), units);
            }
            else
            {
                if (form.UseUpperLimit)
                    rangeStringForResultsLog = string.Format(DocumentManagerResources.GraphTab_MakeRangeStringForTrim2_, sigFigs.Format(form.UpperLimit, variablePreferences, null, false, 0, false), units);
                else
                    rangeStringForResultsLog = DocumentManagerResources.GraphTab_MakeRangeStringForTrim_All_data;
            }
            return rangeStringForResultsLog;
        }

        /// <summary>
        /// Runs in its own transaction on the zone. TrimRange selects the remove-data event,
        /// messages, Trim undo action and undo label; any other trim type selects the retain-data
        /// versions and the Keep action.
        /// </summary>
        private void TrimStep(IResultsZone selectedZone, AnalysisTrimForm.TrimType trimType, Guid xVariable, bool useLowerLimit, double lowerLimit, bool useUpperLimit, double upperLimit, string rangeForResultsLog)
        {
            using (Transaction transaction = Transaction.On(selectedZone))
            {
                int startPtCount = selectedZone.Matrix.PointCount;
                AnalysisTrim trimAnalysis = new AnalysisTrim(trimType, xVariable, useLowerLimit, lowerLimit, useUpperLimit, upperLimit);

                trimAnalysis.Trim(selectedZone);
                int endPtCount = selectedZone.Matrix.PointCount;
                ushort resultsLogEvent = trimType == AnalysisTrimForm.TrimType.TrimRange ? (ushort)TAEventId.AnalysisRemoveDataExecuted : (ushort)TAEventId.AnalysisRetainDataExecuted;
                // Format arguments are the range text, then the start point count, then the end
                // point count, and the undo message uses the same order.
                string resultsLogMessage = string.Format(trimType == AnalysisTrimForm.TrimType.TrimRange ? Resources.ResultsLogRemoveData : Resources.ResultsLogRetainData, rangeForResultsLog, startPtCount, endPtCount);
                string undoResultsLogMessage = string.Format(trimType == AnalysisTrimForm.TrimType.TrimRange ? Resources.ResultsLogRemoveDataUndo : Resources.ResultsLogRetainDataUndo, rangeForResultsLog, startPtCount, endPtCount);
                AddResultsDocCommand(
                    selectedZone,
                    trimType == AnalysisTrimForm.TrimType.TrimRange ? ResultsDocUndoableAction.Trim : ResultsDocUndoableAction.Keep,
                    trimType == AnalysisTrimForm.TrimType.TrimRange ? Resources.UndoTrimData : Resources.UndoKeepData,
                    null, null,
                    resultsLogMessage, resultsLogEvent,
                    undoResultsLogMessage, resultsLogEvent);
            }
        }
        #endregion
    }
}
