/*
 * Keeps the graph tab in step with the analysis models it shows, and removes an analysis with
 * everything the tab built for it. Model events such as parameter, cursor list, label, appearance,
 * point value and pass/fail changes are routed to update methods that move and name the x cursors,
 * set shading and curve colours, make output zones and additional data visible, and mark curves
 * half grey. The per-model state is held in dictionaries keyed by model Id: primary, secondary and
 * tertiary cursor lists, shading lists and analysed curves. _ignoreAnalysisParameterChanged is
 * raised while this tab writes secondary or tertiary cursor positions itself, so
 * model_ParameterChanged returns early during those writes. Removal unsubscribes the handlers,
 * drops the per-model entries under a graph lock, writes a results log record and deletes result
 * zones tied to the model; the file also builds a summary results document and answers whether a
 * merge by time is possible.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Cursor;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using Trios.Analysis;
using Trios.Graph;

namespace Trios.DocTabs
{
    /// <summary>
    /// A tab for displaying a graph of the data from a view
    /// </summary>
    public partial class GraphTab : ResultsTabBase, IViewPreferences, IPropertiesView,
        CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IHasPointData, IGraphAxisDefaults, IAnalyseableView,
        IAppView, ICmdConsumer, IEditableView, CalroVex.Common.PublicInterfaces.Utils.Interfaces.IPrintableView,
        ISelectableView, Trios.Analysis.TTS.IHasTTSView, IImageExportSupport, IViewSelectionText,
        CalroVex.RibbonSupport.ICmdConsumerExtended, IViewInitialized, IAnalyseVariables,
        CalroVex.Common.RenmeDor.PyThunk.IGraphTabHelper, IGraphCommandAllowedHandler
    {
        #region Event Handlers

        /// <summary>
        /// Model_s the parameter changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="AnalysisModelParameterChangedEventArgs"/> instance containing the event data.</param>
        public void model_ParameterChanged(object sender, AnalysisModelParameterChangedEventArgs e)
        {
            // Every exception is logged without a dialog rather than passed back to the model that
            // raised the event.
            try
            {
                // Returns while this tab is writing cursor positions itself, and does not process
                // changes raised from a non-UI thread; the cursor list handlers instead marshal
                // such calls with BeginInvoke.
                if (_ignoreAnalysisParameterChanged || InvokeRequired)
                {
                    return;
                }
                // Senders that are not AnalysisModel, and models whose step has failed, leave the
                // graph untouched.
                var analysisModel = sender as AnalysisModel;
                if (analysisModel == null || analysisModel.State == AnalysisStepState.Failed)
                {
                    return;
                }
                try
                {
                    // Redraw is suspended so that the cursor, zone, shading and variable changes
                    // below repaint once; the matching ResumeRedraw is in the finally block, so it
                    // runs even if a step throws.
                    Graph.SuspendRedraw();
                    if (e.Type == AnalysisParameterType.XCursors)
                    {
                        // The event index must lie below XCursorCount, so it addresses a primary
                        // cursor; secondary and tertiary cursors are refreshed by their own cursor
                        // list handlers.
                        if ((_modelCursors.ContainsKey(analysisModel.Id) || _secondaryModelCursors.ContainsKey(analysisModel.Id) ||
                        _tertiaryModelCursors.ContainsKey(analysisModel.Id)) &&
                            e.Index < analysisModel.XCursorCount)
                        {
                            CheckParameter.ForNull(analysisModel.AnalysedAxes[0] as IAxisConvert);
                            // The x position is converted in two stages: when NeedGraphValues[0]
                            // is true the stored parameter is already in axis units, otherwise
                            // BaseValueToAxisValue converts it first; AxisValueToDisplayValue then
                            // turns the axis value into the display value the cursor uses.
                            if (analysisModel.AnalysedAxes[0] is IAxisConvert responseValueConverter)
                            {
                                _modelCursors[analysisModel.Id][e.Index].CursorXPosition =
                                    responseValueConverter.AxisValueToDisplayValue(
                                    analysisModel.NeedGraphValues[0] ? analysisModel.GetParameter(AnalysisParameterType.XCursors, e.Index) :
                                    responseValueConverter.BaseValueToAxisValue(analysisModel.GetParameter(AnalysisParameterType.XCursors, e.Index), analysisModel.AnalysedXVariable), 
                                        analysisModel.AnalysedXVariable);
                            }
                        }
                    }

                    // Read once; when there are no data settings the zone step is skipped
                    // entirely.
                    var ds = GraphDataSettings;
                    //Making the newly added output zone ids visible
                    if (ds != null)
                    {
                        var idList = analysisModel.OutputZoneIds;
                        // Each output zone of the model is added only when the settings do not yet
                        // contain it, so repeated parameter events never add a zone twice.
                        foreach (Guid id in idList)
                        {
                            if (!GraphDataSettings.ContainsZone(id))
                            {
                                GraphDataSettings.AddZone(id);
                                // While analysis settings are displayed, a new zone also joins the
                                // non-grey list so its curves are not drawn greyed out; a null
                                // list is left alone.
                                if (_analysisHelper.SettingsDisplayed && Graph.Curves.NonGreyCurveZoneIds != null)
                                {
                                    Graph.Curves.NonGreyCurveZoneIds.Add(id);
                                }
                            }
                        }
                    }
                    
                    // Appearance and shading are refreshed only in the end states listed here; a
                    // model still running leaves them as they are.
                    if (analysisModel.State == AnalysisStepState.Finished ||
                        analysisModel.State == AnalysisStepState.FailedPostStore ||
                        analysisModel.State == AnalysisStepState.ResultsLost ||
                        analysisModel.State == AnalysisStepState.ExecutionCancelled)
                    {
                        //only update the shading if we are not preventing it by setting
                        //this flag
                        if (!PreventInformingModelOfCursorMovement)
                        {
                            // Uses the default updateShading of true, so shading is recomputed
                            // from the model.
                            UpdateAnalysisModelAppearance(analysisModel);
                        }
                    }

                    //make any new additional data zones visible
                    //We do this currently in the parameter changed because this is where we know
                    //we must be finished creating our preview step results which won't exist in the output zones
                    //until the step is finished
                    if (analysisModel.GetIsAdditionalDataPresent(0) && analysisModel.ShowAdditionalData)
                    {
                        for (int i = 0; i < analysisModel.AdditionalDataCount; i++)
                        {
                            var adVariable = analysisModel.GetAdditionalDataVariable(i);
                            // Only variables not yet displayed are added, so a second event for
                            // the same model adds nothing new.
                            if (!IsYVariableDisplayed(adVariable))
                            {
                                // Set before DisplayedVariables is modified, so the flag is
                                // already in place when that change takes effect.
                                _dontCancelAnalysisOnVariableChange = true;
                                // Each new additional-data variable goes onto whichever y axis
                                // MostFreeYAxis picks at that moment.
                                var mostYAxis = MostFreeYAxis;
                                mostYAxis.DisplayedVariables.Add(adVariable);
                            }
                        }

                        //Make additional data curve half grey while in Analysis Mode
                        SetHalfGreyVariableIds(analysisModel);
                    }

                }
                finally
                {
                    // Paired with SuspendRedraw above; runs on every path out of the inner try.
                    Graph.ResumeRedraw();
                }
            }
            catch (Exception bx)
            {
                // Logged only; the user sees no dialog.
                MainAppNotify.NotifyNoDialog(NotificationLevel.Log, (ushort)10581, Properties.Resources.GraphModelParameterChangedFailed, bx);
            }
        }

        /// <summary>
        /// Model_s the cursor list changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="AnalysisModelCursorListChangedEventArgs"/> instance containing the event data.</param>
        private void model_CursorListChanged(object sender, EventArgs e)
        {
            try
            {
                // Cursor list events can arrive off the UI thread; BeginInvoke queues the update
                // on the UI thread and returns at once, so an exception inside the queued call is
                // not caught by this try.
                if (InvokeRequired)
                {
                    BeginInvoke(new CursorListChangedDelegate(CursorListChanged), sender, e);
                }
                else
                {
                    // On the UI thread the update runs immediately.
                    CursorListChanged(sender, e);
                }
            }
            catch (Exception bx)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Log, (ushort)10580, Properties.Resources.GraphModelCursorListChangedFailed, bx);
            }
        }

        /// <summary>
        /// Model_s the secondary cursor list changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="AnalysisModelCursorListChangedEventArgs"/> instance containing the event data.</param>
        private void model_SecondaryCursorListChanged(object sender, EventArgs e)
        {
            try
            {
                // Same marshalling as the primary cursor list handler, but it ends in the
                // secondary cursor update.
                if (InvokeRequired)
                {
                    BeginInvoke(new CursorListChangedDelegate(SecondaryCursorListChanged), sender, e);
                }
                else
                {
                    SecondaryCursorListChanged(sender, e);
                }
            }
            catch (Exception bx)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Log, (ushort)10582, Properties.Resources.GraphModelSecondaryCursorListChangedFailed, bx);
            }
        }

        /// <summary>
        /// Model_s the tertiary cursor list changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="AnalysisModelCursorListChangedEventArgs"/> instance containing the event data.</param>
        private void model_TertiaryCursorListChanged(object sender, EventArgs e)
        {
            try
            {
                // Same marshalling as the primary cursor list handler, but it ends in the tertiary
                // cursor update.
                if (InvokeRequired)
                {
                    BeginInvoke(new CursorListChangedDelegate(TertiaryCursorListChanged), sender, e);
                }
                else
                {
                    TertiaryCursorListChanged(sender, e);
                }
            }
            catch (Exception bx)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Log, (ushort)10582, Properties.Resources.GraphModelSecondaryCursorListChangedFailed, bx);
            }
        }

        /// <summary>
        /// Cursors the list changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="AnalysisModelCursorListChangedEventArgs"/> instance containing the event data.</param>
        private void CursorListChanged(object sender, EventArgs e)
        {
            // The sender is taken as the model whose primary cursor list changed.
            var ams = sender as AnalysisModel;
            UpdateAnalysisModelCursorVisibility(ams);
        }

        /// <summary>
        /// Secondaries the cursor list changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="AnalysisModelCursorListChangedEventArgs"/> instance containing the event data.</param>
        private void SecondaryCursorListChanged(object sender, EventArgs e)
        {
            // The sender is taken as the model whose secondary cursor list changed.
            var ams = sender as AnalysisModel;
            UpdateAnalysisModelSecondaryCursorVisibility(ams);
        }

        /// <summary>
        /// Tertiaries the cursor list changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="AnalysisModelCursorListChangedEventArgs"/> instance containing the event data.</param>
        private void TertiaryCursorListChanged(object sender, EventArgs e)
        {
            // The sender is taken as the model whose tertiary cursor list changed.
            var ams = sender as AnalysisModel;
            UpdateAnalysisModelTertiaryCursorVisibility(ams);
        }

        /// <summary>
        /// Update visibility of cursors for the model
        /// </summary>
        /// <param name="model"></param>
        private void UpdateAnalysisModelCursorVisibility(AnalysisModel model)
        {
            // Primary cursors are only refreshed here, never created; a model with no entry in
            // _modelCursors is ignored.
            if (_modelCursors.ContainsKey(model.Id))
            {
                try
                {
                    // Redraw is suspended for the loop and resumed in the finally block, so the
                    // graph repaints once.
                    Graph.SuspendRedraw();
                    var xCursorCount = model.XCursorCount;
                    var visibleCursorIndexes = model.XCursorParametersEnabled;
                    var toolTips = model.XCursorParametersTooltip;
                    var cursorList = _modelCursors[model.Id];

                    // The cursor list must hold at least XCursorCount entries. Cursor i is visible
                    // only if i is in XCursorParametersEnabled.
                    for (int i = 0; i < xCursorCount; i++)
                    {
                        cursorList[i].Visible = visibleCursorIndexes.Contains(i);
                        // Tooltips shorter than the cursor count give an empty name; e.g. 3
                        // cursors and 2 tooltips leave cursor 2 unnamed.
                        cursorList[i].Name = i < toolTips.Length ? toolTips[i] : string.Empty;
                    }
                }
                finally
                {
                    Graph.ResumeRedraw();
                }
            }
        }

        /// <summary>
        /// Update visibility of secondary cursors for the model
        /// </summary>
        /// <param name="model"></param>
        private void UpdateAnalysisModelSecondaryCursorVisibility(AnalysisModel model)
        {
            // The first secondary cursor list change for a model creates its secondary cursors;
            // later changes refresh the existing ones.
            if (!_secondaryModelCursors.ContainsKey(model.Id))
            {
                CreateSecondaryAnalysisXCursors(model);
            }
            else
            {
                // Unlike the primary update, no redraw suspension is applied here.
                var xCursorCount = model.SecondaryXCursorCount;
                var visibleCursorIndexes = model.SecondaryXCursorParametersEnabled;
                var toolTips = model.SecondaryXCursorParametersTooltip;
                var cursorList = _secondaryModelCursors[model.Id];

                for (int i = 0; i < xCursorCount; i++)
                {
                    cursorList[i].Visible = visibleCursorIndexes.Contains(i);
                    // Tooltips are indexed directly, so the tooltip array must have at least
                    // SecondaryXCursorCount entries.
                    cursorList[i].Name = toolTips[i];
                    // Only visible cursors are repositioned; hidden ones keep their last position.
                    if (visibleCursorIndexes.Contains(i))
                    {
                        CheckParameter.ForNull(model.AnalysedAxes[0] as IAxisConvert);
                        if (model.AnalysedAxes[0] is IAxisConvert responseValueConverter)
                        {
                            // While the flag is up, any ParameterChanged raised during the
                            // position write returns early in model_ParameterChanged, so the write
                            // is not processed as a model change.
                            _ignoreAnalysisParameterChanged = true;
                            // The XCursors parameters hold the primary cursors in the first
                            // XCursorCount*2 slots, then the secondary cursors; e.g. XCursorCount
                            // 2 puts secondary cursor 1 at index 2*2+1 = 5. The same two-stage
                            // axis and display conversion as for primary cursors is applied.
                            cursorList[i].CursorXPosition = responseValueConverter.AxisValueToDisplayValue(
                                model.NeedGraphValues[0] ? model.GetParameter(AnalysisParameterType.XCursors, model.XCursorCount*2+i) :
                                responseValueConverter.BaseValueToAxisValue(model.GetParameter(AnalysisParameterType.XCursors, model.XCursorCount * 2 + i), model.AnalysedXVariable), model.AnalysedXVariable);

                            _ignoreAnalysisParameterChanged = false;
                        }
                    }

                }
            }

        }

        /// <summary>
        /// Update visibility of tertiary cursors for the model
        /// </summary>
        /// <param name="model"></param>
        private void UpdateAnalysisModelTertiaryCursorVisibility(AnalysisModel model)
        {
            // The first tertiary cursor list change for a model creates its tertiary cursors;
            // later changes refresh the existing ones.
            if (!_tertiaryModelCursors.ContainsKey(model.Id))
            {
                CreateTertiaryAnalysisXCursors(model);
            }
            else
            {
                var xCursorCount = model.TertiaryXCursorCount;
                var visibleCursorIndexes = model.TertiaryXCursorParametersEnabled;
                var toolTips = model.TertiaryXCursorParametersTooltip;
                var cursorList = _tertiaryModelCursors[model.Id];

                for (int i = 0; i < xCursorCount; i++)
                {
                    cursorList[i].Visible = visibleCursorIndexes.Contains(i);
                    // Tooltips are indexed directly, so the tooltip array must have at least
                    // TertiaryXCursorCount entries.
                    cursorList[i].Name = toolTips[i];
                    if (visibleCursorIndexes.Contains(i))
                    {
                        CheckParameter.ForNull(model.AnalysedAxes[0] as IAxisConvert);
                        if (model.AnalysedAxes[0] is IAxisConvert responseValueConverter)
                        {
                            _ignoreAnalysisParameterChanged = true;
                            // Tertiary parameters follow the primary block and the secondary
                            // cursors; e.g. XCursorCount 2 and SecondaryXCursorCount 3 put
                            // tertiary cursor 0 at index 2*2+3+0 = 7.
                            cursorList[i].CursorXPosition = responseValueConverter.AxisValueToDisplayValue(
                                model.NeedGraphValues[0] ? model.GetParameter(AnalysisParameterType.XCursors, model.XCursorCount * 2 + model.SecondaryXCursorCount + i) :
                                responseValueConverter.BaseValueToAxisValue(model.GetParameter(AnalysisParameterType.XCursors, model.XCursorCount * 2 + model.SecondaryXCursorCount + i), model.AnalysedXVariable), model.AnalysedXVariable);
                            _ignoreAnalysisParameterChanged = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Model_s the label visibility changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="AnalysisModelLabelVisibilityChangedEventArgs"/> instance containing the event data.</param>
        private void model_LabelVisibilityChanged(object sender, EventArgs e)
        {
            try
            {
                // Only the label is refreshed; cursors and shading are left alone.
                var ams = sender as AnalysisModel;
                UpdateAnalysisLabel(ams);
            }
            catch (Exception bx)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Log, (ushort)10583, Properties.Resources.GraphModelLabelVisibilityChangedFailed, bx);
            }
        }
        
        /// <summary>
        /// Model_s the appearance changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="AnalysisModelAppearanceChangedEventArgs"/> instance containing the event data.</param>
        private void model_AppearanceChanged(object sender, EventArgs e)
        {
            try
            {
                // An appearance change refreshes shading, label and special curve colour together.
                var ams = sender as AnalysisModel;
                UpdateAnalysisModelAppearance(ams);
            }
            catch (Exception bx)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Log, (ushort)10584, Properties.Resources.GraphModelAppearanceChangedFailed, bx);
            }
        }

        /// <summary>
        /// Model_s the point values or pass/fail definitions changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void model_PointValuesOrPassFailChanged(object sender, EventArgs e)
        {
            try
            {
                // Point calculations and pass/fail definitions share this handler, and both lead
                // to a full appearance refresh.
                var ams = sender as AnalysisModel;
                UpdateAnalysisModelAppearance(ams);
            }
            catch (Exception bx)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Log, (ushort)10585, Properties.Resources.GraphModelPointValuesChangedFailed, bx);
            }
        }

        #endregion Event Handlers

        #region Graph Update Functions

        /// <summary>
        /// Updates the analysis model appearance.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="updateShading">if set to <c>true</c> [update shading].</param>
        public void UpdateAnalysisModelAppearance(AnalysisModel model, bool updateShading = true)
        {
            // Redraw is suspended only when graph events are not already suspended; the finally
            // block checks the same condition, so a suspension is always matched by a resume and a
            // refresh.
            try
            {
                if (!Graph.SuspendEvents)
                {
                    Graph.SuspendRedraw();
                }

                var dataSettings = GraphDataSettings;
                // With a null model or no data settings nothing is updated, but the redraw pairing
                // in finally still runs.
                if (model != null && dataSettings != null)
                {
                    // Shading is touched only for models with an entry in _modelShading that holds
                    // a List<IShading>.
                    if (_modelShading.ContainsKey(model.Id))
                    {
                        if (_modelShading[model.Id] is List<IShading> shadingList)
                        {
                            if (updateShading)
                            {
                                // The out arrays are parallel, so entry i of each array describes
                                // shadingList[i]. The shading list must hold at least
                                // shadingStart.Length items, and a null start array leaves the
                                // shading unchanged.
                                model.GetShading(out double[] shadingStart, out double[] shadingEnd, out int[] shadingColors, out bool[] shadingVisible,
                                    out List<int>[] shadedCombinations);
                                if (shadingStart != null)
                                {
                                    var l = shadingStart.Length;
                                    for (int i = 0; i < l; i++)
                                    {
                                        shadingList[i].SetStartPosition(shadingStart[i], shadingEnd[i]);
                                        // Colours arrive as packed ARGB integers.
                                        shadingList[i].FillColor = Color.FromArgb(shadingColors[i]);
                                        shadingList[i].Visible = shadingVisible[i];
                                    }
                                }
                            }
                            else
                            {
                                // Passing updateShading false hides every shading band of the
                                // model instead of recomputing it.
                                foreach (var t in shadingList)
                                {
                                    t.Visible = false;
                                }
                            }
                        }
                    }

                    // The label is refreshed whether or not the model has shading.
                    UpdateAnalysisLabel(model);
                    // Special curve settings are keyed by the index written in invariant culture,
                    // e.g. index 3 is looked up as "3"; when found, the curve takes the model's
                    // LinesColor.
                    var curveSetting = graphPanel.Graph.CurvesDisplaySettings.SpecialCurves.Find(model.Appearance.GraphSpecialCurveIndex.ToString(CultureInfo.InvariantCulture));
                    if (curveSetting != null)
                    {
                        curveSetting.Color = model.Appearance.LinesColor;
                    }

                }
            }
            finally
            {
                if (!Graph.SuspendEvents)
                {
                    // Refresh forces a repaint after the resume, so the new shading and colours
                    // appear at once.
                    Graph.ResumeRedraw();
                    Graph.Refresh();
                }
            }
        }

        /// <summary>
        /// Sets the half grey point range.
        /// </summary>
        /// <param name="model">The model.</param>
        public void SetHalfGreyPointRange(AnalysisModel model)
        {
            // Only models whose step is a WizardStep have a point range; other models leave the
            // half-grey state as it is.
            if (model != null && model.Step is WizardStep wizardStep)
            {
                // Asks for the original point numbers spanned by cursor indexes 0 to XCursorCount
                // - 1.
                var pr = wizardStep.GetXIndexRangeOriginalPointNumbers(0, model.XCursorCount - 1, true);
                if (pr.Length != 0)
                {
                    // The variable ids are set before the range, and only when the range is not
                    // empty.
                    SetHalfGreyVariableIds(model);
                    Graph.Curves.HalfGreyPointRange = pr;
                }
            }
        }

        /// <summary>
        /// Sets the half grey variables ids.
        /// </summary>
        /// <param name="model">The model.</param>
        public void SetHalfGreyVariableIds(AnalysisModel model)
        {
            // Starts from the model's analysed variables and appends each additional-data variable
            // that is not Guid.Empty.
            var list = model.AnalysedVariables;
            for (var i = 0; i < model.AdditionalDataCount; i++)
            {
                if (model.GetAdditionalDataVariable(i) != Guid.Empty)
                {
                    list.Add(model.GetAdditionalDataVariable(i));
                }
            }

            var count = list.Count;

            // The graph list is replaced when it is null, when its count differs, or when its last
            // id differs; e.g. existing [a, b] against new [a, c] is replaced because the last ids
            // differ.
            if (Graph.Curves.HalfGreyVariableIds == null || Graph.Curves.HalfGreyVariableIds.Count != count
                || (count > 0 && Graph.Curves.HalfGreyVariableIds[count - 1] != list[count - 1]))
            {
                Graph.Curves.HalfGreyVariableIds = list;
            }
        }

        /// <summary>
        /// Updates the overlay graph line colors.
        /// </summary>
        private void UpdateAllAnalysisAnalysedCurveColors()
        {
            // Works only while the graph lock is held; when LockGraph returns null nothing is
            // updated, and UnlockGraph in finally still receives the null lock.
            IGraphLock graphLock = null;
            try
            {
                graphLock = Graph.LockGraph(GraphSuspendRedraw.SuspendRegenerateObjectsAndRedraw);
                if (graphLock != null)
                {
                    for (var i = 0; i < AnalysisViewSettings.AnalysisCount; i++)
                    {
                        // Analyses that GetAnalysis cannot resolve are skipped.
                        var ams = GetAnalysis(AnalysisViewSettings.Analyses[i]);
                        if (ams != null)
                        {
                            // A curve manipulator recomputes its own colour; for any other
                            // analysis the colour is copied from the analysed curve on the graph
                            // into the model's appearance, so the colour flows from graph to
                            // model.
                            if (ams is CurveManipulator cm)
                            {
                                cm.UpdateCurveColor();
                            }
                            else
                            {
                                var crv = GetAnalysedCurve(ams);
                                if (crv != null)
                                {
                                    ams.Appearance.CurveColor = crv.CurveColor;
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                Graph.UnlockGraph(graphLock);
            }
        }

        /// <summary>
        /// Removes the analysis.
        /// </summary>
        /// <param name="modelId">The model identifier.</param>
        public void RemoveAnalysis(Guid modelId)
        {
            // An unknown id, a missing host document or a model whose OriginalTypeId is
            // TGAKineticsConversionLevel makes the call do nothing.
            var model = GetAnalysis(modelId);

            if (model != null && _hostDocument != null && model.OriginalTypeId != AnalysisModels.TGAKineticsConversionLevel)
            {

                IGraphLock graphLock = null;

                try
                {
                    // Annotation logging is paused for the whole teardown and resumed in the outer
                    // finally, even when a step throws.
                    _modelAnnotations.SuspendLogging();
                    // Every handler this tab attached to the model is detached, so the model no
                    // longer drives the graph after removal; PointCalculations and
                    // PassFailDefinitions share one handler.
                    model.ParameterChanged -= model_ParameterChanged;
                    model.CursorListChanged -= model_CursorListChanged;
                    model.SecondaryCursorListChanged -= model_SecondaryCursorListChanged;
                    model.TertiaryCursorListChanged -= model_TertiaryCursorListChanged;
                    model.LabelVisibility.Changed -= model_LabelVisibilityChanged;
                    model.Appearance.Changed -= model_AppearanceChanged;
                    model.PointCalculations.Changed -= model_PointValuesOrPassFailChanged;
                    model.PassFailDefinitions.Changed -= model_PointValuesOrPassFailChanged;

                    // Cursor move handlers are detached from every cursor list the tab built for
                    // the model, whether primary, secondary or tertiary.
                    if (_modelCursors.ContainsKey(model.Id))
                    {
                        var cursorList = _modelCursors[model.Id];
                        foreach (var t in cursorList)
                        {
                            t.CursorMoved -= cursor_CursorMoved;
                            t.EndCursorMoving -= cursor_EndCursorMoving;
                        }
                    }

                    if (_secondaryModelCursors.ContainsKey(model.Id))
                    {
                        var cursorList = _secondaryModelCursors[model.Id];
                        foreach (var t in cursorList)
                        {
                            t.CursorMoved -= cursor_CursorMoved;
                            t.EndCursorMoving -= cursor_EndCursorMoving;
                        }
                    }

                    if (_tertiaryModelCursors.ContainsKey(model.Id))
                    {
                        var cursorList = _tertiaryModelCursors[model.Id];
                        foreach (var t in cursorList)
                        {
                            t.CursorMoved -= cursor_CursorMoved;
                            t.EndCursorMoving -= cursor_EndCursorMoving;
                        }
                    }

                    try
                    {
                        // Removing the shading, the analysed curve and the graph objects happens
                        // only when the graph lock is obtained.
                        graphLock = Graph.LockGraph(GraphSuspendRedraw.SuspendRegenerateObjectsAndRedraw);
                        if (graphLock != null)
                        {
                            if (_modelShading.ContainsKey(model.Id))
                            {
                                _modelShading.Remove(model.Id);
                            }

                            if (_modelAnalysedCurve.ContainsKey(model.Id))
                            {
                                _modelAnalysedCurve.Remove(model.Id);
                            }

                            // includeExtras is true, so the manipulator, primary cursors and
                            // annotations are dropped as well.
                            RemoveAnalysisHelper(model, true);
                        }
                    }
                    finally
                    {
                        Graph.UnlockGraph(graphLock);
                    }
                }
                finally
                {
                    _modelAnnotations.ResumeLogging();
                }

                // Curve manipulators get no results log record and no database removal, but their
                // associated zones are still removed below.
                if (!(model is CurveManipulator))
                {
                    var z = _hostDocument.GetZone(model.InputZoneId);
                    // A log record is written only when the input zone is found and the host is
                    // not an overlay document.
                    if (z != null && !_hostDocument.IsOverlayDoc)
                    {
                        // An id already held in _analysesToLog gets no log record here; instead
                        // the id is taken out of the set, so it is consumed once.
                        if (!_analysesToLog.Contains(model.Id))
                        {
                            ResultsLogHelper.AddResultsLogRecordAnalysis(z.Matrix, (ushort)12101, string.Format(Properties.Resources.ResultsLogDeleteAnalysis, model.Name), model.Id);
                        }
                        else
                        {
                            _analysesToLog.Remove(model.Id);
                        }
                    }
                    // While the tab is disposing, the database copy is left in place; otherwise it
                    // is removed only when a database exists and mirror mode is on.
                    if (!_disposing)
                    {
                        if (HasDatabase && AnalysisDatabaseMirrorMode)
                        {
                            RemoveAnalysisFromDatabase(model);
                        }
                    }
                }

                // Runs last, after the model has been deleted from the view settings and the host
                // document.
                RemoveZoneAssociatedWithModel(model);
            }

        }

        /// <summary>
        /// Removes the analysis helper.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="includeExtras">if set to <c>true</c> [include extras].</param>
        private void RemoveAnalysisHelper(AnalysisModel model, bool includeExtras)
        {
            // Graph.RemoveAll takes out the graph objects tied to this model id.
            var modelId = model.Id;
            Graph.RemoveAll(modelId);

            var dataSettings = GraphDataSettings;
            if (dataSettings != null)
            {

                // Each output zone of the model is dropped from the data settings, so its curves
                // stop being shown.
                var idList = model.OutputZoneIds;
                foreach (Guid id in idList)
                {
                    dataSettings.RemoveZone(id);
                }
            }

            // Only primary cursors and annotations are removed from their dictionaries here,
            // together with the model's manipulator.
            if (includeExtras)
            {
                _curveManipulatorHelper.RemoveManipulator(model as CurveManipulator);
                _modelCursors.Remove(modelId);
                _modelAnnotations.Remove(modelId);
            }
            // Additional data and the additional scalar are removed from the model only when
            // present.
            if (model.GetIsAdditionalDataPresent(0))
            {
                model.RemoveAdditionalData();
            }
            if (model.IsAdditionalScalarPresent)
            {
                model.RemoveAdditionalScalar();
            }

            // The model is removed from the view settings before the host document deletes it.
            AnalysisViewSettings.RemoveAnalysis(modelId);
            _hostDocument.DeleteAnalysis(modelId);
        }


        /// <summary>
        /// Removes the analysis' associated zone.
        /// </summary>
        /// <param name="model">The model.</param>
        private void RemoveZoneAssociatedWithModel(AnalysisModel model)
        {
            IResultsZone refZone;
            // Finds the results document that owns the model's input zone; when there is none,
            // nothing is removed.
            var doc = EuphylliaAppWrap.Instance.ResultsManager.Find(model.InputZoneId, out refZone);
            if (doc != null)
            {
                // All removals, including those made by the recursive calls, happen inside one
                // transaction on the document.
                using (Transaction.On(doc))
                {
                    // Walks the zones from the end, so RemoveZone(i) shifts only zones that have
                    // already been visited.
                    for (var i = doc.Results.Count - 1; i >= 0; i--)
                    {
                        var hasRef = doc.Results[i].ScalarPool.ContainsScalar(AnalysisScalarIds.RelatedAnalysis);
                        // A zone belongs to the model when its RelatedAnalysis scalar holds the
                        // model's id.
                        if (hasRef && doc.Results[i].ScalarPool[AnalysisScalarIds.RelatedAnalysis].GetGuid() == model.Id)
                        {
                            // Analyses that ran on this zone have their own related zones removed
                            // first; e.g. if analysis B analysed zone Z of model A, B's zones go
                            // before Z.
                            var list = doc.GetAnalysisIdsFromAnalysedZone(doc.Results[i].Id);
                            if (list.Count > 0)
                            {
                                for (var j = 0; j < list.Count; j++)
                                {
                                    var refAnalysis = doc.GetAnalysis(list[j]);
                                    RemoveZoneAssociatedWithModel(refAnalysis);
                                }
                            }
                            doc.Results.RemoveZone(i);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates the analysis summary results file.
        /// </summary>
        private void CreateAnalysisSummaryResultsFile()
        {
            if (_hostDocument != null)
            {
                // The host results are cloned, all zones are dropped, and one new zone receives
                // the summary.
                var summaryFile = (_hostDocument.Results.Clone() as IResultsFile);
                CheckParameter.ForNull(summaryFile);

                if (summaryFile != null)
                {
                    summaryFile.RemoveAllZones();
                    IResultsZone z;
                    z = summaryFile.AddZone();

                    // A hidden, non-numeric W column is added before any analysis data.
                    z.Matrix.AddVariable(VariableConstants.W, ResultsColumn.DefaultValueType.NotNumeric);
                    z.Matrix.SetColumnHiddenFromUser(VariableConstants.W, true);

                    // Counts only finished analyses and serves as the row index; e.g. analyses
                    // [Finished, Running, Finished] fill rows 0 and 1.
                    var analysisCount = 0;
                    for (var j = 0; j < AnalysisViewSettings.AnalysisCount; j++)
                    {
                        var model = _hostDocument.GetAnalysis(AnalysisViewSettings.Analyses[j]);
                        if (model != null && model.State == AnalysisStepState.Finished)
                        {
                            // Each finished analysis adds one point, i.e. one row in the summary.
                            z.Matrix.AddPoint();
                            foreach (var paramater in model.Parameters)
                            {
                                // Only parameters whose scalar is visible are written; a column is
                                // added the first time its variable appears, so the columns cover
                                // the union over all analyses.
                                if (paramater.Scalar.Visible)
                                {
                                    var variable = paramater.Variable.Id;
                                    if (!z.Matrix.ContainsVariable(variable))
                                    {
                                        z.Matrix.AddVariable(variable, ResultsColumn.DefaultValueType.NotNumeric);
                                    }
                                    // Input parameters write their OutputValue.
                                    z.Matrix.SetValue(variable, analysisCount, paramater.OutputValue, FromExperiment.Yes);
                                }
                            }

                            foreach (var paramater in model.OutputParameters)
                            {
                                if (paramater.Scalar.Visible)
                                {
                                    var variable = paramater.Variable.Id;
                                    if (!z.Matrix.ContainsVariable(variable))
                                    {
                                        z.Matrix.AddVariable(variable, ResultsColumn.DefaultValueType.NotNumeric);
                                    }
                                    // Output parameters write their Value.
                                    z.Matrix.SetValue(variable, analysisCount, paramater.Value, FromExperiment.Yes);
                                }
                            }

                            analysisCount++;
                        }
                    }


                    // The new document copies the host document together with the summary file,
                    // then builds its default views.
                    var newResultsDoc = new ResultsDoc();
                    newResultsDoc.CopyFrom(_hostDocument, summaryFile);
                    newResultsDoc.CreateDefaultViews();

                    //text file name without the original extension.
                    var modfilename = ((AppDocBase)_hostDocument).FileName;
                    // The new name is the host file name without its extension, followed by " -
                    // analysis" and the new document's default extension.
                    modfilename = Path.GetFileNameWithoutExtension(modfilename);
                    ((AppDocBase)newResultsDoc).FileName = string.Format("{0} {1}{2}", modfilename, " - analysis", ((AppDocBase)newResultsDoc).DefaultFileExtension);

                    // Adding the document to the results manager registers it with the
                    // application.
                    EuphylliaAppWrap.Instance.ResultsManager.Add(newResultsDoc);
                }
            }
        }


        /// <summary>
        /// Gets a value indicating whether [can merge by time].
        /// </summary>
        /// <value><c>true</c> if [can merge by time]; otherwise, <c>false</c>.</value>
        private bool CanMergeByTime
        {
            get
            {
                // True only when a host document exists, the view is not a file overlay, more than
                // one non-analysis zone is current and the host is not running; e.g. two zones on
                // a stopped host give true, one zone gives false.
                var can = false;
                if (_hostDocument != null) 
                {
                    if (!IsFileOverlay && _currentNonAnalysisZoneIds.Count > 1 &&
                        !_hostDocument.IsRunning)
                    {
                        can = true;
                    }
                } 

                return can;
            }
        }

        #endregion

    }
}
