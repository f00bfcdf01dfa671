/*
 * Checks whether a finished TMA temperature-calibration verification run falls within tolerance.
 * CanValidate first screens the file list for file type, instrument, data size and serial-number
 * consistency. VerifyTempCalibration then reads a file's reference temperature and tolerance
 * window from its test object through FetchRefValues. It measures the onset of the
 * dimension-change signal against temperature through FetchMeltOnsetAutoCalc and compares the two.
 * The pass or fail text is shown as a notification whose level depends on the outcome.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Mercury.General;
using CalroVex.Mercury.General.AutoCalClasses;
using CalroVex.Mercury.General.Transformations;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.InstrumentTriosTma.CalibrationTransforms;

namespace CalroVex.InstrumentTriosTma.AutoCalClasses
{
    public sealed class ValidateTmaTempCal
    {
        /// <summary>
        /// Shared across calls. FetchMeltOnsetAutoCalc creates the helper's analysis object for
        /// each file before it reads an onset.
        /// </summary>
        private readonly TMATempCalKCellAnalysisHelper _analysisHelper = new TMATempCalKCellAnalysisHelper();

        public readonly MercuryTemperatureKCellStandard Standard;
        public readonly MercuryProcedureType TestType;
        public int RampIndex { get; private set; }

        /// <summary>
        /// Checks the files in order and returns the first problem found. An empty list gives
        /// NoResultsFiles and a non-ResultsFileMercury file gives InvalidResultsFile. An instrument
        /// type that differs from the app's gives BadInstrumentInput. A missing last-zone matrix,
        /// fewer than 100 points or no test object gives ResultsFileEmptyCount. A serial number
        /// that differs from the first file's gives SerialNumberMismatch. Any exception, including
        /// one from a null list, yields FileCorrupted.
        /// </summary>
        public AutoCalResult CanValidate(List<IResultsFile> fileList)
        {
            try
            {
                if (fileList.Count == 0)
                {
                    return AutoCalResult.NoResultsFiles;
                }

                InstrumentType fileInstType = ((IHasInstrument)MainApp.App).Instrument.InstrumentType;

                string serialNumber = "";

                foreach (IResultsFile file in fileList)
                {
                    if (!(file is ResultsFileMercury mercuryResultsFile))
                    {
                        MainAppNotify.NotifyNoDialogDebug("Mercury Results File is NULL when casting a ResultsFile");
                        return AutoCalResult.InvalidResultsFile;
                    }

                    // A missing test object is only logged here. The file is still rejected
                    // further down.
                    if (mercuryResultsFile.TestObject is null)
                    {
                        MainAppNotify.NotifyNoDialogDebug("Mercury Results File TestObject is NULL!!!");
                    }

                    if (file.InstrumentType != fileInstType)
                    {
                        return AutoCalResult.BadInstrumentInput;
                    }

                    // Only the last zone's data is checked. For example, a file with three zones
                    // is judged on zone index 2, which needs at least 100 points.
                    int zoneCount = ((IResultsFileMain)file).Count;
                    if ((((IResultsFileMain)file)[zoneCount-1].Matrix == null) ||
                        (((IResultsFileMain)file)[zoneCount - 1].Matrix.PointCount < 100) ||
                        (mercuryResultsFile.TestObject == null))
                    {
                        return AutoCalResult.ResultsFileEmptyCount;
                    }

                    if (serialNumber == "")
                    {
                        serialNumber = file.InstrumentSerialNumber;
                    }
                    else if (serialNumber != file.InstrumentSerialNumber)
                    {
                        return AutoCalResult.SerialNumberMismatch;
                    }
                }
                return AutoCalResult.Success;
            }
            catch (Exception e)
            {
                MainAppNotify.NotifyNoDialogDebug($"Exception in ValidateTmaTempCal CanValidate: {e.InnerException}");
                return AutoCalResult.FileCorrupted;
            }
        }

        /// <summary>
        /// Runs CanValidate first and returns its code unchanged on failure. The loop returns
        /// during its first pass, so the first file in the list decides the outcome.
        /// </summary>
        public AutoCalResult VerifyTempCalibration(List<IResultsFile> fileList)
        {
            AutoCalResult rc = CanValidate(fileList);

            if (rc == AutoCalResult.Success)
            {
                bool fail = false;
                // The cast cannot fail here, because CanValidate has confirmed that every file is
                // a ResultsFileMercury.
                foreach (ResultsFileMercury resultsFile in fileList)
                {
                    StringBuilder stringBuilder = new StringBuilder();
                    double refTemp, onset, window;
                    string standard;

                    if (!FetchRefValues(resultsFile, out refTemp, out standard, out window))
                    {
                        return AutoCalResult.AnalysisFailed;
                    }

                    if (!FetchMeltOnsetAutoCalc(resultsFile, out onset))
                    {
                        return AutoCalResult.ValidationFailed;
                    }

                    if (double.IsNaN(onset))
                    {
                        return AutoCalResult.ValidationFailed;
                    }

                    // Passes when the distance between onset and reference is at most the window.
                    // Example: reference 156.6, onset 157.4 and window 0.5 give a delta of 0.8,
                    // which fails. An onset of 156.9 gives 0.3, which passes.
                    double delta = Math.Abs(onset - refTemp);
                    if (delta > window)
                    {
                        stringBuilder.AppendLine(string.Format(Resources.ValidationFailedResults, standard, DoubleFormatter.Format(delta, DoubleFormatter.DoubleFormat.Decimal, 8, 4), window));
                        rc = AutoCalResult.ValidationFailed;
                        fail = true;
                    }
                    else
                    {
                        stringBuilder.AppendLine(string.Format(Resources.ValidationPassedResultsTMA, standard));
                        stringBuilder.AppendLine(string.Format(Resources.ValidationValuesTemperature, DoubleFormatter.Format(delta, DoubleFormatter.DoubleFormat.Decimal, 8, 4), window));
                    }
                    // One dialog carries both outcomes: Fatal level on failure and Debug level on
                    // a pass.
                    MainAppNotify.NotifyDialog(rc == AutoCalResult.ValidationFailed ? NotificationLevel.Fatal : NotificationLevel.Debug, 10833, stringBuilder.ToString(), null);

                    return fail ? AutoCalResult.ValidationFailed : AutoCalResult.Success;
                }
            }

            return rc;
        }

        /// <summary>
        /// Creates the helper's analysis object for this file, then asks it for the onset of
        /// dimension change in micrometres against temperature. Returns false for a NaN or infinite
        /// onset, though tempMelt still carries that value.
        /// </summary>
        public bool FetchMeltOnsetAutoCalc(ResultsFileMercury file, out double tempMelt)
        {
            MainAppNotify.NotifyNoDialogDebug($"Performing TMA Onset Auto Calc");

            _analysisHelper.CreateFileAnalysisObjectTMA(file);
            tempMelt = _analysisHelper.GetTmaOnsetPoint(file, ThermalVariableConstants.IdDimensionChange_um, VariableConstants.Temperature);

            MainAppNotify.NotifyNoDialogDebug($"Onset Measured temp found to be: {tempMelt}");

            return !double.IsNaN(tempMelt) && !double.IsInfinity(tempMelt);
        }

        /// <summary>
        /// The outputs are reset to 0 and empty first, so callers see those values when false is
        /// returned. Succeeds only when the test object exists and its Standard is a
        /// MercuryTemperatureKCellStandard. The window comes from the test object's
        /// VerificationCriteriaTemperature, while the name and reference temperature come from the
        /// standard's user values.
        /// </summary>
        public bool FetchRefValues(ResultsFileMercury file, out double tempRef, out string standard, out double window)
        {
            tempRef = 0;
            standard = "";
            window = 0;
            if (file.TestObject == null)
            {
                return false;
            }
            MercuryTemperatureKCellStandard mercuryStandard = file.TestObject.Standard as MercuryTemperatureKCellStandard;

            if (mercuryStandard == null)
            {
                return false;
            }

            window = file.TestObject.VerificationCriteriaTemperature;
            standard = mercuryStandard.UserName;
            tempRef = mercuryStandard.UserTemperature;

            return true;
        }

    }
}
