/*
 * Drives the temperature calibration view for a TMA instrument. The constructor resolves the
 * instrument service and takes the temperature summary from CalibrationSummaries. It flattens the
 * summary's input analyses into one list and subscribes to change events, so file edits refresh
 * the averaged list and summary edits refresh HasTempCal. When an onset analysis finishes, its
 * onset temperature is stored on the matching file and its limits are written back as a zone
 * comment, which OnGoToCommand later parses to reopen that analysis. CanApply and PushCalibration
 * gate and trim what is sent based on HasTempCal and finite measured temperatures, and Dispose
 * removes the constructor's handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;

using Prism.Commands;
using Prism.Mvvm;

using CalroVex.AppCommonContainer;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentTriosTma;
using CalroVex.InstrumentTriosTma.CalibrationSummaryTma;
using CalroVex.Mercury.GeneralUI.CalibrationAnalysisUI;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using CalroVex.ThermalCommon;
using CalroVex.InstrumentMercuryTma;
using CalroVex.Mercury.General;

namespace CalroVex.Mercury.TMAUI.CalibrationDocuments.TemperatureCalCal
{
    /// <summary>
    /// Container class used by Temp Cal Assistant
    /// </summary>
     public class TempCalViewModel : CalibrationAnalysisBaseViewModel, ITempCalViewModel
    {
        #region Variables

        /// <summary>
        /// Temperature calibration summary picked in the constructor; its PropertyChanged drives
        /// UpdateHasFlags, and Dispose unsubscribes from it.
        /// </summary>
        private ITmaTempCalData _tempCalSummary;
        /// <summary>
        /// Starts true so the summary grid is shown first; each set also recomputes HasTempCal.
        /// </summary>
        private bool _showSummary = true;
        /// <summary>
        /// Null when no matching online or stored instrument was found; UpdateAverage then takes
        /// the not-connected path.
        /// </summary>
        private IMercuryInstrument _instrumentService;
        /// <summary>
        /// Flattened list of every input analysis across all standards, in dictionary order; used
        /// by UpdateHasFlags and to find the file a finished analysis belongs to.
        /// </summary>
        private List<TMATempCalAnalysis> _allInputFilesList;
        /// <summary>
        /// Result of FillResponseWithAverageApplied; CanApply checks its measured temperatures for
        /// NaN and infinity.
        /// </summary>
        private List<TMATempCalAnalysis> _selectedInputFilesTempAverageList;
        private List<TMATempCalAnalysis> _selectedInputFilesKCellAverageList;
        private bool _hasTempCal;
        #endregion Variables

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public TempCalViewModel(IAppDoc doc)
            : base(doc)
        {
            Title = Resources.TemperatureCalibration;

            if (MainApp.App is IHasInstrument hasInstrument)
            {
                var instrumentBase = hasInstrument.Instrument;

                // An online TMA instrument is preferred; otherwise the instrument stored with the
                // results document is used. If neither matches, InstrumentService stays null and
                // is treated as not connected.
                if (instrumentBase is IInstrument realInstrument && realInstrument.IsOnline && realInstrument.InstrumentType == InstrumentType.TMA_INSTRUMENT)
                {
                    // Only a TriosMercuryCommonInstrument whose wrapped instrument is a
                    // MercuryTmaInstrument sets the service here; any other wrapped type gives
                    // null through the as cast.
                    if(realInstrument is TriosMercuryCommonInstrument mercuryInstrument)
                    {
                        this.InstrumentService = mercuryInstrument.TheMercuryInstrument as MercuryTmaInstrument;
                    }
                    
                }
                else if (doc is IResultsDoc resultsDoc)
                {
                    // Offline path: the service comes from the instrument saved in the results
                    // document, if it is a TriosTmaInstrument.
                    if (resultsDoc.Instrument is TriosTmaInstrument instrumentSim)
                    {
                        this.InstrumentService = instrumentSim.TheMercuryInstrument as IMercuryInstrument;
                    }
                }
            }

            // A temperature summary must exist: First throws InvalidOperationException when
            // CalibrationSummaries holds none.
            this.TempCalSummary = CalibrationSummaries.First(x => x.InstrumentResponse.CalibrationType == CalibrationTypes.Temperature) as ITmaTempCalData;

            this.TempCalSummary.PropertyChanged += TempCalSummary_PropertyChanged;

            //Now we must get the input files
            List<TMATempCalAnalysis> allFiles = new List<TMATempCalAnalysis>();

            // Each file gets a handler so any change on it refreshes the averaged list; Dispose
            // walks the same dictionary to remove them.
            foreach (DefaultStandardsEnum key in this.TempCalSummary.TemperatureInputAnalysis.Keys)
            {
                foreach (TMATempCalAnalysis tAAnalyzedFile in this.TempCalSummary.TemperatureInputAnalysis[key])
                {
                    tAAnalyzedFile.PropertyChanged += File_PropertyChanged;
                    allFiles.Add(tAAnalyzedFile);
                }
            }

            this.AllInputFilesList = allFiles;

            // UpdateHasFlags reads AllInputFilesList, so the list must be assigned before this
            // pair runs.
            this.UpdateAverage();
            this.UpdateHasFlags();

            // Auto-calibration runs last, once the file list, average and flags are in place, and
            // the mode is then cleared to None.
            if (this.AnalysisMode != AutoCalAction.None)
            {
                DoAutoCal(this.AnalysisMode);
                this.AnalysisMode = AutoCalAction.None;
            }
        }

        /// <summary>
        /// Fires for any property on any input file, so both measured temperature and offset flag
        /// edits rebuild the averaged list.
        /// </summary>
        private void File_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.UpdateAverage();
        }

        /// <summary>
        /// Any summary change recomputes HasTempCal from the flattened file list rather than from
        /// the summary's own values.
        /// </summary>
        private void TempCalSummary_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.UpdateHasFlags();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets the Temp Cal Summary
        /// </summary>
        public ITmaTempCalData TempCalSummary
        {
            get => this._tempCalSummary;
            set
            {
                this._tempCalSummary = value;
                RaisePropertyChanged(nameof(TempCalSummary));
            }
        }

        /// <summary>
        /// Flag used to show Summary or Details Grid
        /// </summary>
        public bool ShowSummary
        {
            get => this._showSummary;
            set
            {
                this._showSummary = value;
                // Toggling between grids also re-evaluates HasTempCal before the view is notified.
                this.UpdateHasFlags();
                RaisePropertyChanged(nameof(this.ShowSummary));
            }
        }

        /// <summary>
        /// Gets the Instrument Service.
        /// </summary>
        public IMercuryInstrument InstrumentService
        {
            get => this._instrumentService;
            set
            {
                this._instrumentService = value;
                RaisePropertyChanged(nameof(InstrumentService));
            }
        }

        /// <summary>
        /// Gets all input files list.
        /// </summary>
        public List<TMATempCalAnalysis> AllInputFilesList
        {
            get => this._allInputFilesList;
            set
            {
                this._allInputFilesList = value;
                RaisePropertyChanged(nameof(AllInputFilesList));
            }
        }

        /// <summary>
        /// Gets the selected input files temp average list.
        /// </summary>
        public List<TMATempCalAnalysis> SelectedInputFilesTempAverageList
        {
            get => this._selectedInputFilesTempAverageList;
            set
            {
                this._selectedInputFilesTempAverageList = value;
                RaisePropertyChanged(nameof(SelectedInputFilesTempAverageList));
            }
        }

        /// <summary>
        /// Gets the selected input files kcell average list.
        /// </summary>
        public List<TMATempCalAnalysis> SelectedInputFilesKCellAverageList
        {
            get => this._selectedInputFilesKCellAverageList;
            set
            {
                this._selectedInputFilesKCellAverageList = value;
                RaisePropertyChanged(nameof(SelectedInputFilesKCellAverageList));
            }
        }

        /// <summary>
        /// Shows the summary command.
        /// </summary>
        public DelegateCommand<object> ShowSummaryCommand { get; set; }

        /// <summary>
        /// Shows the details command.
        /// </summary>
        public DelegateCommand<object> ShowDetailsCommand { get; set; }

        /// <summary>
        /// Gets the print string.
        /// </summary>
        public override string PrintString => Resources.TemperatureCalTemplate
            .Replace("<NAME>", this.TempCalSummary.Name)
            .Replace("<DESC>", this.TempCalSummary.Description)
            .Replace("<SERIAL>", this.TempCalSummary.InstrumentSerial)
            .Replace("<HRATE>", this.TempCalSummary.HeatingRate.ToString(CultureInfo.CurrentCulture) + " " + Resources.StringDegreeCperMin)
            .Replace("<PGAS>", LocalizedEnums.GasSourceTypeToUserString(this.TempCalSummary.GasType))
            .Replace("<TABLE>", this.GetTempTableToString());

        /// <summary>
        /// Gets the temporary table string.
        /// </summary>
        /// <returns></returns>
        private string GetTempTableToString()
        {
            // Builds one block per input analysis; row numbers run from 1 across all standards
            // without restarting, e.g. two standards with two files each give rows 1 to 4.
            var sb = new StringBuilder();

            var dictionary = this.TempCalSummary.TemperatureInputAnalysis;

            var count = 1;
            foreach (KeyValuePair<DefaultStandardsEnum, List<TMATempCalAnalysis>> pair in dictionary)
            {
                foreach (var item in pair.Value)
                {
                    sb.AppendLine(string.Format(CultureInfo.CurrentCulture, Resources.TableRowDescriptorForPrint, count++));
                    sb.Append(Resources.Standard).Append(" : ").AppendLine(item.Standard.UserName);
                    sb.Append(Resources.CurieTempRef).Append(" : ").AppendLine(item.Standard.UserTemperature.ToString(CultureInfo.CurrentCulture));
                    sb.Append(Resources.CurieTempMeas).Append(" : ").AppendLine(item.TempMeasured.ToString(CultureInfo.CurrentCulture));
                    // Offset is reference minus measured, e.g. reference 358.0 and measured 356.5
                    // print 1.5; a positive value means the measured temperature read low.
                    sb.Append(Resources.Offset).Append(" : ").AppendLine((item.Standard.UserTemperature - item.TempMeasured).ToString(CultureInfo.CurrentCulture));
                    // Printed with bool.ToString, so it appears as True or False rather than a
                    // localized resource.
                    sb.Append(Resources.ApplyOffset).Append(" : ").AppendLine(item.ApplyTempOffset.ToString());
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="TempCalViewModel"/> has had the offset flag checked.
        /// </summary>
        public bool HasTempCal
        {
            get => this._hasTempCal;
            set
            {
                this._hasTempCal = value;
                RaisePropertyChanged(nameof(HasTempCal));
            }
        }

        #endregion Properties

        #region Regular methods

        /// <summary>
        /// Updates the average fields
        /// </summary>
        private void UpdateAverage()
        {
            // Connected to a MercuryTmaInstrument, or not connected at all (a null service
            // included), refreshes the list; connected to any other instrument type leaves the
            // previous list in place.
            if (this.InstrumentService?.IsConnected == true)
            {
                if (this.InstrumentService is MercuryTmaInstrument)
                {
                    this.SelectedInputFilesTempAverageList = this.TempCalSummary.FillResponseWithAverageApplied();
                }
            }
            else
            {
                this.SelectedInputFilesTempAverageList = this.TempCalSummary.FillResponseWithAverageApplied();
            }
        }

        private void UpdateHasFlags()
        {
            // True when at least one input file has ApplyTempOffset set; an empty list gives
            // false.
            this.HasTempCal = this.AllInputFilesList.Any(x => x.ApplyTempOffset);
        }

        #endregion Regular methods

        #region Virtual methods

        /// <inheritdoc/>
        public override bool PushCalibration()
        {
            // With no offset to apply, the temperature summary is taken out of
            // CalibrationSummaries so it is absent when the base push runs; only the first
            // temperature entry is removed.
            if (false == this.HasTempCal)
            {
                if (this.CalibrationSummaries.Any(x => x.InstrumentResponse.CalibrationType == CalibrationTypes.Temperature))
                {
                    this.CalibrationSummaries.Remove(this.CalibrationSummaries.First(x => x.InstrumentResponse.CalibrationType == CalibrationTypes.Temperature));
                }
            }

            return base.PushCalibration();
        }

        /// <inheritdoc/>
        public override bool CanApply(out MercuryTransformationErrors error, out string reason)
        {
            // Base checks run first; their error and reason stand unless a later check replaces
            // them.
            bool canApply = base.CanApply(out error, out reason);

            if (false == this.HasTempCal)
            {
                error = MercuryTransformationErrors.NoData;
                // When the base already failed, the no-data text is appended after its reason with
                // a space; otherwise the no-data text alone is used.
                reason = canApply ? Resources.CalibrationNoData : $"{reason} {Resources.CalibrationNoData}";
                canApply = false;
            }

            // Any measured temperature that is NaN or infinite fails the check outright,
            // overriding the earlier error and reason and setting HasBadValues; one bad file among
            // several is enough.
            if (this.SelectedInputFilesTempAverageList.Select(item => item.TempMeasured).Any(floatValue => float.IsNaN(floatValue) || float.IsInfinity(floatValue) || float.IsNegativeInfinity(floatValue) || float.IsPositiveInfinity(floatValue)))
            {
                error = MercuryTransformationErrors.NoAnalysis;
                reason = Resources.BadAnalysis;
                this.HasBadValues = true;
                return false;
            }

            // Cleared only on this path, so a failed check stays flagged until CanApply runs again
            // with all finite values.
            this.HasBadValues = false;

            return canApply;
        }

        /// <inheritdoc/>
        protected override void OnGoToCommand(object arg)
        {
            if (false == (arg is TMATempCalAnalysis))
            {
                return;
            }

            var fileSelected = arg as TMATempCalAnalysis;

            // Navigation needs the analysis document's instrument to be a TriosTmaInstrument
            // wrapping a MercuryTmaInstrument; any other case returns without action.
            var triosInstrument = this.AnalysisDocument.Instrument as TriosTmaInstrument;

            if (triosInstrument == null)
            {
                return;
            }

            if (false == ((triosInstrument as TriosMercuryCommonInstrument).TheMercuryInstrument is MercuryTmaInstrument))
            {
                return;
            }

            // The input file's zone is found by its procedure GUID; the plot uses the uncalibrated
            // sample temperature as X and dimension change as Y.
            IResultsZone xZone = this.AnalysisDocument.Results.GetZoneFromProcedureId(fileSelected.ResultFileProcedureGuid);
            Guid temperatureId = ThermalVariableConstants.IdFepSampleTemperatureUncal_C;

            Guid yAxisVariable = ThermalVariableConstants.IdDimensionChange_um;

            // Reads the first comment containing "Temperature", written by
            // OnCalibrationAnalysisChng as "Temperature,low,high,0"; fields 1 and 2 are the stored
            // limits, e.g. "Temperature,340.5,375,0" gives 340.5 and 375.
            string[] results = xZone.GetComments().Find(x => x.Contains("Temperature")).Split(',');

            // The experiment opens only when ValidateLimits accepts both fields and yields the two
            // limits.
            if (ValidateLimits(results[1], results[2], out double lowLimit, out double highLimit))
            {
                this.ShowTGAOnsetExperiment(temperatureId, yAxisVariable, fileSelected.ResultFileProcedureGuid, lowLimit, highLimit);
            }
        }

        /// <inheritdoc/>
        protected override void OnCalibrationAnalysisChng(object sender, AnalysisModelStateChangedEventArgs e)
        {
            // Stays 0 if the model reports no OnsetX parameter; when several match, the last one
            // in the loop wins.
            double onsettemp = 0;
            if (e.Model is Onset2Model)
            {
                var model = e.Model as Onset2Model;
                // Only a finished Onset2Model updates a file; other models and states are ignored.
                if (model != null && model.State == AnalysisStepState.Finished)
                {
                    //zone equals Input zone for the FEP
                    IResultsZone inputZone = this.AnalysisDocument.GetZone(model.InputZoneId);

                    // The file is matched by comparing its procedure GUID with the input zone's
                    // procedure step id.
                    var currentFileInList = AllInputFilesList.Find(x => x.ResultFileProcedureGuid == inputZone.ProcedureStepId);

                    foreach (AnalysisParameter item in model.OutputParameters)
                    {
                        if (item.Scalar.Id == AnalysisScalarIds.OnsetX)
                        {
                            onsettemp = item.Value;
                        }
                    }

                    // The double onset value is narrowed to float to fit TempMeasured.
                    currentFileInList.TempMeasured = Convert.ToSingle(onsettemp);
                    // update comment so the next time the Analysis is opened it opens up on the modified values
                    var tempIndex = inputZone.GetComments().FindIndex(x => x.Contains("Temperature"));
                    // Limits are written with the invariant culture so a locale decimal comma
                    // cannot add fields when OnGoToCommand splits on commas; limit parameters 0
                    // and 3 become fields 1 and 2.
                    inputZone.SetComment(tempIndex, $"Temperature,{model.LimitParameters[0].Value.ToString(CultureInfo.InvariantCulture)},{model.LimitParameters[3].Value.ToString(CultureInfo.InvariantCulture)},0");
                    // Recompute the averaged list so CanApply and the view see the new measured
                    // temperature.
                    this.UpdateAverage();

                    if (this.InstrumentService?.IsConnected == true)
                    {
                        // AppliedPressed is reset only when an instrument is connected; offline
                        // documents keep their current value.
                        this.AppliedPressed = false;
                    }
                }
            }
        }

        /// <inheritdoc/>
        public override void Dispose()
        {
            base.Dispose();

            // Handlers come off the same summary and dictionary the constructor subscribed to, so
            // the summary and its files stop calling back into this view model.
            this.TempCalSummary.PropertyChanged -= TempCalSummary_PropertyChanged;

            foreach (DefaultStandardsEnum key in this.TempCalSummary.TemperatureInputAnalysis.Keys)
            {
                foreach (TMATempCalAnalysis tAAnalyzedFile in this.TempCalSummary.TemperatureInputAnalysis[key])
                {
                    tAAnalyzedFile.PropertyChanged -= File_PropertyChanged;
                }
            }
        }

        #endregion Virtual methods
    }
}
