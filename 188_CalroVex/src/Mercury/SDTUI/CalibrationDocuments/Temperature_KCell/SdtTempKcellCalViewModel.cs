/*
 * Backs a calibration analysis page for an SDT instrument that handles either a temperature
 * calibration summary or a KCell summary whose table holds cell constants. When
 * CalibrationSummaries holds both, the temperature one is chosen. The constructor picks that
 * summary and gathers its input analysis files into AllInputFilesList, subscribing to each file's
 * change events, then fills the averaged display lists and the HasTempCal and HasKCell flags.
 * Later changes on an input file or on the summary re-run the averaging, the KCell standard update
 * or the flag recomputation. The flags decide which summaries PushCalibration keeps and which
 * checks CanApply runs, and Dispose detaches the handlers the constructor attached.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Mercury.General;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.Mercury.GeneralUI.CalibrationAnalysisUI;
using CalroVex.InstrumentMercurySdt;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.InstrumentTriosMercurySDT;
using CalroVex.InstrumentTriosMercurySDT.CalibrationSummarySdt;
using Prism.Commands;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Analysis;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.ThermalResources.Properties;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;
using CalroVex.Thermal.Mercury.Sdt.Container.MercurySdtContainer.CalibrationSummarySdt;
using CalroVex.Thermal.Mercury.InstrumentSupport; //for IMercuryInstrument
using CalroVex.CommonComponents.Analysis.Models.Thermal2;
using CalroVex.Thermal.Mercury.Sdt.MercurySdtViewModels.ViewModels;
using CalroVex.Thermal.Mercury.Sdt.Container.MercurySdtContainerUI.CalibrationDocuments.Temperature_KCell;


namespace CalroVex.Mercury.SDTUI.CalibrationDocuments.Temperature_KCell
{
    /// <summary>
    /// SdtTempKcellCalViewModel
    /// </summary>
    public class SdtTempKcellCalViewModel : CalibrationAnalysisBaseViewModel, ISdtTempKcellCalViewModel
    {
        #region Public Properties

        #region TempCalSummary
        private ISdtTempCalData _tempCalSummary;

        /// <summary>
        /// Gets or sets TempCalSummary
        /// </summary>
        public ISdtTempCalData TempCalSummary
        {
            get { return _tempCalSummary; }
            set
            {
                _tempCalSummary = value;
                RaisePropertyChanged("TempCalSummary");
            }
        }
        #endregion

        #region KCellCalSummary
        /// <summary>
        /// Set by the constructor only when no temperature summary exists, so it stays null
        /// whenever TempCalSummary is set; this setter raises no change notification.
        /// </summary>
        private ISdtKCellCalData _kCellCalSummary;
        public ISdtKCellCalData KCellCalSummary
        {
            get { return _kCellCalSummary; }
            set
            {
                _kCellCalSummary = value;
            }
        }
        #endregion

        #region SelectedSummary
        /// <summary>
        /// Holds whichever of the two summaries the constructor found; it stays null when
        /// CalibrationSummaries contains neither a temperature nor a KCell entry.
        /// </summary>
        private ISdtCalData _selectedSummary;

        /// <summary>
        /// Gets or sets SelectedSummary; which summary is displayed on the UI.
        /// </summary>
        public ISdtCalData SelectedSummary
        {
            get { return _selectedSummary; }
            set
            {
                _selectedSummary = value;
                RaisePropertyChanged("SelectedSummary");
            }
        }
        #endregion

        #region ShowSummary
        /// <summary>
        /// Starts true so the summary view is shown first; the setter recomputes HasTempCal and
        /// HasKCell before notifying, so bindings read current flags.
        /// </summary>
        private bool _showSummary = true;
        /// <summary>
        /// ShowSummary
        /// </summary>
        public bool ShowSummary
        {
            get { return _showSummary; }
            set
            {
                _showSummary = value;
                UpdateHasFlags();
                RaisePropertyChanged("ShowSummary");
            }
        }
        #endregion

        #region DataFramework

        #region InstrumentService
        /// <summary>
        /// Filled by the constructor from the online application instrument or from the results
        /// document, and null when neither yields a Mercury instrument; UpdateAverage reads its
        /// connection state.
        /// </summary>
        private IMercuryInstrument _instrumentService;
        /// <summary>
        /// Gets or sets InstrumentService
        /// </summary>
        public IMercuryInstrument InstrumentService
        {
            get { return _instrumentService; }
            set
            {
                _instrumentService = value;
                RaisePropertyChanged("InstrumentService");
            }
        }
        #endregion

        #region AllInputFilesList
        /// <summary>
        /// Every input analysis file of the chosen summary, flattened across its standards, each
        /// carrying a change handler until Dispose; it is empty when no summary was found.
        /// </summary>
        private List<TempCalKCellAnalysis> _allInputFilesList;

        /// <summary>
        /// Gets or sets the list of all input files
        /// </summary>
        public List<TempCalKCellAnalysis> AllInputFilesList
        {
            get { return _allInputFilesList; }
            set
            {
                _allInputFilesList = value;
                RaisePropertyChanged("AllInputFilesList");
            }
        }
        #endregion

        #region SelectedInputFilesDegreeList

        /// <summary>
        /// Filled only in temperature mode from TempCalSummary.FillResponseWithAverageApplied, and
        /// replaced as a whole on each update.
        /// </summary>
        private List<TempCalKCellAnalysis> _selectedInputFilesTempAverageList;

        /// <summary>
        /// Gets or sets the list of selected input files.
        /// </summary>
        public List<TempCalKCellAnalysis> SelectedInputFilesTempAverageList
        {
            get { return _selectedInputFilesTempAverageList; }
            set
            {
                _selectedInputFilesTempAverageList = value;
                RaisePropertyChanged("SelectedInputFilesTempAverageList");
            }
        }
        #endregion

        #region SelectedInputFilesKCellAverageList

        /// <summary>
        /// Created up front so UpdateAverage can clear and refill the same collection in KCell
        /// mode, letting bound views follow item changes without the property being reassigned.
        /// </summary>
        private ObservableCollection<TempCalKCellAnalysisItemViewModel> _selectedInputFilesKCellAverageList =
            new ObservableCollection<TempCalKCellAnalysisItemViewModel>();

        /// <summary>
        /// Gets or sets the list of selected input files.
        /// </summary>
        public ObservableCollection<TempCalKCellAnalysisItemViewModel> SelectedInputFilesKCellAverageList
        {
            get { return _selectedInputFilesKCellAverageList; }
            set
            {
                _selectedInputFilesKCellAverageList = value;
                RaisePropertyChanged("SelectedInputFilesKCellAverageList");
            }
        }

        #endregion

        #endregion

        #region HasKCell
        /// <summary>
        /// Derived by UpdateHasFlags as true when at least one input file has ApplyKCell set; a
        /// value written through the public setter is overwritten on the next recomputation.
        /// </summary>
        private bool _hasKCell;

        /// <summary>
        /// Gets or sets why the kCell analysis values are checked
        /// </summary>
        public bool HasKCell
        {
            get { return _hasKCell; }
            set
            {
                _hasKCell = value;
                RaisePropertyChanged("HasKCell");
            }
        }
        #endregion

        #region HasTempCal
        /// <summary>
        /// Derived the same way from ApplyTempOffset; CanApply and PushCalibration use it to decide
        /// whether temperature data is checked and kept.
        /// </summary>
        private bool _hasTempCal;

        /// <summary>
        /// Gets or sets whey the temperature analysis values are checked
        /// </summary>
        public bool HasTempCal
        {
            get { return _hasTempCal; }
            set
            {
                _hasTempCal = value;
                RaisePropertyChanged("HasTempCal");
            }
        }
        #endregion

        #region IsTempCalOnly
        /// <summary>
        /// Set once by the constructor when a temperature summary is found; at most one of
        /// IsTempCalOnly and IsKcellOnly becomes true, and UpdateAllInputList, UpdateAverage and
        /// Dispose branch on them.
        /// </summary>
        private bool _isTempCalOnly;
        /// <summary>
        /// Is caclData have only tempCal?
        /// </summary>
        public bool IsTempCalOnly {
            get { return _isTempCalOnly; }
            set {
              _isTempCalOnly = value;
               RaisePropertyChanged("IsTempCalOnly");
            }
        }

        #endregion

        #region IsKcellOnly
        /// <summary>
        /// Set by the constructor only when there is no temperature summary and a KCell summary
        /// exists.
        /// </summary>
        private bool _isKcellOnly;
        /// <summary>
        /// Is caclDataonly have Kcell?
        /// </summary>
        public bool IsKcellOnly {
            get { return _isKcellOnly; }
            set {
                _isKcellOnly = value;
               
                RaisePropertyChanged("IsKcellOnly");
            }
        }

        #endregion
        #endregion


        #region Public Commands

        #region ShowSummaryCommand
        /// <summary>
        /// Gets or sets the command to show the summary page.
        /// </summary>
        public DelegateCommand<object> ShowSummaryCommand { get; set; }
        #endregion

        #region ShowDetailsCommand
        /// <summary>
        /// Gets or sets the command to show the details page.
        /// </summary>
        public DelegateCommand<object> ShowDetailsCommand { get; set; }
        #endregion

        #endregion

        #region Constructors
        /// <summary>
        /// Explicit contstructor
        /// </summary>
        /// <param name="doc">AppDoc</param>
        public SdtTempKcellCalViewModel(IAppDoc doc) : base(doc)
        {
            Title = CalroVex.ThermalResources.Properties.Resources.WeightCalibration;

            //fidn connected instrument or results doc instrument
            if (MainApp.App is IHasInstrument appDoc)
            {
                // An online instrument of type TriosMercurySDT takes priority; otherwise a results
                // document supplies the instrument stored with its data.
                IInstrument instr = appDoc.Instrument;

                if (instr.IsOnline && instr.InstrumentType == InstrumentType.TriosMercurySDT)
                {
                    if (instr is TriosMercuryCommonInstrument)
                    {
                      
                        // The as cast leaves InstrumentService null when the inner instrument is
                        // not an SDTInstrument.
                        InstrumentService = ((TriosMercuryCommonInstrument)instr).TheMercuryInstrument as SDTInstrument;
                    }
                }
                else if (doc is IResultsDoc)
                {
                    
                    if (((IResultsDoc)doc).Instrument is TriosMercurySdtInstrument instrument)
                    {
                     
                        InstrumentService = instrument.TheMercuryInstrument;

                    }
                }
                
            }

            // Each summary's InstrumentResponse must implement IMercuryCalibration or the cast
            // inside the lookup throws; the first temperature entry found is used.
            TempCalSummary = (ISdtTempCalData)CalibrationSummaries.FirstOrDefault(x =>
                ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.Temperature);

            if (TempCalSummary != null)
            {
                TempCalSummary.PropertyChanged += Summary_PropertyChanged;
                SelectedSummary = TempCalSummary;
                IsTempCalOnly = true;
            }
            else
            {

                KCellCalSummary = (ISdtKCellCalData)CalibrationSummaries.FirstOrDefault(x =>
                    ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.KCell);
                if (KCellCalSummary != null)
                {
                    KCellCalSummary.PropertyChanged += Summary_PropertyChanged;

                    SelectedSummary = KCellCalSummary;
                    IsKcellOnly = true;
                }
            }



            // Order matters: UpdateAllInputList branches on the mode flags set above, and
            // UpdateAverage and UpdateHasFlags read the list it returns.
            AllInputFilesList = UpdateAllInputList();
            UpdateAverage();
            UpdateHasFlags();


            // A pending automatic action runs once and is then cleared so it is not repeated.
            if (AnalysisMode != AutoCalAction.None)
            {
                DoAutoCal(AnalysisMode);
                AnalysisMode = AutoCalAction.None;
            }
        }

        

        /// <summary>
        /// OnSummaryPropertyChanged
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event data</param>
        private void Summary_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on the summary, whatever its name, recomputes both flags from
            // the input files.
            UpdateHasFlags();
        }
        #endregion

        #region Public Methods

        #region PrintString
        public override string PrintString
        {
            get
            {
                // The report template is loaded from resources and its common placeholders are
                // filled by the base class.
                var reportString = ThermalResources.Properties.Resources.TZeroCalibrationTemplate;
                reportString = CommonPrintStringReplace(reportString);
                return reportString;

            }
        }
        #endregion

        #region PushCalibration
        public override bool PushCalibration()
        {
            // Unchecked calibration types are dropped from CalibrationSummaries before the base
            // push, so only checked types are sent; only the first matching entry of each type is
            // removed.
            if (!HasTempCal)
            {
                if (CalibrationSummaries.Any(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.Temperature))
                {
                    CalibrationSummaries.Remove(CalibrationSummaries.First(x =>
                    ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.Temperature));
                }

            }

            if (!HasKCell)
            {
                if (CalibrationSummaries.Any(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.KCell))
                {
                    CalibrationSummaries.Remove(CalibrationSummaries.First(x =>
                    ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.KCell));
                }
            }

            return base.PushCalibration();
        }
        #endregion

        #region CanApply
        /// <summary>
        /// CanApply
        /// </summary>
        /// <param name="error">out error enumeration</param>
        /// <param name="reason">out reason for error as a string</param>
        /// <returns>success/failure</returns>
        public override bool CanApply(out MercuryTransformationErrors error, out string reason)
        {
            // The base check runs first so error and reason are always assigned; its result is
            // returned only if every check below passes, so a base failure still surfaces with the
            // base's own error.
            bool result = base.CanApply(out error, out reason);

            if (!HasTempCal && !HasKCell)
            {
                error = MercuryTransformationErrors.InvalidData;
                // When the base check also failed, the no-data text is appended to the base reason
                // instead of replacing it.
                reason = result ? ThermalResources.Properties.Resources.CalibrationNoData : $"{reason} {ThermalResources.Properties.Resources.CalibrationNoData}";
                return false;
            }

            #region KCell
            if (HasKCell)
            {
                // KCellCalSummary is null in temperature mode, so the KCell entry is then looked
                // up in CalibrationSummaries; a missing entry or a response of another type is
                // reported as invalid data.
                if (((ICalibrationSummaryBase)KCellCalSummary ?? (ICalibrationSummaryBase)CalibrationSummaries.FirstOrDefault(x =>
                    ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.KCell))?.InstrumentResponse is SDTCmdGetKCellCalibrationResponse response)
                {
                    foreach (var item in response.TemperatureTableList)
                    {
                        // Every cell constant must be non-zero and finite; the first bad row fails
                        // the whole apply with BadAnalysis.
                        if (item.CellConstant.Equals(0.0f) || float.IsNaN(item.CellConstant) || float.IsInfinity(item.CellConstant))
                        {
                            error = MercuryTransformationErrors.BadAnalysis;
                            reason = $"{ThermalResources.Properties.Resources.CellConstant} {ThermalResources.Properties.Resources.BadAnalysis}";
                            return false;
                        }
                    }
                }
                else
                {
                    error = MercuryTransformationErrors.InvalidData;
                    reason = string.Format(ThermalResources.Properties.Resources.DataError, ThermalResources.Properties.Resources.CellConstant);
                    return false;
                }
            }
            #endregion

            #region Temperature
            if (HasTempCal)
            {
               
                if (((ICalibrationSummaryBase)TempCalSummary).InstrumentResponse is SDTCmdGetTemperatureCalibrationResponse response)
                {
                    if (response.TemperatureTableList.Any(x =>
                    {
                        // A row is rejected when Measured is zero or not finite, or lies more than
                        // 100 from Correct; for example Measured 660.5 with Correct 540 differs by
                        // 120.5 and fails.
                        return float.IsInfinity(x.Measured) || float.IsNaN(x.Measured) || x.Measured == 0 || Math.Abs(x.Measured - x.Correct) > 100;
                    }))
                    {
                        error = MercuryTransformationErrors.InvalidTemperatureApplication;
                        reason = $"{ThermalResources.Properties.Resources.TemperatureCalibration} {ThermalResources.Properties.Resources.OffsetCannotBeZero}";
                        return false;
                    }

                    // NaN marks that no earlier point has been seen yet, so the first and highest
                    // value only seeds the comparison.
                    float prevValue = float.NaN;
                    // Measured values are walked from highest to lowest, so each difference below
                    // is the drop between neighbouring points.
                    foreach (var item in response.TemperatureTableList.Select(x => x.Measured).ToList().OrderByDescending(x => x))
                    {
                        if (float.IsNaN(item) || float.IsInfinity(item))
                        {
                            error = MercuryTransformationErrors.BadAnalysis;
                            reason = $"{ThermalResources.Properties.Resources.TemperatureCalibration} {ThermalResources.Properties.Resources.BadAnalysis}";
                            return false;
                        }

                        if (float.IsNaN(prevValue))
                        {
                            prevValue = item;
                        }
                        else
                        {
                            // Neighbouring points must differ by more than 10: values 660, 419 and
                            // 415 pass the first gap of 241 but fail on the gap of 4, and
                            // duplicate values fail with a gap of 0.
                            if ((prevValue - item) <= 10)
                            {
                                error = MercuryTransformationErrors.BadAnalysis;
                                reason = $"{ThermalResources.Properties.Resources.InvalidReferencePoints} {ThermalResources.Properties.Resources.PointsMustBeGreaterThan}";
                                return false;
                            }
                            prevValue = item;
                        } 
                    }
                }
                else
                {
                    // A temperature summary whose response is not the SDT temperature response
                    // type cannot be checked and is reported as invalid data.
                    error = MercuryTransformationErrors.InvalidData;
                    reason = $"{ThermalResources.Properties.Resources.TemperatureCalibration} {ThermalResources.Properties.Resources.DataError}";
                    return false;
                }
            }
            #endregion

            return result;
        }
        #endregion

        #region OnGoToCommand
        /// <summary>
        /// OnGoToCommand
        /// </summary>
        /// <param name="arg">arg</param>
        protected override void OnGoToCommand(object arg)
        {
            // Only an input analysis row can be navigated to; any other argument is ignored, and
            // so is a document whose instrument is not a Mercury SDT instrument holding an
            // SDTInstrument.
            if (!(arg is TempCalKCellAnalysis))
            {
                return;
            }

            TempCalKCellAnalysis inputFile = arg as TempCalKCellAnalysis;

            TriosMercurySdtInstrument instr = ((IHasInstrument)AnalysisDocument).Instrument as TriosMercurySdtInstrument;
            if (instr == null)
            {
                return;
            }

            if (!(instr.TheMercuryInstrument is SDTInstrument))
            {
                return;
            }

            //Find the Temp zone in Input file..

            IResultsZone inputZone = ((IResultsFileEx)((IResults)AnalysisDocument).Results).GetZoneFromProcedureId(inputFile.ResultFileProcedureGuid);

            // The first comment of the input file's zone holds comma-separated values that
            // ValidateLimits turns into display ranges; how many parts it has and what they mean
            // depends on the calibration type.
            string[] commentParts = inputZone.GetComment(0).Split(',');

            // A null KCellCalSummary means temperature mode, which reads either a Curie layout or
            // an onset layout and returns without reaching the KCell layouts below.
            if (KCellCalSummary == null)
            {// TempCal
                // The comparison is exact, so the first part must be Curie with no surrounding
                // spaces; this branch reads four parts and plots weight against raw sample
                // temperature.
                if (commentParts[0] == "Curie")
                {// when glass
                 // comment format: "Curie, temp, weight(empty pan)"
                    if (ValidateLimits(commentParts[1], commentParts[2], commentParts[3], out double rangeIndex, out double overlayIndex, out double secondRangeIndex))
                    {
                        ShowExperiment(ThermalVariableConstants.SampleTempRawC, ThermalVariableConstants.Weight, inputFile.ResultFileProcedureGuid, rangeIndex, overlayIndex, secondRangeIndex);
                    }
                }
                else
                {
                    // comment format : "temp,heatflow"
                    var pHeatFlow = ((IResults)AnalysisDocument).Results as ResultsFileMercuryCalAnalysis;
                    // exoDown stays false for protocol version 2 or lower; newer files set it to
                    // the negation of the stored IsExothermDown scalar before it reaches the onset
                    // display.
                    bool exoDown = false;
                    if (pHeatFlow.InstrumentProtocolVersion > 2)
                    {
                        exoDown = !((SuperValue)pHeatFlow.ScalarPool.MainBucket[ScalarIds.IsExothermDown]).GetBool();
                    }
                    if (ValidateLimits(commentParts[0], commentParts[1], out double rangeIndex, out double overlayIndex))
                    {
                        ShowOnsetExperiment(ThermalVariableConstants.SampleTempRawC, SDTTempCalAnalysisVariables.UncalibratedTemperatureDifference, inputFile.ResultFileProcedureGuid, rangeIndex, overlayIndex, exoDown);
                    }
                }
                return;
            }

            // In KCell mode a three-part comment supplies a third value that is cast to a
            // PeakIntegrationBaseline, a two-part comment uses the overload without it, and any
            // other part count shows nothing.
            if (commentParts.Count() == 3 && ValidateLimits(commentParts[0], commentParts[1], commentParts[2], out double rangeIndex1, out double overlayIndex1, out double secondRangeIndex1))
            {
                //SDT files don't have the extra comment ," Curie", so all results files should have the Thermal variable temperature...
                ShowExperiment(SDTTempCalAnalysisVariables.TemperatureVariable, SDTTempCalAnalysisVariables.UncalibratedHeatFlow, inputFile.ResultFileProcedureGuid, rangeIndex1, overlayIndex1, (PeakIntegrationBaseline)secondRangeIndex1);
            }

            if (commentParts.Count() == 2 && ValidateLimits(commentParts[0], commentParts[1], out double rangeIndex2, out double overlayIndex2))
            {
                //SDT files don't have the extra comment ," Curie", so all results files should have the Thermal variable temperature...
                ShowExperiment(SDTTempCalAnalysisVariables.TemperatureVariable, SDTTempCalAnalysisVariables.UncalibratedHeatFlow, inputFile.ResultFileProcedureGuid, rangeIndex2, overlayIndex2);
            }
        }
        #endregion

        #endregion

        #region Private Methods

        #region UpdateAllInputList
        /// <summary>
        /// Update All Input files by adding needed properties.
        /// </summary>
        /// <returns>Updated List of input files</returns>
        private List<TempCalKCellAnalysis> UpdateAllInputList()
        {
            List<TempCalKCellAnalysis> outputList = new List<TempCalKCellAnalysis>();

           

            // Files are added in dictionary key order and then in each standard's list order, each
            // with the handler matching the mode; with neither mode set the list is empty.
            if (IsTempCalOnly)
            {
                foreach (var standard in TempCalSummary.TemperatureKCellInputAnalysis.Keys)
                {
                    foreach (TempCalKCellAnalysis inputFile in TempCalSummary.TemperatureKCellInputAnalysis[standard]) 
                    {
                        inputFile.PropertyChanged += TempCalAnalysisFile_PropertyChanged;
                        outputList.Add(inputFile);
                    }
                }
            }
            else if(IsKcellOnly)
            {
                foreach (var standard in KCellCalSummary.KCellInputAnalysis.Keys)
                {
                    foreach (TempCalKCellAnalysis inputFile in KCellCalSummary.KCellInputAnalysis[standard])              
                    {
                        inputFile.PropertyChanged += KCellAnalysisFile_PropertyChanged;
                        outputList.Add(inputFile);
                    }
                }
            }
            return outputList;
    }
        #endregion

        #region KCellAnalysisFile_PropertyChanged
        /// <summary>
        /// KCellAnalysisFile_PropertyChanged
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event data</param>
        private void KCellAnalysisFile_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // When a temperature summary also exists, its input map is set from the KCell map and
            // re-averaging happens only for an ApplyTempOffset change; otherwise every change
            // re-averages.
            if (TempCalSummary != null)
            {
                TempCalSummary.TemperatureKCellInputAnalysis = _kCellCalSummary.KCellInputAnalysis;

                if (e.PropertyName == nameof(TempCalKCellAnalysis.ApplyTempOffset))
                {
                    UpdateAverage();
                }
            }
            else
            {
                UpdateAverage();
            }

            // Runs for every property change, so the KCell standards follow the sender's current
            // ApplyKCell state.
            UpdateKCell(sender as TempCalKCellAnalysis);
        }
        #endregion

        #region TempCalAnalysisFile_PropertyChanged
        /// <summary>
        /// TempCalAnalysisFile_PropertyChanged
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event data</param>
        private void TempCalAnalysisFile_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Mirror of the KCell handler: with a KCell summary present, its input map is set from
            // the temperature one and an ApplyKCell change updates the KCell standards; averaging
            // reruns on every change.
            if (KCellCalSummary != null)
            {
                KCellCalSummary.KCellInputAnalysis = _tempCalSummary.TemperatureKCellInputAnalysis;

                if (e.PropertyName == nameof(TempCalKCellAnalysis.ApplyKCell))
                {
                    UpdateKCell(sender as TempCalKCellAnalysis);
                }
            }
            UpdateAverage();
        }
        #endregion

        #region UpdateKCell
        /// <summary>
        /// Update KCell list
        /// </summary>
        /// <param name="analysis">analysis file to update</param>
        private void UpdateKCell(TempCalKCellAnalysis analysis)
        {
            // Only a checked file changes the standards, and only when CalibrationSummaries holds
            // a KCell entry; unchecking a file removes nothing.
            if (analysis.ApplyKCell)
            {
                if (CalibrationSummaries.Any(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.KCell))
                {
                    var cal = CalibrationSummaries.First(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.KCell) as ISdtKCellCalData;
                    // Standards are matched by their Standard value, keeping one entry per
                    // standard: a new one is appended, while an existing
                    // MercuryTemperatureKCellStandard is replaced at the same index so list order
                    // is kept.
                    var oldStandard = cal.Standards.FirstOrDefault(x => x.Standard == analysis.Standard.Standard) as ISdtCalData;

                    //Add standard to cal summary and apply 
                    if (oldStandard == null)
                    {
                        cal.Standards.Add(analysis.Standard);
                    }
                    //Replace the old standard with the new one
                    else
                    {
                        if (oldStandard is MercuryTemperatureKCellStandard)
                        {
                            int index = cal.Standards.IndexOf(oldStandard as MercuryTemperatureKCellStandard);
                            cal.Standards[index] = analysis.Standard;
                        }
                    }
                }
            }
        }
        #endregion

        #region UpdateAverage
        /// <summary>
        /// Update average against standard
        /// </summary>
        private void UpdateAverage()
        {
            if (IsTempCalOnly)
            {
                if (InstrumentService?.IsConnected == true && InstrumentService is SDTInstrument)
                {
                    SelectedInputFilesTempAverageList = TempCalSummary.FillResponseWithAverageApplied();             
                }
                else
                {
                    SelectedInputFilesTempAverageList = TempCalSummary.FillResponseWithAverageApplied();
                }
            }
            else if(KCellCalSummary != null)
            {
                List<TempCalKCellAnalysis> _cellConstant=KCellCalSummary.FillResponseWithAverageApplied();

                int index = 0;

                if (((ICalibrationSummaryBase)KCellCalSummary).InstrumentResponse is SDTCmdGetKCellCalibrationResponse response)
                {
                    // Cleared and refilled rather than reassigned so bound views get collection
                    // notifications; if the response is of another type the previous items remain.
                    SelectedInputFilesKCellAverageList.Clear();

                    // The i-th averaged file is paired by position with the i-th row of the
                    // response's temperature table, so the table needs at least as many rows as
                    // files; three files take the cell constants of rows 0, 1 and 2.
                    foreach (TempCalKCellAnalysis item in _cellConstant) 
                    { 
                        float kcell = response.TemperatureTableList[index].CellConstant;
                        TempCalKCellAnalysisItemViewModel viewmodel = new TempCalKCellAnalysisItemViewModel(item, kcell);
                        SelectedInputFilesKCellAverageList.Add(viewmodel);
                        index++;
                    }
                }
            }
        }
        #endregion

        #region UpdateHasFlags
        /// <summary>
        /// Updates HasKCell and HasTempCal Flags taht enable binding on the UI
        /// </summary>
        private void UpdateHasFlags()
        {
            // Comparing with true turns a null list into false rather than null; each flag is true
            // when at least one file has its apply option set.
            HasTempCal = AllInputFilesList?.Any(x => x.ApplyTempOffset) == true;
            HasKCell = AllInputFilesList?.Any(x => x.ApplyKCell) == true;
         
        }
        #endregion

        #region Dispose
        public override void Dispose()
        {
          
            // Summary handlers are removed from the same objects they were attached to; with no
            // temperature summary, the KCell entry is looked up again in CalibrationSummaries and
            // assigned before unsubscribing.
            if (TempCalSummary != null)
            {
                TempCalSummary.PropertyChanged -= Summary_PropertyChanged;                

            }        
            else
            {
                KCellCalSummary = (ISdtKCellCalData)CalibrationSummaries.FirstOrDefault(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.KCell);
                if (KCellCalSummary != null)
                {             
                KCellCalSummary.PropertyChanged -= Summary_PropertyChanged;                 
                }       
            }
          
          // Input-file handlers are detached using the same mode flags that chose them in
          // UpdateAllInputList, so each file loses the handler it was given.
          if (IsTempCalOnly)
             {
                 foreach (var standard in TempCalSummary.TemperatureKCellInputAnalysis.Keys)
                 {
                    foreach (TempCalKCellAnalysis inputFile in TempCalSummary.TemperatureKCellInputAnalysis[standard]) 
                    {
                        inputFile.PropertyChanged -= TempCalAnalysisFile_PropertyChanged;
                    }
                 }
            }
            else if(IsKcellOnly)
            {
                foreach (var standard in KCellCalSummary.KCellInputAnalysis.Keys)
                 {
                    foreach (TempCalKCellAnalysis inputFile in KCellCalSummary.KCellInputAnalysis[standard])              
                    {                      
                        inputFile.PropertyChanged -= KCellAnalysisFile_PropertyChanged;                        
                    }
                }

            }
              // The base class is disposed last, after every handler here has been detached.
              base.Dispose();          
        }
        #endregion

        #endregion            
    }
}
