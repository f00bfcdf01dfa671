/*
 * Drives the combined temperature-offset and cell-constant (K-cell) calibration view for a DSC
 * instrument. It picks which instrument to read from, takes the temperature and K-cell summaries
 * out of the shared summary list, and flattens their per-standard input analyses into one list.
 * Changes to an input file, to a summary, to the live heat flow type, or a finished peak
 * integration all lead to UpdateAverage and UpdateHasFlags, which rebuild the averaged tables and
 * the two Has flags. CanApply checks the pending results against the current heat flow type and
 * the instrument's calibrations. PushCalibration removes unused summaries and blanks the other
 * heat flow types' constants before the base push.
 */
#region using

using Divelements.SandRibbon;
using Prism.Commands;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models.Thermal2;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Mercury.General;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.Mercury.GeneralUI.CalibrationAnalysisUI;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.ThermalResources.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

#endregion // using

namespace CalroVex.Mercury.DSCUI.CalibrationDocuments.Temperature_KCell
{
    /// <summary>
    /// ViewModel for the Temperature Calibration data
    /// </summary>
    public class TempKcellCalViewModel : CalibrationAnalysisBaseViewModel, ITempKcellCalViewModel
    {
        #region Fields

        #region private
        /// <summary>
        /// Temperature summary taken from CalibrationSummaries in the constructor; its input
        /// dictionary is also the source of every file in AllInputFilesList.
        /// </summary>
        private InstrumentTriosMercuryDSC.CalibrationSummaryDsc.ITempCalData _tempCalSummary;

        /// <summary>
        /// Instrument whose connection state and cortex heat flow type drive averaging and
        /// validation; the summary setters read it, so it must be set first.
        /// </summary>
        private IMercuryInstrument _instrumentService;

        /// <summary>
        /// Every input analysis across all standards, gathered from the temperature summary's input
        /// dictionary.
        /// </summary>
        private List<TempCalKCellAnalysis> _allInputFilesList;

        /// <summary>
        /// Output of the temperature summary's averaging for the chosen heat flow type, rebuilt on
        /// each UpdateAverage.
        /// </summary>
        private List<TempCalKCellAnalysis> _selectedInputFilesTempAverageList;

        /// <summary>
        /// Output of the K-cell summary's averaging, rebuilt on each UpdateAverage alongside the
        /// temperature list.
        /// </summary>
        private List<TempCalKCellAnalysis> _selectedInputFilesKCellAverageList;

        /// <summary>
        /// True when at least one input file has ApplyKCell set; kept current by UpdateHasFlags.
        /// </summary>
        private bool _hasKCell;

        /// <summary>
        /// True when at least one input file has ApplyTempOffset set; kept current by
        /// UpdateHasFlags.
        /// </summary>
        private bool _hasTempCal;

        /// <summary>
        /// Starts true, so the summary view is shown before the details.
        /// </summary>
        private bool _showSummary = true;

        /// <summary>
        /// K-cell summary taken from CalibrationSummaries in the constructor, alongside the
        /// temperature summary.
        /// </summary>
        private InstrumentTriosMercuryDSC.CalibrationSummaryDsc.IKcellCalData _kCellCalSummary;

        #endregion // private

        #endregion // Fields

        #region Constructor

        /// <summary>
        /// Constructor for the TempCalViewModel class
        /// </summary>
        public TempKcellCalViewModel(Utils.IAppDoc doc)
            : base(doc)
        {
            // Instrument selection only happens when the main application exposes an instrument;
            // otherwise InstrumentService stays null and the later IsConnected check throws a
            // NullReferenceException.
            if (Utils.MainApp.App is IHasInstrument app)
            {
                var inst = app.Instrument;

                // When the live instrument is offline or is not this DSC type, the data comes from
                // the instrument stored with the results document instead.
                if (!inst.IsOnline || inst.InstrumentType != InstrumentType.InstrumentTypeTriosMercuryDSC)
                {
                    // Always show data from the analysis instrument
                    if (doc is CalroVex.CommonComponents.ResultsHandler.IResultsDoc resultsDoc)
                    {
                        // The results document is cast to IHasInstrument directly, so a results
                        // document that does not implement it throws an InvalidCastException here.
                        if (((IHasInstrument)resultsDoc).Instrument is InstrumentTriosMercuryDSC.TriosMercuryDSCInstrument instrument)
                        {
                            InstrumentService = instrument.TheMercuryInstrument;
                        }
                    }
                }
                else if (inst is InstrumentTriosMercuryDSC.TriosMercuryDSCInstrument)
                {
                    // A connected DSC instrument of the right type is used directly, so heat flow
                    // type changes on the live cortex reach this view.
                    InstrumentService = (inst as TriosMercuryCommonInstrument)?.TheMercuryInstrument as InstrumentMercuryDSC.DSCInstrument;
                }
            }

            // First throws an InvalidOperationException if no summary of the temperature type
            // exists, so both summaries are required. InstrumentService must already be set,
            // because these setters read it.
            TempCalSummary = (InstrumentTriosMercuryDSC.CalibrationSummaryDsc.ITempCalData)CalibrationSummaries.First(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.CalibrationTypeTemperature);
            KCellCalSummary = (InstrumentTriosMercuryDSC.CalibrationSummaryDsc.IKcellCalData)CalibrationSummaries.First(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.CalibrationTypeKcell);

            // Change handlers are hooked only while the calibration is not yet applied, so an
            // applied calibration's summaries and files do not trigger recalculation.
            if (!CalIsApplied)
            {
                ((System.ComponentModel.INotifyPropertyChanged)TempCalSummary)
                    .PropertyChanged += TempCalSummary_PropertyChanged;

                ((System.ComponentModel.INotifyPropertyChanged)KCellCalSummary)
                    .PropertyChanged += TempCalSummary_PropertyChanged;
            }

            // Flattens the per-standard groups of the temperature summary's input dictionary into
            // one list, in key order.
            var allFiles = new List<TempCalKCellAnalysis>();
            foreach (var key in TempCalSummary.TemperatureKCellInputAnalysis.Keys)
            {
                foreach (var file in TempCalSummary.TemperatureKCellInputAnalysis[key])
                {
                    if (!CalIsApplied)
                    {
                        file.PropertyChanged += File_PropertyChanged;
                    }

                    allFiles.Add(file);
                }
            }

            // The list must be assigned before UpdateHasFlags, which scans it.
            AllInputFilesList = allFiles;
            UpdateAverage();
            UpdateHasFlags();

            // The cortex is watched only when connected, so heat flow type changes on the
            // instrument keep both summaries in step.
            if (InstrumentService.IsConnected)
            {
                ((System.ComponentModel.INotifyPropertyChanged)InstrumentService.Cortex).PropertyChanged += Cortex_PropertyChanged;
            }

            // An automatic calibration request is carried out once and then cleared, so a later
            // rebuild of this view does not repeat it.
            if (AnalysisMode != AutoCalAction.None)
            {
                DoAutoCal(AnalysisMode);
                AnalysisMode = AutoCalAction.None;
            }
        }
        #endregion // Constructor

