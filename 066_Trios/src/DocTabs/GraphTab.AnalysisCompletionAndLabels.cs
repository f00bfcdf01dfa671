/*
 * Handles the end of an analysis run for this graph tab. The model-finished notification is moved
 * onto the UI thread. The results are then merged into the graph as output zones, shading, labels
 * and extra Y-axis variables, and can also go to the database and the results log. ModelFinished
 * next either starts the model's auto-adjust step or logs the run, then calls
 * ExecuteQueuedAnalysis. ExecuteQueuedAnalysis starts one queued analysis per finished model, so a
 * queue advances one entry per finish event, with redraw held until it empties.
 * CreateAnalysisLabel and UpdateAnalysisLabel build and refresh one annotation per label line,
 * tagged with the model Id, using GetAnalysedAxes to find the axes and MakeRichText to format the
 * text in the default annotation font.
 */
namespace Trios.DocTabs
{
    using Analysis;
    using CalroVex.CommonComponents.Analysis;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.General.RichText;
    using CalroVex.CommonComponents.Graph.Curves;
    using CalroVex.CommonComponents.Graph.Interfaces;
    using CalroVex.CommonComponents.Graph.Text;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.CommonComponents.Variables;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Trios.Analysis.TTS;
    using CalroVex.Utils;
    using Graph;
    using CalroVex.Common.PublicInterfaces;
    using CalroVex.Common.PublicInterfaces.Utils.Interfaces;
    using CalroVex.Common.RenmeDor.PyThunk;
    using CalroVex.RibbonSupport;
    using CalroVex.CommonComponents.Graph;
    using CalroVex.CommonComponents.Graph.Axis;
    using CalroVex.CommonComponents.Graph.Cursor;
    using CalroVex.Common.PublicInterfaces.Utils.Enums;
    using Trios.Properties;
    using static CalroVex.CommonComponents.General.VariablesFontHelper;

