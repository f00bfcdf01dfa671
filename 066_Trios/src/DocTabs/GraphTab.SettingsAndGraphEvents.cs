/*
 * Keeps this graph tab's stored view settings in step with the live graph and handles the graph's
 * own events. Default settings come from GraphSettingsSupport, and UpdateSettings copies axis,
 * preference and graph-object state back into the settings held by _viewSettingsHandler while the
 * graph is locked. ConnectEvents attaches the graph event handlers, and DisposeMain detaches them
 * and releases analyses, command handlers, undo commands and the host document reference. The
 * handlers update the tab title, the status-bar selection text, the context menu, the host
 * document's zone and selection notifications and the analysis helpers. The handlers share the
 * _selectionChanging flag and the _ignoreDisplayedVariablesChanged and
 * _dontCancelAnalysisOnVariableChange flags, which control how much work a nested or suppressed
 * event does.
 */
#region using

using System;
using System.Collections;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Trios.Properties;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.RichText;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Text;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.RibbonSupport;
using CalroVex.Utils;
using Trios.Analysis;
using Trios.Analysis.TTS;
using Trios.Graph;

#endregion

namespace Trios.DocTabs
{
    /// <summary>
    /// The Results or Main Graph viewer.
    /// </summary>
    public partial class GraphTab : ResultsTabBase, IViewPreferences, IPropertiesView, IHasPointData, IGraphAxisDefaults, IAnalyseableView, IHasTTSView,
                            IImageExportSupport, IViewSelectionText, ICmdConsumerExtended, IViewInitialized, IAnalyseVariables, IGraphTabHelper, IGraphCommandAllowedHandler
    {
        #region Constructor and Destructor

        /// <summary>
        /// Builds full default settings for one results zone: the data-procedure part comes from
        /// the zone, the presentation part from the shared defaults, and the result is keyed by
        /// resultsZone.Id. The zone goes through CheckParameter.ForNull before its Id is read.
        /// </summary>
        internal static GraphViewSettings CreateDefaultViewSettings(IResultsZone resultsZone)
        {
            CheckParameter.ForNull(resultsZone, null);
            GraphDataProcedureSettings processingPart = GraphSettingsSupport.CreateDefaultDataProcedureSettings(resultsZone);
            GraphPresentationSettings presentationPart = CreateDefaultPresentationSettings();
            return new GraphViewSettings(resultsZone.Id, processingPart, presentationPart);
        }
        /// <summary>
        /// This overload passes only a presentation part, so the result has no zone id and no
        /// data-procedure part to hand.
        /// </summary>
        internal static GraphViewSettings CreateDefaultViewSettings()
        {
            return new GraphViewSettings(GraphSettingsSupport.CreateDefaultPresentationSettings());
        }

        /// <summary>
        /// Returns a new AnalysisViewSettings made with its parameterless constructor.
        /// </summary>
        internal static AnalysisViewSettings CreateDefaultAnalysisViewSettings(IResultsZone zone)
        {
            AnalysisViewSettings newSettings = new AnalysisViewSettings();
            return newSettings;
        }

        /// <summary>
        /// Delegates to GraphSettingsSupport, so this method and both CreateDefaultViewSettings
        /// overloads start from the same presentation defaults.
        /// </summary>
        internal static GraphPresentationSettings CreateDefaultPresentationSettings()
        {
            return GraphSettingsSupport.CreateDefaultPresentationSettings();
        }


        #endregion

        #region Other Public Methods

        /// <summary>
        /// Update the view settings of this graph based on what is currently on the graph.
        /// </summary>
        /// <param name="presentationPartsToStore"></param>
        internal void UpdateSettings(GraphPartsToStore presentationPartsToStore)
        {
            // Does nothing while the panel is loading a graph, so the state of a partly built
            // graph is not written over the stored settings. It also does nothing when there is no
            // graph, panel or settings handler.
            if (graphPanel != null && !graphPanel.LoadingGraph && Graph != null && _viewSettingsHandler != null)
            {
                // The lock disables redraw while settings are read. The finally block releases it
                // even if serialization throws.
                IGraphLock graphLock = null;
                try
                {
                    //lock graph
                    graphLock = Graph.LockGraph(GraphSuspendRedraw.DisableRedraw);
                    // If LockGraph returns null, nothing is stored, although UnlockGraph is still
                    // called in the finally block.
                    if (graphLock != null)
                    {
                        // if the partsToStore contains information about the axes
                        if (DataProcedureSettings != null && (((presentationPartsToStore & GraphPartsToStore.AxesScaling) != 0) || ((presentationPartsToStore & GraphPartsToStore.AxesVariables) != 0)))
                        {
                            // Axis settings are rebuilt only when AxesScaling or AxesVariables is
                            // requested. DataProcedureSettings is looked up again on each read
                            // through the handler, for the current Results.
                            GraphAxisDefaultsCollection axesDefaults = GetSettingsFromAxes(presentationPartsToStore);
                            // set the view settings axes settings
                            DataProcedureSettings.AxisSettings = axesDefaults;
                        }
                        // store the information
                        if ((presentationPartsToStore & GraphPartsToStore.Preferences) != 0)
                        {
                            // The handler's presentation settings object is changed in place
                            // rather than replaced.
                            GraphPresentationSettings presentationSettings = _viewSettingsHandler.PresentationSettings;
                            presentationSettings.SerializeGraphSettings(Graph, presentationPartsToStore);
                            // The mask tests the five graph-object flags together. Example:
                            // Preferences | AxesScaling masks to None, so the stored objects are
                            // cleared. Preferences | Curves is non-zero, so the objects are
                            // serialized again.
                            if ((presentationPartsToStore & (GraphPartsToStore.Annotations | GraphPartsToStore.Curves | GraphPartsToStore.CurveDisplaySettings | GraphPartsToStore.Markers | GraphPartsToStore.ShapesAndGraphics)) == GraphPartsToStore.None)
                            {
                                presentationSettings.ClearGraphObjects();
                            }
                            else
                            {
                                presentationSettings.SerializeGraphObjects(Graph, presentationPartsToStore);
                            }
                        }
                    }
                }
                finally
                {
                    //release graph lock
                    Graph.UnlockGraph(graphLock);
                }
            }
        }
        /// <summary>
        /// Starts from a clone of the stored axis settings, so groups that were not requested keep
        /// their stored values. Entry i of the collection is paired with the i-th axis in
        /// Graph.AllAxes. Returns an empty collection when there are no data-procedure settings.
        /// </summary>
        private GraphAxisDefaultsCollection GetSettingsFromAxes(GraphPartsToStore presentationPartsToStore)
        {
            GraphAxisDefaultsCollection newSettings;
            if (DataProcedureSettings != null)
            {
                newSettings = DataProcedureSettings.AxisSettings.Clone();
                int index = 0;
                foreach (IAxis axis in Graph.AllAxes)
                {
                    GraphAxisDefaults axisDefaults = axis.GetSettings();
                    // The scaling group copies scale type and log base, tick number format and
                    // precision, overridden units, manual or automatic scaling state, range and
                    // modes, and the tick definition. It also marks the entry as including
                    // scaling.
                    if ((presentationPartsToStore & GraphPartsToStore.AxesScaling) != GraphPartsToStore.None)
                    {
                        newSettings.SetScaleType(index, axisDefaults.ScaleType, axisDefaults.LogBase);
                        newSettings.SetNumberFormat(index, axis.TickDisplayNumberFormat);
                        newSettings.SetPrecision(index, axis.TickDisplayPrecision);
                        newSettings.SetOverriddenUnits(index, axis.OverriddenUnits);
                        newSettings.SetIncludesScaling(index, true);
                        newSettings.SetIsManualScale(index, axis.Scaling.IsManualScale);
                        newSettings.SetManualRange(index, axis.Scaling.ManualRange);
                        newSettings.SetAutoScalingMode(index, axis.Scaling.AutoScalingMode);
                        newSettings.SetManualScalingMode(index, axis.Scaling.ManualScalingMode);

                        newSettings.SetTickDefinition(index, axis.TickMarkCalculation);
                    }
                    if ((presentationPartsToStore & GraphPartsToStore.AxesVariables) != GraphPartsToStore.None)
                    {
                        // The variable list is cleared before refilling, so variables no longer on
                        // the axis drop out of the stored settings.
                        newSettings.ClearVariables(index);
                        foreach (Guid guid in axisDefaults.Variables)
                        {
                            newSettings.AddVariable(index, guid);
                        }
                    }
                    // The index advances for every axis, even when neither flag applies, so the
                    // pairing by position holds.
                    index += 1;
                }
            }
            else
            {
                newSettings = new GraphAxisDefaultsCollection();
            }
            return newSettings;
        }
        /// <summary>
        /// Returns null when there is no settings handler. Otherwise each read asks the handler for
        /// the settings of the current Results.
        /// </summary>
        internal GraphDataProcedureSettings DataProcedureSettings
        {
            //return an settings for a particular data processing zone
            get
            {
                return _viewSettingsHandler != null ? _viewSettingsHandler.GetDataProcedureSettings(Results) : null;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Sets a fixed aspect ratio for the graph display.
        /// </summary>
        /// <param name="fixedAspectRatio">Flag to indicate fixed or variable aspect ratio</param>
        /// <param name="aspectRatio">The aspect ratio to display</param>
        public void SetFixedAspectRatio(bool fixedAspectRatio, SizeF aspectRatio)
        {
            // Forwards to graphPanel, which must already exist.
            graphPanel.SetFixedAspectRatio(fixedAspectRatio, aspectRatio);
        }


        /// <summary>
        /// The document is marked dirty only while _flagDocumentDirty is set, which lets callers
        /// change the graph without flagging unsaved changes.
        /// </summary>
        private void RegisterDocumentDirty()
        {
            // Mark the doc as dirty
            if (_hostDocument != null && _flagDocumentDirty)
            {
                _hostDocument.Dirty = true;
            }
        }

        /// <summary>
        /// Attaches the graph event handlers. Does nothing when no graph exists. Because += adds a
        /// new delegate each time, a second call would run every handler twice per event.
        /// </summary>
        private void ConnectEvents()
        {
            if (Graph != null)
            {
                Graph.Selection.SelectionChanged += Graph_SelectionChanged;
                Graph.ActionOccurred += Graph_ActionOccurred;
                Graph.ShowProperties += Graph_ShowProperties;
                Graph.PropertiesChanged += Graph_PropertiesChanged;
                Graph.AvailableObjectsChanged += Graph_AvailableObjectsChanged;
                Graph.Title.TextChanged += Title_TextChanged;
                Graph.Curves.CurveMoved += Curves_CurveMoved;
                Graph.DisplayedVariablesChanged += Graph_DisplayedVariablesChanged;
                Graph.AxisSettingsChanged += Graph_AxisSettingsChanged;
                Graph.AxisUnitsOverrideChanged += Graph_AxisUnitsOverrideChanged;
                Graph.CurvesDisplaySettings.SettingsChanged += CurvesDisplaySettings_SettingsChanged;
                Graph.CurvesDisplaySettings.SpecialCurves.SettingsReplaced += SpecialCurves_SettingsReplaced;
                Graph.GraphMouseDoubleClick += Graph_GraphMouseDoubleClick;
                Graph.InlineEditStateChanged += Graph_InlineEditStateChanged;
                Graph.MouseClick += Graph_MouseClick;
                Graph.DragEnter += Graph_DragEnter;
                Graph.DragDrop += Graph_DragDrop;
                Graph.CurveSettingsContentChanged += GraphCurveSettingsContentChanged;
                Graph.InitiateVariablesEdit += Graph_InitiateVariablesEdit;
                Graph.Annotations.AnnotationAdded += Annotations_AnnotationAdded;
                Graph.Annotations.AnnotationRemoved += Annotations_AnnotationRemoved;

                Graph.Legend.LegendItemChanged += Legend_LegendItemChanged;
                Graph.Legend.LegendChanged += Legend_LegendChanged;
            }
        }


        /// <summary>
        /// Detaches this tab from the VariablesManager singleton's change event. DisposeMain calls
        /// it.
        /// </summary>
        private void DisconnectEvents()
        {
            VariablesManager.Instance.Events.OnChanged -= Variables_Changed;
        }

        /// <summary>
        /// Accepts the active analysis when the Enter key is pressed, then passes the key on.
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // KeyCode strips modifier bits from keyData, so Enter pressed with Shift or Ctrl also
            // matches Keys.Return.
            KeyEventArgs eventArgs = new KeyEventArgs(keyData);
            if (eventArgs.KeyCode == Keys.Return)
            {
                //Test for accept analysis using the Enter key
                if (ActiveWizardModel != null && CanAcceptAnalysis)
                {
                    // An analysis is accepted only when a wizard model is active and
                    // CanAcceptAnalysis allows it.
                    AcceptAnalysis();
                }
            }
            // The key is always passed on to the base class, even after an analysis was accepted.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Drop handling is left to the host document. Any exception is reported through
        /// MainAppNotify without a dialog and does not propagate out of the drag-and-drop event.
        /// </summary>
        private void Graph_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                if (_hostDocument != null)
                {
                    _hostDocument.OnDragDrop(this, sender, e);
                }
            }
            catch (Exception x)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10574, Resources.GraphDragDropFailed, x);
            }
        }

        /// <summary>
        /// The host document decides how to respond when a drag enters. Exceptions are reported in
        /// the same way as for a drop.
        /// </summary>
        private void Graph_DragEnter(object sender, DragEventArgs e)
        {
            try
            {
                if (_hostDocument != null)
                {
                    _hostDocument.OnDragEnter(this, sender, e);
                }
            }
            catch (Exception x)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10575, Resources.GraphDragEnterFailed, x);
            }
        }

        /// <summary>
        /// Turns the graph's rich-text title into a short plain tab title. Text records are joined,
        /// escape characters are removed, and the result is cut to 20 characters. Example: "Storage
        /// Modulus vs Temperature" becomes "Storage Modulus vs T...", which is then passed through
        /// AddAssociatedNameToTitle.
        /// </summary>
        private void Title_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (Graph != null)
                {
                    // The rich-text parser takes a Graphics object, which the using block disposes
                    // after parsing.
                    using (System.Drawing.Graphics g = CreateGraphics())
                    {

                        RichTextRecordCollection records = RichTextHandler.Parse(g, Graph.Title.Text, 0, ColorOverride.None, Rectangle.Empty,
                                                  RichTextProcessingStates.None, null, StringAlignment.Near,
                                                  StringAlignment.Near);
                        StringBuilder builder = new StringBuilder();
                        int currentLineNumber = 0;
                        foreach (RichTextRecord record in records)
                        {
                            // Only text records contribute. Other record kinds are skipped.
                            RichTextRecordText text = record as RichTextRecordText;
                            if (text != null)
                            {
                                // A rise in line number inserts one space, so the two lines "A"
                                // and "B" join as "A B". Text records on the same line are joined
                                // with nothing between them.
                                if (record.LineNumber > currentLineNumber) { builder.Append(" "); currentLineNumber = record.LineNumber; }
                                builder.Append(RichTextHandler.RemoveEscapedCharacters(text.Text));
                            }
                        }
                        string title = builder.ToString();
                        // Titles longer than 20 characters keep their first 20 and gain "...", so
                        // the shortened part is at most 23 characters.
                        if (title.Length > 20)
                        {
                            title = title.Substring(0, 20) + "...";
                        }
                        this.Title = AddAssociatedNameToTitle(title);
                    }
                }
            }
            catch (Exception x)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10566, Resources.GraphTitleTextChangedFailed, x);
            }
        }


        private void Graph_SelectionChanged(object sender, GraphSelectionEventArgs e)
        {
            try
            {
                string selectionText = String.Empty;
                // The context menu is rebuilt first, so it matches the new selection whatever the
                // branches below do.
                InitializeCascade();
                if (Graph != null)
                {
                    if (Graph.Selection.AnySelected)
                    {
                        // get the selected curve text
                        IGraphCurveSelection curveSelection = Graph.Selection[0] as IGraphCurveSelection;
                        // Only the first selected object is tested for a curve selection.
                        if (curveSelection != null)
                        {
                            //special notification for selection change, only needed when a curve is selected
                            if (!_selectionChanging)
                            {
                                _selectionChanging = true;
                                if (_hostDocument != null)
                                {
                                    _hostDocument.NotifyViewsSelectionChange(Selection);
                                    _hostDocument.OnSelectedZoneChanged(GetSelectedZone());
                                }
                                OnSelectedPointChanged();
                                _selectionChanging = false;
                                // The status-bar text is taken only in this outer, non-nested
                                // path. In every other path it stays empty.
                                selectionText = curveSelection.SelectedPointText;
                            }
                            else
                            {
                                if (e.ChangeType == GraphSelectionChangeType.Deselected)
                                {
                                    OnSelectedPointChanged();
                                }
                            }
                        }
                        else
                        {
                            // A selection that is not a curve reports no zone to the host.
                            if (!_selectionChanging)
                            {
                                _selectionChanging = true;
                                if (_hostDocument != null)
                                {
                                    _hostDocument.NotifyViewsSelectionChange(Selection);
                                    _hostDocument.OnSelectedZoneChanged(null);
                                }
                                OnSelectedPointChanged();
                                _selectionChanging = false;
                            }
                        }
                        // Subscribers are told the selected object changed only for Selected and
                        // DeselectedAll changes while something remains selected.
                        if (e.ChangeType == GraphSelectionChangeType.Selected || e.ChangeType == GraphSelectionChangeType.DeselectedAll)
                        {
                            OnSelectedObjectChanged(new SelectedObjectEventArgs());
                        }
                        // An indirect curve selection reports its own zone after the earlier
                        // notification, so its zone is the last one the host receives.
                        IIndirectCurveSelection indirectSelection = Graph.Selection[0] as IIndirectCurveSelection;
                        if (indirectSelection != null)
                        {
                            IResultsZone zone = indirectSelection.Zone;
                            if (_hostDocument != null && zone != null)
                            {
                                _hostDocument.OnSelectedZoneChanged(zone);
                            }
                        }
                    }
                    else
                    {
                        // With nothing selected, other views are notified only for a Deselected
                        // change, but the selected-object event is always raised.
                        if (_hostDocument != null && e.ChangeType == GraphSelectionChangeType.Deselected)
                        {
                            _hostDocument.NotifyViewsSelectionChange(Selection);
                        }

                        SelectedObjectEventArgs selectedEvent = new SelectedObjectEventArgs();
                        OnSelectedObjectChanged(selectedEvent);
                    }
                    // The selection is cached after all notifications have run.
                    CacheSelection();
                }
                SelectionText = selectionText;
            }
            catch (Exception x)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10561, Resources.GraphSelectionChangedFailed, x);
            }
        }

        /// <summary>
        /// Returns the zone of the first ViewSelectionData whose MatrixSelection is a ResultsMatrix
        /// with a non-null Zone. Entries of other types are skipped, and an empty selection returns
        /// null.
        /// </summary>
        private IResultsZone GetSelectedZone()
        {
            IResultsZone selectedZone = null;
            ArrayList selection = Selection;
            foreach (object viewSelection in selection)
            {
                ViewSelectionData viewSelectionData = viewSelection as ViewSelectionData;
                if (viewSelectionData != null)
                {
                    ResultsMatrix resultsMatrix = viewSelectionData.MatrixSelection as ResultsMatrix;
                    if (resultsMatrix != null)
                    {
                        selectedZone = resultsMatrix.Zone;
                        if (selectedZone != null)
                        {
                            break;
                        }
                    }
                }
            }
            return selectedZone;
        }

        private void Graph_AxisSettingsChanged(object sender, AxisSettingsEventArgs e)
        {
            try
            {
                // Stores exactly the parts the graph reports as changed.
                UpdateSettings(e.PartsChanged);
            }
            catch (Exception x)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10569, Resources.GraphAxisSettingsChangedFailed, x);
            }
        }

        private void Graph_AxisUnitsOverrideChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Selection text fo display in the status bar 
        /// </summary>
        private void UpdateSelectionText()
        {
            // Computes the same status-bar text as the selection handler, from the first selected
            // object only, but sends no notifications. The text is empty when no curve is
            // selected.
            try
            {
                string selectionText = string.Empty;
                if (Graph != null)
                {
                    if (Graph.Selection.AnySelected)
                    {
                        IGraphCurveSelection curveSelection = Graph.Selection[0] as IGraphCurveSelection;
                        if (curveSelection != null)
                        {
                            selectionText = curveSelection.SelectedPointText;
                        }
                    }
                }
                SelectionText = selectionText;
            }
            catch (Exception x)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10561, Resources.GraphSelectionChangedFailed, x);
            }
        }

        /// <summary>
        /// Event: displayed variables changed; pass to subscribers
        /// </summary>
        private void Graph_DisplayedVariablesChanged(object sender, AxisVariablesEventArgs e)
        {
            try
            {
                // While _ignoreDisplayedVariablesChanged is set, the settings update, manipulator
                // fix and selection cache are skipped. The variables helper, _tts and the analysis
                // helpers below are still notified.
                if (!_ignoreDisplayedVariablesChanged)
                {
                    // Both axis groups are stored but Preferences is not, so presentation settings
                    // and graph objects are left unchanged.
                    UpdateSettings(GraphPartsToStore.AxesScaling | GraphPartsToStore.AxesVariables);
                    CurveManipulatorHelper.FixCurveManipulators();
                    CacheSelection();
                }

                _variablesHelper.GraphVariablesChanged();
                _tts.OnGraphVariablesChanged();

                // Only helpers that also implement IGraphTabAnalysisHelperVariables are told about
                // the variable change.
                foreach (IGraphTabAnalysisHelper helper in _graphTabAnalysisHelpers)
                {
                    IGraphTabAnalysisHelperVariables helperVars = helper as IGraphTabAnalysisHelperVariables;
                    if (helperVars != null)
                    {
                        helperVars.OnGraphVariablesChanged();
                    }
                }

                //Cancel the analysis when the variable is changed
                //does not cancel the analysis if the flag is set
                if (!_dontCancelAnalysisOnVariableChange && _reconsileSucceeded)
                {
                    // A running analysis is cancelled before an adjustment is finished with false.
                    // Both happen only when _dontCancelAnalysisOnVariableChange is clear and
                    // _reconsileSucceeded is set.
                    if (this.CanCancelAnalysis)
                    {
                        this.CancelAnalysis();
                    }

                    if (this.CanFinishAdjustAnalysis)
                    {
                        FinishAdjustAnalysis(false);
                    }
                    _dontCancelAnalysisOnVariableChange = false;
                }

            }
            catch (Exception x)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10568, Resources.GraphDisplayedVariablesChangedFailed, x);
            }
        }

        /// <summary>
        /// Event:Curves CurveMoved; pass to subscribers
        /// </summary>
        private void Curves_CurveMoved(object sender, CurveEventArgs e)
        {
            try
            {
                // Curve moves are forwarded to the _tts handler. Its exceptions are reported
                // without a dialog.
                _tts.OnCurveMoved(sender, e);
            }
            catch (Exception x)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10567, Resources.GraphCurvesCurveMovedFailed, x);
            }
        }

        private void CurvesDisplaySettings_SettingsChanged(object sender, CurvesDisplayEventArgs e)
        {
            try
            {
                // Any change to curve display settings recolors the curves of all analyses.
                UpdateAllAnalysisAnalysedCurveColors();
            }
            catch (Exception x)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10571, Resources.GraphCurvesDisplaySettingsChangedFailed, x);
            }
        }


        /// <summary>
        /// Releases resources by unregistering events
        /// </summary>
        /// <param name="disposing">Developer dispose if true; GC dispose if false</param>
        protected void DisposeMain(bool disposing)
        {
            // All cleanup happens on the disposing path. A call with false does nothing.
            if (disposing)
            {
                _disposing = true;
                // Delayed updates are stopped before the graph is torn down, so none is left
                // pending.
                StopDelayedUpdate(false);
                if (Graph != null)
                {
                    // The context menu is detached from the graph before the handlers are removed.
                    // The menu itself is disposed at the end through _lastContextMenu.
                    Graph.ContextMenuStrip = null;
                    Graph.Selection.SelectionChanged -= Graph_SelectionChanged;
                    Graph.ActionOccurred -= Graph_ActionOccurred;
                    Graph.ShowProperties -= Graph_ShowProperties;
                    Graph.PropertiesChanged -= Graph_PropertiesChanged;
                    Graph.AvailableObjectsChanged -= Graph_AvailableObjectsChanged;
                    Graph.Title.TextChanged -= Title_TextChanged;
                    Graph.Curves.CurveMoved -= Curves_CurveMoved;
                    Graph.DisplayedVariablesChanged -= Graph_DisplayedVariablesChanged;
                    Graph.AxisSettingsChanged -= Graph_AxisSettingsChanged;
                    Graph.AxisUnitsOverrideChanged -= Graph_AxisUnitsOverrideChanged;
                    Graph.CurvesDisplaySettings.SettingsChanged -= CurvesDisplaySettings_SettingsChanged;
                    Graph.CurvesDisplaySettings.SpecialCurves.SettingsReplaced -= SpecialCurves_SettingsReplaced;
                    Graph.GraphMouseDoubleClick -= Graph_GraphMouseDoubleClick;
                    Graph.InlineEditStateChanged -= Graph_InlineEditStateChanged;
                    Graph.MouseClick -= Graph_MouseClick;
                    Graph.DragEnter -= Graph_DragEnter;
                    Graph.DragDrop -= Graph_DragDrop;
                    Graph.CurveSettingsContentChanged -= GraphCurveSettingsContentChanged;
                    Graph.InitiateVariablesEdit -= Graph_InitiateVariablesEdit;
                    Graph.ControlBitmapChanged -= OnGraphControlBitmapChanged;

                    Graph.AxisDefaultsProvider = null;

                    // The panel lets go of the graph only after the handlers are gone, so no graph
                    // event reaches this tab during teardown.
                    graphPanel.DisconnectGraph();

                    // ContextMenus.Graph is cleared only if it still refers to this tab's graph,
                    // so another tab's graph stays registered.
                    if (ContextMenus.Graph == Graph)
                    {
                        ContextMenus.Graph = null;
                    }
                    _variablesHelper.Dispose();
                }
                DisconnectEvents();

                // The AnalysisManager singleton's events are detached before the analyses are
                // deleted.
                AnalysisManager.Instance.ModelFinished -= Instance_ModelFinished;
                AnalysisManager.Instance.AdditionalDataAdded -= Instance_AdditionalDataAdded;
                AnalysisManager.Instance.AdditionalDataRemoved -= Instance_AdditionalDataRemoved;
                DeactivateView();
                DeleteAllAnalyses();
                _modelAnnotations.Dispose();
                _nonAnalysisAnnotations.Dispose();
                _curveManipulatorHelper.Dispose();
                // View settings are disconnected and their change handler removed before the
                // handler reference is dropped. The panel's references to settings and results are
                // cleared only in this case.
                if (_viewSettingsHandler != null && _viewSettingsHandler.ViewSettings != null)
                {
                    _viewSettingsHandler.ViewSettings.DisconnectView();
                    _viewSettingsHandler.ViewSettings.Events.OnChanged -= viewSettings_Changed;
                    _viewSettingsHandler = null;
                    if (graphPanel != null)
                    {
                        graphPanel.ViewSettings = null;
                        graphPanel.ResultsDoc = null;
                    }
                }

                // Dispose of the command handlers
                if (_commandHandlers != null)
                {
                    // Only command handlers that implement IDisposable are disposed. The list is
                    // then set to null.
                    foreach (ICmdConsumer consumer in _commandHandlers)
                    {
                        IDisposable disposable = consumer as IDisposable;
                        if (disposable != null)
                        {
                            disposable.Dispose();
                        }
                    }
                    _commandHandlers = null;
                }

                // Flush and discard the undo commands
                if (_hostDocument != null)
                {
                    // Undo commands are flushed through the host document before _hostDocument is
                    // set to null below. Reversing the order would leave no host to flush to.
                    _hostDocument.IUndoHelper.Flush(_undoCommands);
                    _undoCommands.Clear();
                }

                if (_hostDocument != null)
                {
                    _hostDocument.Events.OnChanged -= Results_Changed;
                    _hostDocument = null;
                }

                DisconnectForeignResultsFiles();

                EuphylliaAppWrap.Instance.ActiveDocumentChanged -= Instance_ActiveDocumentChanged;

                if (_lastContextMenu != null)
                {
                    _lastContextMenu.Dispose();
                }
            }
        }


        /// <summary>
        /// Populates the context menu with respect to overall system, file, or zone-level selections and options.
        /// </summary>
        public void InitializeCascade()
        {
            // Chooses a context menu from the current selection, disposes the strip attached to
            // the graph, and attaches the new one. The new strip is kept in _lastContextMenu so
            // DisposeMain can dispose it.
            if (Graph != null)
            {
                string contextMenuName = GetSelectionContextMenuName();

                if (Graph.ContextMenuStrip != null)
                { Graph.ContextMenuStrip.Dispose(); }

                ContextMenuStrip ctxMenuStrip = ContextMenus.GetContextMenu(contextMenuName);
                Graph.ContextMenuStrip = ctxMenuStrip;
                _lastContextMenu = ctxMenuStrip;
            }
        }


        /// <summary>  
        /// Checks whether the Guardian settings allow editing of the selected annotations,
        /// drawing objects and titles; analysis annotations also require the analyze data setting.
        /// </summary>
        /// <returns></returns>
        private bool AnnotationCommandAllowedByGuardianOption()
        {
            // Starts as allowed and ANDs in each Guardian check, so an empty selection is allowed.
            // One refused object refuses the whole selection. Objects that are not annotations,
            // drawing objects or titles have no effect.
            bool allowed = true;

            if (Graph.Selection.Count > 0)
            {
                foreach (IGraphObject choice in Graph.Selection)
                {
                    if (choice is IAnnotation)
                    {
                        IAnnotation choice_as_annotation = (IAnnotation)choice;
                        allowed &= MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.EditGraphAnnotationsSettingGuid);
                        // An annotation whose Id is in AnalysisViewSettings.Analyses also needs
                        // the analyze-data setting. Example: a user who may edit annotations but
                        // not analyze data is refused for an analysis annotation.
                        if (AnalysisViewSettings.Analyses.Contains(choice_as_annotation.Id))
                            allowed &= MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.AnalyzeDataSettingGuid);
                    }
                    else if (choice is IDrawingObject || choice is ITitle)
                    {
                        // Drawing objects and titles need only the edit-annotations setting.
                        allowed &= MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.EditGraphAnnotationsSettingGuid);
                    }
                }
            }

            return allowed;
        }
        #endregion
    }
}