        #region Methods

        /// <summary>
        /// Handles changes from both summaries; any property change re-evaluates whether
        /// temperature or K-cell results are selected.
        /// </summary>
        private void TempCalSummary_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateHasFlags();
        }

        /// <summary>
        /// Runs on any property change of any input file. The K-cell summary is first given the
        /// temperature summary's input dictionary, so both summaries work from the same files.
        /// </summary>
        private void File_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            KCellCalSummary.KCellInputAnalysis = _tempCalSummary.TemperatureKCellInputAnalysis;
            if (e.PropertyName == nameof(TempCalKCellAnalysis.ApplyKCell))
            {
                // Ticking ApplyKCell sets KcellAppliedChecked; unticking leaves it unchanged.
                if (sender is TempCalKCellAnalysis file && file.ApplyKCell)
                {
                    KCellCalSummary.KcellAppliedChecked = true;
                }

                UpdateKCell(sender as TempCalKCellAnalysis);
            }
            // Averages are rebuilt for every file property change, not only for ApplyKCell.
            UpdateAverage();
        }

        private void Cortex_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a heat flow type change matters. The new type is copied into both summaries so
            // their tables and the printout use the live sensor setting, then the averages are
            // rebuilt.
            if (e.PropertyName == nameof(InstrumentMercuryDsc.Nodes.DSCCortexNode.HeatFlowType))
            {
                TempCalSummary.SelectedHeatFlowType = ((InstrumentMercuryDSC.IDSCInstrument)InstrumentService).DscCortex.HeatFlowType;
                RaisePropertyChanged(nameof(TempCalSummary));
                KCellCalSummary.SelectedHeatFlowType = ((InstrumentMercuryDSC.IDSCInstrument)InstrumentService).DscCortex.HeatFlowType;
                RaisePropertyChanged(nameof(KCellCalSummary));
                UpdateAverage();
            }
        }
        #endregion // Methods

        #region Properties    

        /// <summary>
        /// Property to hold the temperature calibration summary
        /// </summary>
        public InstrumentTriosMercuryDSC.CalibrationSummaryDsc.ITempCalData TempCalSummary
        {
            // Plain read of the backing field; the setter does the work.
            get
            {
                return this._tempCalSummary;
            }
            set
            {
                // When connected and not yet applied, the stored summary's heat flow type is
                // replaced by the live cortex's setting, so averages follow the instrument rather
                // than the saved value.
                this._tempCalSummary = value;

                if (InstrumentService.IsConnected && !CalIsApplied)
                {
                    TempCalSummary.SelectedHeatFlowType = ((InstrumentMercuryDSC.IDSCInstrument)InstrumentService).DscCortex.HeatFlowType;
                }

                RaisePropertyChanged(nameof(TempCalSummary));
            }
        }


        /// <summary>
        /// Property to hold the temperature calibration summary
        /// </summary>
        public InstrumentTriosMercuryDSC.CalibrationSummaryDsc.IKcellCalData KCellCalSummary
        {
            // Plain read of the backing field; the setter does the work.
            get
            {
                return this._kCellCalSummary;
            }
            set
            {
                // As with the temperature summary, a connected, not yet applied K-cell summary
                // takes the live cortex heat flow type.
                this._kCellCalSummary = value;

                if (InstrumentService.IsConnected && !CalIsApplied)
                {
                    KCellCalSummary.SelectedHeatFlowType = ((InstrumentMercuryDSC.IDSCInstrument)InstrumentService).DscCortex.HeatFlowType;
                }

                RaisePropertyChanged(nameof(KCellCalSummary));
            }
        }

        /// <summary>
        /// Expand Reference data or show summary
        /// </summary>
        public bool ShowSummary
        {
            // Plain read of the backing field.
            get { return this._showSummary; }
            set
            {
                // Toggling between summary and details also refreshes the HasTempCal and HasKCell
                // flags.
                this._showSummary = value;

                UpdateHasFlags();
                RaisePropertyChanged(nameof(ShowSummary));
            }
        }

        /// <summary>
        /// Property to hold the instrument service supporting this instrument
        /// </summary>
        public IMercuryInstrument InstrumentService
        {
            // Plain read of the backing field.
            get
            {
                return this._instrumentService;
            }
            set
            {
                // Raises a change notification, but event hooks on the new instrument's cortex are
                // not moved here.
                this._instrumentService = value;

                RaisePropertyChanged(nameof(InstrumentService));
            }
        }
        

        /// <summary>
        /// Property to hold the list of all input temperature data analyses
        /// </summary>
        public List<TempCalKCellAnalysis> AllInputFilesList
        {
            // Plain read of the backing field.
            get { return this._allInputFilesList; }
            set
            {
                // Each analysis in the previous list is disposed before it is replaced, so a list
                // handed to this setter must not be reused elsewhere afterwards.
                if (this._allInputFilesList != null)
                {
                    foreach (var x in this._allInputFilesList)
                    {
                        x.Dispose();
                    }
                }

                this._allInputFilesList = value;
                RaisePropertyChanged(nameof(AllInputFilesList));
            }
        }

        /// <summary>
        /// Property to hold the list of all selected input temperature data analyses, with average cell constant applied
        /// individual tables per standard
        /// </summary>
        public List<TempCalKCellAnalysis> SelectedInputFilesTempAverageList
        {
            // Plain read of the backing field.
            get { return this._selectedInputFilesTempAverageList; }
            set
            {
                if (SelectedInputFilesKCellAverageList != null)
                {
                    foreach (var x in this._selectedInputFilesTempAverageList)
                    {
                        x.Dispose();
                    }
                }

                // Stores the new averaged temperature list and notifies the view.
                this._selectedInputFilesTempAverageList = value;
                RaisePropertyChanged(nameof(SelectedInputFilesTempAverageList));
            }
        }

        /// <summary>
        /// Property to hold the list of all selected input temperature data analyses, with average cell constant applied
        /// individual tables per standard
        /// </summary>
        public List<TempCalKCellAnalysis> SelectedInputFilesKCellAverageList
        {
            // Plain read of the backing field.
            get { return this._selectedInputFilesKCellAverageList; }
            set
            {
                // Replaced averaged K-cell analyses are disposed, as each UpdateAverage produces a
                // fresh list.
                if (this._selectedInputFilesKCellAverageList != null)
                {
                    foreach (var x in this._selectedInputFilesKCellAverageList)
                    {
                        x.Dispose();
                    }
                }

                this._selectedInputFilesKCellAverageList = value;
                RaisePropertyChanged(nameof(SelectedInputFilesKCellAverageList));
            }
        }

        /// <summary>
        /// Command to show the summary
        /// </summary>
        public DelegateCommand<object> ShowSummaryCommand
        {
            // Auto-property holding the command; nothing in this class assigns it.
            get;
            set;
        }

        /// <summary>
        /// Command to show the details
        /// </summary>
        public DelegateCommand<object> ShowDetailsCommand
        {
            // Auto-property holding the command; nothing in this class assigns it.
            get;
            set;
        }
        #endregion //Properties

        #region Print

        /// <summary>
        /// Print string for the fieldset report
        /// </summary>
        public override string PrintString
        {
            // Loads the temperature and cell-constant report template from resources, then fills
            // its tokens.
            get
            {
                string printString = Resources.TemperatureCellConstantTemplate;

                printString = CommonPrintStringReplace(printString);

                return printString;
            }
        }

        /// <summary>
        /// Common replacements of automated tokens
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public override string CommonPrintStringReplace(string input)
        {
            // The base replacements run first; this method then fills the <TABLE> and <CTYPE>
            // tokens itself.
            string printString = base.CommonPrintStringReplace(input);

            // The table text starts with a line break, so it begins on its own line in the report.
            var tables = Environment.NewLine;
            foreach (var summary in CalibrationSummaries)
            {
                // A temperature section is printed only when at least one input file has
                // ApplyTempOffset set.
                if (summary is InstrumentTriosMercuryDSC.CalibrationSummaryDsc.TempCalData)
                {
                    if (((InstrumentTriosMercuryDSC.CalibrationSummaryDsc.TempCalData)summary).TemperatureKCellInputAnalysis.Any(x => x.Value.Any(y => y.ApplyTempOffset)))
                    {
                        tables += $"{Resources.TemperatureCalibration}{Environment.NewLine}";

                        // One known/measured line per table point, both with three decimals; for
                        // example Correct 156.6 and Measured 157.1234 print as 156.600 and
                        // 157.123.
                        foreach (var table in ((summary.InstrumentResponse as InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DSCCmdGetTemperatureCalibrationResponse)).TemperatureTableList)
                        {
                            tables += $"{string.Format(Resources.KnownMeasured, table.Correct.ToString("N3"), table.Measured.ToString("N3") + Environment.NewLine)}";
                        }
                        tables += Environment.NewLine;
                    }
                }

                // A K-cell section is printed only when at least one input file has ApplyKCell
                // set.
                if (summary is InstrumentTriosMercuryDSC.CalibrationSummaryDsc.KcellCalData)
                {
                    if (((InstrumentTriosMercuryDSC.CalibrationSummaryDsc.KcellCalData)summary).KCellInputAnalysis.Any(x => x.Value.Any(y => y.ApplyKCell)))
                    {
                        tables += $"{Resources.KCellCalibration}{Environment.NewLine}";

                        var kcellPoints = ((summary.InstrumentResponse as InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DSCCmdGetCellConstantCalibrationResponse));

                        // The constant printed is the one for the summary's selected heat flow
                        // type; COND reads the T4P value, and any other type prints 0.000.
                        var kcell = 0f;
                        switch ((summary as InstrumentTriosMercuryDSC.CalibrationSummaryDsc.KcellCalData).SelectedHeatFlowType)
                        {
                            case MercuryHeatFlowType.HeatFlowT1:
                                kcell = kcellPoints.KcellEntry.KCellT1;
                                break;
                            case MercuryHeatFlowType.HeatFlowT4:
                                kcell = kcellPoints.KcellEntry.KCellT4;
                                break;
                            case MercuryHeatFlowType.HeatFlowT4P:
                                kcell = kcellPoints.KcellEntry.KCellT4P;
                                break;
                            case MercuryHeatFlowType.HeatFlowCOND:
                                kcell = kcellPoints.KcellEntry.KCellT4P;
                                break;
                        }
                        // The constant prints with three decimals, so 1.23456 prints as 1.235.
                        tables += $"{Resources.KCell} {kcell.ToString("N3")}{Environment.NewLine}";
                    }
                }
            }

            // replace temp/kcell table
            printString = printString.Replace("<TABLE>", tables);

            // The cooler type always comes from the first summary in the list, cast to DscCalData.
            printString = printString.Replace("<CTYPE>", ((InstrumentTriosMercuryDSC.CalibrationSummaryDsc.DscCalData)CalibrationSummaries[0]).CoolerType.ToString());

            return printString;
        }
        #endregion // Print

        #region nonPublicMethods
        /// <summary>
        /// Bindable flag, set only by UpdateHasFlags in this class.
        /// </summary>
        public bool HasKCell
        {
            // Plain read of the backing field.
            get => _hasKCell;
            set
            {
                // Notifies on every assignment, even when the value is unchanged.
                _hasKCell = value;
                RaisePropertyChanged(nameof(HasKCell));
            }
        }

        /// <summary>
        /// Bindable flag, set only by UpdateHasFlags in this class.
        /// </summary>
        public bool HasTempCal
        {
            // Plain read of the backing field.
            get => _hasTempCal;
            set
            {
                // Notifies on every assignment, even when the value is unchanged.
                _hasTempCal = value;
                RaisePropertyChanged(nameof(HasTempCal));
            }
        }

        /// <summary>
        /// Called when a file's ApplyKCell changes. Below user level 3, or when the file is
        /// unticked, nothing changes.
        /// </summary>
        private void UpdateKCell(TempCalKCellAnalysis analysis)
        {
            // User level 3 and above may move the K-cell summary's selected standard to the ticked
            // file's standard.
            if (ApplicationService.UserLevel >= ApplicationUserLevel.UserLevel3)
            {
                if (analysis.ApplyKCell && CalibrationSummaries.Any(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.CalibrationTypeKcell))
                {
                    // The K-cell summary is looked up again in the list rather than taken from
                    // KCellCalSummary, and is only updated if it implements IKcellCalData.
                    if (CalibrationSummaries.First(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.CalibrationTypeKcell) is InstrumentTriosMercuryDSC.CalibrationSummaryDsc.IKcellCalData kcellSummary)
                    {
                        kcellSummary.SelectedStandard = analysis.Standard;
                    }
                }
            }

        }

        /// <summary>
        /// Rebuilds both averaged lists from the summaries; does nothing once the calibration is
        /// applied, so applied data are left as stored.
        /// </summary>
        private void UpdateAverage()
        {
            if (CalIsApplied)
            {
                return;
            }

            // A connected DSC averages with the live cortex heat flow type; otherwise the
            // summary's stored type is used.
            if (InstrumentService.IsConnected && InstrumentService is InstrumentMercuryDSC.DSCInstrument)
            {
                SelectedInputFilesTempAverageList = TempCalSummary.FillResponseWithAverageApplied((InstrumentService as InstrumentMercuryDSC.DSCInstrument).DscCortex.HeatFlowType);               
            }
            else
            {
                SelectedInputFilesTempAverageList = TempCalSummary.FillResponseWithAverageApplied(TempCalSummary.SelectedHeatFlowType);
            }

            // The K-cell averaging takes no heat flow type argument.
            SelectedInputFilesKCellAverageList = KCellCalSummary.FillResponseWithAverageApplied();

            // Both summaries raise change notifications, since averaging may have updated values
            // shown from them.
            RaisePropertyChanged(nameof(TempCalSummary));
            RaisePropertyChanged(nameof(KCellCalSummary));
        }

        /// <summary>
        /// Each flag is true when any input file has the matching apply box set; an empty list
        /// gives false for both.
        /// </summary>
        private void UpdateHasFlags()
        {
            HasTempCal = AllInputFilesList.Any(x => x.ApplyTempOffset);
            HasKCell = AllInputFilesList.Any(x => x.ApplyKCell);
        }

        /// <summary>
        /// Apply calibration 
        /// </summary>
        /// <returns></returns>
        public override bool PushCalibration()
        {
            // A temperature summary with no file selected for offset is removed from
            // CalibrationSummaries, so the base push does not send it.
            if (!HasTempCal)
            {
                if (CalibrationSummaries.Any(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.CalibrationTypeTemperature))
                {
                    CalibrationSummaries.Remove(CalibrationSummaries.First(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.CalibrationTypeTemperature));
                }
            }
            // Likewise, the K-cell summary is removed when no file has ApplyKCell set.
            if (!HasKCell)
            {
                if (CalibrationSummaries.Any(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.CalibrationTypeKcell))
                {
                    CalibrationSummaries.Remove(CalibrationSummaries.First(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.CalibrationTypeKcell));
                }
            }

            // Only the cell constant for the cortex's current heat flow type is kept. For example,
            // on T4 both KCellT1 and KCellT4P become NaN in the main entry and in each additional
            // entry, and only KCellT4 remains.
            if (HasKCell)
            {
                var response = (KCellCalSummary.InstrumentResponse as InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DSCCmdGetCellConstantCalibrationResponse);

                // If the cortex is not a DSC cortex node, the response is pushed unchanged.
                if (_instrumentService.Cortex is InstrumentMercuryDsc.Nodes.DSCCortexNode cortex)
                {
                    // COND clears the same cell constants as T4P.
                    switch (cortex.HeatFlowType)
                    {
                        case MercuryHeatFlowType.HeatFlowT1:
                            response.KcellEntry.KCellT4 = float.NaN;
                            response.KcellEntry.KCellT4P = float.NaN;
                            if (response.AdditionalEntries.Count > 0)
                            {
                                foreach (var addEntry in response.AdditionalEntries)
                                {
                                    addEntry.KcellT4 = float.NaN;
                                    addEntry.KcellT4P = float.NaN;
                                }
                            }
                            break;
                        case MercuryHeatFlowType.HeatFlowT4:
                            response.KcellEntry.KCellT4P = float.NaN;
                            response.KcellEntry.KCellT1 = float.NaN;
                            if (response.AdditionalEntries.Count > 0)
                            {
                                foreach (var addEntry in response.AdditionalEntries)
                                {
                                    addEntry.KcellT1 = float.NaN;
                                    addEntry.KcellT4P = float.NaN;
                                }
                            }
                            break;
                        case MercuryHeatFlowType.HeatFlowT4P:
                        case MercuryHeatFlowType.HeatFlowCOND:
                            response.KcellEntry.KCellT4 = float.NaN;
                            response.KcellEntry.KCellT1 = float.NaN;
                            if (response.AdditionalEntries.Count > 0)
                            {
                                foreach (var addEntry in response.AdditionalEntries)
                                {
                                    addEntry.KcellT4 = float.NaN;
                                    addEntry.KcellT1 = float.NaN;
                                }
                            }
                            break;
                    }
                }
            }

            // now push as normal
            if (!base.PushCalibration())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Figure out whether or not you can apply the solution
        /// </summary>
        /// <param name="error"></param>
        /// <param name="reason"></param>
        /// <returns></returns>
        public override bool CanApply(out MercuryTransformationErrors error, out string reason)
        {
            // The base check runs first; its error and reason can be overridden, appended to, or
            // kept by the checks below.
            var canApply = base.CanApply(out error, out reason);

            // K-cell checks use only the constant and validity flag for the cortex's current heat
            // flow type, and are skipped when the response is null.
            if (HasKCell)
            {
                // check KCell specific entries
                var response = (KCellCalSummary.InstrumentResponse as InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DSCCmdGetCellConstantCalibrationResponse);

                if (_instrumentService.Cortex is InstrumentMercuryDsc.Nodes.DSCCortexNode kcellCortex)
                {
                    switch (kcellCortex.HeatFlowType)
                    {
                        case MercuryHeatFlowType.HeatFlowT1:
                            if (response != null)
                            {
                                // A cell constant of exactly 1 is rejected as not solvable, with
                                // the offset-cannot-be-zero message.
                                if (response.KcellEntry.KCellT1.Equals(1f))
                                {
                                    error = MercuryTransformationErrors.NotSolvable;
                                    reason = string.Format(Resources.OffsetCannotBeZero, Resources.CellConstant);
                                    return false;
                                }
                            }
                            // The response's T1 validity flag must be set, or the constant is
                            // reported out of range.
                            if (response != null && !response.T1valid)
                            {
                                error = MercuryTransformationErrors.ResidualsExceedLimit;
                                reason = string.Format(Resources.ValueIsOutOfRange, Resources.KCell);
                                return false;
                            }
                            break;
                        case MercuryHeatFlowType.HeatFlowT4:
                            if (response != null)
                            {
                                // Same rule for T4: exactly 1 is not solvable.
                                if (response.KcellEntry.KCellT4.Equals(1f))
                                {
                                    error = MercuryTransformationErrors.NotSolvable;
                                    reason = string.Format(Resources.OffsetCannotBeZero, Resources.CellConstant);
                                    return false;
                                }
                            }

                            // The T4 validity flag must be set, or the constant is reported out of
                            // range.
                            if (response != null && !response.T4valid)
                            {
                                error = MercuryTransformationErrors.ResidualsExceedLimit;
                                reason = string.Format(Resources.ValueIsOutOfRange, Resources.KCell);
                                return false;
                            }
                            break;
                        case MercuryHeatFlowType.HeatFlowT4P:
                        case MercuryHeatFlowType.HeatFlowCOND:
                            if (response != null)
                            {
                                // T4P and COND share the T4P constant: exactly 1 is not solvable.
                                if (response.KcellEntry.KCellT4P.Equals(1f))
                                {
                                    error = MercuryTransformationErrors.NotSolvable;
                                    reason = string.Format(Resources.OffsetCannotBeZero, Resources.CellConstant);
                                    return false;
                                }
                            }

                            // T4P and COND also share the T4P validity flag.
                            if (response != null && !response.T4Pvalid)
                            {
                                error = MercuryTransformationErrors.ResidualsExceedLimit;
                                reason = string.Format(Resources.ValueIsOutOfRange, Resources.KCell);
                                return false;
                            }

                            break;
                    }
                }
            }
            // Temperature checks need a DSC cortex node, whose heat flow type chooses which
            // measured temperatures are compared.
            if (HasTempCal)
            {
                if (_instrumentService.Cortex is InstrumentMercuryDsc.Nodes.DSCCortexNode cortexNode)
                {                    
                    // Averages are recomputed here for the live heat flow type, independent of the
                    // stored lists.
                    var tempMeasuredAverages = TempCalSummary.FillResponseWithAverageApplied(cortexNode.HeatFlowType);
                    var tempMeasuredAverage = new TempCalMeasuredToOffset();

                    var outofrangemessage = $"{Resources.TemperatureCalibration} {Resources.OffsetTooLarge}: ";
                    // Reference temperatures are sorted from highest to lowest, so each step
                    // compares a point with the next lower one.
                    var calPoints = ((InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DSCCmdGetTemperatureCalibrationResponse)TempCalSummary.InstrumentResponse).TemperatureTableList.Select((x => x.Correct)).ToList().OrderByDescending(x => x);
                    // any differences between reference points in the cell constant curve that are less than 10 degrees mean...
                    var temp = float.NaN;
                    // Adjacent reference points must be more than 10 apart: 200 and 185 pass with
                    // a gap of 15, but 200 and 192 fail with 8, as do two equal points.
                    foreach (var point in calPoints)
                    {
                        if (float.IsNaN(temp))
                        {
                            temp = point;
                            continue;
                        }

                        if (temp - point <= 10f)
                        {
                            error = MercuryTransformationErrors.InvalidDataReferencePoints;
                            reason = $"{Resources.InvalidReferencePoints}: {Resources.PointsMustBeGreaterThan}";
                            return false;
                        }

                        temp = point;
                    }
                    // Every point whose |Correct - Measured| exceeds 20 is flagged and its offset
                    // added to the message. For example, Correct 156.6 and Measured 180 add 23.4.
                    // The loop does not stop early, so all large offsets are listed.
                    foreach (var tempOffsetTable in ((InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DSCCmdGetTemperatureCalibrationResponse)TempCalSummary.InstrumentResponse).TemperatureTableList)
                    {
                        if (Math.Abs(tempOffsetTable.Correct - tempOffsetTable.Measured) > 20f)
                        {
                            error = MercuryTransformationErrors.ResidualsExceedLimit;
                            outofrangemessage += $"{Math.Abs(tempOffsetTable.Correct - tempOffsetTable.Measured)} ";
                        }
                    }

                    if (error == MercuryTransformationErrors.ResidualsExceedLimit)
                    {
                        reason = outofrangemessage;
                    }

                    // Any error still set here stops the check, whether it came from the base
                    // check or from the offset loop.
                    if (error != MercuryTransformationErrors.None)
                    {
                        return false;
                    }

                    // An averaged measured temperature exactly equal to its standard's user
                    // temperature means a zero offset, which is not solvable.
                    if (tempMeasuredAverages.Any(value => value.TempMeasured[cortexNode.HeatFlowType].Float.Equals(value.Standard.UserTemperature)))
                    {
                        error = MercuryTransformationErrors.NotSolvable;
                        reason = string.Format(Resources.OffsetCannotBeZero, Resources.TempCalibration);
                        return false;
                    }
                }
            }

            // first you need a temperature calibration for this instrument
            var cortex = _instrumentService.Cortex as InstrumentMercuryDsc.Nodes.DSCCortexNode;
            // A T1 heat flow type needs a T1 calibration on the instrument; any other type, or a
            // cortex that is not a DSC node, needs a T-zero calibration.
            var neededCalibration = cortex != null && cortex.HeatFlowType == MercuryHeatFlowType.HeatFlowT1 ? CalibrationTypes.CalibrationTypeT1 : CalibrationTypes.CalibrationTypeTZero;

            // If base CanApply passed, the missing-calibration text replaces the reason; otherwise
            // it is appended to the base reason.
            if (!TriosMercuryCommonPlugin.TheMercuryInstrument.Cortex.Calibrations.ContainsKey(neededCalibration))
            {
                error = MercuryTransformationErrors.InvalidCal;
                reason = canApply ? neededCalibration == CalibrationTypes.CalibrationTypeTZero ? Resources.NoTZeroCalibration : Resources.NoT1CalibrationOnInstrument : $"{reason} {(neededCalibration == CalibrationTypes.CalibrationTypeTZero ? Resources.NoTZeroCalibration : Resources.NoT1CalibrationOnInstrument)}";
                return false;
            }

            // With neither apply box ticked on any file there is nothing to push, reported as no
            // data.
            if (HasKCell == false && HasTempCal == false)
            {
                error = MercuryTransformationErrors.NoData;
                reason = canApply ? Resources.CalibrationNoData : $"{reason} {Resources.CalibrationNoData}";
                return false;
            }

            // The summary may record the GUID of the calibration it was measured against; if that
            // differs from the instrument's current calibration of the needed type, the results
            // are rejected as a dependency mismatch.
            if (TempCalSummary.Dependencies.ContainsKey(neededCalibration) && TempCalSummary.Dependencies[neededCalibration] != ((IMercuryCalibration)TriosMercuryCommonPlugin.TheMercuryInstrument.Cortex.Calibrations[neededCalibration]).GUID)
            {
                error = MercuryTransformationErrors.Dependency;
                // The mismatch text names the calibration type that is needed.
                reason = canApply ? (neededCalibration == CalibrationTypes.CalibrationTypeTZero ? Resources.TZeroMismatch : Resources.T1Mismatch) : $"{reason} {(neededCalibration == CalibrationTypes.CalibrationTypeTZero ? Resources.TZeroMismatch : Resources.T1Mismatch)}";
                return false;
            }

            // Reached only when every local check passes, so the base result decides.
            return canApply;
        }

        /// <summary>
        /// Opens the experiment behind an input analysis, with the plot limits stored in its zone
        /// comment for the summary's selected heat flow type.
        /// </summary>
        protected override void OnGoToCommand(object arg)
        {
            // Anything other than an input analysis is ignored.
            if (!(arg is TempCalKCellAnalysis))
            {
                return;
            }

            TempCalKCellAnalysis calAnalysis = arg as TempCalKCellAnalysis;

            // Only a TRIOS DSC analysis instrument whose inner instrument is a DSC instrument can
            // show the experiment.
            var triosInstrument = ((IHasInstrument)AnalysisDocument).Instrument as
                InstrumentTriosMercuryDSC.TriosMercuryDSCInstrument;

            if (triosInstrument == null)
            {
                return;
            }

            if (!(triosInstrument.TheMercuryInstrument is InstrumentMercuryDSC.DSCInstrument))
            {
                return;
            }

            // The variables shown and the comment searched depend on the temperature summary's
            // selected heat flow type.
            Guid displayVariableId, presentVariableId;
            var zone = ((IResultsFileEx)AnalysisDocument.Results).GetZoneFromProcedureId(calAnalysis.ResultFileProcedureGuid);
            string[] comments;
            // T4 and T4P each have their own variables; every other type, including COND, falls to
            // the T1 branch.
            switch (((InstrumentTriosMercuryDSC.CalibrationSummaryDsc.IDscCalData)this.TempCalSummary).SelectedHeatFlowType)
            {
                case MercuryHeatFlowType.HeatFlowT4:
                    presentVariableId = ThermalVariableConstants.NormalizedHeatFlowT4Filt;
                    displayVariableId = ThermalVariableConstants.SampleTCUncalib;
                    comments =
                        zone.GetComments().Find(x => x.Contains("T4"))
                            .Split(',');
                    break;
                case MercuryHeatFlowType.HeatFlowT4P:
                    presentVariableId = ThermalVariableConstants.NormalizedHeatFlowT4PFilt;
                    displayVariableId = ThermalVariableConstants.SamplePanTCUncalib;
                    comments =
                        zone.GetComments()
                            .Find(x => x.Contains("T4P"))
                            .Split(',');
                    break;
                // Zone comments have the form "T1,lower,upper" as written by
                // OnCalibrationAnalysisChng, so Split gives the tag at index 0 and the limits at
                // indexes 1 and 2. If no comment contains the tag, Find returns null and Split
                // throws.
                default: // T1 or unknown
                    presentVariableId = ThermalVariableConstants.NormalizedHeatFlowT1Filt;
                    displayVariableId = ThermalVariableConstants.SampleTCUncalib;
                    comments =
                        zone.GetComments().Find(x => x.Contains("T1"))
                            .Split(',');
                    break;
            }

            // have to get the lower and upper limits
            if (ValidateLimits(comments[1], comments[2], out double lLimit, out double uLimit))
            {
                ShowExperiment(displayVariableId, presentVariableId, calAnalysis.ResultFileProcedureGuid, lLimit, uLimit);
            }
        }

        /// <summary>
        /// Removes the handlers the constructor may have added: the cortex watcher, each input
        /// file's handler, and both summary handlers.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            // InstrumentService or its cortex may be null here, so the cortex handler is removed
            // only when both exist.
            if (null != InstrumentService && null != InstrumentService.Cortex)
            {
                ((System.ComponentModel.INotifyPropertyChanged)InstrumentService.Cortex)
                    .PropertyChanged -= Cortex_PropertyChanged;
            }

            // The files are reached through the summary's dictionary, the same path the
            // constructor used to hook them.
            foreach (var key in TempCalSummary.TemperatureKCellInputAnalysis.Keys)
            {
                foreach (var file in TempCalSummary.TemperatureKCellInputAnalysis[key])
                {
                    file.PropertyChanged -= File_PropertyChanged;
                }
            }

            ((System.ComponentModel.INotifyPropertyChanged)TempCalSummary)
                .PropertyChanged -= TempCalSummary_PropertyChanged;

            ((System.ComponentModel.INotifyPropertyChanged)KCellCalSummary)
                .PropertyChanged -= TempCalSummary_PropertyChanged;
        }

        /// <summary>
        /// Runs when a calibration analysis model changes. Only a finished peak integration updates
        /// the measured values of the matching input file, then rebuilds the averages.
        /// </summary>
        protected override void OnCalibrationAnalysisChng(object sender, CommonComponents.Analysis.AnalysisModelStateChangedEventArgs e)
        {
            double kcell = 0;
            double temp = 0;
            double onslope = 0;
            if (e.Model is PeakIntegrationModel model && model.State == CommonComponents.Analysis.AnalysisStepState.Finished)
            {
                var inputZone = ((IResultsDocEx)this.AnalysisDocument).GetZone(model.InputZoneId);
                // The input file is matched by procedure step id; if none matches, the writes
                // below throw a NullReferenceException.
                var file = AllInputFilesList.Find(x => x.ResultFileProcedureGuid == inputZone.ProcedureStepId);

                // The cell constant is the absolute normalized enthalpy divided by 1000; for
                // example, -28450 gives 28.45.
                kcell = Math.Abs(inputZone.ScalarPool[ScalarIds.EnthalpyNormalized].GetDouble() / 1000);
                temp = inputZone.ScalarPool[AnalysisScalarIds.OnsetX].GetDouble();
                onslope = inputZone.ScalarPool[ScalarIds.OnsetCalSlope].GetDouble();

                MercuryHeatFlowType tType;
                // The analysed Y variable selects the slot: T4P filtered variables go to T4P, T4
                // filtered variables to T4, and anything else to T1.
                if (model.AnalysedYVariable == ThermalCommon.ThermalVariableConstants.NormalizedHeatFlowT4PFilt || model.AnalysedYVariable == ThermalCommon.ThermalVariableConstants.HeatFlowT4PFilt)
                {
                    tType = MercuryHeatFlowType.HeatFlowT4P;
                }
                else if (model.AnalysedYVariable == ThermalCommon.ThermalVariableConstants.NormalizedHeatFlowT4Filt || model.AnalysedYVariable == ThermalCommon.ThermalVariableConstants.HeatFlowT4Filt)
                {
                    tType = MercuryHeatFlowType.HeatFlowT4;
                }
                else
                {
                    tType = MercuryHeatFlowType.HeatFlowT1;
                }

                // Values are stored per heat flow type, so analysing another sensor does not
                // overwrite these results.
                file.TempMeasured[tType].Float = Convert.ToSingle(temp);
                file.KCellMeasured[tType].Float = Convert.ToSingle(kcell);
                file.OnsetSlope[tType].Float = Convert.ToSingle(onslope);

                // update analysis
                List<string> comments = inputZone.GetComments();
                int updateIndex;
                switch (tType)
                {
                    case MercuryHeatFlowType.HeatFlowT4P:
                    case MercuryHeatFlowType.HeatFlowCOND:
                        // The comment for this sensor is rewritten as "tag,lower,upper" from limit
                        // parameters 0 and 5, formatted with the invariant culture so the decimal
                        // separator does not depend on the user's locale; OnGoToCommand reads it
                        // back.
                        updateIndex = comments.FindIndex(x => x.Contains("T4P"));
                        inputZone.SetComment(updateIndex, $"T4P,{model.LimitParameters[0].Value.ToString(System.Globalization.CultureInfo.InvariantCulture)},{model.LimitParameters[5].Value.ToString(System.Globalization.CultureInfo.InvariantCulture)}");
                        break;
                    case MercuryHeatFlowType.HeatFlowT4:
                        updateIndex = comments.FindIndex(x => x.Contains("T4"));
                        inputZone.SetComment(updateIndex, $"T4,{model.LimitParameters[0].Value.ToString(System.Globalization.CultureInfo.InvariantCulture)},{model.LimitParameters[5].Value.ToString(System.Globalization.CultureInfo.InvariantCulture)}");
                        break;
                    case MercuryHeatFlowType.HeatFlowT1:
                        updateIndex = comments.FindIndex(x => x.Contains("T1"));
                        inputZone.SetComment(updateIndex, $"T1,{model.LimitParameters[0].Value.ToString(System.Globalization.CultureInfo.InvariantCulture)},{model.LimitParameters[5].Value.ToString(System.Globalization.CultureInfo.InvariantCulture)}");
                        break;
                }

                // Averages are rebuilt after the new measurement; this does nothing once the
                // calibration is applied.
                UpdateAverage();
            }
        }
    }

        #endregion //OtherMethods
}
