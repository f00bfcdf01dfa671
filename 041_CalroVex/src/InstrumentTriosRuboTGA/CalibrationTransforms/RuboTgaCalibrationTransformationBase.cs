/*
 * Builds a temperature calibration analysis for TGA runs from a set of result files, each carrying
 * a temperature standard with a list of user pressures. CanTransform checks every input file: its
 * test object, its ramp segments, the required temperature and weight signals, and standard
 * pressures that agree between files and match the ramp count. It also records whether the regular
 * weight must stand in for the raw weight signal. Transform relies on that flag, so CanTransform
 * must run first. Transform sorts the files by the standard's user temperature, measures an endset
 * temperature for each marked segment, groups the rows by standard and passes them to the
 * calibration summary and the polynomial helper.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentTriosMercuryTGA.CalibrationSummaryTga;
using CalroVex.Mercury.General;
using CalroVex.Mercury.General.Transformations;
using CalroVex.ZenvoTor;
using CalroVex.CommonComponents;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Common;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using RuboPolynomialHelper = CalroVex.InstrumentTriosJalraRix.CalibrationTransforms.GartanorPolynomialHelper;
using ResultsFileRuboTGA = CalroVex.InstrumentTriosJalraRix.ResultsFileJalraRix;

namespace CalroVex.InstrumentTriosRuboTGA.CalibrationTransforms
{
    /// <summary>
    /// Keeps one piece of state between calls, _useRegularWeight, which CanTransform writes and
    /// UpdateFileAnalysisOffsetsAndEnthalpy reads during Transform, so CanTransform should be run
    /// on the same results before Transform.
    /// </summary>
    public class RuboTempCalSetTransformationTga : RuboTGABaseTransformation
    {
        //This weight signal is not apart of the or condition, but may be used if the raw weight signal is missing
        public static Guid RegularWeight = CalroVex.ThermalCommon.ThermalVariableConstants.Weight;
        /// <summary>
        /// Order is relied on: UpdateFileAnalysisOffsetsAndEnthalpy reads index 0 as the
        /// temperature signal and index 1 as the weight signal for the endset search.
        /// </summary>
        public static List<Guid> RequiredSignalsCurie = new List<Guid>() { VariableConstants.TemperatureRawSignal, VariableConstants.WeightSignalRAW };

        /// <summary>
        /// Reset to false at the start of every CanTransform call and set true when any file lacks
        /// the raw weight but has the regular weight; one such file sets it for the whole batch.
        /// </summary>
        private bool _useRegularWeight;

        /// <summary>
        /// Used by Transform to build each file's row and by UpdateFileAnalysisOffsetsAndEnthalpy
        /// to search endset temperatures.
        /// </summary>
        private MercuryTempCalRuboAnalysisHelper analysisHelper = new MercuryTempCalRuboAnalysisHelper();

        public override string FileNameModifier
        {
            get { return Resources.FileNameModifierTGATempCalSet; }
        }

        /// <summary>
        /// The type string is an identifier rather than display text, so it is excluded from
        /// localisation.
        /// </summary>
        [Localizable(false)]
        public override string Type
        {
            get { return "RuboTempCalSetTransformationTga"; }
        }

        public override string TransformationName
        {
            get { return Resources.TransformationNameTGATempCalSet; }
        }

        /// <summary>
        /// Returns true only when every file passes all checks; the first failing check sets
        /// LastResult to a reason code and returns false, so later files are not examined. A
        /// missing common instrument is the one failure that throws instead of returning.
        /// </summary>
        public override bool CanTransform(List<IResultsFile> results)
        {
            if (!base.CanTransform(results))
            {
                return false;
            }

            // Holds the first file's user pressures as the reference for the other files; it stays
            // empty until a file reaches the pressure checks.
            List<float> dropsIgnoreBy = new List<float>();
            _useRegularWeight = false;
            foreach (IResultsFile result in results)
            {
                var tempTestObject = (IRuboTGATest)(result as ResultsFileMercury).TestObject;
                if (tempTestObject == null)
                {
                    if (CanTransformLoggingEnabled)
                    {
                        MainAppNotify.NotifyNoDialogDebug("Calibration options disabled, Test object is null");
                    }
                    LastResult = AutoCalResult.CalafterNoCanTransformOptions;
                    return false;
                }

                // The test type is only enforced for users at the TAApprovedSpecialist level; at
                // other levels any test type passes this check.
                if (tempTestObject.TestType != MercuryProcedureType.CalRuboTempSet && MainApp.App.UserLevel == UserLevels.TAApprovedSpecialist)
                {
                    if (CanTransformLoggingEnabled)
                    {
                        MainAppNotify.NotifyNoDialogDebug("Calibration options disabled, Test type is not Calibration Curie");
                    }
                    LastResult = AutoCalResult.CalafterNoCanTransformOptions;
                    return false;
                }

                // At least one ramp segment is required; the number of ramps is later compared
                // with the pressure count.
                if (!tempTestObject.Procedure.Segments.Any(x => x.Type == SegmentType.Ramp))
                {
                    if (CanTransformLoggingEnabled)
                    {
                        MainAppNotify.NotifyNoDialogDebug("No ramp segments, cannot transform curie");
                    }
                    LastResult = AutoCalResult.CalafterNoSegment;
                    return false;
                }

                bool missingInformation = false;
                StringBuilder errorMessage = new StringBuilder(Resources.CalibrationMissingVariablesError);
                // Rejects a file with no segments, and one whose last segment has no matrix,
                // because the signal checks below read the last segment's matrix.
                if (result.Count < (result as ResultsFileMercury).Count - 1 ||
                    (result as ResultsFileMercury).Count - 1 < 0 ||
                    result[ (result as ResultsFileMercury).Count - 1].Matrix == null)
                {
                    errorMessage.Append(Resources.CalibrationNoData);
                    MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Warning, 10000, "Failed TempCal Analysis condition: " + errorMessage);
                    LastResult = AutoCalResult.CalMissingData;
                    return false;
                }

                // Unlike the other checks this throws rather than returning false, so the caller
                // sees an exception and no LastResult code.
                if (!(result.Doc.Instrument is TriosMercuryCommonInstrument tInstrument))
                {
                    throw new Exception("TZero Transfom could not retrieve Common instrument out of the result file");
                }

                // Each missing signal appends its display name, or UNKNOWN when the variable is
                // not registered, so one warning lists every missing signal. A missing raw weight
                // is not counted when the regular weight is present; the fallback flag is set
                // instead.
                foreach (Guid variableGuid in RequiredSignalsCurie)
                {
                    if (!result[ (result as ResultsFileMercury).Count - 1].Matrix.ContainsVariable(variableGuid))
                    {
                        if (variableGuid == VariableConstants.WeightSignalRAW && result[ (result as ResultsFileMercury).Count - 1].Matrix.ContainsVariable(RegularWeight))
                        {
                            _useRegularWeight = true;
                            continue;
                        }
                        string variableName = "UNKNOWN";
                        Variable variable = VariablesManager.Instance.FindVariable(variableGuid);
                        if (variable != null)
                        {
                            variableName = variable.GetCurrentName((MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences);
                        }

                        missingInformation = true;
                        errorMessage.AppendLine();
                        errorMessage.Append(variableName);
                    }
                }

                if (missingInformation)
                {
                    MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Warning, 10000, "Failed TempCal Analysis condition: " + errorMessage);
                    LastResult = AutoCalResult.CalMissingData;
                    return false;
                }

                if (tempTestObject.Standard == null)
                {
                    MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Warning, 10000, "Failed TempCal Analysis condition: Standard is null");
                    LastResult = AutoCalResult.CalafterNoSegment;
                    return false;
                }

                if ((tempTestObject.Standard as MercuryRuboTemperatureStandard).UserPressures == null)
                {
                    MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Warning, 10000, "Failed TempCal Analysis condition: UserPressures is null");
                    LastResult = AutoCalResult.CalafterNoSegment;
                    return false;
                }

                // The first file seeds the reference; later files must have the same count and
                // each of their pressures must appear in the reference, while order is not
                // compared. For example, reference {10, 20} accepts {20, 10} but rejects {10, 30}
                // and {10, 20, 30}.
                if (dropsIgnoreBy.Count == 0)
                {
                    dropsIgnoreBy = new List<float>((tempTestObject.Standard as MercuryRuboTemperatureStandard).UserPressures);
                }
                else
                {
                    if ((tempTestObject.Standard as MercuryRuboTemperatureStandard).UserPressures.Count != dropsIgnoreBy.Count)
                    {
                        MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 10918, Resources.CannotPerformTemperatureCalibrationMismatchPressureInptus);
                        LastResult = AutoCalResult.CalafterNoSegment;
                        return false;
                    }
                    foreach (float pressure in (tempTestObject.Standard as MercuryRuboTemperatureStandard).UserPressures)
                        if (!dropsIgnoreBy.Contains(pressure))
                        {
                            MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 10918, Resources.CannotPerformTemperatureCalibrationMismatchPressureInptus);
                            LastResult = AutoCalResult.CalafterNoSegment;
                            return false;
                        }
                }
                // Each ramp needs one pressure: three ramp segments with two user pressures fail
                // here, and the warning reports both counts.
                if ((tempTestObject.Standard as MercuryRuboTemperatureStandard).UserPressures.Count !=
                    tempTestObject.Procedure.Segments.Where(x => x.Type == SegmentType.Ramp).Count())
                {
                    MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Warning, 10000,
                                                 "Failed TempCal Analysis condition: Ramp count does not match standard pressure count. Ramps: " +
                                                 tempTestObject.Procedure.Segments.Where(x => x.Type == SegmentType.Ramp).Count() +
                                                 " Pressures: " +
                                                 (tempTestObject.Standard as MercuryRuboTemperatureStandard).UserPressures.Count);
                    LastResult = AutoCalResult.CalafterNoSegment;
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Replaces any existing summaries with the single temperature summary the instrument
        /// creates for this file; returns false and leaves the summaries unchanged when the
        /// instrument creates none.
        /// </summary>
        public override bool SetAnalysisSummarries(ResultsFileMercuryCalAnalysis file,
                                                   TriosMercuryCommonInstrument instrument)
        {
            var summary = instrument.CreateSpecificCalSummary(CalibrationTypes.CurieTemperature, file);
            if (summary == null)
            {
                return false;
            }

            file.AnalysisSummaries = new List<ICalibrationSummaryBase>() { summary };

            return true;
        }

        /// <summary>
        /// Always produces one analysis file and reports index 0 as the base file.
        /// </summary>
        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            baseFileIndex = 0;
            ResultsFileRuboTGACalAnalysis newFile = new ResultsFileRuboTGACalAnalysis();
            // Only ResultsFileMercury entries are kept; sorting by the standard's user temperature
            // processes the rows in ascending order, e.g. standards at 358 and 152 are handled as
            // 152 then 358.
            List<ResultsFileMercury> sortedList = results.OfType<ResultsFileMercury>().Select(file => file).ToList();
            sortedList.Sort((x,y) => (x.TestObject.Standard as MercuryTemperatureKCellStandard).UserTemperature.CompareTo((y.TestObject.Standard as MercuryTemperatureKCellStandard).UserTemperature));
            Dictionary<DefaultStandardsEnum, List<TempCalRuboAnalysis>> rows = new Dictionary<DefaultStandardsEnum, List<TempCalRuboAnalysis>>();
            foreach (ResultsFileMercury file in sortedList)
            {
                IRuboTGATest tGATest = (IRuboTGATest)file.TestObject;
                var analysisObject = analysisHelper.CreateFileAnalysisObject(file);

                // Files for which the helper returns no analysis object are skipped; the rest get
                // their measured endset temperatures and are grouped under their standard, keeping
                // temperature order within each group.
                if (analysisObject != null)
                {
                    UpdateFileAnalysisOffsetsAndEnthalpy(analysisObject, file);
                    if (rows.ContainsKey((analysisObject.Standard as MercuryStandard).Standard))
                    {
                        rows[(analysisObject.Standard as MercuryStandard).Standard].Add(analysisObject);
                    }
                    else
                    {
                        rows.Add((analysisObject.Standard as MercuryStandard).Standard, new List<TempCalRuboAnalysis>() { analysisObject });
                    }
                }
            }

            // The grouped rows are stored before SetAnalysisSummarries, which hands newFile to the
            // instrument's summary factory.
            newFile.MetadataEx["TempCalRows"] = rows;
            SetAnalysisScalarsAndMeta(results, newFile);
            var mercuryInstrument = results[0].Doc.Instrument as TriosMercuryCommonInstrument;

            if (mercuryInstrument != null)
            {
                SetAnalysisSummarries(newFile, mercuryInstrument);
            }
            // Reads the first summary as RuboTempCalData, so a summary must have been set above;
            // the applied rows are re-sorted by user temperature because the zones below take
            // their pressures from the first row of this ordering.
            var applied = (newFile.AnalysisSummaries[0] as RuboTempCalData).FillResponseWithAverageApplied();
            applied.Sort((x, y) => (x.Standard as MercuryTemperatureKCellStandard).UserTemperature.CompareTo((y.Standard as MercuryTemperatureKCellStandard).UserTemperature));
            CreateZonesForOffsets(applied, newFile);
            RuboPolynomialHelper.PopulateOffsetPoints(applied, newFile);
            // The polynomial fits use the instrument response held on the same summary.
            RuboPolynomialHelper.SetPolynomialFits(newFile,
                (newFile.AnalysisSummaries[0] as RuboTempCalData).InstrumentResponse as RuboCmdGetTemperatureCalibrationPolynomialResponse);

            return new List<IResultsFile>() { newFile };
        }

        /// <summary>
        /// Adds one constant zone for each pressure that every applied row has: the count is the
        /// smallest number of pressure keys over the rows. For example, rows with 3, 2 and 3 keys
        /// give two zones, named from the first row's UserPressures[0] and [1]. applied must be
        /// non-empty, as Min on an empty sequence throws.
        /// </summary>
        private void CreateZonesForOffsets(List<TempCalRuboAnalysis> applied, ResultsFileRuboTGACalAnalysis analysisFile)
        {
            int minReportedOffsets = applied.Min(x => x.PressureSettingToMeasuredCurie.Keys.Count) ;
            for (int i = 0; i < minReportedOffsets; i++)
            {
                var zone = analysisFile.AddZone(ProcedureType.TempCalRuboAnalysis);
                zone.Matrix.AddVariable(VariableConstants.Temperature);
                zone.Matrix.AddVariable(VariableConstants.TemperatureRawSignal);
                zone.RampType = (int)SegmentRampType.Constant;
                // The name formats the pressure in the current culture for display, while the
                // comment below uses the invariant culture so it reads back the same in any
                // locale, e.g. "RuboCuriePressure,2.5" rather than "RuboCuriePressure,2,5".
                zone.Name = string.Format(Resources.OffsetAtXBar, applied[0].Standard.UserPressures[i].ToString());
                zone.AddComment(string.Format("{0},{1}", "RuboCuriePressure", applied[0].Standard.UserPressures[i].ToString(CultureInfo.InvariantCulture)));
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexityRule", Justification = "")]
        public override ResultsDocDefaultViews DefaultViews
        {
            get
            {
                // Opens with the plot hidden and adds the historical summary view.
                var views = new ResultsDocDefaultViews(false, ResultsDocDefaultViewType.PlotHidden);
                views.AdditionalViews.Add(AppViewType.HistoricalSummaryView);
                return views;
            }
        }

        /// <summary>
        /// Fills one row's measured temperatures by pairing segments with the row's pressure keys
        /// in order: the nth segment whose SegmentId scalar equals 196614 is matched to the nth
        /// key, and its endset temperature and zone id are written to that key's entry.
        /// </summary>
        void UpdateFileAnalysisOffsetsAndEnthalpy(TempCalRuboAnalysis rowSummary, ResultsFileMercury rf)
        {
            // The keys are copied into a list so the nth key can be read by position; entries are
            // then looked up in the dictionary by these keys.
            var offsetsExpExact = new List<float>(rowSummary.PressureSettingToMeasuredCurie.Keys);
            int currentIndex = 0;
            for (int i = 0; i < rf.Count; i++)
            {
                // Segments without a SegmentId scalar are skipped and do not advance the key
                // position.
                if (rf[i].ScalarPool.MainBucket.Contains(ThermalScalarIds.SegmentId) &&
                         (uint)rf[i].ScalarPool.MainBucket[ThermalScalarIds.SegmentId].GetUInt() == 196614u)
                {
                    currentIndex++;
                    // The endset search reads the raw weight signal unless CanTransform found it
                    // missing in this run and the regular weight present, in which case the flag set
                    // there switches to the regular weight; the search is bounded near the standard's
                    // user temperature.
                    var measuredCurie = analysisHelper.GetEndsetTempForZone(rf, i, _useRegularWeight && !rf[rf.Count - 1].Matrix.ContainsVariable(RequiredSignalsCurie[1]) ? RegularWeight : RequiredSignalsCurie[1], RequiredSignalsCurie[0], (rowSummary.Standard as MercuryTemperatureKCellStandard).UserTemperature);
                    var pressureUsed = offsetsExpExact[currentIndex - 1];

                    MainAppNotify.NotifyNoDialogDebug("Endset Measured temp found to be: " + measuredCurie + " For pressure:  " + pressureUsed + " bar");
                    // The measurement is stored as a float, so the endset value is converted to
                    // single precision.
                    rowSummary.PressureSettingToMeasuredCurie[pressureUsed].CurieMeasurement.Float = Convert.ToSingle(measuredCurie);
                    rowSummary.PressureSettingToMeasuredCurie[pressureUsed].AssociatedZoneId = rf[i].Id;
                }
            }
            // Keys that no matched segment reached are removed from the end. Example: keys for 5,
            // 10 and 20 bar with only two matching segments give dropped = 1, so the last key as
            // enumerated is removed and the row keeps two measurements; CreateZonesForOffsets then
            // sees the shorter row.
            int dropped = rowSummary.PressureSettingToMeasuredCurie.Keys.Count - currentIndex;
            if (dropped > 0)
            {
                for (int i = 0; i < dropped; i++)
                {
                    rowSummary.PressureSettingToMeasuredCurie.Remove(rowSummary.PressureSettingToMeasuredCurie.Keys.Last());
                }
            }
        }
    }

    /// <summary>
    /// Common base for these transformations: input is accepted only when the inherited checks pass
    /// and every file is a ResultsFileRuboTGA, checked in that order.
    /// </summary>
    public abstract class RuboTGABaseTransformation : MercuryTransformationBase
    {
        public override bool CanTransform(System.Collections.Generic.List<IResultsFile> results)
        {
            if (!base.CanTransform(results))
            {
                return false;
            }
            if (!results.All(file => file is ResultsFileRuboTGA))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds nothing to the inherited scalar and metadata handling; it forwards the same
        /// arguments to the base.
        /// </summary>
        public override void SetAnalysisScalarsAndMeta(System.Collections.Generic.List<IResultsFile> inputFiles, ResultsFileMercuryCalAnalysis analysisFile)
        {
            base.SetAnalysisScalarsAndMeta((System.Collections.Generic.List<IResultsFile>)inputFiles, analysisFile);
        }
    }
}
