/*
 * Drives the TMA CTE calibration screen. It picks an instrument, finds the CTE or MTMA CTE summary
 * among the calibration summaries, and subscribes to the summary and to each of its input runs. A
 * change of the selected analysis, or a finished analysis opened through ShowTMAAlphaExperiment,
 * writes new limits and a measured CTE into a run and regenerates that run's CTE constant through
 * TMACteAnalysisHelper. The averaged list is then recomputed. The _skipUpdatingAverage flag holds
 * back averaging while runs are being changed, so the average is computed once at the end.
 * HasCTECal and the averaged constants gate CanApply and PushCalibration, and Dispose detaches the
 * summary, run and analysis-model handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using ResourcesLocal = CalroVex.ThermalResources.Properties.Resources;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.InstrumentTriosTma.CalibrationSummaryTma;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables.Graph;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models.TMA;
using CalroVex.InstrumentTriosTma.CalibrationTransforms;
using CalroVex.Utils;
using CalroVex.Mercury.GeneralUI.CalibrationAnalysisUI;
using CalroVex.InstrumentMercuryTma;

namespace CalroVex.Mercury.TMAUI.CalibrationDocuments.CTECal
{
    /// <summary>
    /// TMA CTE Calibration
    /// </summary>
    public class CTECalViewModel : CalibrationAnalysisBaseViewModel, ICTECalViewModel
    {
        /// <summary>
        /// Takes the instrument from an online TMA, else from the results document, then loads the
        /// CTE (or MTMA CTE) summary and its input runs.
        /// </summary>
        public CTECalViewModel(IAppDoc doc)
            : base(doc)
        {
            // Starting title; assigning CTECalSummary below replaces it with the MTMA title when
            // the summary's calibration type is MtmaCte.
            Title = ResourcesLocal.CTECalibration;

            // When the app holds no instrument, or neither branch below matches, InstrumentService
            // stays null and UpdateAverage sees it as not connected.
            if (MainApp.App is IHasInstrument hasInstrument)
            {
                // An online TRIOS TMA instrument takes priority; otherwise the TMA instrument
                // recorded in the results document is used.
                if (hasInstrument.Instrument is IInstrument realInstrument && realInstrument.IsOnline
                    && realInstrument is InstrumentTriosTma.TriosTmaInstrument onlineTma)
                {
                    // The as-cast yields null when the wrapped Mercury instrument is not a
                    // MercuryTmaInstrument.
                    InstrumentService = onlineTma.TheMercuryInstrument as MercuryTmaInstrument;
                }
                else if (doc is IResultsDoc resultsDoc && resultsDoc.Instrument is InstrumentTriosTma.TriosTmaInstrument instrumentSim)
                {
                    InstrumentService = instrumentSim.TheMercuryInstrument as IMercuryInstrument;
                }
            }

            // Localized display names for the three analysis choices the screen offers.
            AnalysisTypesToLocalizedDictionary = new Dictionary<CTEAnalysisModelSelection, string>
            {
                { CTEAnalysisModelSelection.AlphaAtX, ResourcesLocal.AlphaAtX },
                { CTEAnalysisModelSelection.AlphaX1ToX2, ResourcesLocal.AlphaX1ToX2 },
                { CTEAnalysisModelSelection.AlphaFitX1ToX2, ResourcesLocal.AlphaFitX1ToX2 }
            };

            // Throws if no CTE summary exists; the screen cannot work without one.
            CTECalSummary = CalibrationSummaries.First(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.CTE
                || ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.MtmaCte) as ITmaCTECalData;
            // Summary changes only refresh HasCTECal; run changes, handled separately, refresh the
            // average.
            CTECalSummary.PropertyChanged += CTECalSummary_PropertyChanged;

            // Each run is subscribed so an edit recomputes the average; Dispose removes the same
            // handlers.
            var allFiles = new List<CTECalAnalysis>();
            foreach (var file in CTECalSummary.CTEInputAnalysis)
            {
                file.PropertyChanged += File_PropertyChanged;
                allFiles.Add(file);
            }
            // Assigned once after the loop, so listeners get a single change notification carrying
            // the full list.
            AllInputFilesList = allFiles;

            // AllInputFilesList is set just above, so UpdateHasFlags reads the subscribed runs.
            UpdateAverage();
            UpdateHasFlags();
        }

        /// <summary>
        /// While true, UpdateAverage returns at once. SelectedAnalysis and
        /// OnCalibrationAnalysisChng set it around their batch updates so that each run's change
        /// events do not trigger a separate average, then clear it and average once.
        /// </summary>
        bool _skipUpdatingAverage;

        /// <summary>
        /// Detaches the state-change handler from each analysis model opened by this view model.
        /// </summary>
        readonly List<Action> _analysisHandlerDetachers = new List<Action>();

		ITmaCTECalData _CTECalSummary;
        /// <summary>
		/// CTE Cal Summary
		/// </summary>
		public ITmaCTECalData CTECalSummary
		{
			get
			{
				return _CTECalSummary;
			}
			set
			{
				_CTECalSummary = value;

                // The title is only switched when the summary has an instrument response. The cast
                // assumes that response implements IMercuryCalibration and throws
                // InvalidCastException if it does not.
                if (value != null && value.InstrumentResponse != null)
                {
                    if (((IMercuryCalibration)CTECalSummary.InstrumentResponse).CalibrationType == CalibrationTypes.MtmaCte)
                    {
                        Title = ResourcesLocal.MTMACTECalibration;
                    }
                    else
                    {
                        Title = ResourcesLocal.CTECalibration;
                    }
                }

				RaisePropertyChanged("CTECalSummary");
                // IsMTMA is computed from the summary, so bindings to it must be told the summary
                // changed.
                RaisePropertyChanged("IsMTMA");
			}
		}

        private void CTECalSummary_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any summary property change re-evaluates whether any run applies its CTE constant.
            UpdateHasFlags();
        }

        private void File_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on any subscribed run recomputes the averaged list, unless
            // _skipUpdatingAverage is set.
            UpdateAverage();
        }

		bool _showSummary;
		/// <summary>
		/// Used to show or hide summary info
		/// </summary>
		public bool ShowSummary
		{
			get
			{
				return _showSummary;
			}
			set
			{
				_showSummary = value;
				RaisePropertyChanged("ShowSummary");
			}
		}

		IMercuryInstrument _instrumentService = null;
		/// <summary>
		/// Instrument Service
		/// </summary>
		public IMercuryInstrument InstrumentService
		{
			get
			{
				return _instrumentService;
			}
			set
			{
				_instrumentService = value;
				RaisePropertyChanged("InstrumentService");
			}
		}
		
		List<CTECalAnalysis> _allInputFilesList = new List<CTECalAnalysis>();
		/// <summary>
		/// List of files detected in path
		/// </summary>
		public List<CTECalAnalysis> AllInputFilesList
		{
			get
			{
				return _allInputFilesList;
			}
			set
			{
				_allInputFilesList = value;
				RaisePropertyChanged("AllInputFilesList");
			}
		}

		List<CTECalAnalysis> _selectedInputFilesCTEAverageList = new List<CTECalAnalysis>();
		/// <summary>
		/// List of files currently selected
		/// </summary>
		public List<CTECalAnalysis> SelectedInputFilesCTEAverageList
		{
			get
			{
				return _selectedInputFilesCTEAverageList;
			}
			set
			{
				_selectedInputFilesCTEAverageList = value;
				RaisePropertyChanged("SelectedInputFilesCTEAverageList");
                // SelectededStandardName is derived from this list, so its binding is refreshed
                // together with it.
                RaisePropertyChanged("SelectededStandardName");
            }
		}

        /// <summary>
        /// Text used when printing the calibration
        /// </summary>
        public override string PrintString
        {
            get
            {
                // Fills the placeholders in the template from the summary. The heating rate is
                // followed by the degree-per-minute unit text, so a rate of 10 prints as 10, a
                // space, then that unit string.
                return ResourcesLocal.TemperatureCalTemplate.Replace("<NAME>", CTECalSummary.Name).Replace("<DESC>", CTECalSummary.Description).Replace("<SERIAL>", CTECalSummary.InstrumentSerial).Replace("<HRATE>", string.Format("{0} {1}", CTECalSummary.HeatingRate, ResourcesLocal.StringDegreeCperMin)).Replace("<PGAS>", CTECalSummary.GasType.GasSourceTypeToUserString());
            }
        }

        bool _hasCTECal = false;
        /// <summary>
        /// Indicates if CTE cal data exists in the file
        /// </summary>
        public bool HasCTECal
        {
            get
            {
                return _hasCTECal;
            }
            set
            {
                _hasCTECal = value;
                RaisePropertyChanged("HasCTECal");
            }
        }

        Dictionary<CTEAnalysisModelSelection, string> _analysisTypesToLocalizedDictionary = new Dictionary<CTEAnalysisModelSelection, string>();
        /// <summary>
        /// Analysis type to usable name dictionary
        /// </summary>
        public Dictionary<CTEAnalysisModelSelection, string> AnalysisTypesToLocalizedDictionary
        {
            get
            {
                return _analysisTypesToLocalizedDictionary;
            }
            set
            {
                _analysisTypesToLocalizedDictionary = value;
                RaisePropertyChanged("AnalysisTypesToLocalizedDictionary");
            }
        }

        /// <summary>
        /// Starting selection until the user picks one; the setter below applies a selection to
        /// every run.
        /// </summary>
        CTEAnalysisModelSelection _selectedAnalysis = CTEAnalysisModelSelection.AlphaX1Model;
        /// <summary>
        /// Analysis selected by the user
        /// </summary>
        public CTEAnalysisModelSelection SelectedAnalysis
        {
            get
            {
                return _selectedAnalysis;
            }
            set
            {
                _selectedAnalysis = value;
                RaisePropertyChanged("SelectedAnalysis");
                // Reprocessing each run would otherwise recompute the average once per run change.
                _skipUpdatingAverage = true;

                foreach(var file in AllInputFilesList)
                {
                    // Every run gets the same selection, then its CTE point is regenerated from
                    // the zone whose procedure id matches the run, and its constant is rebuilt
                    // from that point.
                    file.Standard.AnalysisSelection = _selectedAnalysis;
                    TMACteAnalysisHelper.GenerateTmaCtePoint(file, AnalysisDocument.Results.GetZoneFromProcedureId(file.ResultFileProcedureGuid));
                    TMACteAnalysisHelper.GenerateCteConstant(file);
                }

                _skipUpdatingAverage = false;
                // One average after all runs have been updated.
                UpdateAverage();
            }
        }

        /// <summary>
        /// Selected Standard name
        /// </summary>
        public string SelectededStandardName
        {
            get
            {
                // Uses the standard of the first averaged run, or the Unknown text when the list
                // is null or empty.
                return SelectedInputFilesCTEAverageList?.Any() == true ? SelectedInputFilesCTEAverageList.First().Standard.UserName : ResourcesLocal.Unknown;
            }
        }

        /// <summary>
        /// Indicates an MTMA CTE calibration
        /// </summary>
        public bool IsMTMA
		{
			get
			{
                // Throws if CTECalSummary is null or its instrument response is not an
                // IMercuryCalibration.
                return ((IMercuryCalibration)CTECalSummary.InstrumentResponse).CalibrationType == CalibrationTypes.MtmaCte;
			}
		}

		/// <summary>
		/// Called when we accept the analysis for this cal that we just did
		/// </summary>
		protected override void OnCalibrationAnalysisChng(object sender, AnalysisModelStateChangedEventArgs e)
		{
			// The run to update is the one whose result-file procedure id equals the input zone's
			// procedure step id.
			var inputZone = AnalysisDocument.GetZone(e.Model.InputZoneId);
            var updateCteConstants = AllInputFilesList.Find(x => x.ResultFileProcedureGuid == inputZone.ProcedureStepId);

            // Suppresses per-property averaging while the run's limits and CTE are written; the
            // average is computed once at the end.
            this._skipUpdatingAverage = true;
            // Only a finished model of one of the three analysis types writes limits. AlphaX1
            // stores its single limit; the two range models store lower and upper limits. MTMA
            // runs regenerate their CTE point from the zone, while other runs take the step's
            // first output parameter as the measured CTE.
            if (e.Model is AlphaX1Model && e.Model.State == AnalysisStepState.Finished)
            {
                updateCteConstants.SingleAnalysisLimit = (float)e.Model.LimitParameters[0].Value;
                if (updateCteConstants is MTMACTECalAnalysis)
                {
                    TMACteAnalysisHelper.GenerateTmaCtePoint(updateCteConstants, inputZone);
                }
                else
                {
                    updateCteConstants.MeasuredCTE = e.Model.Step.OutputParameters[0].Value;
                }
            }
            else if (e.Model is AlphaX1ToX2Model && e.Model.State == AnalysisStepState.Finished)
            {
                updateCteConstants.LowerAnalysisLimit = (float)e.Model.LimitParameters[0].Value;
                updateCteConstants.UpperAnalysisLimit = (float)e.Model.LimitParameters[1].Value;
                if (updateCteConstants is MTMACTECalAnalysis)
                {
                    TMACteAnalysisHelper.GenerateTmaCtePoint(updateCteConstants, inputZone);
                }
                else
                {
                    updateCteConstants.MeasuredCTE = e.Model.Step.OutputParameters[0].Value;
                }
            }
            else if (e.Model is AlphaFitX1ToX2Model && e.Model.State == AnalysisStepState.Finished)
            {
                updateCteConstants.LowerAnalysisLimit = (float)e.Model.LimitParameters[0].Value;
                updateCteConstants.UpperAnalysisLimit = (float)e.Model.LimitParameters[1].Value;
                if (updateCteConstants is MTMACTECalAnalysis)
                {
                    TMACteAnalysisHelper.GenerateTmaCtePoint(updateCteConstants, inputZone);
                }
                else
                {
                    updateCteConstants.MeasuredCTE = e.Model.Step.OutputParameters[0].Value;
                }
            }

            // Runs on every state change, so the constant is rebuilt from the run's current values
            // even when no limits were written above.
            TMACteAnalysisHelper.GenerateCteConstant(updateCteConstants);
            this._skipUpdatingAverage = false;
            UpdateAverage();
		}

		private void UpdateAverage()
		{
            if (_skipUpdatingAverage)
                return;

			// Either branch replaces the selected list with the summary's averaged response, which
			// in turn refreshes SelectededStandardName.
			if ((InstrumentService?.IsConnected == true) && (InstrumentService is MercuryTmaInstrument))
			{
				SelectedInputFilesCTEAverageList = CTECalSummary.FillResponseWithAverageApplied();
			}
			else
			{
				SelectedInputFilesCTEAverageList = CTECalSummary.FillResponseWithAverageApplied();
			}
		}

        private void UpdateHasFlags()
        {
            // True when at least one run applies its CTE constant; an empty run list gives false.
            HasCTECal = AllInputFilesList.Any(x => x.ApplyCTEConstant);
        }

        /// <summary>
        /// Call to apply the calibration
        /// </summary>
        /// <returns>If successude</returns>
        public override bool PushCalibration()
        {
            // When no run applies a constant, the first plain CTE summary is removed before the
            // base push, so it is not sent. MTMA CTE summaries do not match this condition and
            // stay.
            if (!HasCTECal)
            {
                if (CalibrationSummaries.Any(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.CTE))
                {
                    CalibrationSummaries.Remove(CalibrationSummaries.First(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.CTE));
                }
            }

            return base.PushCalibration();
        }

        /// <summary>
        /// Causes us to push a command to open an analysis tab
        /// </summary>
        protected void ShowTMAAlphaExperiment(Guid xVariable, Guid yVariable, Guid fileProcedureId, CTECalAnalysis analysis)
        {
            // Nothing is opened without an analysis document.
            if (AnalysisDocument != null)
            {
                Guid analysedXVariable = xVariable;
                Guid analysedYVariable = yVariable;

                if (AnalysisDocument != null)
                {
                    var zone = AnalysisDocument.Results.GetZoneFromProcedureId(fileProcedureId);
                    var defaults = new GraphAxisDefaultsCollection();
                    // The X variable goes on the left axis and the Y variable on the right axis of
                    // the new graph view.
                    defaults.AddVariable((int)GraphAxis.Left, analysedXVariable);
                    defaults.AddVariable((int)GraphAxis.Right, analysedYVariable);

                    // The graph view is added first; the code below takes the document's last
                    // physical view to be that new view.
                    if (MainApp.App is IDocViewApp docViewApp)
                        docViewApp.AddGraphView(AnalysisDocument, new List<Guid> { zone.Id }, defaults);

                    // If the last view cannot host an analysis, no model is created and no handler
                    // is attached.
                    if (AnalysisDocument.PhysicalViews.Last() is IAnalyseableView analyseableView)
                    {
                        var dataAxes = new AnalysisVariables(AnalysisAxesType.XY);
                        dataAxes.SetXAxis(analysedXVariable);
                        dataAxes.SetYAxis(analysedYVariable);
                        // The model type follows the current SelectedAnalysis, and its input is
                        // the run's zone plotted on the chosen X and Y variables.
                        var model = SelectedAnalysis.CreateAnalysisModel();

                        if (model != null)
                        {
                            model.SetInputData(null, zone, null, null, dataAxes);
                            
                            var step = model.Step;
                            if (step != null)
                            {
                                // The run's stored limits seed the step. AlphaX1 takes the single
                                // limit, and every other model takes the lower and upper limits as
                                // parameters 0 and 1, which matches how OnCalibrationAnalysisChng
                                // reads them back.
                                if (model is AlphaX1Model)
                                {
                                    step.LimitParameters[0].Value = analysis.SingleAnalysisLimit;
                                }
                                else
                                {
                                    step.LimitParameters[0].Value = analysis.LowerAnalysisLimit;
                                    step.LimitParameters[1].Value = analysis.UpperAnalysisLimit;
                                }
                            }
                        }

                        // The analysis is accepted at once. After Apply has been pressed, editing
                        // is locked; otherwise the edit command opens it for the user to adjust.
                        var createdModel = analyseableView.CreateAndInitializeAnalysis(model);
                        analyseableView.UseUIThreadForNextAnalysis = true;
                        analyseableView.AcceptAnalysis();
                        if (AppliedPressed)
                        {
                            if (createdModel != null)
                                createdModel.EditingDisabled = true;
                        }
                        else
                        {
                            analyseableView.ExecuteCommand("AnalysisEdit", null);
                        }

                        if (createdModel != null)
                        {
                            // The matching unsubscribe is stored so Dispose can detach it without
                            // keeping its own reference to the model.
                            createdModel.StateChanged += this.OnCalibrationAnalysisChng;
                            _analysisHandlerDetachers.Add(() => createdModel.StateChanged -= this.OnCalibrationAnalysisChng);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Identifies if we are allowed to apply this calibration.  If not out a reason
        /// </summary>
        public override bool CanApply(out MercuryTransformationErrors error, out string reason)
        {
            // Starts from the base check. Missing CTE data replaces the reason if the base check
            // passed, or appends the no-data text to the base reason if it failed.
            bool result = base.CanApply(out error, out reason);

            if (!HasCTECal)
            {
                error = MercuryTransformationErrors.NoData;
                reason = result ? ResourcesLocal.CalibrationNoData : string.Format("{0} {1}", reason, ResourcesLocal.CalibrationNoData);
                result = false;
            }

            // If the cal component is in error, disable the apply button
            // indicated by NaN or an infinite value
            if (SelectedInputFilesCTEAverageList.Select(item => item.CTEConstant).Any(doubleValue => double.IsNaN(doubleValue) || double.IsInfinity(doubleValue) || double.IsNegativeInfinity(doubleValue) || double.IsPositiveInfinity(doubleValue)))
            {
                // A NaN or infinite averaged constant overrides any earlier error and reason,
                // returns false and sets HasBadValues.
                error = MercuryTransformationErrors.AllDataExcluded;
                reason = ResourcesLocal.BadAnalysis;
                HasBadValues = true;
                return false;
            }

            // Reached only when every averaged constant is finite, so the bad-value flag is
            // cleared.
            HasBadValues = false;
            return result;
        }

        /// <summary>
        /// Disposes the viewmodel.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "Dispose calls Suppress")]
        public override void Dispose()
        {
            // Unsubscribes from the runs of the current summary, mirroring the constructor's
            // subscriptions.
            if (CTECalSummary != null)
            {
                CTECalSummary.PropertyChanged -= CTECalSummary_PropertyChanged;
                foreach (var file in CTECalSummary.CTEInputAnalysis)
                {
                    file.PropertyChanged -= File_PropertyChanged;
                }
            }

            foreach (var detach in _analysisHandlerDetachers)
            {
                detach();
            }
            // Cleared after detaching so a second Dispose does not run the same detachers again.
            _analysisHandlerDetachers.Clear();

            base.Dispose();
        }
    }
}
