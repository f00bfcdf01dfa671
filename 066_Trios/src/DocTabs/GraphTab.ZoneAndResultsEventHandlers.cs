using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Trios.Analysis;
using Trios.Analysis.TTS;
using Trios.Graph;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Cursor;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Legend;
using CalroVex.CommonComponents.Graph.Text;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;

using Interfaces = CalroVex.CommonComponents.Variables.Interfaces;

using CalroVex;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.PublicInterfaces.Utils.Interfaces;
using CalroVex.RibbonSupport;
using Trios.Properties;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.Common.TriosPythonScripting;
using CalroVex.Utils;

namespace Trios.DocTabs;

public partial class GraphTab : ResultsTabBase, IViewPreferences, IPropertiesView, IHasPointData, IGraphAxisDefaults, IAnalyseableView, IAppView, ICmdConsumer, IEditableView, IPrintableView, ISelectableView, IHasTTSView,
    IImageExportSupport, IViewSelectionText, ICmdConsumerExtended, IViewInitialized, IAnalyseVariables, IGraphTabHelper, IGraphCommandAllowedHandler
{
    #region Event handlers

        #region From the graph
            
            /// <summary>
            /// Brings the graph curves into line with the zones in GraphDataSettings. It removes
            /// curves whose zone is gone, along with their analyses, adds curves for newly listed
            /// zones, and then refreshes caches, the title and derivatives. This work can be
            /// deferred while delayed update is enabled.
            /// </summary>
            private void OnZoneChanged(bool flagDocumentDirty = true, bool forceUpdate = false)
            {
                // Re-entry guard. Graph calls made below can raise the zone-changed event again,
                // and those nested calls are dropped while this call runs.
                if (_ignoreZoneChanged)
                {
                    return;
                }

                Trios.Graph.GraphDataSettings settings = GraphDataSettings;
                // forceUpdate bypasses deferral. OnDelayedUpdate and StopDelayedUpdate use it to
                // apply the postponed change.
                if (!forceUpdate)
                {
                    // With several zones and delayed update active, the resync is postponed to
                    // OnDelayedUpdate. This flag stays set until a forced call or
                    // StopDelayedUpdate clears it, so every later call made without force returns
                    // early.
                    if (!CompletingModel && DelayedUpdateEnabled && settings.ZoneCount > 1)
                    {
                        _deferredZoneChanged = true;
                    }
                    if (_deferredZoneChanged)
                    {
                        return;
                    }
                }

                //  Prevent recursion. if we get back here when already executing this method, this event will be ignored. 
                _ignoreZoneChanged = true;

                //  prevent flagging the document as dirty when this structural change occurs: if in future we allow zones to be added / removed during initialisation, we can remove this hack and associated
                //  member and just make it call from base.FlagDocumentDirty instead of RegisterDocumentDirty.
                _flagDocumentDirty = false;

                // the invalid curves found will be associated with an analysis - in this case we need to remove the analysis as well
                List<Guid> analysesToRemove = new List<Guid>();
                // indicate if invalid curves have been found
                bool invalidCurveFound = false;
                // list of zone id for curves which should be temporarely removed from analysed variables
                List<Guid> temporarelyRemovedZone = new List<Guid>();

                if (this.Graph != null && _hostDocument != null && settings != null)
                {
                    IGraphLock glock = null;
                    try
                    {
                        glock = this.Graph.LockGraph(GraphSuspendRedraw.YesIfVisibleResumeOnUnlock);

                        if (glock != null)
                        {
                            try
                            {
                                this.Graph.SuspendEvents = true;
                                this.Graph.Curves.SuspendUpdateAvailableVariables();

                                // Remove any curves corresponding to zones that are no longer part of the settings
                                for (int index = this.Graph.Curves.Count - 1; index >= 0; index--)
                                {
                                    Guid zoneId = this.Graph.Curves[index].ZoneId;

                                    if (!settings.ContainsZone(zoneId))
                                    {
                                        invalidCurveFound = true;

                                        bool wasPreventReplace = this.Graph.CurvesDisplaySettings.PreventReplaceSettings;
                                        try
                                        {
                                            // Removing a special curve must not replace the shared
                                            // display settings, so replacement is blocked for the
                                            // duration of the removal and the previous value is
                                            // then restored.
                                            if (this.Graph.Curves[index].IsSpecialCurve)
                                            {
                                                this.Graph.CurvesDisplaySettings.PreventReplaceSettings = true;
                                            }

                                            this.Graph.Curves.Remove(this.Graph.Curves[index].OriginalResultsMatrix);
                                        }
                                        finally
                                        {
                                            this.Graph.CurvesDisplaySettings.PreventReplaceSettings = wasPreventReplace;
                                        }
                                        // Collect the analyses now, but only those held by this
                                        // tab. They are removed later, after the graph lock and
                                        // event suspension are released.
                                        analysesToRemove.AddRange(GetAnalysesAssociatedWithZone(zoneId, true));
                                    }
                                }
                                // Captured after the stale curves are removed. An empty graph here
                                // means the first added zone becomes Results and drives the axis
                                // setup.
                                bool wasGraphCurvesEmpty = (this.Graph.Curves.Count == 0);

                                // Examine each zone in the settings and ensure that the Graph curves contains the matching curve
                                //
                                List<Guid> graphVariablesToUpdate = null;
                                bool requireAxisSettingsCopy = false;

                                for (int index = 0; index < settings.ZoneCount; index++)
                                {
                                    Trios.Graph.GraphCurveDefinition curveDefinition = settings.GetZoneDefinition(index);

                                    // Only zones that do not already have a curve are added, so
                                    // calling this again with unchanged settings adds nothing.
                                    if (!ZoneDisplayed(curveDefinition.ZoneId)) // zone not displayed?
                                    {
                                        IResultsZone zone = _hostDocument.GetZone(curveDefinition.ZoneId);
                                        if (zone != null)
                                        {
                                            if (zone.File != null)    // this will occur when an analysis removed a column from one of the curves
                                            {
                                                ((IResultsFileEx)zone.File).DataUnloaded = false;

                                                // ensure the related document will not be unloaded - it may be the original document
                                                // used to generate the analysis - should also solve special cases where the analysis has no input zone, such as
                                                // the unmixing wizard
                                                if (zone.File.Doc != null)
                                                {
                                                    EuphylliaAppWrap.Instance.ResultsManager.UpdateLastSeenList(zone.File.Doc.Id);
                                                }
                                            }

                                            // These zone ids are handed to
                                            // ResumeUpdateAvailableVariables in the finally block
                                            // below.
                                            temporarelyRemovedZone.Add(zone.Id);

                                            // add graph curve
                                            if (wasGraphCurvesEmpty && index == 0)
                                            {
                                                Guid firstZone = curveDefinition.ZoneId;

                                                Results = _hostDocument.GetZone(firstZone);

                                                // Register for requests for analysis derivatives for the first dataset associated with an empty graph
                                                graphVariablesToUpdate = CopyAxisSettingsToGraph(false);
                                                requireAxisSettingsCopy = true;
                                            }
                                            else if (zone.ForAnalysis)
                                            {
                                                // for analysis output curves
                                                Guid modelId = _hostDocument.GetAnalysisIdFromOutputZone(zone.Id);
                                                AnalysisModel model = GetAnalysis(modelId);
                                                if (model != null)
                                                {
                                                    bool wasPreventReplace = this.Graph.CurvesDisplaySettings.PreventReplaceSettings;
                                                    try
                                                    {
                                                        // TSUN-365: override an unintentional Special Curve change from graphs overhaul
                                                        this.Graph.CurvesDisplaySettings.PreventReplaceSettings = true;

                                                        CurveManipulator curveModel = model as CurveManipulator;
                                                        if (curveModel != null)
                                                        {
                                                            // _selectedYAxes must have at least one entry here,
                                                            // and _modelCursors must hold an entry for this
                                                            // model, or these lookups throw.
                                                            curveModel.OnZoneChanged(zone, _selectedYAxes[0], curveDefinition);

                                                            // Ensure curve replacement has not caused the cursor to become detached
                                                            foreach (IGraphCursor cursor in _modelCursors[curveModel.Id])
                                                            {
                                                                cursor.ConnectResultsMatrix(zone.Matrix);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // it is not part of *any* special curves - be sure to create a new special curve index
                                                            // if the model appearance is not known;
                                                            if (model.Appearance.GraphSpecialCurveIndex == -1)
                                                            {
                                                                int triosInternalIndex = _analysisHelper.FirstFreeSpecialCurveIndex;
                                                                model.Appearance.GraphSpecialCurveIndex = triosInternalIndex;
                                                            }

                                                            _analysisHelper.SetSpecialCurveSettings(model);

                                                            // The analysis output is plotted as a special curve
                                                            // hidden from the legend and from the properties
                                                            // view, labelled with the zone name.
                                                            int graphIndex = this.Graph.Curves.AddSpecialCurve(zone.Matrix, model.Appearance.GraphSpecialCurveIndex.ToString(), GraphCurveSelectionType.SinglePoint,
                                                                curveDefinition.MoveType, null);

                                                            this.Graph.Curves[graphIndex].OverriddenLegendText = zone.Name;
                                                            this.Graph.Curves[graphIndex].UseOverriddenLegendText = true;
                                                            this.Graph.Curves[graphIndex].DisplayedInLegend = false;
                                                            this.Graph.Curves[graphIndex].DoShowProperties = false;
                                                        }
                                                    }
                                                    finally
                                                    {
                                                        this.Graph.CurvesDisplaySettings.PreventReplaceSettings = wasPreventReplace;
                                                    }
                                                }
                                                // if there's no model for the given zone, it is expected that the code
                                                // which called ProcessDataInclusion() has re-associated the zone with
                                                // the document where it had originally been added, therefore inclusion should occur on the
                                                // next graph tab refresh
                                            }
                                            else
                                            {
                                                // Add a curve to the Graph's Curves collection corresponding to this zone using default display settings
                                                this.Graph.Curves.Add(zone.Matrix, curveDefinition.SelectionType, curveDefinition.MoveType, null);
                                            }
                                        }
                                    }
                                }

                                // requireAxisSettingsCopy is set only in the branch that also
                                // assigns graphVariablesToUpdate, so the list is never null here.
                                if (requireAxisSettingsCopy)
                                {
                                    List<Guid> toAdd = CopyAxisSettingsToGraph(true);
                                    foreach (Guid id in toAdd)
                                    {
                                        if (!graphVariablesToUpdate.Contains(id))
                                        {
                                            graphVariablesToUpdate.Add(id);
                                        }
                                    }
                                }

                                // With no curves left, stale axis variables and procedure settings
                                // are cleared so a later first zone starts from defaults.
                                if (this.Graph.Curves.Count == 0)
                                {
                                    ClearAllAxisVariables();
                                    if (_viewSettingsHandler != null && _viewSettingsHandler.ViewSettings != null)
                                    {
                                        _viewSettingsHandler.ViewSettings.ClearProcedureSettings();
                                    }
                                }

                                CacheZoneInformation();
                                CacheSelection();

                                UpdateAnalysisModelsAndLayoutsAfterZoneChange();

                                // update this just in-case the scalar used is changed on another zone hard to explain
                                base.Title = MakeTitleString();

                                // Request the calculation of any analysis derivatives that will provide values for unassigned axes
                                // do it after so we don't accidentally use the cache from the previous file
                                if (graphVariablesToUpdate != null && graphVariablesToUpdate.Count > 0)
                                {
                                    _derivativeHelper.CheckIfNeedToAddDerivatives(graphVariablesToUpdate, false);
                                }
                                else if (DelayedUpdateEnabled)
                                {
                                    List<Guid> ids = new List<Guid>();
                                    foreach (IAxis axis in this.Graph.AllAxes)
                                    {
                                        List<Guid> axisIds = axis.DisplayedVariables.Ids;
                                        foreach (Guid id in axisIds)
                                        {
                                            if (!ids.Contains(id))
                                            {
                                                ids.Add(id);
                                            }
                                        }
                                    }
                                    _derivativeHelper.CheckIfNeedToAddDerivatives(ids, true);
                                }
                                // when pasting always re-calculate the derivatives for new plot
                                //
                                if (this.ViewSettings.IsTemporary && wasGraphCurvesEmpty)
                                {
                                    List<Guid> ids = new List<Guid>();
                                    foreach (IAxis axis in this.Graph.AllAxes)
                                    {
                                        List<Guid> axisIds = axis.DisplayedVariables.Ids;
                                        foreach (Guid id in axisIds)
                                        {
                                            if (!ids.Contains(id))
                                            {
                                                ids.Add(id);
                                            }
                                        }
                                    }
                                    _derivativeHelper.CheckIfNeedToAddDerivatives(ids, true);
                                }

                                #region shift zone data

                                // refresh the data for TTS' "shift zone" in case one or several zones have been added/removed/selected
                                // to keep track of what data is currently displayed
                                if (_tts.TTSActive)
                                {
                                    _tts.TTSUpdateShiftZoneEntriesFromGraph();
                                }

                                #endregion
                            }
                            finally
                            {
                                this.Graph.SuspendEvents = false;
                                this.Graph.Curves.ResumeUpdateAvailableVariables(temporarelyRemovedZone, invalidCurveFound);

                                _deferredZoneChanged = false;
                                _ignoreZoneChanged = false;
                            }

                            #region Remove Analyses

                            // Analyses are removed outside the suspended-events block, so the
                            // graph is told about the removals, but still inside the graph lock.
                            RemoveAnalyses(analysesToRemove);

                            #endregion
                        }
                    }
                    finally
                    {
                        _ignoreZoneChanged = false;
                        this.Graph.UnlockGraph(glock);
                    }

                    TriggerUpdateRibbonStates();

                    // Restored before the dirty flag is registered. It was turned off at the start
                    // so that nested changes are not marked dirty.
                    _flagDocumentDirty = true;
                    if (flagDocumentDirty)
                    {
                        RegisterDocumentDirty();
                    }
                }
                else
                {
                    _ignoreZoneChanged = false;
                    _flagDocumentDirty = true;
                }
            }
    
            private void ClearAllAxisVariables()
            {
                IAxisCollection allAxes = this.Graph.AllAxes;

                foreach (IAxis axis in allAxes)
                {
                    axis.DisplayedVariables.Clear();
                }
            }
    
            /// <summary>
            /// Removes the analyses associated with the given zone, whichever graph tab holds them.
            /// </summary>
            /// <param name="zoneId"></param>
            /// <param name="ignoreAnalysis"></param>
            public void RemoveAnalysesForZoneAnyGraph(Guid zoneId, Guid ignoreAnalysis)
            {
                // need to check all tabs in the ViewSettings
                List<Guid> analysesToRemove = GetAnalysesAssociatedWithZone(zoneId, false);

                // The excluded analysis is kept, leaving its owning tab to handle it.
                if (ignoreAnalysis != Guid.Empty)
                {
                    // the exception cannot be process here, in this doctab. But it should be in the
                    // right doctab - we need the ignoreAnalysis information to known the doctab.
                    analysesToRemove.Remove(ignoreAnalysis);
                }

                foreach (Guid modelId in analysesToRemove)
                {
                    // this doctab handles the analysis
                    if (AnalysisViewSettings.Analyses.Contains(modelId))
                    {
                        RemoveAnalysis(modelId);
                    }
                    else
                    {
                        // find the one who has the analysis for that zone Id
                        IList<IAppViewSettings> selectedViews = ((AppDocBase)_hostDocument).GetViewsOfType((int)AppViewType.Graph);
                        // The analysis belongs to another graph view. If that view's tab is not
                        // built yet, deletion is deferred until it initialises; otherwise it is
                        // removed directly on that tab.
                        foreach (GraphViewSettings settings in selectedViews)
                        {
                            if (settings.AnalysisViewSettings.Analyses.Contains(modelId))
                            {
                                IDocTab displayedTab = settings.PhysicalView as IDocTab;
                                if (displayedTab == null || displayedTab.NotYetInitialized)
                                {
                                    // the doctab is not displayed and its internal data is not build yet,
                                    // we need to defer the deletion until all is operational
                                    settings.AnalysisViewSettings.RegisterAnalysisForDeletionOnNextInitialization(modelId);
                                }
                                else
                                {
                                    ((GraphTab)settings.PhysicalView).RemoveAnalysis(modelId);
                                }
                            }
                        }
                    }
                }
            }
    
            /// <summary>
            /// Remove analyses on this open doctab
            /// </summary>
            /// <param name="analysesToRemove">unordered couple of id parent id and model id</param>
            private void RemoveAnalyses(List<Guid> analysesToRemove)
            {
                if (analysesToRemove.Count > 0 && AnalysisViewSettings != null)
                {
                    foreach (Guid id in analysesToRemove)
                    {
                        RemoveAnalysis(id);
                    }
                }
            }
    
            public AnalysisViewSettings AnalysisViewSettings
            {
                get { return _analysisHelper.AnalysisViewSettings; }
            }
    
            /// <summary>
            /// Get the analyses associated with the given analysed zone. Note that it may be possible that its output zone is
            /// no more registered in this doctab, so it will not be present in the graph for now, but any modification to views
            /// may cause it to appear again.
            /// </summary>
            public List<Guid> GetAnalysesAssociatedWithZone(Guid zoneId, bool thisGraphOnly)
            {
                List<Guid> analysisList = new List<Guid>();
                if (_hostDocument != null)
                {
                    IResultsZone zone = _hostDocument.GetZone(zoneId);
                    if (zone != null && !zone.ForAnalysis)
                    {
                        List<Guid> analysesToRemove = _hostDocument.GetAnalysisIdsFromAnalysedZone(zoneId);
                        if (analysesToRemove.Count > 0)
                        {
                            analysisList.AddRange(analysesToRemove);
                        }
                        // With thisGraphOnly, analyses held by other graph views are dropped from
                        // the list. Analysis zones always give an empty list.
                        if (thisGraphOnly)
                        {
                            foreach (Guid analysisId in analysesToRemove)
                            {
                                if (!AnalysisViewSettings.Analyses.Contains(analysisId))
                                {
                                    analysisList.Remove(analysisId);
                                }
                            }
                        }
                    }
                }
                return analysisList;
            }
    
            public List<IGraphCursor> GetCursorsForModel(Guid modelId)
            {
                List<IGraphCursor> cursorList = new List<IGraphCursor>();
                if (_modelCursors.ContainsKey(modelId))
                {
                    cursorList.AddRange(_modelCursors[modelId]);
                }
                if (_secondaryModelCursors.ContainsKey(modelId))
                {
                    cursorList.AddRange(_secondaryModelCursors[modelId]);
                }
                if (_tertiaryModelCursors.ContainsKey(modelId))
                {
                    cursorList.AddRange(_tertiaryModelCursors[modelId]);
                }
                return cursorList;
            }
    
            public bool AnyAnalysesForZoneAnyGraph(Guid zoneId, Guid ignoreAnalysis)
            {
                List<Guid> analysesForZone = GetAnalysesAssociatedWithZone(zoneId, false);
                // ignoreAnalysis is not counted. If it is present, a second analysis is needed to
                // return true.
                if (analysesForZone.Contains(ignoreAnalysis))
                {
                    return analysesForZone.Count > 1;
                }
                else
                {
                    return analysesForZone.Count > 0;
                }
            }
    
            /// <summary>
            /// The method will construct the title according to the fact the data was
            /// - empty
            /// - overlay of multiple files
            /// - overlay of multiple step
            /// - single trace 
            ///
            /// If the view is temporary (from a macro viewer or a readjust viewer), the
            /// window title is complement by the name of the associated view,
            /// e.g.
            ///     untitled.tri :: (DMA Data) or
            ///     untitled.tri :: (DMA Data (macro viewer))
            /// 
            /// </summary>
            /// <returns>The title</returns>
            private string MakeTitleString()
            {
                string title;
                // Title rules: no data gives the empty name, zones from another document give the
                // file overlay name, several zones give the step overlay name, and a single zone
                // gives that zone's name.
                if (_currentNonAnalysisZoneIds.Count == 0)
                {
                    title = Resources.TabNameEmpty;
                }
                else
                {
                    if (IsFileOverlay)
                    {
                        title = Resources.TabNameFileOverlay;
                    }
                    else if (_currentNonAnalysisZoneIds.Count > 1)
                    {
                        title = Resources.TabNameStepOverlay;
                    }
                    else
                    {
                        title = _hostDocument != null ? ((IResultsZoneMain)_hostDocument.GetZone(_currentNonAnalysisZoneIds[0])).Name : string.Empty;
                    }
                }
                title = AddAssociatedNameToTitle(title);
                return title;
            }
    
            private string AddAssociatedNameToTitle(string title)
            {
                if (ViewSettings.IsTemporary)
                {
                    // An offset with no id is resolved once into an id by counting back from this
                    // view. The resolved id is stored, so the lookup does not repeat.
                    if (ViewSettings.AssociatedViewId == Guid.Empty && ViewSettings.AssociatedViewOffset > 0)
                    {
                        if (ViewSettings.AssociatedViewOffset < Doc.Views.Count)
                        {
                            int indexOfCurrentView = Doc.Views.IndexOf(ViewSettings);
                            if (indexOfCurrentView >= ViewSettings.AssociatedViewOffset)
                            {
                                // use the offset to find back the associated view - needed for cross-document copy 	
                                IAppViewSettings view = Doc.Views[indexOfCurrentView - ViewSettings.AssociatedViewOffset];
                                ViewSettings.AssociatedViewId = view.Id;
                            }
                        }
                    }
                }
    
                // Appends the associated view's title in parentheses. Nothing is added if that
                // view has no physical view.
                if (ViewSettings.AssociatedViewId != Guid.Empty)
                {
                    foreach (IAppViewSettings view in Doc.Views)
                    {
                        if (view.Id == ViewSettings.AssociatedViewId)
                        {
                            if (view.PhysicalView != null)
                            {
                                title += " (" + view.PhysicalView.Title + ")";
                                break;
                            }
                        }
                    }
                }
    
                return title;
            }
    
            private bool ZoneDisplayed(Guid zoneId)
            {
                bool found = false;
                if (this.Graph != null)
                {
                    for (int index = 0; index < this.Graph.Curves.Count; index++)
                    {
                        if (zoneId == this.Graph.Curves[index].ZoneId)
                        {
                            found = true;
                            break;
                        }
                    }
                }
                return found;
            }
    
            /// <summary>
            /// Handle the Changed event from the Results document
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void Results_Changed(object sender, MultipleEventArgs e)
            {
                // The tab's closed and running-state events both recompute whether delayed update
                // applies.
                SingleEventArgs singleMache = e.GetLastOccurrence(ResultsDocChangedType.Closed);
                if (singleMache != null)
                {
                    UpdateDelayedUpdateEnabled();
                }

                ResultsDocRunningStateChangedEventArgs runningMache = e.GetLastOccurrence(ResultsDocChangedType.RunningStateChanged) as ResultsDocRunningStateChangedEventArgs;
                if (runningMache != null)
                {
                    UpdateDelayedUpdateEnabled();
                }

                ScalarChangedEventArgs argsScalar = e.GetLastOccurrence(GeneralDataChangedTypes.ScalarChanged) as ScalarChangedEventArgs;
                if (argsScalar != null && _hostDocument != null)
                {
                    // Only a change to the scalar shown in the information text matters here. That
                    // change removes the dependent analyses.
                    if (this.Graph.InformationText.SampleScalarId == argsScalar.ScalarId)
                    {
                        InformationTextScalarChanged();
                    }
                }
            }

            public bool IsFileOverlay
            {
                get
                {
                    bool foundThis = false;
                    if (_hostDocument != null)                  // TSUN-565: could be an orphan open macro viewer window
                    {
                        foreach (Guid zoneId in _currentNonAnalysisZoneIds)
                        {
                            // True as soon as any displayed non-analysis zone belongs to a
                            // document other than the host.
                            if (!_hostDocument.ContainsZone(zoneId))
                            {
                                foundThis = true;
                            }
                        }
                    }
                    return foundThis;
                }
            }
    
            /// <summary>
            /// Occurs when the graph is clicked - for ensuring relevant tool windows are displayed when a variable is selected.
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void Graph_MouseClick(object sender, MouseEventArgs e)
            {
                if (IsVariableAdjustMode)
                {
                    _variablesHelper.IsVariableAdjustMode = false;
                }
            }
    
            /// <summary>
            /// Get some double click events for doing some interesting things - may need to handle more than one at a time,
            /// use a list.
            /// </summary>
            /// <remarks> This event is called when any part of the graph is double-clicked and allows the action to be canceled </remarks>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void Graph_GraphMouseDoubleClick(object sender, GraphDoubleClickEventArgs e)
            {
                try
                {
                    // First look for a Wizard in the WizardStepEnQueuedForRemoval cursor state
                    AnalysisModel activeWizard = ActiveWizardModel;
                    // Only a wizard that is queued for removal, including in preview mode, takes
                    // cursor placement by double-click.
                    if (activeWizard != null && (activeWizard.State == AnalysisStepState.WizardStepEnqueuedForRemoval ||
                                                 activeWizard.State == AnalysisStepState.PreviewingEnqueuedForRemoval))
                    {
                        // Successive double-clicks on the same wizard step through its enabled X
                        // cursors in turn, wrapping back to the first after the last.
                        int triggerIndex = (activeWizard.Id == _cursorDoubleClickModelId) ? _cursorNextDoubleClickIndex : 0;
                        if (triggerIndex >= activeWizard.XCursorParametersEnabled.Count)
                        {
                            triggerIndex = 0;
                        }

                        IAxisConvert axis = _selectedXAxis as IAxisConvert;
                        if (axis != null)
                        {
                            Guid varId = _selectedXAxis.GetDisplayedVariableWithOverride(0).Id;
                            // The mouse X is converted from screen position to base value, then to
                            // axis value, then to display value, the coordinate that
                            // CursorXPosition uses.
                            double pos = axis.DisplayPositionToBaseValue(e.MouseArgs.X, varId);
                            pos = axis.BaseValueToAxisValue(pos, varId);
                            pos = axis.AxisValueToDisplayValue(pos, varId);

                            List<IGraphCursor> cursors = _modelCursors[activeWizard.Id];
                            if (triggerIndex < activeWizard.XCursorParametersEnabled.Count)
                            {
                                cursors[activeWizard.XCursorParametersEnabled[triggerIndex]].CursorXPosition = pos;
                            }
                            _cursorNextDoubleClickIndex = triggerIndex + 1;
                            _cursorDoubleClickModelId = activeWizard.Id;
                            // Cancel stops the graph's default double-click handling once a cursor
                            // has been placed.
                            e.Cancel = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Medium, 10573, Resources.GraphMouseDoubleClickFailed, ex, false);
                }
            }
    
            /// <summary>
            /// Intercept the start of a text edit so that any text editor is displayed in the correct miniview tool window.
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void Graph_InlineEditStateChanged(object sender, GraphInlineEditEventArgs e)
            {
                if (e.ObjectBeingEdited != null)
                {
                    string name = GetObjectContextMenuName(e.ObjectBeingEdited);
                    ContextMenus.Graph_InlineEditStateChanged(e, ContextMenus.GetMiniToolWindowName(name));

                    // Force a document dirty at this point so both a user-generated, and a Scripted text edit have the same
                    // semantic - the dirty flag is raised when the edit starts
                    if (!ReferenceEquals(e.ObjectBeingEdited, this.Graph.Legend))
                    {
                        RegisterDocumentDirty();
                    }
                }
            }
            
            private void InformationTextAction(string command)
            {
                // If the user cancels the warning, no analyses are removed and the command is not
                // run.
                bool userDoesNotCancel = GraphTabInformationTextAction.InformationTextWarnUser(this);

                if (userDoesNotCancel)
                {
                    List<Guid> analysesToRemove = GraphTabInformationTextAction.GetAssociatedAnalyses(this);
                    if (analysesToRemove.Count > 0)
                    {
                        RemoveAnalyses(analysesToRemove);
                    }
                    this.Graph.HandleCmd(new MenuItemWrapper(command));
                }
            }
    
            private void InformationTextScalarChanged()
            {
                List<Guid> analysesToRemove = GraphTabInformationTextAction.GetAssociatedAnalyses(this);
                if (analysesToRemove.Count > 0)
                {
                    RemoveAnalyses(analysesToRemove);
                }
                this.Graph.InformationText.ForceUpdate();
            }
    
            public void DoShowAllAnalyses()
            {
                foreach (IAnnotation annotation in this.Graph.Annotations)
                {
                    if (annotation.ShouldBeHidden)
                    {
                        annotation.ShouldBeHidden = false;
                    }
                }

                foreach (IGraphResultsMatrix curve in this.Graph.Curves)
                {
                    if (curve.IsSpecialCurve)
                    {
                        curve.Displayed = true;
                        this.Graph.ShowOrHideCurve(curve.MatrixId, true);
                    }
                }

                this.Graph.ForceRegenerateBitmap(RequireRegenerateBitmap.CurvesOnly);
                this.Graph.Refresh();
            }
    
            private void DoHideAllAnalyses()
            {
                foreach (IAnnotation annotation in this.Graph.Annotations)
                {
                    if (annotation.Visible)
                    {
                        annotation.ShouldBeHidden = true;
                    }
                }

                foreach (IGraphResultsMatrix curve in this.Graph.Curves)
                {
                    if (curve.IsSpecialCurve)
                    {
                        curve.Displayed = false;
                        this.Graph.ShowOrHideCurve(curve.MatrixId, false);
                    }
                }

                this.Graph.ForceRegenerateBitmap(RequireRegenerateBitmap.CurvesOnly);
                this.Graph.Refresh();
            }
    
        #endregion

        #region From the EuphylliaAppWrap

            public bool DelayedUpdateEnabled
            {
                get
                {
                    return this.Graph != null && this.Graph.DelayedUpdateEnabled;
                }
                private set
                {
                    if (this.Graph != null)
                    {
                        if (this.Graph.DelayedUpdateEnabled != value)
                        {
                            this.Graph.DelayedUpdateEnabled = value;
                            if (this.Graph.DelayedUpdateEnabled)
                            {
                                StartDelayedUpdate();
                            }
                            else
                            {
                                StopDelayedUpdate(true);
                            }
                        }
                    }
                }
            }
    
            private void StartDelayedUpdate()
            {
                if (this.Graph != null)
                {
                    // The delay only grows here, never shrinks. It is raised only when a single
                    // draw takes longer than the current delay, so redraws never queue up behind
                    // each other.
                    if (this.Graph.MaxDrawTime > DelayTime * 1000)
                    {
                        // Rounds the worst draw time up to whole seconds in steps of 5, plus one
                        // step. Example: MaxDrawTime 12400 ms gives round(2.48) = 2, plus 1, so
                        // DelayTime becomes 15 seconds.
                        DelayTime = ((int)Math.Round(this.Graph.MaxDrawTime / 1000.0 / 5.0) + 1) * 5;
                    }
                    // Splits DelayTime seconds into hours, minutes and seconds for the TimeSpan.
                    // Example: 3725 gives 1 h, 2 min, 5 s.
                    int second = DelayTime % 60;
                    int minute = (DelayTime / 60) % 60;
                    int hour = DelayTime / 3600;
                    MainApp.App.IdleScheduler.AddClientForIdleProcessing(IdleProcessType.GraphDrawingTime, new TimeSpan(hour, minute, second), OnDelayedUpdate);
                }
            }
    
            /// <summary>
            /// Calls DelayedUpdate() on this graph tab
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void OnDelayedUpdate(object sender, EventArgs e)
            {
                try
                {
                    // A zone change held back while delayed update was on is applied now, forced
                    // past the deferral check. The document is flagged dirty because the change
                    // came from the user.
                    if (_deferredZoneChanged)
                    {
                        OnZoneChanged(true, true);
                    }

                    if (this.Graph != null)
                    {
                        // Update the window title if we are tracking a scalar which might have changed
                        base.Title = MakeTitleString();

                        this.Graph.OnDelayedUpdate();

                        // If the last draw was slower than the current delay, re-register with the
                        // idle scheduler so the longer interval computed in StartDelayedUpdate
                        // takes effect.
                        if (this.Graph.MaxDrawTime > DelayTime * 1000)
                        {
                            StopDelayedUpdate(false);
                            StartDelayedUpdate();
                        }
                    
                        _derivativeHelper.CheckIfNeedToUpdateDerivatives();
                    }
                }
                catch (Exception ex)
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Medium, 10559, Resources.DelayedUpdateFailed, ex, false);
                }
            }
    
            private void StopDelayedUpdate(bool flushToGraph)
            {
                // Clear the deferral first, so the forced OnZoneChanged below runs in full and a
                // later idle tick does not replay it.
                _deferredZoneChanged = false;

                if (flushToGraph && this.Graph != null)
                {
                    // When delayed update is switched off, pending zone changes are flushed at
                    // once. The document is not flagged dirty because this is a structural change,
                    // not a user edit.
                    OnZoneChanged(false, true);
                    this.Graph.OnDelayedUpdateStateChanged();
                }
                MainApp.App.IdleScheduler.RemoveClientForIdleProcessing(OnDelayedUpdate);
            }
        
        #endregion

    #endregion

        #region IGraphAxisDefaults

        public GraphAxisDefaultsCollection LoadAxisSettings()
        {
            GraphDataProcedureSettings settings = new GraphDataProcedureSettings();            
            // Returns null when no stored procedure settings could be loaded.
            if (GraphSettingsSupport.LoadDataProcedureSettings(Results, settings))
            {
                return settings.AxisSettings;
            }

            return null;
        }

        public void SaveAxisSettings(GraphAxisDefaultsCollection axisSettings)
        {
            if (_viewSettingsHandler != null)
            {
                _viewSettingsHandler.SaveAxisSettings(axisSettings, Results);
            }
        }

        public VariableDisplayCollection GetAvailableVariables(bool extendedList)
        {
            // Base method provides engineering modes - we don't use them since the axis in the tab is independent of the graph
            return new VariableDisplayCollection();    
        }
    
        public void RemoveUnsupportedVariables(ref VariableDisplayCollection variables)
        {
            CheckParameter.ForNull(variables, null);
    
            // Additional filter for special levels - we disable variables from the operator instead!
            if (EuphylliaAppWrap.Instance.UserLevel != UserLevels.Operator)
            {
                for (int i = variables.Count - 1; i >= 0; i--)
                {
                    IVariable var = variables[i] as IVariable;
                    if (var != null)
                    {
                        if (var.EngineeringModeOnly)
                        {
                            variables.RemoveAt(i);
                        }
                    }
                }
            }
        }

        public bool UserDefaultsFileExists
        {
            get
            {
                if (Results != null)
                {
                    // Returns false when settings cannot be stored for Results, without looking
                    // for the file.
                    if (!CanStoreDataProcedureSettings(Results))
                    {
                        return false;
                    }
                    else
                    {
                        string fileName = GetDataProcedureSettingsFileName(Results);
                        return File.Exists(fileName);
                    }
                }
                return false;
            }
        }

        public static bool CanStoreDataProcedureSettingsForZone(IResultsZone results)
        {
            return CanStoreDataProcedureSettings(results);
        }
    
        public bool CanStoreDataProcedureSettingsForMainZone()
        {
            return CanStoreDataProcedureSettings(Results);
        }

        #endregion

        #region Interfaces for interactions with the crosshair functionality - some of these still may be useful

        private bool IsVariableAdjustMode
        {
            get
            {
                return _variablesHelper != null && _variablesHelper.IsVariableAdjustMode;
            }
        }

        #endregion

        #region Wizard display interaction with plugins

        public bool PreventInformingModelOfCursorMovement { get; set; }

        #endregion
        
        private AnalysisModel ActiveWizardModel
        {
            get
            {
                AnalysisModel returnModel = null;
                // If several wizards qualify, the last one in AnalysisModelIds wins.
                foreach (Guid modelId in AnalysisModelIds)
                {
                    AnalysisModel model = GetAnalysis(modelId);
                    if (model != null && model.IsWizard && 
                        (model.State == AnalysisStepState.NewStepPendingCompletion ||					// first time creation
                         model.State == AnalysisStepState.WizardStepIsActive ||							// other interaction
                         model.State == AnalysisStepState.WizardStepEnqueuedForRemoval ||				// add-this-step was hit, but OK was not
                         model.State == AnalysisStepState.PreviewingEnqueuedForRemoval ||				// same but for preview mode
                         model.State == AnalysisStepState.PeakCalibration))
                    {
                        returnModel = model;
                    }
                }
                return returnModel;
            }
        }

        public List<Guid> SelectedYVariablesId
        {
            get { return _selectedYVariablesId; }
        }

        public List<IAxis> SelectedYAxes
        {
            get { return _selectedYAxes; }
        }

        public Guid SelectedXVariableId
        {
            get { return _selectedXVariableId; }
        }

        public IAxis SelectedXAxis
        {
            get { return _selectedXAxis; }
        }

        public Guid SelectedZoneId
        {
            get
            {
                return _selectedZoneId;
            }
            set
            {
                _selectedZoneId = value;
            }
        }

        public List<Guid> CurrentNonAnalysisZoneIds
        {
            get { return _currentNonAnalysisZoneIds; }
        }

        public GraphVariablesHelper VariablesHelper
        {
            get { return _variablesHelper; }
        }

        public AnalysisModel GetAnalysis(Guid modelId)
        {
            return _hostDocument != null ? _hostDocument.GetAnalysis(modelId) : null;
        }
}
