/*
 * Merges the current zones into one time-sorted zone shown in a new view, and provides the
 * GraphTab's analysis entry points. MergeByTime builds the merged zone inside a document
 * transaction. DuplicateSettingsWithNewZone copies the current Settings through a binary stream
 * into a view that points only at that zone, and RevertNewZoneToDuplicate installs the view after
 * the transaction closes. Each analysis entry point creates a model through AnalysisManager, may
 * add a derivative, and passes the model to InitializeAnalysis, which seeds limit parameters from
 * cursors or the whole zone, clamps them to the X axis scale and adds the analysis.
 * AnalysisModelId's setter records the chosen model per procedure type in DefaultModelId, which
 * DefaultAnalysisModelId reads back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Cursor;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using Trios.Analysis;
using Trios.Graph;

namespace Trios.DocTabs
{
    public partial class GraphTab : ResultsTabBase, IGraphTabHelper
    {
        /// <summary>
        /// Copies the selected zone, or the first current non-analysis zone when none is selected,
        /// then merges every other current non-analysis zone into the copy. The result is named,
        /// sorted by experiment time and shown through a new view.
        /// </summary>
        private void MergeByTime()
        {
            if (CanMergeByTime)
            {
                // These stay empty and null until the merged zone is fully built, so a failure
                // before then makes RevertNewZoneToDuplicate do nothing and leaves the views
                // unchanged.
                Guid oldViewNewZoneId = Guid.Empty;
                GraphViewSettings newViewSettings = null;
                try
                {
                    // Only the zone edits run inside the transaction; the view switch waits until
                    // this block has closed.
                    using (Transaction.On(_hostDocument))
                    {
                        IResultsZone mergedOldZone = GetSelectedZone();
                        // This is the fallback source zone used when nothing is selected.
                        Guid firstId = _currentNonAnalysisZoneIds[0];
                        if (mergedOldZone == null)
                        {
                            mergedOldZone = _hostDocument.GetZone(firstId);
                        }
                        if (mergedOldZone != null)
                        {
                            // Copy the zone to create the new one.
                            IResultsZone mergedNewZone = _hostDocument.Results.AddZone();
                            // Marks the merged zone as removable.
                            mergedNewZone.CanDelete = true;
                            mergedNewZone.CopyFrom(mergedOldZone);
                            // Need to ignore discontinuities in breaks.
                            mergedNewZone.ScalarPool[ScalarIds.FromIgnoreBreaksInData].SetValue(true);

                            // Append all of the zones to this
                            foreach (IResultsZone zone in _hostDocument.Results)
                            {
                                // Skips the source zone because CopyFrom has already brought its
                                // data into the new zone; merging it again would duplicate its
                                // points.
                                if (_currentNonAnalysisZoneIds.Contains(zone.Id) && zone != mergedOldZone)
                                {
                                    mergedNewZone.Merge(zone);
                                }
                            }
                            // Re-enable calculations.
                            mergedNewZone.Matrix.CalculationsSuspended = false;

                            // Rename
                            int index = 1;
                            // The post-increment inside the condition advances index on each test,
                            // so the loop body is empty. If "<MergedStepsName> 1" and
                            // "<MergedStepsName> 2" already exist, the loop ends with
                            // "<MergedStepsName> 3".
                            string newZoneName;
                            while (_hostDocument.Results.ZoneNames.Contains(newZoneName =
                                       string.Format("{0} {1}", Trios.Properties.Resources.MergedStepsName,
                                           index++)))
                            {
                            }

                            mergedNewZone.Name = newZoneName;

                            //Sort it by time
                            mergedNewZone.Matrix.Sort(VariableConstants.ExperimentTimeSeconds, false);

                            // The settings are built while the transaction is still open, but they
                            // are applied only after it closes.
                            newViewSettings = DuplicateSettingsWithNewZone(mergedNewZone.Id);
                            oldViewNewZoneId = mergedNewZone.Id;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The exception is reported without a dialog and is not rethrown, so execution
                    // continues to the view swap below.
                    MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 10000, "Exception during GraphTab.MergeByTime", ex);
                }
                // Runs outside the transaction, as the summary of DuplicateSettingsWithNewZone
                // requires. It does nothing when the merge did not complete.
                RevertNewZoneToDuplicate(newViewSettings, oldViewNewZoneId);
            }
        }

        /// <summary>
        /// Have to do this because of the way the MergeByTime code is structured. In MergeByTime, when we revert to the original view, and we're in the middle of a graph transaction we're reading
        /// from the data matrix and setting the axis limits, and this causes us to call into SetSelectedPointRanges, and second method cannot run while we are inside a transaction iterating
        /// the data matrix. This function duplicates the GraphViewSettings while not performing the (very expensive) clone that would have to deep down into the data matrix and other 'ID containment' locations
        /// that the old method is inclined to do in live code.
        /// </summary>
        internal GraphViewSettings DuplicateSettingsWithNewZone(Guid zoneId)
        {
            // Starts from default view settings and overwrites them by writing the current
            // Settings to memory and reading them back. This copies the serialized state without a
            // deep clone.
            var result = CreateDefaultViewSettings();
            GraphDataSettings settings = (GraphDataSettings)result.DataSettings;

            using (MemoryStream mem = new())
            {
                // leaveOpen is true, so disposing the writer leaves mem usable for the read that
                // follows.
                using (BinaryWriter writer = new(mem, new UTF8Encoding(), true))
                {
                    using (CalroVex.Common.General.EAVDataFormat.LegacyTriFileFormatWriter save = new(writer, true))
                    {
                        // Whatever Settings.Write emits must be something GraphViewSettings.Read
                        // can consume, because the round trip depends on the two formats matching.
                        Settings.Write(save, null, null, null);
                    }
                }

                // Rewinds the stream so reading starts at the first byte written.
                mem.Seek(0, SeekOrigin.Begin);
                using (BinaryReader read = new(mem, new UTF8Encoding(), true))
                {
                    result.Read(read, null, null);
                }
                // Drops any analyses and every zone from the copy, so the new view shows only the
                // merged zone and carries no analyses over.
                result.AnalysisViewSettings.Clear();
                settings.RemoveAllZones();
                settings.AddZone(zoneId);
            }
            return result;
        }

        /// <summary>
        /// Am merging two zones in a copy of a zone in it's current view, and then by changing the selection, revert to that just merged view with the original zone replaced with the merged copy zone.
        /// </summary>
        /// <param name="newSettings">New view settings, view settings with the merged zone in it.</param>
        /// <param name="newZoneId">The GUID of the merged zone.</param>
        internal void RevertNewZoneToDuplicate(GraphViewSettings newSettings, Guid newZoneId)
        {
            // MergeByTime passes default values when the merge failed, so both checks guard
            // against installing a half-built view.
            if(newZoneId != Guid.Empty && newSettings != null)
            {
                // Remove previous views in the document containing the new PolyMerge zone ID.
                for (int i = _hostDocument.Views.Count - 1; i >= 0; i--)
                {
                    // Views whose data settings are not IAppViewZoneSettings are left alone.
                    IAppViewZoneSettings settings = _hostDocument.Views[i].DataSettings as IAppViewZoneSettings;
                    if (settings != null && settings.ContainsZone(newZoneId))
                    {
                        _hostDocument.RemoveView(settings.ViewSettings);
                    }
                }
                // The view is added first and then made active.
                _hostDocument.AddView(newSettings);
                _hostDocument.ActiveView = newSettings;
            }
        }

        #region IGraphTabHelper Methods

        public AnalysisModel RunIntelligentAnalysisForAutoPilot() => _autoAnalysisHelper.PerformIntelligentAnalysis(false, true);

        #endregion

        /// <summary>
        /// Called to perform analysis from the application (state or method templates for example).
        /// </summary>
        public AnalysisModel RunAnalysisLibraryModel(Guid modelId, bool adjustEnabled)
        {
            // Create can yield null; in that case nothing runs and null is returned.
            var thisModel =
                AnalysisManager.Instance.Create(modelId);
            if (thisModel != null)
            {
                CheckIfNeedToAddDerivativeBeforeRunningAnalysis(thisModel);
                // When the library marks this model's limits as fixed, InitializeAnalysis skips
                // deriving limits from cursors and the axis scale.
                InitializeAnalysis(thisModel, AnalysisLibraryManager.Instance.IsFixedLimits(modelId));
                if (AnalysisOptions.Instance.AdjustBeforeAnalyze && adjustEnabled)
                {
                    // The auto-adjust id is set only when both the global option and the caller's
                    // adjustEnabled flag allow it.
                    _autoAdjustModelId = thisModel.Id;
                }
                // Called whatever InitializeAnalysis returned.
                AcceptAnalysis();
            }
            return thisModel;
        }

        /// <summary>
        /// Returns true if this view and the application support performing analysis.
        /// </summary>
        public bool SupportsAnalysis
        {
            // Requires three things: the helper's flag, the apply-analysis-template permission for
            // the current user, and either the tab being Enabled or the generate-reports
            // permission.
            get => _analysisHelper.SupportsAnalysis && MainApp.App.Guardian.CurrentUser.IsEnabled(
                       SettingConstants.ApplyAnalysisTemplateSettingGuid)
                   && (Enabled || EuphylliaAppWrap.Instance.Guardian.CurrentUser.IsEnabled(
                       SettingConstants.GenerateReportsSettingGuid));
            // The setter changes only the helper's flag; the permission checks still apply on
            // every get.
            set { _analysisHelper.SupportsAnalysis = value; }
        }

        /// <summary>
        /// This is used to determine at run time whether to show the analysis panel with the default analysis for the given procedure type.
        /// </summary>
        public Guid DefaultAnalysisModelId
        {
            get
            {
                // Looks up the remembered model by the procedure type of the first current
                // non-analysis zone. It returns Guid.Empty when there are no zones or no document,
                // when the zone is missing, or when no entry exists for that type.
                if (_currentNonAnalysisZoneIds.Count > 0 && _hostDocument != null)
                {
                    IResultsZone zone = _hostDocument.GetZone(_currentNonAnalysisZoneIds[0]);
                    if (zone != null)
                    {
                        ProcedureType procT = zone.ProcedureType;
                        // DefaultModelId is keyed by the integer value of ProcedureType.
                        if (DefaultModelId.ContainsKey((int)procT))
                        {
                            return DefaultModelId[(int)procT];
                        }
                    }
                }
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Returns the ID of the active analysis model in this view's analysis view settings.
        /// </summary>
        public Guid AnalysisModelId
        {
            // Reads Guid.Empty when there are no analysis view settings; the setter below then
            // does nothing.
            get => AnalysisViewSettings?.ModelId ?? Guid.Empty;
            set
            {
                if (AnalysisViewSettings != null)
                {
                    // Computed before the assignment, so it compares against the old id.
                    bool changed = value != AnalysisModelId;

                    AnalysisViewSettings.ModelId = value;
                    if (changed)
                    {
                        // The change notification fires only on an actual change, but the
                        // per-procedure default below is rewritten even when the value is
                        // unchanged.
                        AnalysisUIManager.Instance.ViewAnalysisModelChanged(this);
                    }
                    // now stored in static dictionary, overwrites value for procedure type (if applicable).
                    if (_currentNonAnalysisZoneIds.Count > 0 && _hostDocument != null)
                    {
                        IResultsZone zone = _hostDocument.GetZone(_currentNonAnalysisZoneIds[0]);
                        if (zone != null)
                        {
                            ProcedureType procT = zone.ProcedureType;
                            DefaultModelId[(int)procT] = value;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns current analysis model.
        /// </summary>
        public AnalysisModel AnalysisModel => AnalysisViewSettings?.Model;

        /// <summary>
        /// Returns the IDs of this view's analysis models.
        /// </summary>
        public List<Guid> AnalysisModelIds =>
            AnalysisViewSettings != null
                ? new List<Guid>(AnalysisViewSettings.Analyses)
                : new List<Guid>();

        /// <summary>
        /// True only when analysis is supported, analysis settings exist and
        /// NeedToMatchAnalysisVariables reports a match for the current model; its out values are
        /// discarded.
        /// </summary>
        public bool CanMatchAnalysisVariables
        {
            get
            {
                bool canMatch = false;
                if (SupportsAnalysis && AnalysisViewSettings != null)
                {
                    // See if the current model contains any sub models that can match.
                    canMatch = NeedToMatchAnalysisVariables(AnalysisViewSettings.Model, true, out _, out _);
                }
                return canMatch;
            }
        }

        /// <summary>
        /// Considers only the DSC or TGA kinetics conversion model, and only if AvailableModels
        /// lists it for the matrix's variables.
        /// </summary>
        public bool CanMatchConversionVariables
        {
            get
            {
                bool canMatch = false;
                // Checked first, so AvailableModels is never called without a matrix.
                if (Results == null || Results.Matrix == null)
                {
                    return canMatch;
                }
                // Get the list of possibly matching models.
                List<Guid> guids = AnalysisManager.Instance.AvailableModels(Results.Matrix.GetVariables(),
                    true, false, false, false,
                    out _);
                if (SupportsAnalysis && AnalysisViewSettings != null)
                {
                    AnalysisModel analysisModel = null;
                    // Instrument type is matched case-insensitively by substring. For TGA,
                    // availability is checked against the TGA kinetics conversion id.
                    if (Results.File.InstrumentTypeName.ToUpper().Contains("DSC") &&
                        guids.Contains(AnalysisModels.KineticsConversion))
                    {
                        // DSC is tested first, so an instrument name containing both substrings
                        // selects the DSC model.
                        analysisModel = AnalysisManager.Instance.Create(AnalysisModels.KineticsConversion);

                    }
                    else if (Results.File.InstrumentTypeName.ToUpper().Contains("TGA") &&
                             guids.Contains(AnalysisModels.KineticsConversionTGA))
                    {
                        analysisModel = AnalysisManager.Instance.Create(AnalysisModels.KineticsConversionTGA);
                    }

                    // With no candidate model the property stays false.
                    if (analysisModel != null)
                    {
                        // See if the current model contains any sub models that can match.
                        canMatch = NeedToMatchAnalysisVariables(analysisModel, false, out _, out _);
                    }
                }

                return canMatch;
            }
        }

        /// <summary>
        /// Passes true as the second argument, the same flag CanMatchAnalysisVariables uses for its
        /// check.
        /// </summary>
        public void MatchAnalysisVariables()
        {
            if (SupportsAnalysis && AnalysisViewSettings != null)
            {
                MatchAnalysisVariables(AnalysisViewSettings.Model, true);
            }
        }

        /// <summary>
        /// Unlike CanMatchConversionVariables, this picks the model by instrument name alone
        /// without consulting AvailableModels. The model stays null when the name contains neither
        /// DSC nor TGA.
        /// </summary>
        public void MatchConversionVariables()
        {
            if (SupportsAnalysis && AnalysisViewSettings != null)
            {
                AnalysisModel analysisModel = null;
                if (Results.File.InstrumentTypeName.ToUpper().Contains("DSC"))
                {
                    analysisModel = AnalysisManager.Instance.Create(AnalysisModels.KineticsConversion);

                }
                else if (Results.File.InstrumentTypeName.ToUpper().Contains("TGA"))
                {
                    analysisModel = AnalysisManager.Instance.Create(AnalysisModels.KineticsConversionTGA);
                }
                MatchAnalysisVariables(analysisModel, false);
            }
        }

        /// <summary>
        /// Creating is allowed only while no wizard model is active.
        /// </summary>
        public bool CanCreateAnalysis => ActiveWizardModel == null;
        public bool CanStartAnalysis
        {
            get
            {
                bool res = false;
                // Requires analysis support and no running analysis or auto-analysis, and then
                // defers to GetCanStartAnalysis for the current model.
                if (SupportsAnalysis)
                {
                    if (!IsAnalysisOrAutoAnalysisActive)
                    {
                        res = GetCanStartAnalysis(AnalysisModel);
                    }
                }
                return res;
            }
        }

        /// <summary>
        /// With checkProcedureType false, the procedure type passed on is the enum value 0;
        /// otherwise it is the model's ApplicableProcedureType.
        /// </summary>
        public bool GetCanStartAnalysis(AnalysisModel model, bool checkProcedureType = false)
        {
            bool res = false;
            if (SupportsAnalysis)
            {
                if (model == null) return false;
                // Only the first required input is inspected; if it is not a matrix definition,
                // def is null and is passed on as it is.
                AnalysisMatrixInputDefinition def = model.RequiredInputs()[0] as AnalysisMatrixInputDefinition;
                res = CanStartModelAnalysis(def, model.AllowOneOnly, model.OriginalTypeId, (ProcedureType)(checkProcedureType ? model.ApplicableProcedureType : 0));
            }
            return res;
        }

        /// <summary>
        /// Creates and executes a new analysis based on the current AnalysisModelId, returning the resulting
        /// analysis model.
        /// </summary>
        public AnalysisModel CreateAndInitializeAnalysis()
        {
            // Uses the current AnalysisModelId. Limits count as fixed only for library definitions
            // that the library marks as fixed.
            AnalysisModel thisModel =
                AnalysisManager.Instance.Create(AnalysisModelId);
            CheckIfNeedToAddDerivativeBeforeRunningAnalysis(thisModel);
            return InitializeAnalysis(thisModel,
                thisModel.IsLibraryDefinition && AnalysisLibraryManager.Instance.IsFixedLimits(AnalysisModelId));
        }

        public void ExecuteAnalysis(Guid analysisModelId)
        {
            AnalysisModel thisModel =
                AnalysisManager.Instance.Create(analysisModelId);
            // A model whose original type fails CheckKeyOptions is dropped, so nothing is
            // initialized or accepted.
            if (thisModel != null && !AnalysisManager.Instance.CheckKeyOptions(thisModel.OriginalTypeId))
            {
                thisModel = null;
            }

            if (thisModel != null)
            {
                CheckIfNeedToAddDerivativeBeforeRunningAnalysis(thisModel);
                InitializeAnalysis(thisModel,
                    thisModel.IsLibraryDefinition && AnalysisLibraryManager.Instance.IsFixedLimits(analysisModelId));
                if (thisModel != null)
                {
                    // Here auto-adjust follows the model's AlwaysAdjust flag, whereas
                    // RunAnalysisLibraryModel uses the global option and the caller's flag.
                    if (thisModel.AlwaysAdjust)
                    {
                        _autoAdjustModelId = thisModel.Id;
                    }
                    AcceptAnalysis();
                }
            }
        }

        /// <summary>
        /// Creates and executes an analysis based on the model passed as sourceModel by setting up its
        /// input parameter values and then calling InitializeAnalysis.
        /// </summary>
        /// <param name="sourceModel">A currently executing analysis model to be used as a template to set</param>
        public AnalysisModel CreateAndInitializeAnalysis(AnalysisModel sourceModel)
        {
            // Creates a fresh model of the source's TypeId and copies its inputs, parameters and
            // limits. fixedLimits is true so those copied limits are kept instead of being
            // re-derived from cursors.
            AnalysisModel thisModel = AnalysisManager.Instance.Create(sourceModel.TypeId);
            CheckIfNeedToAddDerivativeBeforeRunningAnalysis(thisModel);
            thisModel.InputParameters = sourceModel.InputParameters;
            thisModel.Parameters = sourceModel.Parameters;
            thisModel.LimitParameters = sourceModel.LimitParameters;
            return InitializeAnalysis(thisModel, true);
        }

        /// <summary>
        /// Tries the DSC conversion model first, then the TGA one. Each candidate is created only
        /// for the check, and a new instance is created for the run. Returns null when neither can
        /// start, and always derives limits because fixedLimits is false.
        /// </summary>
        public AnalysisModel CreateAndInitializeKineticsConversion()
        {
            Guid modelId = Guid.Empty;
            if (GetCanStartAnalysis(AnalysisManager.Instance.Create(AnalysisModels.KineticsConversion)))
            {
                modelId = AnalysisModels.KineticsConversion;
            }
            else if (GetCanStartAnalysis(AnalysisManager.Instance.Create(AnalysisModels.KineticsConversionTGA)))
            {
                modelId = AnalysisModels.KineticsConversionTGA;
            }

            if (modelId == Guid.Empty)
            {
                return null;
            }
            var model = AnalysisManager.Instance.Create(modelId);
            return InitializeAnalysis(model, false);
        }

        public void CheckIfNeedToAddDerivativeBeforeRunningAnalysis(AnalysisModel model)
        {
            // Adds a data derivative against the currently selected X variable before running,
            // when the model asks for one.
            if (model.NeedToAddDerivativeBeforeRunning)
            {
                AnalysisAddDerivative(DerivativeType.Data, _selectedXVariableId, false);
            }
        }

        /// <summary>
        /// Returns null when the model cannot start (TGAKineticsConversionLevel bypasses that
        /// check), when no zone is found, or when input data cannot be set. Otherwise it adds the
        /// model with MinMaxValue cursor style, initializes the cascade and returns it.
        /// </summary>
        private AnalysisModel InitializeAnalysis(AnalysisModel thisModel, bool fixedLimits, Guid yVariableToUse = default)
        {
            if (GetCanStartAnalysis(thisModel) || thisModel.OriginalTypeId == AnalysisModels.TGAKineticsConversionLevel)
            {
                // The selected zone is preferred, falling back to the first current non-analysis
                // zone.
                IResultsZone zone = _hostDocument.GetZone(SelectedZoneId != Guid.Empty ? SelectedZoneId : _currentNonAnalysisZoneIds[0]) as IResultsZone;
                if (zone != null)
                {
                    if (!fixedLimits)
                    {
                        // Multi-cursor models take the first selected point range, passing
                        // SupportAutoRange; single-cursor models always pass true.
                        if (thisModel.Step.XCursorCount > 1 &&
                            GetSelectedPointRanges(out PointRangeCollection xPointRanges, thisModel.SupportAutoRange))
                        {
                            int start = xPointRanges[0].Start;
                            int end = xPointRanges[0].End;
                            SetModelLimits(zone, start, end, thisModel);
                        }
                        else if(thisModel.Step.XCursorCount == 1 && GetSelectedPointRanges(out xPointRanges, true))
                        {
                            int start = xPointRanges[0].Start;
                            int end = xPointRanges[0].End;
                            SetModelLimits(zone, start, end, thisModel);
                        }
                        else
                        {
                            // Without a usable selection the whole zone is used; a 500-point
                            // matrix gives the range 0 to 499.
                            SetModelLimits(zone, 0, zone.Matrix.PointCount - 1, thisModel);
                        }

                        // If we are not running the analysis on the only visible cursors in the graph
                        // This means we got here through auto-pilot during a run and the cursors are not displayed.
                        if (!_notDisplayingCursors)
                        {
                            // Bounds check analysis x start and end.
                            Graph.AxisX1.CalculateScale();

                            IAxisConvert iaxx = Graph.AxisX1 as IAxisConvert;
                            if (iaxx != null)
                            {
                                double start = Graph.AxisX1.Scaling.ScalingMinBaseUnits;
                                double end = Graph.AxisX1.Scaling.ScalingMaxBaseUnits;

                                // The comparison happens in axis units when the model stores
                                // limits as graph values. The reset below is handed base values,
                                // because that overload converts them itself.
                                double scaleMin = start;
                                double scaleMax = end;
                                // check if analysis needs graph values.
                                if (DoesAnalysisModelNeedGraphValuesOnX(thisModel))
                                {
                                    scaleMin = ConvertFromBaseToAxisValueOnX(start);
                                    scaleMax = ConvertFromBaseToAxisValueOnX(end);
                                }

                                // Checks only the first and last X limits. If either falls outside
                                // the visible scale, all X limits are respread across it; with a
                                // scale of 0 to 100 and three cursors they become 0, 50 and 100.
                                if (Math.Min(thisModel.Step.LimitParameters[0].Value,
                                        thisModel.Step.LimitParameters[thisModel.Step.XCursorCount - 1].Value)
                                    < scaleMin
                                    || Math.Max(thisModel.Step.LimitParameters[0].Value,
                                        thisModel.Step.LimitParameters[thisModel.Step.XCursorCount - 1].Value)
                                    > scaleMax)
                                {
                                    SetModelLimits(start, end, thisModel);
                                }
                            }
                        }
                    }

                    // yVariableToUse is Guid.Empty unless a caller supplies one.
                    if (AnalysisSetInputData(thisModel, yVariableToUse))
                    {
                        AddAnalysis(thisModel, GraphCursorStyles.MinMaxValue);
                        InitializeCascade();
                    }
                    else
                    {
                        thisModel = null;
                    }
                }
                else
                {
                    thisModel = null;
                }
                return thisModel;
            }
            return null;
        }

        /// <summary>
        /// Finds the X variable's minimum and maximum over points that are not marked invalid, not
        /// hidden and not NaN.
        /// </summary>
        private bool ModelLimitsInRangeForZone(IResultsZone zone, List<double> limits, Guid xVariable)
        {
            double valueMin = double.MaxValue;
            double valueMax = double.MinValue;
            for (int i = 0; i < zone.Matrix.PointCount; i++)
            {
                if (!zone.Matrix.GetPointFlag(i, ResultsPointStoredFlags.MarkedInvalid))
                {
                    if (!zone.Matrix.GetValueHidden(xVariable, i))
                    {
                        double val = zone.Matrix.GetDouble(xVariable, i);
                        if (!double.IsNaN(val))
                        {
                            if (val < valueMin)
                            {
                                valueMin = val;
                            }
                            if (val > valueMax)
                            {
                                valueMax = val;
                            }
                        }
                    }
                }
            }
            // False only when both limits lie below the minimum or both lie above the maximum.
            // With data from 10 to 90, (0,5) gives false, (0,50) gives true and (95,100) gives
            // false. With no usable points, valueMin stays double.MaxValue, so ordinary finite
            // limits give false.
            return (!(limits[0] < valueMin) || !(limits[1] < valueMin)) && (!(limits[0] > valueMax) || !(limits[1] > valueMax));
        }

        /// <summary>
        /// Expects all X values followed by all Y values, exactly 2 × XCursorCount of them; any
        /// other length is ignored. With a count of 2, [x0,x1,y0,y1] fills parameters 0 and 1 with
        /// X and parameters 2 and 3 with Y.
        /// </summary>
        private void SetModelLimits(List<double> values, AnalysisModel thisModel)
        {
            int count = thisModel.Step.XCursorCount;
            if (values.Count == (count * 2))
            {
                for (int i = 0; i < count; i++)
                {
                    double xValue = values[i];
                    if (DoesAnalysisModelNeedGraphValuesOnX(thisModel))
                    {
                        xValue = ConvertFromBaseToAxisValueOnX(xValue);
                    }

                    double yValue = values[count + i];
                    if (DoesAnalysisModelNeedGraphValuesOnY(thisModel))
                    {
                        yValue = ConvertFromBaseToAxisValueOnY(yValue);
                    }

                    thisModel.Step.LimitParameters[i].Value = xValue;
                    thisModel.Step.LimitParameters[count + i].Value = yValue;
                }
            }
        }

        /// <summary>
        /// True when the first required input is a matrix definition whose X unit code is 2, or 0
        /// together with CanTakeAnyX; otherwise false.
        /// </summary>
        private bool DoesAnalysisModelNeedGraphValuesOnX(AnalysisModel thisModel)
        {
            AnalysisMatrixInputDefinition def = thisModel.Step.RequiredInputDefinitions[0] as AnalysisMatrixInputDefinition;
            return def != null &&
                    (def.VariableUnits[0] == 2 ||
                    def.VariableUnits[0] == 0 && def.RequiredVariables.CanTakeAnyX);
        }

        private double ConvertFromBaseToAxisValueOnX(double value)
        {
            // Converts for the selected X variable; if the axis cannot convert, the value is
            // returned unchanged.
            if (Graph.AxisX1 is IAxisConvert iaxx)
            {
                value = iaxx.BaseValueToAxisValue(value, SelectedXVariableId);
            }

            return value;
        }

        private bool DoesAnalysisModelNeedGraphValuesOnY(AnalysisModel thisModel)
        {
            AnalysisMatrixInputDefinition def = thisModel.Step.RequiredInputDefinitions[0] as AnalysisMatrixInputDefinition;
            return def != null &&
                   (def.VariableUnits[1] == 2 ||
                    def.VariableUnits[1] == 0 && def.RequiredVariables.CanTakeAnyY);
        }

        private double ConvertFromBaseToAxisValueOnY(double value)
        {
            // Uses only the first selected Y axis and the first selected Y variable.
            if (_selectedYAxes[0] is IAxisConvert iaxy)
            {
                value = iaxy.BaseValueToAxisValue(value, SelectedYVariablesId[0]);
            }

            return value;
        }

        private void SetModelLimit(double x, double y, int index, AnalysisModel thisModel)
        {
            if (DoesAnalysisModelNeedGraphValuesOnX(thisModel))
            {
                x = ConvertFromBaseToAxisValueOnX(x);
            }

            if (DoesAnalysisModelNeedGraphValuesOnY(thisModel))
            {
                y = ConvertFromBaseToAxisValueOnY(y);
            }

            thisModel.Step.LimitParameters[index].Value = x;
            // The Y limit for cursor index is stored XCursorCount positions after its X limit.
            thisModel.Step.LimitParameters[thisModel.XCursorCount + index].Value = y;
        }

        private void SetModelLimits(double startX, double endX, AnalysisModel thisModel)
        {
            // Orders the ends before conversion, so the spread below runs from the smaller base
            // value.
            if (startX > endX) // swap!
            {
                double temp = endX;
                endX = startX;
                startX = temp;
            }

            // check if analysis needs graph values.
            if (DoesAnalysisModelNeedGraphValuesOnX(thisModel))
            {
                startX = ConvertFromBaseToAxisValueOnX(startX);
                endX = ConvertFromBaseToAxisValueOnX(endX);
            }

            int index = thisModel.Step.XCursorCount;
            if (index == 1)
            {
                // A single-cursor model receives only the start value.
                thisModel.Step.LimitParameters[0].Value = startX;
            }
            else
            {
                for (int i = 0; i < index; i++)
                {
                    // Casting to double avoids integer division. With a start of 10, an end of 30
                    // and three cursors, the limits become 10, 20 and 30.
                    thisModel.Step.LimitParameters[i].Value = (startX + ((i / (double)(index - 1)) * (endX - startX)));
                }
            }
        }
    }
}
