/*
 * Routes the graph tab's command strings to analysis, kinetics, analysis-library, data-editing and
 * curve-manipulation actions. Commands that match no branch go first to the registered analysis
 * helpers and then to the curve manipulator helper. The file also answers curve-manipulation state
 * queries and builds undoable results-document commands from serialized matrix snapshots. It
 * converts between the graph's selection and lists of ViewSelectionData, and loads and saves auto
 * curve settings. It logs or applies variable, annotation and legend changes. The analyze paths
 * share _autoAdjustModelId, setting it to a model's Id before AcceptAnalysis so that call can
 * decide whether to open the editor, and every selection change is made inside a graph lock that
 * is released in a finally block.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.PublicInterfaces.Utils.Interfaces;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Legend;
using CalroVex.CommonComponents.Graph.Text;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler.ResultsLog;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;
using CalroVex.RibbonSupport;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using Trios.Analysis;
using Trios.Analysis.TTS;
using Trios.Graph;

namespace Trios.DocTabs
{
    
    public partial class GraphTab :
        ResultsTabBase,
        IViewPreferences,
        IPropertiesView,
        IHasPointData,
        IGraphAxisDefaults,
        IAnalyseableView,
        IAppView,
        ICmdConsumer,
        IEditableView,
        IPrintableView,
        ISelectableView,
        IHasTTSView,
        IImageExportSupport,
        IViewSelectionText,
        ICmdConsumerExtended,
        IViewInitialized,
        IAnalyseVariables,
        IGraphTabHelper,
        IGraphCommandAllowedHandler
    {
        /// <summary>
        /// Checks exact command names first, then the prefix-based "AnalysisContext" and
        /// "AnalysisLibraryModel" forms, and finally the fallback to helpers. It returns null on
        /// every path, so callers get no result from it.
        /// </summary>
        public object ExecuteCommand(string command, object param)
        {
            // The flag passed to FTShowOrHideEvenHarmonics is true to hide the even harmonics and
            // false to show them.
            if (command == "FTHideEvenHarmonics")
            {
                FTShowOrHideEvenHarmonics(true);
            }
            else if (command == "FTShowEvenHarmonics")
            {
                FTShowOrHideEvenHarmonics(false);
            }
            else if (command == "AnalysisAccept")
            {
                _curveManipulatorHelper.AcceptCurveManipulation(true);
            }
            else if (command == "AnalysisReject")
            {
                _curveManipulatorHelper.RejectCurveManipulation();
            }
            else if (command == "AnalysisCreateSummaryResultsFile")
            {
                CreateAnalysisSummaryResultsFile();
            }
            else if (command == "AnalysisAnalyze")
            {
                // With no argument the helper builds a new model rather than reusing _lastModel.
                ExecuteAnalysisAnalyzeHelper();                
            }
            else if (command == "KineticsModelStart")
            {
                ExecuteKineticsAnalyzeHelper();
            }
            else if (command == "AnalysisAnalyzeRepeatLast" ||
                command == "AnalysisAnalyzeRepeatLastContext")
            {
                // Both the ribbon and context-menu forms of repeat-last pass true, so the model is
                // rebuilt from _lastModel.
                ExecuteAnalysisAnalyzeHelper(true);
            }
            else if (command == "AnalysisEdit" ||
                command == "AnalysisEditContext")
            {
                // When CanAdjustAnalysis is false the command does nothing. Otherwise the settings
                // are shown for the selected analysis before AdjustAnalysis runs.
                if(CanAdjustAnalysis)
                {
                    _analysisHelper.ShowSettings(true,false, 0, SelectedAnalysis);
                    AdjustAnalysis();
                }
            }
            else if (command == "AnalysisCancelWizard")
            {
                CancelAnalysis();
            }
            else if (command == "AnalysisDeleteContext")
            {
                DeleteAnalysis();
            }
            else if (command == "AnalysisDeleteAllContext")
            {
                DeleteAllAnalyses();
            }
            else if (command.Contains("AnalysisContext"))
            {
                int id;
                // The suffix is a 1-based position. For example, "AnalysisContext3" parses to 3
                // and is decremented to 2, which selects the third model in the list.
                if (Int32.TryParse(command.Remove(0, "AnalysisContext".Length), out id))
                {
                    --id;
                }

                // get list based solely on index - not version
                List<string> localizedNames;
                // The two flags are the reverse of those in the library-model branch below, so the
                // same index refers to a different list there.
                var models = GetAvailableAnalysisModels(true, false, out localizedNames);
                var modelId = models[id];
                // The chosen model id is stored on the tab before CreateAndInitializeAnalysis is
                // called.
                AnalysisModelId = modelId;

                // This path sets adjust before analyze to true, so that the model
                // can be adjusted properly. In the case that the model should not
                // be adjusted, AcceptAnalysis/AnalyzeZone() will detect this
                // and just analyze without popping up the editor
                AnalysisModel model = CreateAndInitializeAnalysis();
                if(model != null)
                {
                    // The global AdjustBeforeAnalyze option or the model's AlwaysAdjust turns on
                    // auto-adjust, but NeverAdjust overrides both. For example,
                    // AdjustBeforeAnalyze true with NeverAdjust true leaves _autoAdjustModelId
                    // unchanged.
                    if ((AnalysisOptions.Instance.AdjustBeforeAnalyze || model.AlwaysAdjust) && !model.NeverAdjust)
                    {
                        _autoAdjustModelId = model.Id;
                    }
                    AcceptAnalysis();
                }
            }
            else if (command.Contains("AnalysisLibraryModel"))
            {
                int id;
                // Uses the same 1-based suffix parsing as the AnalysisContext branch, applied to
                // the library-model list.
                if (Int32.TryParse(command.Remove(0, "AnalysisLibraryModel".Length), out id))
                {
                    --id;
                }
                List<string> localizedNames;
                var models = GetAvailableAnalysisModels(false, true, out localizedNames);
                var modelId = models[id];

                // Library models are run directly by id, without the auto-adjust handling used by
                // the other analyze paths.
                RunAnalysisLibraryModel(modelId,false);
            }
            else if (command == "AnalysisLibrarySave")
            {
                var selectedAnalysis = SelectedAnalysis;
                if (selectedAnalysis != null)
                {
                    // When the selected analysis has an associated auto analysis, the user is
                    // asked whether to save that one instead. Answering Yes swaps in the
                    // associated analysis before saving.
                    if (selectedAnalysis.HasAssociatedAutoAnalysis)
                    {
                        // The last argument is a callback that asks the registered modal dialog
                        // default result provider for this prompt's answer.
                        if (TAMessageBox.Show(App.MainForm, Trios.Properties.Resources.CalroVexTRIOS, Trios.Properties.Resources.AnalysisLibrarySwitchToIntelligentAnalysis,
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Trios_DocTabs_GraphTab_PromptAnalysisLibrarySwitchToIntelligentAnalysis()) == DialogResult.Yes)
                        {
                            selectedAnalysis = GetAnalysis(selectedAnalysis.AssociatedAutoAnalysis);
                        }
                    }
                    // After saving, the views are told that the available models changed so that
                    // model lists can be rebuilt.
                    AnalysisLibraryManager.Instance.SaveAs(selectedAnalysis);
                    AnalysisUIManager.Instance.ViewAvailableAnalysisModelsChanged(this);
                }

            }
            else if (command == "AnalysisLibraryManage")
            {
                var manageForm = new AnalysisLibraryManageForm();
                // The manage form is modal, so the refresh and the check of _lastModel below run
                // only after the user closes it.
                manageForm.ShowDialog(App.MainForm);
                AnalysisUIManager.Instance.ViewAvailableAnalysisModelsChanged(this);
                // If the last model's type can no longer be created after the library was edited,
                // _lastModel is cleared so that repeat-last does not try to rebuild it.
                if(_lastModel != null &&
                    !AnalysisManager.Instance.CanCreate(_lastModel.TypeId))
                {
                    _lastModel = null;
                }
            }
            else if (command == "AnalysisSensitivity")
            {
                // Adds a velocity derivative taken against the currently selected X variable.
                AnalysisAddDerivative(DerivativeType.Velocity, _selectedXVariableId, true);
            }
            else if (command == "AnalysisReduceData")
            {
                ReduceData();
            }
            else if (command == "AnalysisTrimData")
            {
                // TrimRange and TrimAllButRange (in the next branch) share TrimData and differ
                // only in whether the selected range is removed or kept.
                TrimData(AnalysisTrimForm.TrimType.TrimRange);
            }
            else if (command == "AnalysisKeepData")
            {
                TrimData(AnalysisTrimForm.TrimType.TrimAllButRange);
            }
            else if (command == "AnalysisSecondaryAdjust")
            {
                SecondaryAdjustAnalysis();
            }
            else if (command == "AnalysisTertiaryAdjust")
            {
                TertiaryAdjustAnalysis();
            }
            else if (command == "GraphMergeByTime" ||
                command == "GraphMergeByTimeContext")
            {
                MergeByTime();
            }
            else if (command == "AnalysisAutoShiftRotate")
            {
                // build the parameters needed to start auto shift & rotate
                var nonAnalysisZones = new List<IResultsZone>();
                // Every current non-analysis zone is passed to auto shift and rotate, together
                // with the selected zone.
                foreach (var id in _currentNonAnalysisZoneIds)
                {
                    nonAnalysisZones.Add(_hostDocument.GetZone(id));
                }
                var selectedZone = _hostDocument.GetZone(_selectedZoneId);
                var pointRangeStart = -1;
                var pointRangeEnd = -1;
                PointRangeCollection pointRanges;
                // Only the first selected point range is used. With no selection both bounds stay
                // at -1.
                if (GetSelectedPointRanges(out pointRanges, false))
                {
                    pointRangeStart = pointRanges[0].Start;
                    pointRangeEnd = pointRanges[0].End;
                }
                // Only the first selected Y variable is passed, so at least one Y variable must be
                // selected.
                var shiftRotate = new AutoShiftRotate(nonAnalysisZones, selectedZone,
                    _selectedYVariablesId[0], _selectedXVariableId, pointRangeStart, pointRangeEnd);
                shiftRotate.Go();
            }
            else if (command == "AnalysisDesmear")
            {
                AnalysisDesmear(true);
            }
            else if (command == "IntelligentAnalysis")
            {
                _autoAnalysisHelper.PerformIntelligentAnalysis(false);
            }
            else if (command == "AnalysisAutoDSCBaselines")
            {
                _autoAnalysisHelper.AnalysisAutoDSCBaselines();
            }
            else if (command == "AnalysisHideAll" &&
                param != null)
            {
                // This branch is taken only when param is non-null. A param that is not a bool
                // makes the cast throw.
                var hide = (bool)param;
                HideAllAnalyses = hide;
                // Hiding first clears the selected analysis id so that no hidden analysis stays
                // selected.
                if (hide)
                {
                    // clear any selected analyses
                    _selectedAnalysisId = Guid.Empty;
                    DoHideAllAnalyses();
                }
                else
                {
                    DoShowAllAnalyses();
                }
            }
            else if (command == "KineticsConversionStart")
            {
                var model = CreateAndInitializeKineticsConversion();
                if (model!=null)
                {
                    // Unlike the context-menu analyze path, kinetics conversion honours only
                    // AlwaysAdjust and ignores the global AdjustBeforeAnalyze option.
                    if(model.AlwaysAdjust)
                    {
                        _autoAdjustModelId = model.Id;
                    }
                    AcceptAnalysis();
                }
            }
            else
            {
                var acted = false;
                // The first helper whose SupportedCommands contains the command handles it and the
                // search stops, so later helpers never see that command.
                foreach (var helper in _graphTabAnalysisHelpers)
                {
                    if (helper.SupportedCommands.Contains(command))
                    {
                        helper.ExecuteCommand(command, param);
                        acted = true;
                        break;
                    }
                }
                if (!acted)
                {
                    // A command that no helper claims is passed to the curve manipulator helper as
                    // a last resort.
                    _curveManipulatorHelper.ExecuteManipulateCommand(command);
                }
            }

            return null;
        }

        // Pull analyze code out for use with ExecuteCommand.
        private void ExecuteAnalysisAnalyzeHelper(bool repeatLast = false)
        {
            // Repeat-last rebuilds from _lastModel, while the normal path creates the currently
            // chosen model.
            var model = (repeatLast) ? CreateAndInitializeAnalysis(_lastModel) : CreateAndInitializeAnalysis();

            if(model != null)
            {
                // This path sets auto-adjust only for AlwaysAdjust models, unlike the
                // AnalysisContext path, which also honours AdjustBeforeAnalyze.
                if (model.AlwaysAdjust)
                {
                    _autoAdjustModelId = model.Id;
                }
                AcceptAnalysis();
            }
        }
    
        // Pull analyze code out for use with ExecuteCommand
        private void ExecuteKineticsAnalyzeHelper()
        {
            // Hold onto last model in case it is needed to repeat it.
            AnalysisModel lastModel = _lastModel;

            // _lastModel is captured above and restored at the end, so running a kinetics model
            // does not change what the repeat-last commands rebuild.
            Guid modelId = AnalysisUIManager.Instance.SelectedKineticsModelId;

            // The kinetics model is created directly from the id selected in the UI manager, not
            // from the tab's AnalysisModelId.
            AnalysisModel controlModel = AnalysisManager.Instance.Create(modelId);

            // There is some special logic to validate if there is a derivative curve or not and if not we need to add one
            CheckIfNeedToAddDerivativeBeforeRunningAnalysis(controlModel);

            // Fixed limits are requested only for a library definition that the library manager
            // also marks as fixed. The default Guid is passed as the last argument.
            AnalysisModel model = InitializeAnalysis(
                controlModel, 
                (controlModel.IsLibraryDefinition && AnalysisLibraryManager.Instance.IsFixedLimits(modelId)),
                default(Guid));

            if (model != null)
            {
                if (model.AlwaysAdjust)
                {
                    _autoAdjustModelId = model.Id;
                }
                AcceptAnalysis();
            }

            //Restore object to original state.
            _lastModel = lastModel;
        }

        #region curve manipulators

        public bool IsManipulatingSelectedCurve
        {
            get
            {
                // The state comes from the selected zone only, so with no zone selected the lookup
                // is made with Guid.Empty.
                return (CurveManipulatorHelper.FindActiveCurveManipulator(_selectedZoneId) != null);
            }
        }

        private bool OnlyManipulatingOneCurve
        {
            get
            {
                return CurveManipulatorHelper.OnlyManipulatingOneCurve;
            }
        }

        /// <summary>
        /// Requires an active zone, a selected X variable and exactly one Y variable, with no
        /// analysis or auto analysis active. For example, two selected Y variables make it false.
        /// </summary>
        public bool CanAdjustSelectedCurve
        {
            get
            {
                var zoneId = GetActiveZoneId();
                if (zoneId != Guid.Empty &&
                    _selectedXVariableId != Guid.Empty &&
                    _selectedYVariablesId.Count == 1 &&
                    !IsAnalysisOrAutoAnalysisActive)
                {
                    // Non-overlaid zones are always adjustable. There is no need there to check for active curve manipulators.
                    // In fact, doing so masks a bug whereby avtive curve manipulators are incorrectly applied to all curves in the zone. See issue #100131.
                    if (_currentNonAnalysisZoneIds.Contains(zoneId))
                        return true;

                    //If this is an adjusted zone, a curve manipulator must be driving it. Return true if so.
                    return (CurveManipulatorHelper.FindAdjustedCurveManipulator(zoneId) != null);
                }
                return false;
            }
        }

        /// <summary>
        /// The selected zone always wins. With none selected, a single non-analysis zone is used.
        /// Otherwise the result is Guid.Empty. For example, no selection and two non-analysis zones
        /// gives Guid.Empty.
        /// </summary>
        public Guid GetActiveZoneId()
        {
            // if there is only one non-analysis zone, use that zone 
            // - otherwise use the selected zone
            if(_selectedZoneId != Guid.Empty)
            {
                return _selectedZoneId;
            }
            return _currentNonAnalysisZoneIds.Count == 1 ? _currentNonAnalysisZoneIds[0] : Guid.Empty;
        }

        /// <summary>
        /// Selects, inside a Y redraw lock, the curve for the definition's first Y variable in its
        /// first original zone. Nothing is selected when the zone is missing or the definition has
        /// no Y variables.
        /// </summary>
        public void SelectZoneAndAxes(CurveManipulatorDefinition definition)
        {
            if (_hostDocument != null && this.Graph != null)
            {
                IGraphLock graphLock = null;
                try
                {
                    graphLock = this.Graph.LockGraph(GraphSuspendRedraw.Y);
                    if (graphLock != null)
                    {
                        var foundZone = _hostDocument.GetZone(definition.FirstOriginalZoneId);
                        if (foundZone != null && definition.YVariableSettings.Count > 0)
                        {
                            this.Graph.Selection.SelectCurve(definition.YVariableSettings[0].VariableId, foundZone.Matrix, false);
                        }
                    }
                }
                finally
                {
                    this.Graph.UnlockGraph(graphLock);
                }
            }
        }

        private bool IsManipulationActive
        {
            get
            {
                return _curveManipulatorHelper.IsManipulationActive;
            }
        }

        /// <summary>
        /// Serializes the zone's matrix into a new stream through the legacy writer. Both writers
        /// leave the stream open, so it survives their disposal. On any exception the stream is
        /// disposed and null is returned, so callers must handle null.
        /// </summary>
        public static MemoryStream SaveMatrixData(IResultsZone zone)
        {
            MemoryStream memoryStream = new MemoryStream();
            try
            {
                using (BinaryWriter writer = new BinaryWriter(memoryStream, new UTF8Encoding(), true))
                {
                    using (LegacyTriFileFormatWriter triWriter = new LegacyTriFileFormatWriter(writer, true))
                    {
                        // The string argument is passed to Write unchanged.
                        zone.Matrix.Write(triWriter, "DoNotClearModifiedFlagsDuringWrite");
                    }
                }
            }
            catch
            {
                memoryStream.Dispose();
                memoryStream = null;
            }

            // The stream is not rewound. Callers read it through ToArray, which copies the whole
            // buffer whatever the current position.
            return memoryStream;
        }

        /// <summary>
        /// Builds the command and applies it through the host document's undo helper, without any
        /// results log details. Nothing happens when there is no host document.
        /// </summary>
        private void AddResultsDocCommand(IResultsZone zone, ResultsDocUndoableAction action, string commandText,
            MemoryStream oldStream, MemoryStream newStream)
        {
            if (_hostDocument != null)
            {
                ResultsDocCommand cmd = GetResultsDocCommand(zone, zone.Name, action, commandText, oldStream, newStream);
                _hostDocument.IUndoHelper.Do(cmd);
            }
        }

        private void AddResultsDocCommand(IResultsZone zone, ResultsDocUndoableAction action, string commandText,
            MemoryStream oldStream, MemoryStream newStream, string resultsLogDoCommand, ushort resultsLogDoCommandId,
            string resultsLogUndoCommand, ushort resultsLogUndoCommandId)
        {
            // Delegates to the full overload with Guid.Empty, which leaves the log analysis id
            // null.
            AddResultsDocCommand(zone, action, commandText, oldStream, newStream, resultsLogDoCommand, resultsLogDoCommandId,
                resultsLogUndoCommand, resultsLogUndoCommandId, Guid.Empty);
        }

        private void AddResultsDocCommand(IResultsZone zone, ResultsDocUndoableAction action, string commandText,
            MemoryStream oldStream, MemoryStream newStream, string resultsLogDoCommand, ushort resultsLogDoCommandId,
            string resultsLogUndoCommand, ushort resultsLogUndoCommandId, Guid analysisId)
        {
            if (_hostDocument != null)
            {
                ResultsDocCommand cmd = GetResultsDocCommand(zone, zone.Name, action, commandText, oldStream, newStream);
                cmd.ResultsLogDoCommand = resultsLogDoCommand;
                cmd.ResultsLogDoCommandId = resultsLogDoCommandId;
                cmd.ResultsLogUndoCommand = resultsLogUndoCommand;
                cmd.ResultsLogUndoCommandId = resultsLogUndoCommandId;
                // A Guid.Empty analysis id is stored as null, and any other id is stored as its
                // string form.
                cmd.ResultsLogAnalysisId = (analysisId == Guid.Empty) ? null : analysisId.ToString();
                _hostDocument.IUndoHelper.Do(cmd);
            }
        }

        /// <summary>
        /// commandText is a format string whose {0} receives zoneName. The stream snapshots are
        /// copied into arrays, a null stream gives a null value, and the zone's matrix becomes the
        /// undoable object.
        /// </summary>
        public static ResultsDocCommand GetResultsDocCommand(IResultsZone zone, string zoneName, ResultsDocUndoableAction action,
            string commandText, MemoryStream oldStream = null, MemoryStream newStream = null)
        {
            ResultsDocCommand cmd = new ResultsDocCommand(action, String.Format(commandText, zoneName)) 
                { PreviousValue = (oldStream != null) ? oldStream.ToArray() : null, 
                NewValue= (newStream != null) ? newStream.ToArray() : null,
                UndoableObject = (zone != null)? zone.Matrix : null };
                return cmd;
        }

        // Added this method to aid in the unit testing of ResultsLogHelper
        public static ResultsDocCommand GetResultsDocCommand(string zoneName, ResultsDocUndoableAction action,
            string commandText, byte[] oldData = null, byte[] newData = null)
        {
            // Takes raw byte arrays and always leaves UndoableObject null, so commands built here
            // carry no matrix.
            ResultsDocCommand cmd = new ResultsDocCommand(action, String.Format(commandText, zoneName))
            {
                PreviousValue = oldData,
                NewValue = newData,
                UndoableObject = null
            };
            return cmd;
        }

        #endregion curve manipulators

        public void OnModalFormShown()
        {
            // Must be paired with OnModalFormClosed to keep the count balanced.
            ActiveModalFormCount++;
        }

        public void OnModalFormClosed()
        {
            // Extra close calls are ignored, so the count never drops below zero.
            if (ActiveModalFormCount > 0)
                ActiveModalFormCount--;
        }

        public Trios.Analysis.TTS.ITTSView TTS
        {
            get { return _tts; }
        }

        #region IGraphTabHelper Interface

        /// <summary>
        /// Returns null when no graph exists, and UnlockGraph likewise does nothing then, so
        /// callers must allow for a null lock.
        /// </summary>
        public IGraphLock LockGraph(GraphSuspendRedraw doSuspendRedraw)
        {
            if (this.Graph != null)
            {
                return this.Graph.LockGraph(doSuspendRedraw);
            }
            return null;
        }

        public void UnlockGraph(IGraphLock graphLock)
        {
            if (this.Graph != null)
            {
                this.Graph.UnlockGraph(graphLock);
            }
        }

        #endregion IGraphTabHelper Interface

        /// <summary>
        /// Reads only the first selection entry. If all points of a defined curve are selected it
        /// adds one Data entry with row 0. Otherwise it adds one Points entry per selected range,
        /// and with no points selected it adds nothing.
        /// </summary>
        private void GetSelection(ArrayList selectionChange)
        {
            IGraphCurveSelection obj = this.Graph.Selection[0] as IGraphCurveSelection;
			
            if (obj != null && obj.Curve.IsDefined)
            {
                if (obj.AnyPointsSelected)
                {
                    var variable = obj.Curve.YAxis.Variable.Id;
                    // For example, on a 500-point curve, selecting all 500 points records the
                    // whole curve as Data rather than a single 0 to 499 point range.
                    if (obj.SelectedPoints.Count == obj.Curve.GraphResultsMatrix.NumberOfPoints)
                    {
                        selectionChange.Add(new ViewSelectionData(
                            ViewSelectionData.SelectionType.Data, variable, 
                            0, obj.Curve.GraphResultsMatrix.OriginalResultsMatrix));
                    }
                    else
                    {
                        foreach (PointSelection pointRanges in obj.SelectedPointRanges)
                        {
                            selectionChange.Add(new ViewSelectionData(
                                ViewSelectionData.SelectionType.Points, variable,
                                pointRanges.Start, pointRanges.End,
                                obj.Curve.GraphResultsMatrix.OriginalResultsMatrix));
                        }
                    }
                }
            }
        }

        private void SetSelection(ArrayList newSelection)
        {
			CheckParameter.ForNull(newSelection, null);
            bool anyDataToSelect;

			// The selection is applied only when some entry refers to a curve shown in this graph
			// and at least one such entry has a type other than None.
			bool anySelections = CheckSelection(newSelection, out anyDataToSelect);

            if (anySelections && anyDataToSelect)
            {
                IGraphLock graphLock = null;
                try
                {
                    graphLock = this.Graph.LockGraph(GraphSuspendRedraw.Y);
                    if (graphLock != null)
                    {
                        // The existing selection is cleared first, so the new list replaces rather
                        // than adds to it.
                        ClearSelection();
                        // selected records whether anything took effect. points keeps the variable
                        // of the first successful Points entry, and pointSelected lets later
                        // AxisIndex entries apply even after an earlier selection.
                        bool selected = false;
                        Guid points = Guid.Empty;
                        bool pointSelected = false;
                        foreach (object value in newSelection)
                        {
                            ViewSelectionData d = value as ViewSelectionData;
                            if (d != null)
                            {
                                ResultsMatrix currentResultsMatrix = d.MatrixSelection as ResultsMatrix;
                                if (this.Graph.Curves.Contains(currentResultsMatrix))
                                {
                                    switch (d.Type)
                                    {
                                        case ViewSelectionData.SelectionType.Curve:
                                            // A Curve entry selects the first curve of the matrix
                                            // even if an earlier entry already selected something.
                                            selected = this.Graph.Selection.SelectFirstCurve(currentResultsMatrix, false);
                                            break;
                                        case ViewSelectionData.SelectionType.Data:
                                            // A Data entry applies only while nothing has been
                                            // selected yet.
                                            if (!selected && d.Variable != Guid.Empty)
                                            {
                                                selected = this.Graph.Selection.SelectCurve(d.Variable, currentResultsMatrix, false);
                                            }
                                            break;
                                        case ViewSelectionData.SelectionType.AxisIndex:
                                            // An AxisIndex entry applies when nothing is selected
                                            // yet or when an earlier AxisIndex entry already
                                            // applied, so a run of AxisIndex ranges is honoured.
                                            if (!selected || pointSelected)
                                            {
                                                selected = this.Graph.Selection.SelectPoints(d.StartRow, d.EndRow, d.Variable, currentResultsMatrix);
                                                pointSelected = true;
                                            }
                                            break;
                                        case ViewSelectionData.SelectionType.Points:
                                            // The first successful Points entry fixes the
                                            // variable, and later ranges are added only for that
                                            // same variable. For example, ranges 10 to 20 on A, 30
                                            // to 40 on A and 5 to 8 on B select both A ranges and
                                            // drop B. After a Curve or Data selection, points is
                                            // still Guid.Empty, so later Points entries are
                                            // skipped.
                                            if (d.Variable != Guid.Empty)
                                            {
                                                if (selected)
                                                {
                                                    if (points == d.Variable)
                                                    {
                                                        this.Graph.Selection.SelectPoints(d.StartRow, d.EndRow, points, currentResultsMatrix);
                                                    }
                                                }
                                                else
                                                {
                                                    selected = this.Graph.Selection.SelectPoints(d.StartRow, d.EndRow, d.Variable, currentResultsMatrix);
                                                    if (selected)
                                                    {
                                                        points = d.Variable;
                                                    }
                                                }
                                            }
                                            break;
                                    }
                                }
                            }
                        }
                        // If no entry took effect, the selection stays empty instead of keeping a
                        // partial state.
                        if (!selected)
                        {
                            this.Graph.Selection.ClearSelectedObjects(false, false);
                        }
                    }
                    else
                    {
                        if (this.Graph.Selection.Count > 0)
                        {
                            IGraphCurveSelection obj = this.Graph.Selection[0] as IGraphCurveSelection;
                            if (obj != null)
                            {
                                foreach (object value in newSelection)
                                {
                                    ViewSelectionData d = value as ViewSelectionData;
                                    if (d != null)
                                    {
                                        ResultsMatrix currentResultsMatrix = d.MatrixSelection as ResultsMatrix;
                                        if (this.Graph.Curves.Contains(currentResultsMatrix))
                                        {
                                            break; // nothing in view selected or new selectiong is out of view
                                        }
                                    }
                                }
                            }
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
		/// Entries that are not ViewSelectionData, or whose matrix is not a curve in this graph,
		/// are ignored. An empty list returns false with anyDataToSelect false.
		/// </summary>
		private bool CheckSelection(ArrayList newSelection, out bool anyDataToSelect)
		{
            bool anyRelevantData = false;
			anyDataToSelect = false;
			foreach (object value in newSelection)
			{
				ViewSelectionData d = value as ViewSelectionData;
				if (d != null)
				{
					ResultsMatrix currentResultsMatrix = d.MatrixSelection as ResultsMatrix;
					if (this.Graph.Curves.Contains(currentResultsMatrix))
                    {
						anyRelevantData = true;
                        if (d.Type != ViewSelectionData.SelectionType.None)
                        {
                            anyDataToSelect = true;
                        }
					}
				}
			}
			return anyRelevantData;
		}

        private void GraphCurveSettingsContentChanged(object sender, EventArgs e)
        {
            // Every content change rewrites the saved list. Any save failure propagates from here
            // because SaveAutoCurveSettings rethrows.
            SaveAutoCurveSettings();  //#56905 the user edited one curve of auto settings and it now needs to be the default for all new data files
        }

        private void LoadAutoCurveSettings()
        {
            string listFile = AutoCurveSettingsListFileName;			
            // A missing list file is silently skipped.
            if (File.Exists(listFile))
            {
                try
                {
                    string result = this.Graph.LoadAutoCurveSettingsList(listFile, Trios.Properties.Resources.FailLoadAutoCurvesSettings);
    				// A non-empty result string from the load is reported as a notification
    				// without a dialog.
    				if (!string.IsNullOrEmpty(result))
    				{
                       MainAppNotify.NotifyNoDialog(NotificationLevel.Normal, 11950, result, null, false);
                    }
                }
                catch (Exception ex)
                {
                    // Only exceptions recognized as file or stream errors are reported. Any other
                    // exception produces no notification.
                    TriosFileException fileEx = ExceptionHelper.IsKnownFileOrStreamException(ex, listFile, Trios.Properties.Resources.FailLoadAutoCurvesSettings, 11950);
                    if (fileEx != null)
                    {
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Normal, 11950, fileEx.Message, null, false);
                    }
                }
            }
        }

        private void SaveAutoCurveSettings()
        {
            string listFile = AutoCurveSettingsListFileName;	
            try
            {
                this.Graph.SaveAutoCurveSettingsList(listFile);
            }
            catch (Exception ex)
            {
                // Recognized file errors are shown in a dialog using the notification number
                // carried by the exception.
                TriosFileException fileEx = ExceptionHelper.IsKnownFileOrStreamException(ex, listFile, Trios.Properties.Resources.FailSaveAutoCurvesSettings, 11951);
                if (fileEx != null)
                    MainAppNotify.NotifyDialog(NotificationLevel.Normal, 
                        fileEx.NotificationNumber, 
                        fileEx.Message, null, false, false);   
                    
                // The exception is rethrown whether or not it was recognized.
                throw;
            }
        }				

        private static IVariableDisplay FindVariable(Guid variableId)
        {
            return EuphylliaAppWrap.Instance.VariablesHandler.GetVariable(variableId);
        }

        /// <summary>
        /// Returns the type id only for an IVariable, and an empty string for anything else.
        /// </summary>
        private string GetVariableTypeId(IVariableDisplay variableDisplay)
        {
            IVariable variable = variableDisplay as IVariable;
            if (variable != null)
            {
                return variable.TypeId;
            }
            return string.Empty;
        }

        /// <summary>
        /// A VariableWithOverride is unwrapped to its inner Variable, a plain Variable is returned
        /// as is, and anything else gives null. The inner value can also be null if it is not a
        /// Variable.
        /// </summary>
        private Variable GetVariable(IVariableDisplay variableDisplay)
        {
            VariableWithOverride variableWithOverride = variableDisplay as VariableWithOverride;
            if (variableWithOverride != null)
            {
                return variableWithOverride.Variable as Variable;
            }
            else
            {
                Variable variable = variableDisplay as Variable;
                if (variable != null)
                {
                    return variable;
                }
            }
            return null;
        }

        private void Variables_Changed(object sender, MultipleEventArgs e)
        {            
            // Events raised off the UI thread are queued with BeginInvoke, so the handler returns
            // before the change is processed.
            if (InvokeRequired)
            {
                BeginInvoke(new VariablesChangedDelegate(OnVariablesChanged), new object[] { e });
            }
            else
            {
                OnVariablesChanged(e);
            }
        }

        private void OnVariablesChanged(MultipleEventArgs e)
        {
            // Both the host document and the variables manager are held in transactions while
            // removed variables are processed.
            using (Transaction transaction = Transaction.On(_hostDocument))
            {
                using (Transaction transactionVariables = Transaction.On(VariablesManager.Instance))
                {
                    List<Guid> removedUserVariables = new List<Guid>();

                    // Only VariableRemovedEventArgs entries are collected, and every other kind of
                    // change in the batch is ignored.
                    for (int i = 0; i < e.Count; ++i)
                    {
                        VariableRemovedEventArgs removedEventArgs = e[i] as VariableRemovedEventArgs;
                        if (removedEventArgs != null)
                        {
                            removedUserVariables.Add(removedEventArgs.Id);
                        }                       
                    }

                    // remove any removed variables from active variables
                    if (removedUserVariables.Count > 0)
                    {
                        RemoveUserVariables(removedUserVariables);
                        CopyAxisSettingsToGraph(false);
                    }
                }
            }
        }

        /// <summary>
        /// Strips every removed variable id from each axis's variable list. Nothing happens when
        /// there is no host document or no axis settings.
        /// </summary>
        private void RemoveUserVariables(List<Guid> removedUserVariables)
        {
            if (_hostDocument == null)
                return;

            GraphDataProcedureSettings dataProcedureSettings = DataProcedureSettings;
            if (dataProcedureSettings != null)
            {
                GraphAxisDefaultsCollection axisSettings = DataProcedureSettings.AxisSettings;
                if (axisSettings != null)
                {
                    for (int i = 0; i < axisSettings.Count; ++i)
                    {
                        GraphAxisDefaults axis = axisSettings[i];
                        if (axis != null)
                        {
                            // The loop runs backwards so that RemoveAt does not shift unvisited
                            // items. For example, with [A, B, C] and A and B removed, index 1
                            // removes B and then index 0 removes A, leaving [C].
                            for (int varIndex = axis.Variables.Count - 1; varIndex >= 0; --varIndex)
                            {
                                Guid variableId = axis.Variables[varIndex];
                                if (removedUserVariables.Contains(variableId))
                                {
                                    // remove any references to removed variables
                                    axis.Variables.RemoveAt(varIndex);
                                }
                            }
                        }
                    }
                }
            }
        }

        void Annotations_AnnotationAdded(object sender, EventArgs e)
        {
            IAnnotation annotation = sender as IAnnotation;
            if (annotation != null)
            {
                // Only annotations with an empty Id are tracked here as non-analysis annotations.
                // Others are not recorded on add.
                if (annotation.Id == Guid.Empty)
                {
                    _nonAnalysisAnnotations.Add(annotation);
                }
            }
        }

        void Annotations_AnnotationRemoved(object sender, EventArgs e)
        {
            IAnnotation annotation = sender as IAnnotation;
            if (annotation != null)
            {
                // Removal is routed by Id: a non-empty Id goes to the model annotations and an
                // empty one goes to the non-analysis list.
                if (annotation.Id != Guid.Empty)
                {
                    _modelAnnotations.OnDeleteAnnotation(annotation);
                }
                else
                {
                    _nonAnalysisAnnotations.OnDeleteAnnotation(annotation);
                }
            }
        }

        private void Legend_LegendItemChanged(object sender, LegendItemChangedEventArgs e)
        {
            string details;
            if (e.ColorChanged)
            {
                // The item index is shown 1-based. For example, ItemIndex 0 appears as item 1 in
                // the log text.
                details = String.Format(Trios.Properties.Resources.ResultsLogLegendItemChangedColor, e.ItemIndex+1, e.NewText); 
            }
            else
            {
                details = String.Format(Trios.Properties.Resources.ResultsLogLegendItemChangedText, e.ItemIndex + 1, e.NewText); 
            }
            // A color change and a text change are logged with different record numbers and
            // messages.
            ResultsLogHelper.AddResultsLogRecord(_hostDocument, ResultsLogItemType.Annotation, (e.ColorChanged)? 
                (ushort)12160 : (ushort)12161, details);
        }

        private void Legend_LegendChanged(object sender, LegendChangedEventArgs e)
        {
            // Every legend content change adds one annotation record with a fixed message.
            ResultsLogHelper.AddResultsLogRecord(_hostDocument, ResultsLogItemType.Annotation, 12162, Trios.Properties.Resources.ResultsLogLegendContentsChanged);
        }
    }
}
