/*
 * Implements a graph tab's analysis commands: choosing an analysis model, selecting an analysis
 * and its result curve, applying graph layouts, analysis and file transforms, smoothing,
 * desmearing, force fitting, derivatives and ribbon-tab visibility. Most actions check a matching
 * Can… member first, then read the current selection fields (_selectedZoneId,
 * _selectedXVariableId, _selectedYVariablesId) and the host document. Graph changes are wrapped in
 * LockGraph/UnlockGraph pairs in try/finally, so the graph is unlocked even when a step throws.
 * Both transform paths put each produced results file into a new ResultsDoc copied from the host,
 * name it after the host file, add a log record and register it with the results manager.
 * Derivative state is held in _derivative… fields while the parameters form is open, so calls made
 * from that form reuse the zone, variable and axis captured when it opened.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Dock;
using System.Linq;
using System.Diagnostics;

using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.ResultsLog;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.General;
using CalroVex.RibbonSupport;
using ActiproTabbedMdiWindow = ActiproSoftware.UIStudio.Dock.TabbedMdiWindow;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Variables;
using Trios.Analysis;
using CalroVex.Common.PublicInterfaces.Utils.Interfaces;
using Trios.Analysis.TTS;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.General.ModalDialogSentinel;
using Infragistics.Win;

namespace Trios.DocTabs
{
    public partial class GraphTab : ResultsTabBase, IViewPreferences, IPropertiesView, IHasPointData, IGraphAxisDefaults, IAnalyseableView, IAppView, ICmdConsumer, IEditableView, IPrintableView, ISelectableView, IHasTTSView, IImageExportSupport, IViewSelectionText, ICmdConsumerExtended, IViewInitialized, IAnalyseVariables, IGraphTabHelper, IGraphCommandAllowedHandler
    {
        #region METHODS

        /// <summary>
        /// Shows the model picker only when the view supports analysis, and stores the chosen model
        /// id only when the user confirms with OK.
        /// </summary>
        public void DisplayAnalysisModelDialog()
        {
            if (SupportsAnalysis)
            {
                using (DialogWrapper<ModelSelectForm> modelWrapper = DialogWrapper.CreateFromForm(new ModelSelectForm()))
                {
                    //Add only the models that supports this view type.
                    List<string> errorMessages;
                    // The model list is filled before the dialog opens so the dialog's init
                    // callback can hand it over together with the current model as the
                    // preselection.
                    List<Guid> models = GetAvailableAnalysisModels(true,true, out errorMessages);

                    // Paired with OnModalFormClosed in the finally block, so the closed
                    // notification is sent even when showing the dialog throws.
                    OnModalFormShown();
                    try
                    {
                        (DialogResult dialogResult, Guid analysisModelId) = modelWrapper.ShowDialog(
                            dialog =>
                            {
                                // The first callback fills the dialog, the second reads the
                                // selected id back as the result, and the third supplies an id
                                // from the registered default-result provider, seeded with the
                                // current AnalysisModelId.
                                dialog.Models = models;
                                dialog.SelectedAnalysisModelId = AnalysisModelId;
                            },
                            (res, dlg) => dlg.SelectedAnalysisModelId,
                            () =>
                                ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                                    .Get<ITriosModalDialogDefaultResultProvider>()
                                    .Trios_DocTabs_GraphTab_GetSelectedAnalysisModelId(AnalysisModelId));

                        //GUID continuous model is actually maped to the trio manual analysis, 
                        //from a user standpoint the choice was made.
                        if (dialogResult == DialogResult.OK)
                        {
                            // Cancel or any other result leaves AnalysisModelId unchanged.
                            AnalysisModelId = analysisModelId;
                        }
                    }
                    finally
                    {
                        OnModalFormClosed();
                    }
                }
            }
        }

        public void DisplayAnalysisUserModelsDialog()
        {
            if (SupportsAnalysis)
            {
                // Only writes a trace line; no dialog is shown.
                Trace.WriteLine("...in DisplayAnalysisUserModelsDialog()");
            }
        }

        public bool CanDisplayAnalysisModelDialog
        {
            get
            {
                // The model cannot be changed while an analysis or auto-analysis is running.
                return SupportsAnalysis && !IsAnalysisOrAutoAnalysisActive;
            }
        }

        /// <summary>
        /// Gets/sets the id of selected analysis. When performing a analysis transform
        /// the selecte analsis id will be used to perform the transform.
        ///
        /// When selected the analysis will be selected, and hte first result zone of
        /// the analysis will be set as selected zone.
        /// </summary>
        public Guid SelectedAnalysisId
        {
            get
            {
                return _selectedAnalysisId;
            }
            set
            {
                // An id with no matching analysis is ignored and the previous selection stays.
                AnalysisModel analysis = GetAnalysis(value);
                if (analysis != null)
                {
                    List<Guid> analysisZoneIds = analysis.OutputZoneIds;

                    // An analysis with no output zones is still stored as selected, but no curve
                    // gets selected.
                    if (analysisZoneIds.Count > 0)
                        SelectAnalysisCurve(analysis, analysisZoneIds[0]);

                    // The id is stored after the curve selection, so a throw in
                    // SelectAnalysisCurve leaves the previous id in place.
                    _selectedAnalysisId = value;
                }
            }
        }

        /// <summary>
        /// Selects the analysed Y variable's curve in the given zone; when exactly one point range
        /// is passed, only that range is selected instead of the whole curve.
        /// </summary>
        public void SelectAnalysisCurve(AnalysisModel model, Guid zoneId,
            SelectedPointRangeCollection selectedPoints = null)
        {
            if (Graph != null && _hostDocument != null)
            {
                IGraphLock mainLock = null;
                try
                {
                    // If the lock cannot be taken, nothing is selected and the finally block still
                    // runs.
                    mainLock = Graph.LockGraph(GraphSuspendRedraw.ForSelection);
                    if (mainLock != null)
                    {
                        // The zone's matrix is the key used to find the curve among those already
                        // drawn on the graph.
                        ResultsMatrix matrix = _hostDocument.GetZone(zoneId).Matrix;

                        //only select the curve if the curve is already loaded
                        if (Graph.Curves.Find(matrix) != null)
                        {
                            Guid variable = model.AnalysedYVariable;
                            // Previous selections are cleared so only the analysis curve or range
                            // ends up selected.
                            Graph.Selection.ClearSelectedObjects(false);

                            //Check if can select the curve with a single point range and do so,
                            ////otherwise select always makes multiple points slections.
                            var selection = false;
                            if (selectedPoints != null)
                            {
                                // Zero or several ranges fall through to a whole-curve selection,
                                // because SelectPoints takes a single start/end pair.
                                if (selectedPoints.Count == 1)
                                {
                                    Graph.Selection.SelectPoints(selectedPoints[0].Start, selectedPoints[0].End, variable, matrix);
                                    selection = true;
                                }
                            }

                            if (!selection)
                                Graph.Selection.SelectCurve(variable, matrix);
                        }
                    }
                }
                finally
                {
                    Graph.UnlockGraph(mainLock);
                }
            }
        }

        public AnalysisModel SelectedAnalysis
        {
            get
            {
                // Computed on each read from _selectedAnalysisId, so it yields whatever
                // GetAnalysis returns for the stored id.
                return GetAnalysis(_selectedAnalysisId);
            }
        }

        /// <summary>
        /// Opens the suggested layout.
        /// </summary>
        /// <param name="id">
        /// The identifier of the layout.
        /// </param>
        public void ShowGraphLayout(Guid id)
        {
            IGraphLock mainLock = null;
            try
            {
                mainLock = Graph.LockGraph(GraphSuspendRedraw.ForSelection);
                if (mainLock != null)
                {
                    // Clear all the axis variables
                    ClearAllAxisVariables();

                    // Axis definitions are applied in layout order: an Axis value of 0 takes the
                    // next X axis and any other value takes the next Y axis.
                    GraphLayoutDefinition layout = AnalysisManager.Instance.CreateGraphLayout(id);
                    int xCount = 0, yCount = 0;
                    // Layout variables are mapped onto their equivalents among the current
                    // non-analysis zone variables before being shown.
                    List<Guid> vars = _currentNonAnalysisZoneVariableIds;

                    foreach (GraphLayoutAxisDefinition ax in layout.Axes)
                    {
                        int axisId = ax.Axis;
                        List<Guid> ids = ax.VariableIds;
                        var mode = ax.Mode;
                        // Example: layout axes with Axis values 0, 1, 1 map to XAxes[0], YAxes[0]
                        // and YAxes[1], because each counter advances only when its kind is used.
                        IAxis axis = (axisId == 0) ? Graph.XAxes[xCount++] : Graph.YAxes[yCount++];
                        axis.DisplayedVariables.Clear();
                        foreach (Guid variable in ids)
                        {
                            // Get the variable, if not found in the new result list, use the old variable
                            axis.DisplayedVariables.Add(VariablesManager.Instance.GetEquivalent(variable, vars));
                        }

                        // A mode other than Linear or Log leaves the axis's LogScale setting as it
                        // was.
                        if (mode == LinearLog.Linear)
                        {
                            axis.LogScale = false;
                        }
                        else if (mode == LinearLog.Log)
                        {
                            axis.LogScale = true;
                        }
                    }
                }
            }
            finally
            {
                Graph.UnlockGraph(mainLock);
            }
        }

        #region ANALYSIS TRANSFORM METHODS

        /// <summary>
        /// Determines whether the selected analysis supports tranform.
        /// </summary>
        /// <returns>
        /// True if the analysis supports transform, false otherwise.
        /// </returns>
        public bool CanAnalysisTransform
        {
            get
            {
                // The empty-id test runs first, so GetAnalysis is not called when nothing is
                // selected; overlay documents never allow the transform.
                return _selectedAnalysisId != Guid.Empty &&
                    AnalysisManager.Instance.CanTransform(GetAnalysis(_selectedAnalysisId)) &&
                    _hostDocument != null &&
                    !_hostDocument.IsOverlayDoc;
            }
        }

        /// <summary>
        /// Performs the transform corresponding to the selected analysis from the governing graph.
        /// </summary>
        public void AnalysisTransform()
        {
            if (CanAnalysisTransform)
            {
                if (_hostDocument != null)
                {
                    // The whole host results set is transformed with the selected analysis; each
                    // new results file becomes its own document.
                    TransformationResult transformationResult = AnalysisManager.Instance.Transform(_hostDocument.Results, GetAnalysis(_selectedAnalysisId));

                    //Added the zone to a new  document.
                    for (int i = 0; i < transformationResult.FileNameModifiersCount; i++)
                    {
                        // The loop runs FileNameModifiersCount times and pairs modifier i with
                        // NewResults[i], so both lists are read by the same index.
                        IResultsFile file = transformationResult.NewResults[i];
                        var newDocument = new ResultsDoc();
                        // Each new document copies the host's settings but holds only the i-th
                        // transformed file.
                        newDocument.CopyFrom(_hostDocument, file);

                        newDocument.CreateDefaultViews(transformationResult.DefaultViews);
                        newDocument.RunningState = RunningState.NoOp;
                        string newDocName = _hostDocument.FileName;
                        newDocName = System.IO.Path.GetFileNameWithoutExtension(newDocName);
                        // Example: host file "run1" plus extension with modifier i "A" gives "run1
                        // A" followed by the new document's default extension.
                        newDocument.FileName  = string.Format("{0} {1}{2}", newDocName, transformationResult.GetFileNameModifer(i), newDocument.DefaultFileExtension);
                        AddResultsLogRecordTransformation (transformationResult, newDocument);

                        // Registering with the results manager is done last, after the views,
                        // running state, name and log record are set.
                        EuphylliaAppWrap.Instance.ResultsManager.Add(newDocument);
                    }
                }
            }
        }
        #endregion

        #region ANALYSIS SMOOTH METHODS

        public bool CanAnalysisSmooth()
        {
            // Smoothing checks, the smoothing window and the run itself are all delegated to
            // _smoothHelper.
            return _smoothHelper.CanPerformAnalysis();
        }

        public double SmoothWindow
        {
            get => _smoothHelper.SmoothWindow;
            set
            {
                _smoothHelper.SmoothWindow = value;
            }
        }

        public void AnalysisSmooth(bool showDialog)
        {
            _smoothHelper.PerformAnalysis(showDialog);
        }

        #endregion

        #region ANALYSIS DESMEAR METHODS

        public bool CanAnalysisDesmear()
        {
            return _desmearHelper.CanPerformAnalysis();
        }

        public void AnalysisDesmear(bool showDialog)
        {
            // Cancel triggers the AnalysisReject command and OK triggers AnalysisAccept; any other
            // dialog result runs neither.
            DialogResult result = _desmearHelper.PerformAnalysis(showDialog);
            if (result == DialogResult.Cancel)
            {
                ExecuteCommand("AnalysisReject", null);
            }
            else if (result == DialogResult.OK)
            {
                ExecuteCommand("AnalysisAccept", null);
            }
        }
        #endregion

        #region OTHER ANALYSIS METHODS
        public void AnalysisModelParameterChanged(AnalysisModel model)
        {
            // The label is refreshed only for analyses listed in this view's settings.
            if (AnalysisViewSettings.Analyses.Contains(model.Id))
            {
                UpdateAnalysisLabel(model);
            }
        }

        public void AnalysisModelParameterCopyToInput(AnalysisModel model, double value, int index)
        {
            // The value is copied only when the model's type matches this view's current model;
            // index selects the parameter and is not range-checked here.
            if (model.TypeId == AnalysisModelId)
            {
                AnalysisViewSettings.Model.Parameters[index].InputValue = value;
                // Marking the input as Set flags the parameter as having a user-supplied input
                // value.
                AnalysisViewSettings.Model.Parameters[index].InputStatus = AnalysisCalculatedParameterInputStatus.Set;
            }
        }
        #endregion

        #region FILE TRANSFORM METHODS

        public bool CanFileTransform(string type)
        {
            // Uses the currently selected zone; the private overload takes an explicit zone.
            return CanFileTransform(type, this._selectedZoneId);
        }

        bool CanFileTransform([Localizable(false)] string type, Guid zoneId)
        {
            bool canTransform = false;
            if (zoneId != Guid.Empty)
            {
                if (_hostDocument != null)
                {
                    IResultsZone zone = _hostDocument.GetZone(zoneId);
                    if (zone != null)
                    {
                        canTransform = AnalysisManager.Instance.CanTransform(zone, type);
                    }
                }
            }

            // False when no zone is given, there is no host document, the zone is not found, the
            // transform does not apply, or a manipulation is active.
            return canTransform && !IsManipulationActive;
        }

        public void FileTransform(string type)
        {
            if (CanFileTransform(type))
            {
                if (_hostDocument != null)
                {
                    IResultsZone zone = _hostDocument.GetZone(this._selectedZoneId);
                    if (zone != null && zone.File != null)
                    {
                        PointRangeCollection ranges;
                        // The selected point ranges of the graph are what the transform works on.
                        GetSelectedPointRanges(out ranges, false);

                        // The log-scale flag and the X conversion below both come from the first
                        // entry of AllAxes.
                        bool logX = this.Graph.AllAxes[0] != null && this.Graph.AllAxes[0].LogScale;

                        IVariableDisplay vx = FindVariable(_selectedXVariableId);

                        CheckParameter.ForNull(vx, null);
                        if (vx != null)
                        {
                            // Only the local override of the variable is carried into the
                            // conversion; other override levels are left out.
                            VariableWithOverride vartags = MakeVariableOverride(vx, this.Graph.AllAxes[0]);
                            VariableOverrideCollection overrides = new VariableOverrideCollection();
                            if (vartags.GetOverride(VariableOverrideType.Local) != null)
                                overrides.AddOverride(vartags.GetOverride(VariableOverrideType.Local), AllowDuplicateIds.No);

                            // The x start value is 1 in base units, converted to display units
                            // with the first axis preferences. When that axis is missing, the
                            // application preferences are used instead. Only the axis's local override
                            // is carried into the conversion.
                            double xInitial =
                                vx.ConvertToDisplay(1,
                                    (this.Graph.AllAxes[0] != null)
                                        ? this.Graph.AllAxes[0].Preferences
                                        : EuphylliaAppWrap.Instance.VariablesHandler.VariablePreferences,
                                    overrides);
                            // Only the first analysis limit and the first selected Y variable are
                            // passed, so with several Y variables selected the rest are ignored.
                            TransformationResult transformationResult = AnalysisManager.Instance.Transform(zone, type, ranges, _selectedXVariableId, xInitial, logX,
                                AnalysisViewSettings.Limits[0],
                                _selectedYVariablesId[0]);

                            //setup the overlays or the results in a new doc
                            foreach (IResultsFile file in transformationResult.NewResults)
                            {
                                var newDocument = new ResultsDoc();
                                newDocument.CopyFrom(_hostDocument, file);
                                newDocument.RunningState = RunningState.NoOp;

                                newDocument.CreateDefaultViews(transformationResult.DefaultViews);
                                string newDocName = _hostDocument.FileName;
                                newDocName = System.IO.Path.GetFileNameWithoutExtension(newDocName);
                                // Unlike the analysis transform, every new document here gets the
                                // same single FileNameModifier.
                                newDocument.FileName = string.Format("{0} {1}{2}", newDocName, transformationResult.FileNameModifier, newDocument.DefaultFileExtension);

                                AddResultsLogRecordTransformation (transformationResult, newDocument);

                                EuphylliaAppWrap.Instance.ResultsManager.Add(newDocument);
                            }
                        }
                    }
                }
            }
        }

        void AddResultsLogRecordTransformation (TransformationResult transformationResult, ResultsDoc newDocument)
        {
            if (_hostDocument != null)
            {
                string additionalText;
                // A null or empty additional text is stored as an empty string, so the log record
                // never receives null.
                if (string.IsNullOrEmpty(transformationResult.AdditionalTextForResultsLog))
                {
                    additionalText = string.Empty;
                }
                else
                {
                    additionalText = transformationResult.AdditionalTextForResultsLog;
                }

                // The message text names the transformation and the source host file; the new
                // document receives the record.
                string info = string.Format(Trios.Properties.Resources.ResultsLogFileCreatedTransformSingleFile,
                    transformationResult.TransformationName, _hostDocument.FileName);
                newDocument.AddResultsLogRecord(ResultsLogItemType.Information, 12003,
                    info, string.Empty, additionalText);
            }
        }
        #endregion

        #region FORCE FIT METHODS

        public bool CanAnalysisForceFit
        {
            get
            {
                bool forceFitOk = false;

                AnalysisModel analysis = SelectedAnalysis;
                // Only an existing analysis that allows force fitting and whose input zone exists
                // can pass.
                if (analysis != null && analysis.CanForceFit && _hostDocument != null)
                {
                    IResultsZone zone = _hostDocument.GetZone(analysis.InputZoneId);
                    if (zone != null)
                    {
                        forceFitOk = true;
                        List<Guid> variables = analysis.AnalysedVariables;
                        // Index 0 of the analysed variables is the X variable; the loop checks
                        // indices 1 to Count-1. Example: with three variables i is 2, so indices 1
                        // and 2 must both be user editable.
                        for (int i = variables.Count - 1, idx = 0; idx < i; idx++)
                        {
                            if (!zone.Matrix.IsVariableUserEditable(variables[1 + idx]))
                            {
                                // A single non-editable dependent variable blocks force fitting.
                                forceFitOk = false;
                            }
                        }
                    }
                }
                return forceFitOk;
            }
        }

        public void AnalysisForceFit()
        {
            AnalysisModel analysis = SelectedAnalysis;
            if (analysis != null && analysis.CanForceFit && _hostDocument != null)
            {
                Guid zoneId = analysis.InputZoneId;
                IResultsZone zone = _hostDocument.GetZone(zoneId);

                if (zone != null)
                {
                    // All value changes are made inside one transaction on the host document.
                    using (var transaction = Transaction.On(this._hostDocument))
                    {
                        var variables = analysis.AnalysedVariables;
                        var ranges = analysis.InputDataPointNumbers;

                        int variableCount = variables.Count - 1;
                        int rangeCount = ranges.Count;
                        for (int pr = 0; pr < rangeCount; pr++) // this should be an UI setting if we move to multiple ranges.
                        {
                            // X is read from the first analysed variable at each input point
                            // number.
                            double x = zone.Matrix.GetDouble(variables[0], ranges[pr]);
                            for (int idx = 0; idx < variableCount; idx++)
                            {
                                // Example: with variables [x, y1, y2] and input points [10, 11],
                                // point 10 gets y1 = GetPointValue(x, 1) and y2 = GetPointValue(x,
                                // 2), then point 11 is done the same way.
                                double y = analysis.GetPointValue(x, 1 + idx);
                                // Fitted values overwrite the stored ones and are flagged as not
                                // coming from the experiment.
                                zone.Matrix.SetValue(variables[1 + idx], ranges[pr], y, FromExperiment.No);
                            }
                        }

                        string redoText = string.Format(Trios.Properties.Resources.ResultsLogApplyAnalysis, analysis.Name);
                        string undoText = string.Format(Trios.Properties.Resources.ResultsLogApplyAnalysisUndo, analysis.Name);
                        // The undo command is added with redo and undo log texts that name the
                        // analysis, so the overwrite can be undone.
                        AddResultsDocCommand(zone, ResultsDocUndoableAction.Smooth,
                            Trios.Properties.Resources.UndoForceFit, null, null,
                            redoText, 12103,
                            undoText, 12103, analysis.Id);
                    }
                }
            }
        }

        #endregion

        public override bool GetShowRibbonTab([Localizable(false)]string tag)
        {
            // Tags not handled below stay visible.
            bool visible = true;
            if (tag == "FT")
            {
                visible = FTSupported;
            }
            else if (tag == "MWD")
            {
                visible = _mwdAvailable;
            }
            else if (tag == "TTS")
            {
                // The TTS tab needs either TTS support with more than one non-analysis zone, or an
                // existing TTS view on the host document.
                visible = (_tts.SupportsTTS && _currentNonAnalysisZoneIds.Count > 1) ||
                    (_hostDocument != null &&
                    _hostDocument.TTSView != null);
                if (visible)
                {
                   foreach (Guid id in this._currentNonAnalysisZoneIds)
                   {
                       IResultsZone zone = _hostDocument.GetZone(id);
                       if (zone != null && zone.File != null)
                       {
                           InstrumentType type = zone.File.InstrumentType;
                           // Any zone whose file comes from one of these listed instrument types,
                           // or from the IRIS type outside the custom procedure, hides the tab.
                           if (type == InstrumentType.AR1000N ||
                               type == InstrumentType.AR2000 ||
                               type == InstrumentType.AR2000EX ||
                               type == InstrumentType.AR2000_G2 ||
                               InstrumentHelper.IsTartInstrument(type) ||
                               (type == InstrumentType.IRIS &&
                               zone.ProcedureType != ProcedureType.V5_Custom))
                           {
                               visible = false;
                               break;
                           }
                       }
                   }
                }
            }
            else if (tag == "KineticsChunkFunctions")
            {
                // With no non-analysis zones this loop does nothing and the tab stays visible.
                foreach (Guid id in this._currentNonAnalysisZoneIds)
                {
                    IResultsZone zone = _hostDocument.GetZone(id);
                    if (zone != null && zone.File != null)
                    {
                        string name;
                        // The instrument type of the owning document is preferred; the file's own
                        // instrument type is used only when the document or its instrument is
                        // missing.
                        if (zone.File.Doc != null && ((IHasInstrument)zone.File.Doc).Instrument != null)
                        {
                            name = ((IHasInstrument)zone.File.Doc).Instrument.InstrumentType.ToString().ToUpper();
                        }
                        else
                        {
                            name = zone.File.InstrumentType.ToString().ToUpper();
                        }

                        // One zone whose upper-cased type name holds none of the three substrings
                        // is enough to hide the tab.
                        if (!name.Contains("DSC") && !name.Contains("TGA") && !name.Contains("SDT"))
                        {
                            visible = false;
                            break;
                        }
                    }
                }
            }

            return visible;
        }

        /// <summary>
        /// This method returns a list of the finished analysis that can be smoothed or dervative.
        /// </summary>
        public List <Guid> FinishedAnalyses
        {
            get
            {
                // A copy is filtered so the view settings' own list is not changed.
                var list = new List<Guid>(this.AnalysisViewSettings.Analyses);
                // Walking backwards keeps RemoveAt from shifting entries that have not been
                // checked yet.
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    AnalysisModel model = this.GetAnalysis(list[i]);
                    if (model.State != AnalysisStepState.Finished)
                    {
                        list.RemoveAt(i);
                    }
                }
                return list;
            }
        }


        /// <summary>
        /// Windows radius size for the derivative calculation.
        /// </summary>
        public double DerivativeWindow
        {
            get
            {
                return AnalysisOptions.Instance.DerivativeWindow;
            }
            set
            {
                // Each write persists the option defaults right away, so the value applies beyond
                // this view.
                AnalysisOptions options = AnalysisOptions.Instance;
                options.DerivativeWindow = value;
                options.SaveDefaults();
            }
        }

        /// <summary>
        /// Windows radius size for the second derivative calculation.
        /// </summary>
        public double SecondDerivativeWindow
        {
            get
            {
                return AnalysisOptions.Instance.SecondDerivativeWindow;
            }
            set
            {
                AnalysisOptions options = AnalysisOptions.Instance;
                options.SecondDerivativeWindow = value;
                options.SaveDefaults();
            }
        }

        /// <summary>
        /// Determines whether the derivative type can be added for the selected curve.
        /// </summary>
        /// <param name="type">
        /// The type of the derivative, valid values are: Derivative and SecondDerivative.
        /// </param>
        /// <returns>
        /// True if the derivative can be apply, false, otherwise.
        /// </returns>
        public bool CanAddDerivative(DerivativeType type, Guid yVariable, Guid xVariable)
        {
            // Views without analysis support never allow derivatives.
            if (!SupportsAnalysis)
            {
                return false;
            }

            bool canAddDerivative = true;
            // An empty Y id means the current selection is used: a zone must be selected and
            // exactly one Y variable that is not itself a derivative.
            if (yVariable == Guid.Empty)
            {
                canAddDerivative = _selectedZoneId != Guid.Empty &&
                                   _selectedYVariablesId.Count == 1 &&
                                   !VariablesManager.Instance.Derivatives.IsDerivativeVariable(_selectedYVariablesId[0]);
            }

            if (canAddDerivative)
            {
                // An empty X id likewise requires a selected X variable that is not a derivative;
                // a given non-empty id skips these checks.
                if (xVariable == Guid.Empty)
                {
                    canAddDerivative = _selectedXVariableId != Guid.Empty &&
                                       !VariablesManager.Instance.Derivatives.IsDerivativeVariable(
                                           _selectedXVariableId);
                }
            }

            // Even with valid variables, a running manipulation or analysis blocks the derivative.
            return canAddDerivative && !IsManipulationActive && !IsAnalysisActive;
        }


        /// <summary>
        /// Adds the derivative type to the current selected variable.
        /// </summary>
        /// <param name="type">
        /// The derivative type, valid values are: Derivative and SecondDerivative.
        /// </param>
        public void AnalysisAddDerivative(DerivativeType type, Guid requiredXVariable, bool showDialog)
        {
            // While the parameters form is open, calls come from the form and reuse the zone, Y
            // variable and axis captured when it opened, passing the form's window.
            if (_derivativeForm != null)        // we already have a form this is just a change and a response to the dialog
            {
                AddDerivative(_derivativeAnalyzedZone, type, _derivativeYVariable, _derivativeYAxis, requiredXVariable,
                    _derivativeForm.Window, false);
            }
            else if (CanAddDerivative(type, Guid.Empty, requiredXVariable) && _hostDocument != null)
            {
                IResultsZone _localZone = _hostDocument.GetZone(_selectedZoneId);
                // Special case for only single zone to define the derivative.
                if ((_localZone != null) &&
                    (_localZone.File != null) &&
                    (_localZone.File.Doc != null) &&
                    (_localZone.File.Doc.RunningState == RunningState.Running) &&
                    (_localZone.File.IndexOf(_selectedZoneId) == (_localZone.File.Count - 1)))
                {
                    showDialog = false;
                }

                // These fields keep the selection at the time of opening, so later form callbacks
                // work on it even if the graph selection changes.
                _derivativeAnalyzedZone = _selectedZoneId;
                _derivativeYVariable = _selectedYVariablesId[0];
                _derivativeYAxis = _selectedYAxes[0];

                // A first derivative is added right away with the stored window for its type,
                // before the form lets the user change the settings.
                AddDerivative(
                    type,
                    _derivativeYVariable,
                    _derivativeYAxis,
                    requiredXVariable,
                    type == DerivativeType.SecondDerivative ? SecondDerivativeWindow : DerivativeWindow);

                // Pop up form for user to set more detailed settings.
                if (showDialog)
                {
                    // The field is set before ShowDialog, so reentrant calls from the form take
                    // the first branch instead of creating a new form.
                    _derivativeForm = new DerivativeInputParametersForm(
                        this, // exposes zone info
                        type,
                        requiredXVariable,
                        type == DerivativeType.SecondDerivative ? SecondDerivativeWindow : DerivativeWindow,
                        AnalysisOptions.Instance.DerivativeAndSmoothingWindowType);
                    try
                    {
                        _ = _derivativeForm.ShowDialog();
                    }
                    finally
                    {
                        // Dispose and clearing run even if the dialog throws, so the next call
                        // starts a new derivative instead of updating a closed form.
                        _derivativeForm?.Dispose();
                        _derivativeForm = null;
                    }
                }
            }
        }

        /// <summary>
        /// Appends new derivative to the top of the master zone.
        /// This function is called when user define the derivative parameters.
        /// </summary>
        /// <param name="type">Derivative type.</param>
        private void AddDerivative(DerivativeType type, Guid requiredYVariable, IAxis requiredYAxis,
                              Guid requiredXVariable, double windowWidth)
        {
            // Targets the currently selected zone and passes false for the last flag, the same
            // value used from the form callback branch.
            AddDerivative(_selectedZoneId, type, requiredYVariable, requiredYAxis, requiredXVariable, windowWidth, false);
        }
        #endregion
    }
}