    /// <summary>
    /// This tab contains a graph of results data.
    /// </summary>
    public partial class GraphTab : ResultsTabBase, IViewPreferences, IPropertiesView, IHasPointData, IGraphAxisDefaults, IAnalyseableView, IAppView, ICmdConsumer, IEditableView, IPrintableView, ISelectableView, IHasTTSView, IImageExportSupport, IViewSelectionText, ICmdConsumerExtended, IViewInitialized, IAnalyseVariables, IGraphTabHelper, IGraphCommandAllowedHandler
    {
        /// <summary>
        /// Event handler that may be raised off the UI thread. When invoke is required,
        /// ModelFinished is posted with BeginInvoke, so the raiser does not wait for the graph
        /// update. The catch covers only the posting or a direct call. An exception inside a
        /// ModelFinished run posted by BeginInvoke happens later on the UI thread and is not caught
        /// here. Caught errors are reported as a warning without a dialog.
        /// </summary>
        private void Instance_ModelFinished(object sender, ModelFinishedEventArgs e)
        {
            try
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new ModelFinishedDelegate(ModelFinished), new object[] { e });
                }
                else
                {
                    ModelFinished(e);
                }
            }
            catch (Exception error)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 0x2950, Resources.GraphModelFinishedFailed, error,false);
            }
        }

        private void ModelFinished(ModelFinishedEventArgs e)
        {
            // Every view receives the event, so only the view named in the arguments handles it.
            // When the view does not match, or there are no analysis view settings, the method
            // returns before the cascade, queue, running-flag and cursor resets at the end.
            if(!ReferenceEquals(e.View, this) || AnalysisViewSettings == null) return;

            var model = e.Model;
            // A failed Python script only reports its error and removes the analysis. None of the
            // graph merging below runs, and execution resumes at InitializeCascade.
            if (model.TerminationReason == AnalysisStepTerminationReason.PythonScriptFailed)
            {
                if(!MainApp.App.InBatchAnalysis)
                {
                    TAMessageBox.Show(MainApp.App.MainForm, model.ErrorTitle, model.ErrorMessage, MessageBoxIcon.Exclamation);
                }
                else
                {
                    // During batch analysis the error is sent as a notification from a separate
                    // task, instead of a modal message box over the main form.
                    System.Threading.Tasks.Task.Factory.StartNew(() => MainAppNotify.NotifyDialog(NotificationLevel.Error, 0x3A9A, model.ErrorMessage, null, false, false));
                }
                RemoveAnalysis(model.Id);
            } else if (model.TerminationReason != AnalysisStepTerminationReason.ConditionNotMet && Graph != null)
            {
                // Undo and redraw are suspended so that all the graph changes below land as one
                // update. The finally block clears CompletingModel and resumes both, even if a
                // step throws.
                Graph.SuspendUndo();
                Graph.SuspendRedraw();
                try
                {
                    // Dont' fire the Zone Added event while creating the Analysis results
                    CompletingModel = true;
                    // A model this tab already holds is not added again, so a rerun keeps its
                    // existing cursors. Only a new model gets dashed cursors with the plugin
                    // style.
                    if (GetAnalysis(model.Id) == null)
                    {
                        AddAnalysis(model, GraphCursorStyles.Dashed | GraphCursorStyles.AddPlugin);
                    }
                    var settings = GraphDataSettings;
                    if (settings != null)
                    {
                        // The flag is saved and restored instead of being cleared.
                        // ExecuteQueuedAnalysis holds it true for a whole queue and releases it
                        // only when the queue is empty, so clearing it here would let combo
                        // updates run in the middle of a queue.
                        bool oldValue = _disableComboUpdate;
                        _disableComboUpdate = true;
                        foreach (Guid id in model.OutputZoneIds)
                        {
                            GraphDataSettings.AddZone(id);
                        }
                        _disableComboUpdate = oldValue;
                    }
                    IGraphLock l = null;
                    try
                    {
                        // LockGraph can return null. In that case no shading is made for this run,
                        // and UnlockGraph still receives the null lock in the finally block.
                        l = Graph.LockGraph(GraphSuspendRedraw.High);
                        if (l != null)
                        {
                            if (model.SupportsShading)
                            {
                                CreateAnalysisShading(model);
                            }
                        }
                    }
                    finally
                    {
                        Graph.UnlockGraph(l);
                    }

                    // The Graph Label Settings for when the label should show is handled here
                    var graphLabelSetting = AnalysisUIManager.Instance.AnalysisSettings.GraphLabelAfterAnalysis;
                    // A label is made here only when the setting is Always and no auto-adjust is
                    // pending. While _autoAdjustModelId holds an id, the adjust branch further
                    // down runs instead, and no label is created in this pass.
                    var alwaysShow = graphLabelSetting == GraphLabelAfterAnalysis.Always;
                    var labelShow = alwaysShow && _autoAdjustModelId == Guid.Empty;

                    if (labelShow)
                    {
                        CreateAnalysisLabel(model);
                    }

                    SetAnalysisAnalysedCurveColor(model);

                    //Add the Y-Variables if the Model has AdditionalData
                    if (model.GetIsAdditionalDataPresent(0) && model.ShowAdditionalData)
                    {
                        // Each additional-data variable that is not yet shown goes on the axis
                        // given by MostFreeYAxis. It goes on the model's chosen Y axis instead
                        // when that index is inside Graph.YAxes. With three Y axes, index 2 uses
                        // YAxes[2], while index 3 or -1 falls back.
                        // _dontCancelAnalysisOnVariableChange is raised before each add, ahead of
                        // any variable-change handling the add triggers.
                        for (int i = 0; i < model.AdditionalDataCount; i++)
                        {
                            Guid guid = model.GetAdditionalDataVariable(i);
                            if (!IsYVariableDisplayed(guid))
                            {
                                IAxis axis = MostFreeYAxis;
                                _dontCancelAnalysisOnVariableChange = true;
                                if (model.UseSpecificYAxisIndexForAdditionalData && model.YAxisIndexToUseForAdditionalData >= 0 && model.YAxisIndexToUseForAdditionalData < Graph.YAxes.Count)
                                {
                                    axis = Graph.YAxes[model.YAxisIndexToUseForAdditionalData];
                                }
                                axis.DisplayedVariables.Add(guid);
                            }
                        }
                        SetHalfGreyVariableIds(model);
                    }

                    //Add the Y-Variables in case the Analysis has AdditionalNonDataVariables
                    if (!model.CanAdjust || !model.Id.Equals(_autoAdjustModelId))
                    {
                        // Non-data variables are added for every model except the one awaiting
                        // auto-adjust. The outer loop is bounded by AdditionalDataCount, so a
                        // model with no additional data adds none here.
                        for (int i = 0; i < model.AdditionalDataCount; i++)
                        {
                            List<Guid> adNonDataGuids = model.GetAdditionalNonDataVariables(i);
                            if (adNonDataGuids != null && adNonDataGuids.Count > 0)
                            {
                                foreach (Guid guid in adNonDataGuids)
                                {
                                    if (!IsYVariableDisplayed(guid))
                                    {
                                        _dontCancelAnalysisOnVariableChange = true;
                                        IAxis axis = MostFreeYAxis;
                                        axis.DisplayedVariables.Add(guid);
                                    }
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // CompletingModel is cleared before undo and redraw resume, so zone-added
                    // events fire normally again once the model is merged.
                    CompletingModel = false;
                    Graph.ResumeUndo();
                    Graph.ResumeRedraw();
                }

                // Database mirroring uses the same test as the non-data variables. The model
                // waiting for its auto-adjust step is not written here.
                if (HasDatabase && AnalysisDatabaseMirrorMode && (!model.CanAdjust || !model.Id.Equals(_autoAdjustModelId)))
                {
                    AddAnalysisToDatabase(model);
                }

                //To combat racing (Q16958) I check the AutoAdjustModelId before registering ModelFinished
                if ((_autoAdjustModelId == Guid.Empty) 
                    && model.IsAdditionalScalarRegistered)
                {
                    model.AddAdditionalScalar();
                }

                // Auto-adjust path. The pending id is cleared before Adjust is called, so the next
                // finish event for any model takes the normal path, with labels, logging and
                // scalars. This model's cursors switch to their cached X range before the adjust.
                if (model.CanAdjust && _autoAdjustModelId != Guid.Empty)
                {
                    _autoAdjustModelId = Guid.Empty;
                    if (_modelCursors.ContainsKey(model.Id))
                    {
                        List<IGraphCursor> cursors = _modelCursors[model.Id];
                        foreach (IGraphCursor cursor in cursors)
                        {
                            cursor.UseCachedXRange = true;
                        }
                    }
                    model.Adjust();
                    _analysisHelper.ShowSettings(false, !model.AlwaysAdjust, 1, model);
                }
                else if (_analysesToLog.Contains(model.Id))
                {
                    //Ignore setting for complimentary data type as this message should only
                    //appear if this is not a queued analysis and that determination will
                    //create a query to the DB where the resultant matrix is still being added
                    if (HostDocument != null)
                    {
                        HostDocument.ResultsLog.SuppressComment = model.IsQueued;
                    }

                    if (!model.IsQueued)
                    {
                        AddResultsLogRecordForAnalysis(model, 12100, string.Format(Resources.ResultsLogPerformAnalysis, model.Name, model.Id));
                    }
                    // Removing the id means each analysis registered for logging produces at most
                    // one record, even if it finishes again. A queued model still loses its entry
                    // without writing a record.
                    _analysesToLog.Remove(model.Id);
                }

                if (!model.IsQueued)
                {
                    // _lastModel keeps the last non-queued model. ExecuteQueuedAnalysis refreshes
                    // its label once the queue has been worked through.
                    _lastModel = model;
                }
            }

            // Everything from here runs for any model that belongs to this view, including a
            // failed script or an unmet condition.
            InitializeCascade();
            // When the last pending report analysis finishes, ReportAnalysesFinished is set before
            // the event is raised, so handlers already see the flag as true.
            if (_reportAnalyses.Contains(model))
            {
                _reportAnalyses.Remove(model);
                if (_reportAnalyses.Count == 0)
                {
                    ReportAnalysesFinished = true;
                    ReportAnalysesFinishing?.Invoke(this, EventArgs.Empty);
                }
            }

            // Each finished model starts at most one queued analysis. The next entry is taken only
            // when a later finish event reaches this call.
            ExecuteQueuedAnalysis(model);

            // These resets run even when a queued analysis was just started by the call above.
            AnalysesRunning = false;
            Graph.OverrideSuspendPaint = false;
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Advances the analysis queue by one entry. The first call for a model whose step has
        /// queued analyses builds _currentQueuedAnalyses, holds combo updates and suspends redraw.
        /// Each call then removes the head entry, selects its Y curve and accepts it. When the list
        /// is empty after that, the last model's label is refreshed and the held state is released
        /// in the same call. With two entries, the first finish event builds the list and starts
        /// entry one. The second starts entry two and, with the list now empty, releases
        /// everything, so redraw is suspended and resumed once per queue.
        /// </summary>
        private void ExecuteQueuedAnalysis(AnalysisModel model)
        {
            if (_currentQueuedAnalyses == null)
            {
                if (model.Step.QueuedAnalyses.Count > 0)
                {
                    _currentQueuedAnalyses = new QueuedAnalyses(model);
                    _disableComboUpdate = true;
                    Graph.SuspendRedraw();
                }
            }
            if (_currentQueuedAnalyses != null)
            {
                if (_currentQueuedAnalyses.Count > 0)
                {
                    QueuedAnalysis qAnalysis = _currentQueuedAnalyses[0];
                    _currentQueuedAnalyses.RemoveAt(0);
                    AnalysisModel analysisModel = qAnalysis.Model;

                    // wasSpecifiedInStep is true only when the queued entry names its own Y
                    // variable. In that case the selection is cached and that variable is passed
                    // to InitializeAnalysis; otherwise Guid.Empty is passed.
                    bool wasSpecifiedInStep = false;
                    Guid analysedYVariableId = analysisModel.AnalysedYVariable;
                    // With UseDerivative, the Y variable becomes a first-derivative variable in
                    // the finished model's input zone. Its independent id must equal the
                    // associated auto analysis's Y variable and its dependent id must equal that
                    // analysis's X variable. If several match, the last one wins. If none match,
                    // or there is no associated analysis, the queued model's own analysed Y is
                    // kept.
                    if (qAnalysis.UseDerivative)
                    {
                        if (analysisModel.HasAssociatedAutoAnalysis)
                        {
                            AnalysisModel autoAssocModel = GetAnalysis(analysisModel.AssociatedAutoAnalysis);
                            if (autoAssocModel != null)
                            {
                                Guid autoAnalysedYVariableId = autoAssocModel.AnalysedYVariable;
                                Guid autoAnalysedXVariableId = autoAssocModel.AnalysedXVariable;
                                IResultsZone zone = _hostDocument.GetZone(model.InputZoneId);
                                List<Guid> variables = zone.Matrix.GetVariables();
                                Guid independent = Guid.Empty;
                                Guid dependent = Guid.Empty;
                                DerivativeType type = DerivativeType.FirstDerivative;
                                foreach (Guid variableId in variables)
                                {
                                    if (VariablesManager.Instance.Derivatives.IsDerivativeVariable(variableId))
                                    {
                                        VariablesManager.Instance.Derivatives.FindVariableIdsFromDerivativeVariableId(variableId, out independent, out dependent, out type);
                                        if ((independent == autoAnalysedYVariableId) &&
                                            (dependent == autoAnalysedXVariableId) &&
                                            (type == DerivativeType.FirstDerivative))
                                        {
                                            analysedYVariableId = variableId;
                                        }
                                    }
                                }
                            }
                        }
                    } 
                    else if (qAnalysis.AnalysisYVariableToUse != Guid.Empty)
                    {
                        analysedYVariableId = qAnalysis.AnalysisYVariableToUse;
                        wasSpecifiedInStep = true;
                    }
                    // The curve is selected in the finished model's input zone, not in any zone of
                    // the queued model.
                    Graph.Selection.SelectCurve(analysedYVariableId, _hostDocument.GetZone(model.InputZoneId).Matrix, false);
                    if (wasSpecifiedInStep)
                    {
                        CacheSelection();
                    }
                    InitializeAnalysis(analysisModel, true, wasSpecifiedInStep ? analysedYVariableId : Guid.Empty);
                    UseUIThreadForNextAnalysis = true;
                    AcceptAnalysis();
                }
            }
            if (_currentQueuedAnalyses != null && _currentQueuedAnalyses.Count == 0)
            {
                UpdateAnalysisLabel(_lastModel);
                _currentQueuedAnalyses = null;
                _disableComboUpdate = false;
                Graph.ResumeRedraw();
            }
        }

        /// <summary>
        /// Writes a results-log record for the model's input zone, with the model's log text as
        /// black rich text. Nothing is written when there is no host document, when the input zone
        /// is not found, or for an overlay document.
        /// </summary>
        public void AddResultsLogRecordForAnalysis(AnalysisModel model, ushort type, string mainText)
        {
            if (_hostDocument != null)
            {
                IResultsZone zone = _hostDocument.GetZone(model.InputZoneId);
                if (zone != null && !_hostDocument.IsOverlayDoc)
                {
                    string text = model.GetLogText();
                    text = MakeRichText(text, Color.Black);
                    ResultsLogHelper.AddResultsLogRecordAnalysis(zone.Matrix, type, mainText, text, model.Id);
                }
            }
        }

        /// <summary>
        /// Builds label annotations for a model, one per line returned by GetLabel. A line with a
        /// usable curve index is attached to the matching output-zone curve and styled like the
        /// default line-to-point. Any other line becomes a free annotation. Every annotation
        /// carries the model Id, which UpdateAnalysisLabel later uses to match annotations to lines
        /// in order. LabelCreated is set in the finally block even when the lock is refused, so
        /// later updates are not blocked.
        /// </summary>
        public void CreateAnalysisLabel(AnalysisModel model)
        {
            IGraphLock l = null;
            try
            {
                l = Graph.LockGraph(GraphSuspendRedraw.High);
                if (l != null)
                {
                    bool lineToPointModeCreated = false;
                    GetAnalysedAxes(model, out IAxis axisAnalysedX, out IAxis axisAnalysedY, out int yVariableIndex);
                    List<IVariableDisplay> axisDisplayVariables = GetDisplayedVariables(axisAnalysedX, axisAnalysedY);
                    _modelAnnotations.Add(model.Id); // have to add the Model BEFORE GetLabel. Needed to xml-serialize the model correctly.
                    // The returned arrays run in parallel: curveIndexes, drawArrows and
                    // drawArrowsReversed are read at the same index as the label line.
                    string[] labelText = model.GetLabel(axisDisplayVariables, out var curveIndexes, out var drawArrows, out var drawArrowsReversed, true);

                    if (labelText != null)
                    {
                        for (var i = 0; i <= labelText.GetUpperBound(0); i++)
                        {
                            var curveIndex = curveIndexes[i];
                            IAnnotation annotation = null;
                            lineToPointModeCreated = false;
                            // A curve index that is negative, or not below the number of output
                            // zones, gives no curve. For a model with two output zones, index 2
                            // falls through to a free annotation below.
                            if (_hostDocument != null && curveIndex >= 0 && curveIndex < model.OutputZoneIds.Count)
                            {
                                ResultsMatrix matrix = _hostDocument.GetZone(model.OutputZoneIds[curveIndex]).Matrix;
                                if (matrix != null && Graph != null)
                                {
                                    IGraphResultsMatrix grm = Graph.Curves.Find(matrix);
                                    GraphCurve graphCurve = Graph.FindGraphCurve(grm, axisAnalysedX, axisAnalysedY, yVariableIndex);
                                    // The annotation is made visible only for non-empty text. The
                                    // last argument is true for lines that are blank or whitespace
                                    // only.
                                    annotation = Graph.Annotations.AddAnnotation(
                                        MakeRichText(labelText[i], model.Appearance.LabelsColor),
                                        model.Appearance.LabelsColor,
                                        model.Id,
                                        graphCurve,
                                        drawArrows[i] ? DrawArrowLine.UseDrawArrowLineValue : Graph.DefaultAnalysisLineToPoint.DoDrawArrow,
                                        drawArrowsReversed[i] ? ArrowheadStyle.Filled : Graph.DefaultAnalysisLineToPoint.Arrowhead,
                                        !string.IsNullOrEmpty(labelText[i]),
                                        false,
                                        false,
                                        string.IsNullOrWhiteSpace(labelText[i]));

                                    if (annotation != null)
                                    {
                                        annotation.AnnotationLineWidth = Graph.DefaultAnalysisLineToPoint.LineWidth;
                                        annotation.AnnotationLineStyle = Graph.DefaultAnalysisLineToPoint.LineStyle;
                                        lineToPointModeCreated = true;
                                    }
                                }
                            }
                            // lineToPointModeCreated is reset for each line, so a line that fails
                            // to get a curve annotation gets a free annotation.
                            if (!lineToPointModeCreated && Graph != null)
                            {
                                annotation = Graph.Annotations.AddAnnotation(
                                    MakeRichText(labelText[i], model.Appearance.LabelsColor),
                                    model.Appearance.LabelsColor,
                                    model.Id,
                                    !string.IsNullOrEmpty(labelText[i]),
                                    string.IsNullOrWhiteSpace(labelText[i]));
                            }
                            if (annotation != null)
                            {
                                _modelAnnotations.Add(model.Id, annotation);
                            }
                        }
                    }
                }
            }
            finally
            {
                // UnlockGraph is called only when a lock was actually obtained.
                if (l != null && Graph != null)
                {
                    Graph.UnlockGraph(l);
                }
                model.LabelCreated = true;
            }
        }

        /// <summary>
        /// Creates one shading band per entry from GetShading, reading lower bound, upper bound,
        /// ARGB color and visibility at the same index. Without per-band zone indices, each band
        /// covers the analysed Y variable on both the input-zone curve and the first output-zone
        /// curve. Otherwise it covers only the output zones listed for that band. All bands get the
        /// model Id and are stored together in _modelShading under it.
        /// </summary>
        private void CreateAnalysisShading(AnalysisModel model)
        {
            if (Graph != null && _hostDocument != null)
            {
                ResultsMatrix xMatrix = _hostDocument.GetZone(model.OutputZoneIds[0]).Matrix;
                IGraphResultsMatrix xGr = Graph.Curves.Find(xMatrix);
                ResultsMatrix yMatrix = _hostDocument.GetZone(model.InputZoneId).Matrix;
                IGraphResultsMatrix yGr = Graph.Curves.Find(yMatrix);
                GetAnalysedAxes(model, out IAxis xAxis, out IAxis yAxis, out _);
                double[] lowerValues = null;
                double[] upperValues = null;
                int[] colors = null;
                bool[] visible = null;
                List<int>[] outputZoneIndices = null;
                model.GetShading(out lowerValues, out upperValues, out colors, out visible, out outputZoneIndices);
                // A null lowerValues array means the model has no shading, so nothing is added or
                // stored.
                if (lowerValues != null)
                {
                    List<IShading> shadings = new List<IShading>();
                    int count = lowerValues.Length;
                    for (var shadeIndex = 0; shadeIndex < count; shadeIndex++)
                    {
                        var s = Graph.AddShading(xAxis, yAxis, lowerValues[shadeIndex], upperValues[shadeIndex],
                            Color.FromArgb(colors[shadeIndex]));
                        s.Visible = visible[shadeIndex];
                        if (outputZoneIndices == null)
                        {
                            s.AddCurve(yGr, model.AnalysedYVariable);
                            s.AddCurve(xGr, model.AnalysedYVariable);
                        }
                        else
                        {
                            foreach (var outputZoneIndex in outputZoneIndices[shadeIndex])
                            {
                                ResultsMatrix outputZoneMatrix = _hostDocument.GetZone(model.OutputZoneIds[outputZoneIndex]).Matrix;
                                IGraphResultsMatrix outputZoneGr = Graph.Curves.Find(outputZoneMatrix);
                                s.AddCurve(outputZoneGr, model.AnalysedYVariable);
                            }
                        }
                        s.Id = model.Id;

                        shadings.Add(s);
                    }

                    _modelShading.Add(model.Id, shadings);
                }
            }
        }

        /// <summary>
        /// Returns the first X axis and the first Y axis that shows either the analysed Y variable
        /// or, when there are more than two analysed variables, the third one, with that variable's
        /// position on the axis. The analysed Y wins only within the same axis. An earlier axis
        /// showing the third variable is chosen over a later axis showing the analysed Y. With no
        /// match, yAxis stays null and the index stays 0.
        /// </summary>
        private void GetAnalysedAxes(AnalysisModel model, out IAxis xAxis, out IAxis yAxis, out int yVariableIndex)
        {
            xAxis = null;
            yAxis = null;
            yVariableIndex = 0;
            if (Graph != null)
            {
                xAxis = Graph.XAxes[0];
                IAxisCollection yAxes = Graph.YAxes;
                foreach (IAxis axis in yAxes)
                {
                    if (yAxis == null && axis.DisplayedVariables.Contains(model.AnalysedYVariable))
                    {
                        yAxis = axis;
                        yVariableIndex = axis.DisplayedVariables.IndexOf(model.AnalysedYVariable);
                    }
                    else if (yAxis == null && model.AnalysedVariables.Count > 2 && axis.DisplayedVariables.Contains(model.AnalysedVariables[2]))
                    {
                        yAxis = axis;
                        yVariableIndex = axis.DisplayedVariables.IndexOf(model.AnalysedVariables[2]);
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the label of a model whose label was created, then recurses into its
        /// associated auto analysis. Annotations with the model Id are matched to label lines in
        /// collection order. With three annotations and two lines, the third annotation is emptied
        /// and hidden. With one annotation and two lines, line two gets a new annotation. Existing
        /// annotations change only their text, visibility and arrow flag. New lines without a valid
        /// curve index are skipped rather than made free.
        /// </summary>
        public void UpdateAnalysisLabel(AnalysisModel model)
        {
            if (model == null || ! model.LabelCreated)
            {
                return;
            }
            GetAnalysedAxes(model, out IAxis axisAnalysedX, out IAxis axisAnalysedY, out int yVariableIndex);
            // Without both axes the method returns before the recursion, so the associated auto
            // analysis is not refreshed either.
            if(axisAnalysedX == null || axisAnalysedY == null)
            {
                return;
            }
            List<IVariableDisplay> axisDisplayVariables = GetDisplayedVariables(axisAnalysedX, axisAnalysedY);
            string[] labelText = model.GetLabel(axisDisplayVariables, out var curveIndexes, out var drawArrows, out var drawArrowsReversed, true);
            if (labelText != null)
            {
                if (Graph != null && _hostDocument != null)
                {
                    IGraphLock l = null;
                    try
                    {
                        l = Graph.LockGraph(GraphSuspendRedraw.High);
                        if (l != null)
                        {
                            try
                            {
                                int index = 0;
                                foreach (IAnnotation annotation in Graph.Annotations)
                                {
                                    if (Equals(annotation.Id, model.Id))
                                    {
                                        if (index >= labelText.Length)
                                        {
                                            annotation.Text = string.Empty;
                                            annotation.Visible = false;
                                        }
                                        else
                                        {
                                            annotation.Text = MakeRichText(labelText[index], model.Appearance.LabelsColor);
                                            annotation.Visible = !string.IsNullOrEmpty(labelText[index]);
                                            annotation.AnnotationDoDrawArrow = drawArrows[index] ? DrawArrowLine.UseDrawArrowLineValue : Graph.DefaultAnalysisLineToPoint.DoDrawArrow;
                                        }
                                        index++;
                                    }
                                }
                                if (labelText.Length > index)
                                {
                                    for (var i = index; i < labelText.Length; i++)
                                    {
                                        var curveIndex = curveIndexes[i];
                                        if (curveIndex >= 0 && curveIndex < model.OutputZoneIds.Count)
                                        {
                                            ResultsMatrix matrix = _hostDocument.GetZone(model.OutputZoneIds[curveIndex]).Matrix;
                                            if (matrix != null)
                                            {
                                                IGraphResultsMatrix grm = Graph.Curves.Find(matrix);
                                                GraphCurve graphCurve = Graph.FindGraphCurve(grm, axisAnalysedX, axisAnalysedY, yVariableIndex);

                                                // A curve whose result matrix has points gets a
                                                // curve-attached annotation. A curve with no matrix
                                                // or no points gets a free annotation instead.
                                                var annotation = graphCurve.GraphResultsMatrix != null && graphCurve.GraphResultsMatrix.NumberOfPoints > 0
                                                    ? Graph.Annotations.AddAnnotation(
                                                        MakeRichText(labelText[i], model.Appearance.LabelsColor),
                                                        model.Appearance.LabelsColor,
                                                        model.Id,
                                                        graphCurve,
                                                        drawArrows[i] ? DrawArrowLine.UseDrawArrowLineValue : Graph.DefaultAnalysisLineToPoint.DoDrawArrow,
                                                        drawArrowsReversed[i] ? ArrowheadStyle.Filled : Graph.DefaultAnalysisLineToPoint.Arrowhead,
                                                        !string.IsNullOrEmpty(labelText[i]),
                                                    true,
                                                        false,
                                                        string.IsNullOrWhiteSpace(labelText[i]))
                                                    : Graph.Annotations.AddAnnotation(
                                                        MakeRichText(labelText[i], model.Appearance.LabelsColor),
                                                        model.Appearance.LabelsColor,
                                                        model.Id,
                                                        true,
                                                        false);
                                                if (annotation != null)
                                                {
                                                    annotation.AnnotationLineWidth = Graph.DefaultAnalysisLineToPoint.LineWidth;
                                                    annotation.AnnotationLineStyle = Graph.DefaultAnalysisLineToPoint.LineStyle;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            finally
                            {
                            }
                        }
                    }
                    finally
                    {
                        Graph.UnlockGraph(l);
                    }
                }
            }
            // The recursion follows the association chain one model at a time. It stops at a model
            // that is null, has no created label, or has no association.
            if (model.HasAssociatedAutoAnalysis)
            {
                UpdateAnalysisLabel(GetAnalysis(model.AssociatedAutoAnalysis));
            }
        }

        /// <summary>
        /// Collects what GetLabel needs: the first X display variable with its override and the
        /// full display of the first Y variable. Null entries are skipped, so the list holds zero,
        /// one or two items, in X-then-Y order.
        /// </summary>
        private static List<IVariableDisplay> GetDisplayedVariables(IAxis xAxis, IAxis yAxis)
        {
            var displayVariables = new List<IVariableDisplay>();
            if (xAxis != null)
            {
                var variableDisplay = xAxis.GetDisplayedVariableWithOverride(0);
                if (variableDisplay != null)
                {
                    displayVariables.Add(variableDisplay);
                }
            }
            if (yAxis != null)
            {
                var variableDisplay = yAxis.GetFullDisplayVariable(0);
                if (variableDisplay != null)
                {
                    displayVariables.Add(variableDisplay);
                }
            }
            return displayVariables;
        }

        /// <summary>
        /// Wraps label text in a rich-text package built from the default annotation font, a
        /// variable font table and a color table of the text color and the annotation background,
        /// using AddInitialBlackEntry.DoAdd. Without a graph the plain text is returned. The
        /// temporary Font is disposed once the package is built.
        /// </summary>
        private string MakeRichText(string text, Color textColor)
        {
            if (Graph != null)
            {
                using (Font font = Graph.DefaultAnnotation.Font.GetFont())
                {
                    return RichTextHandler.MakeRichTextPackage(VariablesRichTextHelper.ExpandVariableTextToRichText(text, font),
                        Graph.DefaultAnnotation.Font,
                        GetVariableFontTable(font),
                        RichTextHandler.MakeColorTableString(new[] { textColor, Graph.DefaultAnnotation.BorderBackgroundColor }, AddInitialBlackEntry.DoAdd));
                }
            }
            return text;
        }
    }
}
