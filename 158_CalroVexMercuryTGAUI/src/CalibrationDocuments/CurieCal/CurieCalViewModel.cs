/*
 * Runs the TGA temperature (Curie-point) calibration document. On construction it takes the first
 * temperature calibration summary and flattens its grouped per-file input analyses into one list.
 * It also hooks change notifications so the averaged results and the HasTempCal flag stay current.
 * HasTempCal is true when any input has its temperature offset applied, and it gates both CanApply
 * and whether PushCalibration keeps the temperature summary. When an endset or onset analysis
 * finishes, the matching input's measured temperature is replaced and the analysis limits are
 * saved in the result zone's "Curie" comment. The go-to command later reads that comment to reopen
 * the experiment with the same limits.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Prism.Commands;
using Prism.Mvvm;

using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Mercury.General;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.Utils;

using CalibrationAnalysisUI = CalroVex.Mercury.GeneralUI.CalibrationAnalysisUI;
using MercuryCalibrationTypes = CalroVex.Thermal.Mercury.InstrumentSupport.CalibrationTypes;

namespace CalroVex.Mercury.TGAUI.CalibrationDocuments.CurieCal
{
    /// <summary>
    /// Interface for the Curie cal view model
    /// </summary>
    public interface ICurieCalViewModel
    {
        /// <summary>
        /// Curie cal data
        /// </summary>
        CalroVex.InstrumentTriosMercuryTGA.CalibrationSummaryTga.ITgaCurieCalData CurieCalSummary { get; set; }

        /// <summary>
        /// Instrument hardware
        /// </summary>
        IMercuryInstrument InstrumentService { get; set; }

        /// <summary>
        /// Flag for show summary
        /// </summary>
        bool ShowSummary { get; set; }

        /// <summary>
        /// A list of all the files selected
        /// </summary>
        List<TempCalKCellAnalysis> AllInputFilesList { get; set; }

        /// <summary>
        /// List of the selected input files
        /// </summary>
        List<TempCalKCellAnalysis> SelectedInputFilesTempAverageList { get; set; }

        /// <summary>
        /// The selected list of input files
        /// </summary>
        List<TempCalKCellAnalysis> SelectedInputFilesKCellAverageList { get; set; }

        /// <summary>
        /// Flag to see if there is a temp cal
        /// </summary>
        bool HasTempCal { get; set; }
    }

    /// <summary>
    /// The Curie Calibration view model
    /// </summary>
    public class CurieCalViewModel : CalibrationAnalysisUI.CalibrationAnalysisBaseViewModel, ICurieCalViewModel
    {
        /// <summary>
        /// The Curie Calibration Summary
        /// </summary>
        CalroVex.InstrumentTriosMercuryTGA.CalibrationSummaryTga.ITgaCurieCalData _curieCalSummary;

        /// <summary>
        /// Should we show the calibration summary
        /// </summary>
        bool _showSummary = true;

        /// <summary>
        /// The instrument service
        /// </summary>
        IMercuryInstrument _instrumentService;

        /// <summary>
        /// The data from all of the input files
        /// </summary>
        List<TempCalKCellAnalysis> _allInputFilesList;

        /// <summary>
        /// The averaged temperature values of the selected input files
        /// </summary>
        List<TempCalKCellAnalysis> _selectedInputFilesTempAverageList;

        /// <summary>
        /// The averaged KCell values of the selected input files
        /// </summary>
        List<TempCalKCellAnalysis> _selectedInputFilesKCellAverageList;

        /// <summary>
        /// Class constructor for the the thermal curie calibration view model
        /// </summary>
        /// <param name="doc"></param>
        public CurieCalViewModel(IAppDoc doc) : base(doc)
        {
            Title = ThermalResources.Properties.Resources.TemperatureCalibration;


            // The instrument is resolved only when the application exposes one; otherwise
            // InstrumentService stays null.
            if (Utils.MainApp.App is IHasInstrument theApp)
            {
                var inst = theApp.Instrument;
                // Only an online Mercury TGA is used here; an offline or different instrument
                // falls back to the instrument stored with a results document.
                if (inst.IsOnline && inst.InstrumentType == InstrumentType.TAGS_MERCURY_TGA)
                {
                    TriosMercuryCommonInstrument commonInstrument = inst as TriosMercuryCommonInstrument;
                    // The "as" cast leaves InstrumentService null when the wrapped hardware is not
                    // a TGAInstrument.
                    if (commonInstrument != null)
                         InstrumentService = commonInstrument.TheMercuryInstrument as InstrumentMercuryTga.TGAInstrument;
                }
                else if (doc is IResultsDoc resultsDoc &&
                         resultsDoc.Instrument is InstrumentTriosMercuryTGA.TriosMercuryTgaInstrument tga)
                {
                    InstrumentService = tga.TheMercuryInstrument;
                }
            }

            // select the first summary
            CurieCalSummary = (CalroVex.InstrumentTriosMercuryTGA.CalibrationSummaryTga.ITgaCurieCalData)CalibrationSummaries.First(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == MercuryCalibrationTypes.Temperature);
            ((INotifyPropertyChanged)CurieCalSummary).PropertyChanged += (sender,args) => UpdateHasFlags();

            // CurieCalSummary has already been chosen with First, which throws if no summary has
            // the Temperature calibration type. Its PropertyChanged now refreshes HasTempCal.
            List<TempCalKCellAnalysis> calInputList = new List<TempCalKCellAnalysis>();

            // Inputs are grouped by key, with a list of analyses under each key; the loops flatten
            // every group into one list in key order.
            var curieCalInputList = CurieCalSummary.TemperatureKCellInputAnalysis;

            foreach (var key in curieCalInputList.Keys)
            {
                foreach (var item in curieCalInputList[key])
                {
                    // Any change on an individual input recomputes the averaged temperatures, so
                    // edits made in the view update the average table immediately.
                    item.PropertyChanged += (sender, args) => UpdateAverage();
                    calInputList.Add(item);
                }
            }

            // AllInputFilesList must be set before UpdateHasFlags runs, because that method calls
            // Any on it and would throw on null.
            AllInputFilesList = calInputList;
            UpdateAverage();
            UpdateHasFlags();

            // A pending automatic calibration runs once during construction. AnalysisMode is then
            // reset to None so it is not repeated.
            if (AnalysisMode != AutoCalAction.None)
            {
                DoAutoCal(AnalysisMode);
                AnalysisMode = AutoCalAction.None;
            }
        }

        /// <summary>
        /// Curie Cal Summary for display
        /// </summary>
        public CalroVex.InstrumentTriosMercuryTGA.CalibrationSummaryTga.ITgaCurieCalData CurieCalSummary
        {
            get { return _curieCalSummary; }
            set
            {
                _curieCalSummary = value;
                RaisePropertyChanged(nameof(CurieCalSummary));
            }
        }

        /// <summary>
        /// Toggle the summary button
        /// </summary>
        public bool ShowSummary
        {
            // Setting ShowSummary also recomputes HasTempCal before the change is raised.
            get { return _showSummary; }
            set
            {
                _showSummary = value;
                UpdateHasFlags();
                RaisePropertyChanged(nameof(ShowSummary));
            }
        }

        /// <summary>
        /// Holds the TGA hardware resolved in the constructor, or null when none was found.
        /// UpdateAverage and the analysis-change handler check it for null and for a live
        /// connection.
        /// </summary>
        public IMercuryInstrument InstrumentService
        {
            get { return _instrumentService; }
            set
            {
                _instrumentService = value;
                RaisePropertyChanged(nameof(InstrumentService));
            }
        }

        /// <summary>
        /// The data from all of the input files
        /// </summary>
        public List<TempCalKCellAnalysis> AllInputFilesList
        {
            get { return _allInputFilesList; }
            set
            {
                _allInputFilesList = value;
                RaisePropertyChanged(nameof(AllInputFilesList));
            }
        }

        /// <summary>
        /// Should we show the Averages of the Selected Input list
        /// </summary>
        public List<TempCalKCellAnalysis> SelectedInputFilesTempAverageList
        {
            get { return _selectedInputFilesTempAverageList; }
            set
            {
                _selectedInputFilesTempAverageList = value;
                RaisePropertyChanged(nameof(SelectedInputFilesTempAverageList));
            }
        }

        /// <summary>
        /// Should we show the average KCell value
        /// </summary>
        public List<TempCalKCellAnalysis> SelectedInputFilesKCellAverageList
        {
            get { return _selectedInputFilesKCellAverageList; }
            set
            {
                _selectedInputFilesKCellAverageList = value;
                RaisePropertyChanged(nameof(SelectedInputFilesKCellAverageList));
            }
        }

        /// <summary>
        /// The delegate command for show Summary
        /// </summary>
        public DelegateCommand<object> ShowSummaryCommand { get; set; }

        /// <summary>
        /// The delegate command for show details
        /// </summary>
        public DelegateCommand<object> ShowDetailsCommand { get; set; }

        
        

        /// <summary>
        /// Formatted string for printing
        /// </summary>
        public override string PrintString
        {
            get
            {
                // Each placeholder in the resource template is replaced in turn, and <TABLE>
                // receives the per-input block built by GetTempTableToString.
                return ThermalResources.Properties.Resources.TemperatureCalTemplate
                    .Replace("<NAME>", CurieCalSummary.Name)
                    .Replace("<DESC>", CurieCalSummary.Description)
                    .Replace("<SERIAL>", CurieCalSummary.InstrumentSerial)
                    .Replace("<PTYPE>", MercuryPanTypes.GetName(CurieCalSummary.PanType))
                    .Replace("<HRATE>", CurieCalSummary.HeatingRate + " " + ThermalResources.Properties.Resources.StringDegreeCperMin)
                    .Replace("<PGAS>", LocalizedEnums.GasSourceTypeToUserString(CurieCalSummary.GasType))
                    .Replace("<TABLE>", GetTempTableToString());
            }
        }

        /// <summary>
        /// Builds one block of lines per input across all groups. Each block holds the standard,
        /// its material type, the reference and measured temperatures, the offset and whether the
        /// offset is applied.
        /// </summary>
        private string GetTempTableToString()
        {
            var toret = new System.Text.StringBuilder();

            var calInputList = CurieCalSummary.TemperatureKCellInputAnalysis;
            // Row numbers run on across groups rather than restarting per key. For example, two
            // groups of two inputs print rows 1 to 4.
            int counter = 1;

            foreach (var item in calInputList)
            {
                foreach (var cal in item.Value)
                {
                    toret.AppendLine(string.Format(ThermalResources.Properties.Resources.TableRowDescriptorForPrint, counter++));
                    toret.Append(ThermalResources.Properties.Resources.Standard).Append(" : ").AppendLine(cal.Standard.UserName);
                    toret.Append(ThermalResources.Properties.Resources.MaterialType).Append(" : ").AppendLine(cal.Standard.IsCurie ? ThermalResources.Properties.Resources.CuriePoint : ThermalResources.Properties.Resources.MeltPoint);
                    toret.Append(ThermalResources.Properties.Resources.CurieTempRef).Append(" : ").AppendLine(cal.Standard.UserTemperature.ToString());
                    toret.Append(ThermalResources.Properties.Resources.CurieTempMeas).Append(" : ").AppendLine(cal.TempMeasured[MercuryHeatFlowType.DEFAULT].Float.ToString());
                    // The offset is reference minus measured, so a 358.0 reference with 355.5
                    // measured prints 2.5.
                    toret.Append(ThermalResources.Properties.Resources.Offset).Append(" : ").AppendLine((cal.Standard.UserTemperature - cal.TempMeasured[MercuryHeatFlowType.DEFAULT].Float).ToString());
                    toret.Append(ThermalResources.Properties.Resources.ApplyOffset).Append(" : ").AppendLine(cal.ApplyTempOffset.ToString());
                }
            }

            return toret.ToString();
        }
        



         private bool _hasTempCal;
         /// <summary>
         /// True when at least one input has ApplyTempOffset set; an empty input list gives false.
         /// </summary>
         public bool HasTempCal
         {
             get { return _hasTempCal; }
             set
             {
                 _hasTempCal = value;
                 RaisePropertyChanged(nameof(HasTempCal));
             }
         }

         /// <summary>
         /// Both branches produce the same list, so the averages do not depend on whether the
         /// instrument is connected; the connection check treats a null InstrumentService as not
         /// connected.
         /// </summary>
         private void UpdateAverage()
         {
             if (InstrumentService != null && InstrumentService.IsConnected && InstrumentService is InstrumentMercuryTga.TGAInstrument instrumentTGA)
             { 
                 SelectedInputFilesTempAverageList = CurieCalSummary.FillResponseWithAverageApplied();
             }
             else
             {
                  SelectedInputFilesTempAverageList = CurieCalSummary.FillResponseWithAverageApplied();
             }
         
           
         }

         private void UpdateHasFlags()
         {
            // Recomputed from the flattened inputs rather than from the summary, so it reflects
            // the same objects the view edits.
            HasTempCal = AllInputFilesList.Any(x => x.ApplyTempOffset);
         }


        /// <summary>
        /// Without any applied offset, the first temperature summary is removed before the base
        /// push, so only the other calibration summaries are sent.
        /// </summary>
        public override bool PushCalibration()
        {
            // don't push the Curie calibration if no temperature offset is applied
            if(!HasTempCal && CalibrationSummaries.Any(x => ((CalroVex.Thermal.Mercury.InstrumentSupport.IMercuryCalibration)x.InstrumentResponse).CalibrationType == MercuryCalibrationTypes.Temperature))
            {
                CalibrationSummaries.Remove(CalibrationSummaries.First(x => ((CalroVex.Thermal.Mercury.InstrumentSupport.IMercuryCalibration)x.InstrumentResponse).CalibrationType == MercuryCalibrationTypes.Temperature));
            }

            return base.PushCalibration();
        }

        public override bool CanApply(out CalibrationAnalysisUI.MercuryTransformationErrors error, out string reason)
        {
            // The base result is kept and then narrowed. A missing temperature offset adds its own
            // message, and bad averaged values override everything.
            var toret = base.CanApply(out error, out reason);
            if (!HasTempCal)
            {
                error = CalibrationAnalysisUI.MercuryTransformationErrors.NO_CAL_POINTS_SELECTED;
                // When the base check already failed, its reason is kept and the no-data message
                // is appended after a space; otherwise the no-data message stands alone.
                reason = toret ? ThermalResources.Properties.Resources.CalibrationNoData : string.Format("{0} {1}", reason, ThermalResources.Properties.Resources.CalibrationNoData);
                toret = false;
            }

            // Any NaN or infinite averaged measured temperature makes the calibration unusable.
            // This check replaces any earlier error and reason and returns at once.
            if (SelectedInputFilesTempAverageList.Select(item => item.TempMeasured[MercuryHeatFlowType.DEFAULT].Float).Any(floatValue =>  float.IsNaN(floatValue ) || float.IsInfinity(floatValue )|| float.IsNegativeInfinity(floatValue)|| float.IsPositiveInfinity(floatValue))) 
            {
                error = CalibrationAnalysisUI.MercuryTransformationErrors.BAD_CALIBRATION;
                reason = ThermalResources.Properties.Resources.BadAnalysis;
                HasBadValues = true;
                return false;
            }

            // HasBadValues is cleared only when every averaged value is finite.
            HasBadValues = false;

            return toret;
        }

        protected override void OnGoToCommand(object arg)
        {
            if (!(arg is TempCalKCellAnalysis))
                return;

            var work = arg as TempCalKCellAnalysis;

            // A hard cast, so an analysis document that is not IHasInstrument throws here. An
            // instrument that is not a Mercury TGA simply ends the command.
            var theApp = (IHasInstrument)this.AnalysisDocument;
            if (!(theApp.Instrument is InstrumentTriosMercuryTGA.TriosMercuryTgaInstrument myInstrument))
                return;

            if (!(myInstrument.TheMercuryInstrument is InstrumentMercuryTga.TGAInstrument))
                return;

            // get original result file 
            var doc = AnalysisDocument;
            // The input is located by the procedure step id it was recorded with.
            var resultsFile = ((IResultsFileEx)((IResults)doc).Results).GetZoneFromProcedureId(work.ResultFileProcedureGuid);

            var xDataId = ThermalVariableConstants.SampleTemperatureUncorrected;
            // Curie standards are shown as weight against uncorrected sample temperature; melt
            // standards use corrected delta T against the same x axis.
            var yDataId = work.Standard.IsCurie ? ThermalVariableConstants.Weight : ThermalVariableConstants.DeltaTCorrected;

            // The first comment containing "Curie" has the form "Curie,a,b,c", as written by
            // OnCalibrationAnalysisChng. After the split, index 0 is the tag and indices 1 to 3
            // hold the saved limits.
            var comment = resultsFile.GetComments().Find(x => x.Contains("Curie")).Split(',');

            // load this original cal file with what was saved in the comments
            if (work.Standard.IsCurie)
            {

                // For a Curie standard the three saved values are parsed as the x range and a y
                // minimum. The experiment is shown only if they pass ValidateLimits.
                if (ValidateLimits(comment[1], comment[2], comment[3],
                                    out double xMin, out double xMax, out double yMin))
                {
                    ShowExperiment(xDataId, yDataId, work.ResultFileProcedureGuid, xMin, xMax, yMin);
                }
            }
            else
            {
                // For a melt standard only the first two saved values are used. The third, written
                // as 0 by the onset branch, is ignored.
                if (ValidateLimits(comment[1], comment[2], out double yMin, out double yMax))
                {
                    ShowTGAOnsetExperiment(xDataId, yDataId, work.ResultFileProcedureGuid, yMin, yMax);
                }
            }
        }



        protected override void OnCalibrationAnalysisChng(object sender, AnalysisModelStateChangedEventArgs e)
        {
            // newValue stays 0 if the finished model reports no endset or onset X parameter.
            double newValue = 0;

            if (e.Model is Endset2Model 
                && e.Model is Endset2Model endsetModel
                && endsetModel.State == AnalysisStepState.Finished)
            {
                var inputZone = AnalysisDocument.GetZone(endsetModel.InputZoneId);

                // The edited input is matched by procedure step id.
                var editX = AllInputFilesList.Find(x => x.ResultFileProcedureGuid == inputZone.ProcedureStepId);

                foreach (var param in endsetModel.OutputParameters)
                {
                    // If several parameters carry the EndsetX id, the loop keeps the last one.
                    if (param.Scalar.Id == AnalysisScalarIds.EndsetX)
                        newValue = param.Value;
                }

                // The measured temperature is stored as a float, so the double result is narrowed
                // with Convert.ToSingle.
                editX.TempMeasured[MercuryHeatFlowType.DEFAULT].Float = System.Convert.ToSingle(newValue);


                var index = inputZone.GetComments().FindIndex(x => x.Contains("Curie"));
                // Limits 0, 2 and 3 are saved with the invariant culture so the decimal separator
                // is always a dot. A culture that writes decimal commas would split wrongly when
                // OnGoToCommand splits the comment on commas.
                inputZone.SetComment(index, $"Curie,{endsetModel.LimitParameters[0].Value.ToString(System.Globalization.CultureInfo.InvariantCulture)},{endsetModel.LimitParameters[2].Value.ToString(System.Globalization.CultureInfo.InvariantCulture)},{endsetModel.LimitParameters[3].Value.ToString(System.Globalization.CultureInfo.InvariantCulture)}");

                // The averages are recomputed from the new measured value.
                UpdateAverage();

                if (InstrumentService != null && InstrumentService.IsConnected)
                {
                    // With a connected instrument, AppliedPressed is cleared after a changed
                    // result.
                    AppliedPressed = false;
                }
            }

            if (e.Model is Onset2Model && e.Model is Onset2Model onsetModel &&
                onsetModel.State == AnalysisStepState.Finished)
            {

                var inputZone = AnalysisDocument.GetZone(onsetModel.InputZoneId);

                var editX = AllInputFilesList.Find(x => x.ResultFileProcedureGuid == inputZone.ProcedureStepId);

                foreach (var param in onsetModel.OutputParameters)
                {
                    // As in the endset branch, the last OnsetX parameter wins.
                    if (param.Scalar.Id == AnalysisScalarIds.OnsetX)
                        newValue = param.Value;
                }

                editX.TempMeasured[MercuryHeatFlowType.DEFAULT].Float = System.Convert.ToSingle(newValue);

                var index = inputZone.GetComments().FindIndex(x => x.Contains("Curie"));
                // Onset analyses save only limits 0 and 2; a literal 0 fills the third field so
                // the comment keeps the same four-part shape.
                inputZone.SetComment(index, $"Curie,{onsetModel.LimitParameters[0].Value.ToString(System.Globalization.CultureInfo.InvariantCulture)},{onsetModel.LimitParameters[2].Value.ToString(System.Globalization.CultureInfo.InvariantCulture)},0");


                UpdateAverage();

                if (InstrumentService != null && InstrumentService.IsConnected)
                {
                    AppliedPressed = false;
                }
            }

        }
    }
}
