/*
 * Backs a combined temperature and cell constant calibration document for a multi-sample DSC with
 * sample locations A, B and C. The constructor takes the first temperature summary and the first
 * cell constant summary from CalibrationSummaries, uses the temperature summary's input analyses
 * as the shared input list, and subscribes to change events so that the apply flags and averaged
 * lists follow the inputs. Finished peak integrations write measured onset, enthalpy and slope for
 * one location into an input through OnCalibrationAnalysisChng, which then recomputes the
 * averages. CanApply checks cell constants, temperature offsets, point spacing and the
 * instrument's TZero or T1 calibration. PushCalibration then drops any calibration that no input
 * applies, and PrintString builds a report from the averaged lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Prism.Commands;
using System.Globalization;
using CalroVex.CommonComponents.Analysis.Models.Thermal2;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.InstrumentMercuryDsc.Nodes;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.InstrumentMercuryTypesDsc;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.InstrumentTriosMercuryDSC;
using CalroVex.InstrumentTriosMercuryDSC.CalibrationSummaryDsc;
using CalroVex.InstrumentTriosMercuryDSCMultiSample.CalibrationSummary;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.Mercury.GeneralUI.CalibrationAnalysisUI;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Utils;

namespace CalroVex.Mercury.MultiDSCUI.CalibrationDocuments.Temperature_KCell
{
    public class MultiTempKcellCalViewModel : CalibrationAnalysisBaseViewModel, IMultiTempKcellCalViewModel
    {
        #region Fields

        private IMultiTempCalData _tempCalSummary;
        private IMultiKcellCalData _kCellCalSummary;
        private bool _showSummary;
        private IMercuryInstrument _instrumentService;
        /// <summary>
        /// Holds the list from the temperature summary's TemperatureKCellInputAnalysis, or an empty
        /// list when there is no temperature summary; the apply flags are computed from it.
        /// </summary>
        private List<MultiTempCalKCellAnalysis> _allInputFilesList;
        /// <summary>
        /// Set only by UpdateAverage, so it stays null until UpdateAverage first runs;
        /// CommonPrintStringReplace reads the applied rows from it.
        /// </summary>
        private List<MultiTempCalKCellAnalysis> _selectedInputFilesTempAverageList;
        /// <summary>
        /// Also set only by UpdateAverage; the cell constant section of the printed report reads
        /// its applied rows.
        /// </summary>
        private List<MultiTempCalKCellAnalysis> _selectedInputFilesKCellAverageList;
        /// <summary>
        /// Recomputed by UpdateHasFlags; it decides whether the cell constant calibration is
        /// checked in CanApply and kept in PushCalibration.
        /// </summary>
        private bool _hasKCell;
        /// <summary>
        /// Recomputed by UpdateHasFlags; it decides whether the temperature calibration is checked
        /// in CanApply and kept in PushCalibration.
        /// </summary>
        private bool _hasTempCal;

        #endregion

        #region Constructors

        /// <summary>
        /// Takes the temperature and cell constant summaries of the calibration file, follows the
        /// changes of their input analyses and starts on the summary page.
        /// </summary>
        public MultiTempKcellCalViewModel(IAppDoc doc) : base(doc)
        {
            // The result is null when the plugin is missing, and UpdateAverage reads IsConnected
            // on it without a check.
            InstrumentService = TriosMercuryCommonPlugin?.TheMercuryInstrument;
            // OfType keeps only summaries of the interface type and FirstOrDefault takes the first
            // one, or null when there is none; the next line does the same for the cell constant
            // summary.
            TempCalSummary = CalibrationSummaries?.OfType<IMultiTempCalData>().FirstOrDefault();
            KCellCalSummary = CalibrationSummaries?.OfType<IMultiKcellCalData>().FirstOrDefault();
            // The empty-list fallback lets UpdateHasFlags and the print filter run their Any calls
            // when no temperature summary exists.
            AllInputFilesList = TempCalSummary?.TemperatureKCellInputAnalysis ?? new List<MultiTempCalKCellAnalysis>();

            if (TempCalSummary != null)
            {
                // Any property change on either summary recomputes HasTempCal and HasKCell.
                TempCalSummary.PropertyChanged += TempCalOnPropertyChanged;
            }

            if (KCellCalSummary != null)
            {
                KCellCalSummary.PropertyChanged += KCellCalOnPropertyChanged;
                // The handler keeps the cell constant inputs in step with the temperature inputs,
                // so it needs both summaries.
                if (TempCalSummary != null)
                {
                    // Only the analyses in the list at construction time are subscribed, so an
                    // input added to the list later does not trigger the handler.
                    foreach (MultiTempCalKCellAnalysis analysis in AllInputFilesList)
                    {
                        analysis.PropertyChanged += OnTempAnalysisPropertyChanged;
                    }
                }
            }

            // The two commands only switch pages, and every switch also recomputes the apply flags
            // through the ShowSummary setter.
            ShowSummaryCommand = new DelegateCommand<object>(arg => ShowSummary = true);
            ShowDetailsCommand = new DelegateCommand<object>(arg => ShowSummary = false);
            // Setting the property rather than the field runs UpdateHasFlags, so both flags hold
            // correct values before the first display.
            ShowSummary = true;
        }

        #endregion


        #region Properties

        public IMultiTempCalData TempCalSummary
        {
            get { return _tempCalSummary; }
            set
            {
                _tempCalSummary = value;
                RaisePropertyChanged("TempCalSummary");
            }
        }

        public IMultiKcellCalData KCellCalSummary
        {
            get { return _kCellCalSummary; }
            set
            {
                _kCellCalSummary = value;
                RaisePropertyChanged("KCellCalSummary");
            }
        }

        public bool ShowSummary
        {
            get { return _showSummary; }
            set
            {
                _showSummary = value; 
                // The flags are refreshed before the change notification, so a view bound to both
                // sees consistent values when it reacts.
                UpdateHasFlags();
                RaisePropertyChanged("ShowSummary");
            }
        }

        public IMercuryInstrument InstrumentService
        {
            get { return _instrumentService; }
            set
            {
                _instrumentService = value; 
                RaisePropertyChanged("InstrumentService");
            }
        }

        public List<MultiTempCalKCellAnalysis> AllInputFilesList
        {
            get { return _allInputFilesList; }
            set
            {
                _allInputFilesList = value; 
                RaisePropertyChanged("AllInputFilesList");
            }
        }

        public List<MultiTempCalKCellAnalysis> SelectedInputFilesTempAverageList
        {
            get { return _selectedInputFilesTempAverageList; }
            set
            {
                _selectedInputFilesTempAverageList = value; 
                RaisePropertyChanged("SelectedInputFilesTempAverageList");
            }
        }

        public List<MultiTempCalKCellAnalysis> SelectedInputFilesKCellAverageList
        {
            get { return _selectedInputFilesKCellAverageList; }
            set
            {
                _selectedInputFilesKCellAverageList = value; 
                RaisePropertyChanged("SelectedInputFilesKCellAverageList");
            }
        }

        public DelegateCommand<object> ShowSummaryCommand { get; set; }
        public DelegateCommand<object> ShowDetailsCommand { get; set; }

        public override string PrintString
        {
            get
            {
                // CommonPrintStringReplace fills the <TABLE> and <CTYPE> markers of this resource
                // template.
                var retString = Resources.TemperatureCellConstantTemplate;
                retString = CommonPrintStringReplace(retString);
                return retString;
            }
        }
        /// <summary>
        /// Builds one report section per summary that has at least one applied input. A
        /// MultiTempCalData summary gets a known-versus-measured temperature row per applied input.
        /// A MultiKcellCalData summary gets an enthalpy row and a cell constant row per applied
        /// input. Locations with no value print the NotApplied text. The "#.000" format gives three
        /// decimals and drops a leading zero, so 156.6 prints as "156.600" and 0.5 as ".500".
        /// </summary>
        public override string CommonPrintStringReplace(string input)
        {
            var retString = base.CommonPrintStringReplace(input);
            var detailstring = Environment.NewLine;
            foreach (var calsumm in CalibrationSummaries)
            {
                // The check uses the concrete class, not the interface, so summaries of other
                // IMultiTempCalData implementations produce no section.
                if (calsumm is MultiTempCalData)
                {
                    // filter each workbook from those with nothing
                    if (!((MultiTempCalData)calsumm).TemperatureKCellInputAnalysis.Any(x => x.ApplyTempOffset)) continue;
                    detailstring += Resources.TemperatureCalibration + Environment.NewLine;
                    foreach (var inputFile in SelectedInputFilesTempAverageList.Where(x => x.ApplyTempOffset))
                    {
                        // The measured onset stored in the HFPDandDSC slot at each location;
                        // OnCalibrationAnalysisChng writes these values.
                        var a = inputFile.TempMeasured[MercuryHeatFlowType.HFPDandDSC][SampleLocationEnum.A].Float;
                        var b = inputFile.TempMeasured[MercuryHeatFlowType.HFPDandDSC][SampleLocationEnum.B].Float;
                        var c = inputFile.TempMeasured[MercuryHeatFlowType.HFPDandDSC][SampleLocationEnum.C].Float;
                        detailstring += string.Format(Resources.KnownMeasuredMulti, inputFile.Standard.UserTemperature.ToString("#.000")
                            , float.IsNaN(a) ? Resources.NotApplied : a.ToString("#.000")
                            , float.IsNaN(b) ? Resources.NotApplied : b.ToString("#.000")
                            , float.IsNaN(c) ? Resources.NotApplied : c.ToString("#.000"));
                        detailstring += Environment.NewLine;
                    }
                    detailstring += Environment.NewLine;
                }
                if (calsumm is MultiKcellCalData)
                {
                    // The continue skips the whole section when no cell constant input is applied,
                    // so a summary never gets a heading with no rows.
                    if (!((MultiKcellCalData)calsumm).KCellInputAnalysis.Any(x => x.ApplyKCell)) continue;
                    detailstring += Resources.KCellCalibration + Environment.NewLine;
                    foreach (var inputFile in SelectedInputFilesKCellAverageList.Where(x => x.ApplyKCell))
                    {
                        // Each location's constant is KcellT4P of the first point in the summary's
                        // response, or NaN when the location has no points, so every row of this
                        // section shows the same three constants.
                        var a = ((DSCCmdGetMultiCellConstantCalibrationResponse)calsumm.InstrumentResponse).LocationAPoints.Count == 0 ? float.NaN : ((DSCCmdGetMultiCellConstantCalibrationResponse)calsumm.InstrumentResponse).LocationAPoints[0].KcellT4P;
                        var b = ((DSCCmdGetMultiCellConstantCalibrationResponse)calsumm.InstrumentResponse).LocationBPoints.Count == 0 ? float.NaN : ((DSCCmdGetMultiCellConstantCalibrationResponse)calsumm.InstrumentResponse).LocationBPoints[0].KcellT4P;
                        var c = ((DSCCmdGetMultiCellConstantCalibrationResponse)calsumm.InstrumentResponse).LocationCPoints.Count == 0 ? float.NaN : ((DSCCmdGetMultiCellConstantCalibrationResponse)calsumm.InstrumentResponse).LocationCPoints[0].KcellT4P;


                        // The measured enthalpy is the known enthalpy divided by the location's
                        // constant; for example, 28.45 with a constant of 1.05 prints as "27.095".
                        detailstring += string.Format(Resources.KnownMeasuredMulti
                            ,inputFile.Standard.UserEnthalpy.ToString("#.000")
                            ,float.IsNaN(a) ? Resources.NotApplied : (inputFile.Standard.UserEnthalpy / a).ToString("#.000")
                            ,float.IsNaN(b) ? Resources.NotApplied : (inputFile.Standard.UserEnthalpy / b).ToString("#.000")
                            ,float.IsNaN(c) ? Resources.NotApplied : (inputFile.Standard.UserEnthalpy / c).ToString("#.000"))
                            + Environment.NewLine
                            + Resources.KCell + ": "
                            + Resources.A + ": " + (float.IsNaN(a) ? Resources.NotApplied : a.ToString("#.000")) + " "
                            + Resources.B + ": " + (float.IsNaN(b) ? Resources.NotApplied : b.ToString("#.000")) + " "
                            + Resources.C + ": " + (float.IsNaN(c) ? Resources.NotApplied : c.ToString("#.000"));
                        detailstring += Environment.NewLine;
                    }
                    detailstring += Environment.NewLine;
                }
            }
            retString = retString.Replace("<TABLE>", detailstring);
            // The cooler type comes from the first summary cast to DscCalData, so the list must
            // hold at least one summary of that kind.
            retString = retString.Replace("<CTYPE>", ((DscCalData)CalibrationSummaries[0]).CoolerType.ToString());

            return retString;
        }

        public bool HasKCell
        {
            get { return _hasKCell; }
            set
            {
                _hasKCell = value;
                RaisePropertyChanged("HasKCell");
            }
        }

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

        #region Private Methods

        /// <summary>
        /// Called from the input change handler. When the changed input applies the cell constant,
        /// its standard becomes the SelectedStandard of the first summary whose response has
        /// calibration type KCell. When that summary is not an IMultiKcellCalData, the as cast
        /// gives null and nothing is set.
        /// </summary>
        private void UpdateKCell(MultiTempCalKCellAnalysis analysis)
        {
            // make KCell selected sample match the temp cal one
            if (analysis.ApplyKCell)
            {
                if (CalibrationSummaries.Any(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.KCell))
                {
                    // set standard for those of type KCell AND add it to standard
                    var std = CalibrationSummaries.First(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.KCell) as IMultiKcellCalData;
                    if (std != null) std.SelectedStandard = analysis.Standard;
                }
            }
        }

        /// <summary>
        /// Recomputes both averaged lists. InstrumentService, TempCalSummary and KCellCalSummary
        /// must all be set. The input change handler meets this because it is subscribed only when
        /// both summaries exist.
        /// </summary>
        private void UpdateAverage()
        {
            // A connected DSCInstrument always averages the HFPDandDSC values; otherwise the heat
            // flow type selected on the summary is used.
            if (InstrumentService.IsConnected && InstrumentService is DSCInstrument)
            {
                SelectedInputFilesTempAverageList = TempCalSummary.FillResponseWithAverageApplied(MercuryHeatFlowType.HFPDandDSC);
            }
            else
            {
                SelectedInputFilesTempAverageList = TempCalSummary.FillResponseWithAverageApplied(TempCalSummary.SelectedHeatFlowType);
            }
            SelectedInputFilesKCellAverageList = KCellCalSummary.FillResponseWithAverageApplied();

        }

      
        #endregion

        #region Private Methods
        /// <summary>
        /// With an empty input list, Any returns false, so both flags become false and CanApply
        /// refuses with the no-data reason.
        /// </summary>
        private void UpdateHasFlags()
        {
            HasTempCal = AllInputFilesList.Any(x => x.ApplyTempOffset);
            HasKCell = AllInputFilesList.Any(x => x.ApplyKCell);
        }
        #endregion

        #region Overrides of MercuryCalDocUiModelBase

        /// <summary>
        /// Before the base push, removes the calibration that no input applies, so only applied
        /// calibrations are sent. Only the first summary of each calibration type is removed.
        /// </summary>
        public override bool PushCalibration()
        {
            if (!HasTempCal)
            {
                // remove the cals
                if (CalibrationSummaries.Any(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.TempCal))
                {
                    CalibrationSummaries.Remove(CalibrationSummaries.First(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.TempCal));
                }
            }
            if (!HasKCell)
            {
                // remove the cals
                if (CalibrationSummaries.Any(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.KCell))
                {
                    CalibrationSummaries.Remove(CalibrationSummaries.First(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.KCell));
                }
            }
            return base.PushCalibration();
        }

        /// <summary>
        /// Starts from the base result and returns on the first failed check, in this order:
        /// nothing applied, cell constant values, temperature offsets and spacing, presence of the
        /// required reference calibration, then its GUID. When the base check also failed, its
        /// reason comes before the new reason.
        /// </summary>
        public override bool CanApply(out MercuryTransformationErrors error, out string reason)
        {

            var retVal = base.CanApply(out error, out reason);

            // Used only at the end to choose between the T1 and TZero requirement.
            var node = _instrumentService.Cortex as DSCCortexNode;
            // nothing applied
            if (!HasTempCal && !HasKCell)
            {
                error = MercuryTransformationErrors.Applicability;
                reason = retVal ? Resources.CalibrationNoData : $"{reason} {Resources.CalibrationNoData}";
                return false;
            }

            // Check for trim for Kcell
            if (HasKCell)
            {
                
                var kCellCal = KCellCalSummary.InstrumentResponse as DSCCmdGetMultiCellConstantCalibrationResponse;
                var multiNode = _instrumentService.Cortex as DSCCortexNode;
                // A null node, or a heat flow type not listed, matches no case, so the cell
                // constants go unchecked.
                switch (multiNode?.HeatFlowType)
                {
                    case MercuryHeatFlowType.HFPD:
                        // Under HFPD only the KcellT1 of the first point at each location is
                        // checked; a value of exactly 1 is refused and reported as a zero offset.
                        // An empty location list is not checked.
                        if (kCellCal != null && (kCellCal.LocationAPoints.Take(1).Any(p => p.KcellT1.Equals(1f)) || kCellCal.LocationBPoints.Take(1).Any(p => p.KcellT1.Equals(1f)) ||
                            kCellCal.LocationCPoints.Take(1).Any(p => p.KcellT1.Equals(1f))))
                        {
                            error = MercuryTransformationErrors.InvalidValue;
                            reason = string.Format(Resources.OffsetCannotBeZero, Resources.CellConstant);
                            return false;
                        }
                        break;
                    case MercuryHeatFlowType.DSC:
                        // Same rule as for HFPD, but it checks KcellT4 of the first point at each
                        // location.
                        if (kCellCal != null && (kCellCal.LocationAPoints.Take(1).Any(p => p.KcellT4.Equals(1f)) || kCellCal.LocationBPoints.Take(1).Any(p => p.KcellT4.Equals(1f)) ||
                            kCellCal.LocationCPoints.Take(1).Any(p => p.KcellT4.Equals(1f))))
                        {
                            error = MercuryTransformationErrors.InvalidValue;
                            reason = string.Format(Resources.OffsetCannotBeZero, Resources.CellConstant);
                            return false;
                        }
                        break;
                    // Combined modes check every point at every location through
                    // CheckValidKcellOffset. The per-location error is discarded and OutOfRange is
                    // reported. The reason names each failing location; for example, A and C
                    // failing gives the out-of-range text followed by the SampleA and SampleC
                    // names.
                    case MercuryHeatFlowType.HFPDandDSC:
                    case MercuryHeatFlowType.HFPDandDSCandPIP:
                        MercuryTransformationErrors tempError;
                        var valueAValid = CheckValidKcellOffset(kCellCal.LocationAPoints,out tempError);
                        var valueBValid = CheckValidKcellOffset(kCellCal.LocationBPoints, out tempError);
                        var valueCValid = CheckValidKcellOffset(kCellCal.LocationCPoints, out tempError);

                        if (!valueAValid || !valueBValid || !valueCValid)
                        {
                            error = MercuryTransformationErrors.OutOfRange;
                            reason = $"{string.Format(Resources.ValueIsOutOfRange, Resources.KCell)}: " +
                                     $"{(valueAValid ? "" : Resources.SampleA + " ")}{(valueBValid ? "" : Resources.SampleB + " ")}{(valueCValid ? "" : Resources.SampleC + " ")}";
                            return false;
                        }
                        break;
                }
            }

            // Check temp cal for offset and differences
            if (HasTempCal && _instrumentService.Cortex is DSCCortexNode)
            {
                // Large offsets are rejected before the spacing of reference points is checked.
                if (!CheckValidTempOffset((DSCCmdGetMultiTemperatureCalibrationResponse)TempCalSummary.InstrumentResponse, out reason, out error)) return false;

                // sort them in descending order
                var allPoints = ((DSCCmdGetMultiTemperatureCalibrationResponse)TempCalSummary.InstrumentResponse).T0TemperatureTable
                    .Select(x => x.Correct).ToList()
                    .OrderByDescending(x => x)
                    .Select(x => x);
                // NaN marks that no point has been seen yet, so the first point is only stored.
                // NaN entries sort last and never fail, since any comparison with NaN is false.
                var previousPoint = float.NaN;
                foreach (var point in allPoints)
                {
                    if (float.IsNaN(previousPoint))
                    {
                        previousPoint = point;
                        continue;
                    }
                    if (previousPoint - point <= 10)
                    {
                        error = MercuryTransformationErrors.InvalidReferencePoint;
                        reason = $"{Resources.InvalidReferencePoints}: {Resources.PointsMustBeGreaterThan}";
                        return false;
                    }
                    previousPoint = point;
                }

            }

            // check for associated calibration
            var requiredCal = node!=null && node.HeatFlowType == MercuryHeatFlowType.HFPD ? CalibrationTypes.T1 : CalibrationTypes.TZero;
            // The instrument must already hold the required reference calibration, or the result
            // is OutOfDate.
            if (!((IMercuryNode)TriosMercuryCommonPlugin.TheMercuryInstrument.Cortex).Calibrations.ContainsKey(requiredCal))
            {
                error = MercuryTransformationErrors.OutOfDate;
                reason = retVal ? requiredCal == CalibrationTypes.TZero ? Resources.NoTZeroCalibration : Resources.NoT1CalibrationOnInstrument : $"{reason} {(requiredCal == CalibrationTypes.TZero ? Resources.NoTZeroCalibration : Resources.NoT1CalibrationOnInstrument)}";
                return false;
            }
            // check GUID match
            if (TempCalSummary.Dependencies.ContainsKey(requiredCal) && TempCalSummary.Dependencies[requiredCal] != ((IMercuryCalibration)((IMercuryNode)TriosMercuryCommonPlugin.TheMercuryInstrument.Cortex).Calibrations[requiredCal]).GUID)
            {
                error = MercuryTransformationErrors.Dependency;
                reason = retVal ? requiredCal == CalibrationTypes.TZero ? Resources.TZeroMismatch : Resources.T1Mismatch : $"{reason} {(requiredCal == CalibrationTypes.TZero ? Resources.TZeroMismatch : Resources.T1Mismatch)}";
                return false;
            }

            return retVal;
        }

        /// <summary>
        /// Scans the A, B and C tables of the temperature response and flags every row whose
        /// measured offset exceeds 20 in absolute value. Rows with NaN are skipped, and exactly 20
        /// passes. Each flagged row adds its location, the name of the standard whose
        /// UserTemperature equals the row's Correct value, and the offset to the reason. All
        /// offending rows are reported at once, for example "SampleA &lt;name&gt; -21.5". Returns
        /// true with an empty reason when no row is flagged.
        /// </summary>
        private bool CheckValidTempOffset(DSCCmdGetMultiTemperatureCalibrationResponse tempCals,
            out string reason,out MercuryTransformationErrors error)
        {
            reason = "";
            error = MercuryTransformationErrors.None;
            var reasonTemp = $"{Resources.TemperatureCalibration} {Resources.OffsetTooLarge}: ";

            foreach (var row in tempCals.SampleATemperatureTable)
            {
                if (float.IsNaN(row.Measured)) continue;
                if (Math.Abs(row.Measured) > 20)
                {
                    error = MercuryTransformationErrors.OutOfRange;
                    reasonTemp = reasonTemp + Resources.SampleA + " " +
                                 TempCalSummary.TemperatureKCellInputAnalysis.FirstOrDefault(x => x.Standard.UserTemperature == row.Correct).Standard.UserName + " " +
                                 row.Measured + " ";
                }
            }

            foreach (var row in tempCals.SampleBTemperatureTable)
            {
                if (float.IsNaN(row.Measured)) continue;
                if (Math.Abs(row.Measured) > 20)
                {
                    error = MercuryTransformationErrors.OutOfRange;
                    reasonTemp = reasonTemp + Resources.SampleB + " " +
                                 TempCalSummary.TemperatureKCellInputAnalysis.FirstOrDefault(x => x.Standard.UserTemperature == row.Correct).Standard.UserName + " " +
                                 row.Measured + " ";
                }
            }

            foreach (var row in tempCals.SampleCTemperatureTable)
            {
                if (float.IsNaN(row.Measured)) continue;
                if (Math.Abs(row.Measured) > 20)
                {
                    error = MercuryTransformationErrors.OutOfRange;
                    reasonTemp = reasonTemp + Resources.SampleC + " " +
                                 TempCalSummary.TemperatureKCellInputAnalysis.FirstOrDefault(x => x.Standard.UserTemperature == row.Correct).Standard.UserName + " " +
                                 row.Measured + " ";
                }
            }
            if (error == MercuryTransformationErrors.OutOfRange) reason = reasonTemp;
            return error == MercuryTransformationErrors.None;
        }

        /// <summary>
        /// Stops at the first bad point. KcellT4P equal to exactly 1 gives InvalidValue; otherwise
        /// a point failing IsValid gives OutOfRange. An empty list returns true. Without a DSC
        /// cortex the dual furnace flag is false.
        /// </summary>
        private bool CheckValidKcellOffset(List<KCellPointX> points, out MercuryTransformationErrors error)
        {
            error = MercuryTransformationErrors.None;
            var dscCortex = _instrumentService?.Cortex as DSCCortexNode;
            var isDualFurnace = dscCortex?.Model == MercuryInstrumentModels.DualFurnace;

            foreach (var point in points)
            {
                if (point.KcellT4P.Equals(1f))
                {
                    error = MercuryTransformationErrors.InvalidValue;
                    return false;
                }
                if (!point.IsValid(isDualFurnace))
                {
                    error = MercuryTransformationErrors.OutOfRange;
                    return false;
                }

            }
            return true;

         }

        /// <summary>
        /// Expects a two-element array: the input analysis, then a ComboBoxItem whose content is
        /// "A", "B" or anything else, which is treated as C. It returns quietly on any other shape,
        /// or when the document's instrument is not a Trios wrapper around a DSCInstrument. It
        /// zooms to that input's zone using the limits stored in its zone comment.
        /// </summary>
        protected override void OnGoToCommand(object arg)
        {
            var args = arg as object[];
            if (args == null) return;
            if (args.Count() != 2) return;
            var analysis = args[0] as MultiTempCalKCellAnalysis;
            if (analysis == null) return;
            var action = (args[1] as ComboBoxItem).Content.ToString(); ;

            var triosDsc = AnalysisDocument.Instrument as TriosMercuryDSCInstrument;
            if (triosDsc == null) return;
            if (!(triosDsc.TheMercuryInstrument is DSCInstrument)) return;
            Guid id = Guid.Empty;
            Guid column = Guid.Empty;

            switch (action)
            {
                case "A":
                    // Zoom into this experiment
                    var zone = AnalysisDocument.Results.GetZoneFromProcedureId((analysis).ResultFileProcedureGuid);
                    column = MultiSampleVariableConstants.NormalizedUncalibratedHeatFlowA;
                    id = MultiSampleVariableConstants.IdTemperatureAUncalibrated;
                    // The comment has the form "T4PA,lower,upper", as written by
                    // OnCalibrationAnalysisChng, so fields 1 and 2 hold the limits passed to
                    // ValidateLimits.
                    var limits = zone.GetComments().Find(x => x.Contains("T4PA")).Split(',');
                    // limits[0] will be T4PA
                    double lowerLimit, upperLimit;
                    // ShowExperiment runs only when ValidateLimits returns true for both fields.
                    if (ValidateLimits(limits[1], limits[2], out lowerLimit, out upperLimit))
                    {
                        ShowExperiment(id, column, analysis.ResultFileProcedureGuid, lowerLimit, upperLimit);
                    }
                    break;
                case "B":
                    column = MultiSampleVariableConstants.NormalizedUncalibratedHeatFlowB;
                    id = MultiSampleVariableConstants.IdTemperatureBUncalibrated;
                    // Zoom into this experiment
                    zone = AnalysisDocument.Results.GetZoneFromProcedureId((analysis).ResultFileProcedureGuid);                    
                    limits = zone.GetComments().Find(x => x.Contains("T4PB")).Split(',');
                    // limits[0] will be T4PB
                    if (ValidateLimits(limits[1], limits[2], out lowerLimit, out upperLimit))
                    {
                        ShowExperiment(id, column, analysis.ResultFileProcedureGuid, lowerLimit, upperLimit);
                    }
                    break;
                default:
                    column = MultiSampleVariableConstants.NormalizedUncalibratedHeatFlowC;
                    id = MultiSampleVariableConstants.IdTemperatureCUncalibrated;
                    // Zoom into this experiment
                    zone = AnalysisDocument.Results.GetZoneFromProcedureId((analysis).ResultFileProcedureGuid);
                    limits = zone.GetComments().Find(x => x.Contains("T4PC")).Split(',');
                    // limits[0] will be T4PC
                    if (ValidateLimits(limits[1], limits[2], out lowerLimit, out upperLimit))
                    {
                    ShowExperiment(id, column, analysis.ResultFileProcedureGuid, lowerLimit, upperLimit);
                    }
                    break;

            }
        }

        /// <summary>
        /// Acts only on a PeakIntegrationModel that has finished. It finds the input whose result
        /// procedure matches the analysed zone and stores the onset, normalized enthalpy and onset
        /// slope for one location in its HFPDandDSC slots. It then saves the integration limits in
        /// the zone comment and recomputes the averages.
        /// </summary>
        protected override void OnCalibrationAnalysisChng(object sender, CommonComponents.Analysis.AnalysisModelStateChangedEventArgs e)
        {
            double partialENormalized = 0, onsetX = 0, onsetSlope = 0;
            var model = e.Model as PeakIntegrationModel;
            if (model != null && model.State == CommonComponents.Analysis.AnalysisStepState.Finished)
            {
                var inputZone = AnalysisDocument.GetZone(model.InputZoneId);
                var input = AllInputFilesList.Find(x => x.ResultFileProcedureGuid == inputZone.ProcedureStepId);
                // The stored enthalpy is the absolute value divided by 1000; for example, -28450
                // becomes 28.45.
                partialENormalized = Math.Abs(inputZone.ScalarPool[ScalarIds.EnthalpyNormalized].GetDouble() / 1000);
                onsetX = inputZone.ScalarPool[CommonComponents.Analysis.AnalysisScalarIds.OnsetX].GetDouble();
                onsetSlope = inputZone.ScalarPool[ScalarIds.OnsetCalSlope].GetDouble();

                // Add to input
                // Sample and Reference from the input axis
                var location = SampleLocationEnum.A;
                // The analysed X variable decides the location: the B or C uncalibrated
                // temperature picks that location, and anything else stays A.
                if (model.AnalysedXVariable == MultiSampleVariableConstants.IdTemperatureBUncalibrated)
                    location = SampleLocationEnum.B;
                if (model.AnalysedXVariable == MultiSampleVariableConstants.IdTemperatureCUncalibrated)
                    location = SampleLocationEnum.C;

                input.TempMeasured[MercuryHeatFlowType.HFPDandDSC][location].Float = Convert.ToSingle(onsetX);
                input.KCellMeasured[MercuryHeatFlowType.HFPDandDSC][location].Float = Convert.ToSingle(partialENormalized);
                input.OnsetSlope[MercuryHeatFlowType.HFPDandDSC][location].Float = Convert.ToSingle(onsetSlope);

                var index = inputZone.GetComments().FindIndex(x => x.Contains("T4P"+ location));
                // Limits 0 and 5 are written with the invariant culture, so the decimal point is
                // always '.'. A culture with a decimal comma would break the comma split in
                // OnGoToCommand.
                inputZone.SetComment(index, $"{"T4P" + location},{model.LimitParameters[0].Value.ToString(CultureInfo.InvariantCulture)},{model.LimitParameters[5].Value.ToString(CultureInfo.InvariantCulture)}");
                UpdateAverage();
            }
        }
        #endregion

        #region Event Handlers

        private void TempCalOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            UpdateHasFlags();
        }

        private void KCellCalOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            UpdateHasFlags();
        }

   

        /// <summary>
        /// Runs on any property change of a subscribed input. It points the cell constant summary
        /// at the temperature summary's input list, so both summaries share the same inputs. It
        /// sets KcellAppliedChecked when this input applies the cell constant, and never clears it
        /// here. It then syncs the selected standard and recomputes the averages.
        /// </summary>
        private void OnTempAnalysisPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            KCellCalSummary.KCellInputAnalysis = _tempCalSummary.TemperatureKCellInputAnalysis;
            var item = (sender as MultiTempCalKCellAnalysis);
            if (item?.ApplyKCell == true)
            {
                KCellCalSummary.KcellAppliedChecked = true;
            }
            UpdateKCell(sender as MultiTempCalKCellAnalysis);
            UpdateAverage();
        }

        #endregion
    }
}
