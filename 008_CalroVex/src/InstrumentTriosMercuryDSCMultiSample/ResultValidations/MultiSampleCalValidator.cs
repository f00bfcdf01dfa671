/*
 * Checks the temperature and enthalpy calibration of multi-sample DSC results files against
 * reference standards, one file at a time. For each file it reads which of sample positions A, B
 * and C the procedure enables and builds a K-cell validator for that file. It fetches the
 * standard's reference temperature and enthalpy once, then compares each enabled position's
 * measured temperature and normalized heat flow against them. The text for each position goes into
 * one message per file, and that message is shown as a single notification. A failure flag carries
 * across files, so any out-of-window position makes the overall result Failure, while missing data
 * ends the whole run early.
 */
namespace CalroVex.InstrumentTriosMercuryDSCMultiSample.ResultValidations
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using CommonServices = CalroVex.CommonComponents.ResultsHandler;
    using Mercury = CalroVex.Mercury.General;
    using AppUtils = CalroVex.Common.PublicInterfaces.Utils;
    using ThermalCommon = CalroVex.ThermalCommon;
    using DscTestService = CalroVex.MercuryDSCTestService;
    using Properties = CalroVex.ThermalResources.Properties;
    using CalroVex.Utils;
    using CalroVex.CommonComponents.General;

    /// <summary>
    /// Overrides only the combined temperature and enthalpy check. Acceptance windows, standard
    /// text and the precondition check come from members called on this instance.
    /// </summary>
    public class MultiSampleCalValidator : Mercury.ResultValidations.MercuryCalValidator
    {
        #region Public methods

        /// <summary>
        /// Returns CanValidateEx's result unchanged when it is not Success. Otherwise it returns
        /// Success only if every enabled position in every file falls inside its windows. The
        /// tempWindow and enthalpyWindow arguments are overwritten for each file, so the values the
        /// caller passes are never used in a comparison.
        /// </summary>
        public override ThermalCommon.Calibration.AutoCalResult VerifyTempEnthalpyCalibration(List<CommonServices.IResultsFile> fileList, double tempWindow, double enthalpyWindow)
        {
            ThermalCommon.Calibration.AutoCalResult calibrationResult;

            // Gate on the whole list: when this is not Success, the loop is skipped and this value
            // is returned as is.
            calibrationResult = this.CanValidateEx(fileList);
            if (calibrationResult == ThermalCommon.Calibration.AutoCalResult.Success)
            {
                // Unlike calibrationResult, which is reset per file, this flag only ever goes from
                // false to true, so one failing position in an early file still fails the run.
                bool failed = false;
                foreach (CommonServices.IResultsFile file in fileList)
                {
                    calibrationResult = ThermalCommon.Calibration.AutoCalResult.Success;
                    // These explicit casts throw InvalidCastException if the file or its procedure
                    // is not of the multi-sample types. If a file has no position enabled, it
                    // still produces a notification, but with an empty message.
                    bool sampleAOn = ((DscTestService.DscProcedure)((ResultsFileMercuryDscMultiSample)file).TestObject.Procedure).UseSampleA;
                    bool sampleBOn = ((DscTestService.DscProcedure)((ResultsFileMercuryDscMultiSample)file).TestObject.Procedure).UseSampleB;
                    bool sampleCOn = ((DscTestService.DscProcedure)((ResultsFileMercuryDscMultiSample)file).TestObject.Procedure).UseSampleC;

                    Mercury.ResultValidations.MercuryValidateTemperatureKCell validateKCell = new Mercury.ResultValidations.MercuryValidateTemperatureKCell(file);
                    // A negative ramp index returns at once, which skips the notification for this
                    // file and all remaining files.
                    if (validateKCell.RampIndex < 0)
                    {
                        return ThermalCommon.Calibration.AutoCalResult.ValidationResultNotFound;
                    }

                    // The windows are read from each file, so files in one list can be judged
                    // against different windows.
                    this.GetEnthalpyAndTempWindow(file, out tempWindow, out enthalpyWindow);
                    StringBuilder message = new StringBuilder();
                    double refTemp = 0, refEnthalpy = 0;
                    string standardId = null;

                    // The reference values are fetched once and shared by all three positions. The
                    // standardId set here is replaced by each FetchAutoCalc call, so each
                    // position's message names the standard reported for that position.
                    if (validateKCell.FetchRefValues(out refTemp, out refEnthalpy, out standardId) == false)
                    {
                        return ThermalCommon.Calibration.AutoCalResult.NoStandards;
                    }

                    if (sampleAOn)
                    {
                        double expectedTCell1 = 0;
                        double expectedTCell1Norm = 0;
                        // Fetches position A's measured temperature and normalized heat flow by
                        // its variable ids. If the fetch fails, the run ends with Failure and no
                        // notification.
                        if (validateKCell.FetchAutoCalc(ThermalCommon.MultiSampleVariableConstants.IdTemperatureA, ThermalCommon.MultiSampleVariableConstants.NormalizedHeatFlowA, out expectedTCell1, out expectedTCell1Norm, out standardId) == false)
                        {
                            return ThermalCommon.Calibration.AutoCalResult.Failure;
                        }

                        // A zero reference enthalpy would be a divisor in the relative difference
                        // below. This check runs even in temperature-only mode, so a NaN or
                        // near-zero reference enthalpy fails the run there too.
                        if (Double.IsNaN(refEnthalpy) || refEnthalpy.IsZeroish() || Double.IsNaN(expectedTCell1))
                        {
                            return ThermalCommon.Calibration.AutoCalResult.Failure;
                        }

                        // Math absolute of enthalpy since it is sometimes accounted for in the vendor literature
                        expectedTCell1Norm = Math.Abs(expectedTCell1Norm);

                        // Example: refTemp 156.6 and a measured 156.9 give tempDiff 0.3.
                        double tempDiff = Math.Abs(expectedTCell1 - refTemp);
                        // Relative, not absolute: refEnthalpy 28.45 and a measured -28.9 (made
                        // 28.9 above) give |0.45 / 28.45| ≈ 0.0158, shown later as about 1.58.
                        double enthDiff = Math.Abs((expectedTCell1Norm - refEnthalpy) / refEnthalpy);
                        // When the window read from the file is exactly -0.01, only temperature is
                        // compared. Any other value checks both temperature and enthalpy.
                        if (enthalpyWindow != -0.01)
                        {
                            // The comparisons are strict, so a difference equal to its window
                            // passes. Exceeding either window fails the position. With tempWindow
                            // 0.25, the 0.3 example fails even if enthDiff 0.0158 is under a 0.02
                            // window.
                            if (tempDiff > tempWindow || enthDiff > enthalpyWindow)
                            {
                                message.AppendLine(string.Format(((string)(Properties.Resources.ValidationFailedResultsDSCEnthalpyMulti)), this.GetTextStandardText(standardId)));
                                calibrationResult = ThermalCommon.Calibration.AutoCalResult.Failure;
                                failed = true;
                                // enthDiff and enthalpyWindow are fractions, multiplied by 100
                                // here for display. The temperature difference and window are
                                // shown as they are.
                                message.AppendLine(string.Format(((string)(Properties.Resources.ValidationFailedValuesDSCEnthalpyMulti)), Properties.Resources.A, DoubleFormatter.Format(tempDiff, DoubleFormatter.DoubleFormat.Fixed, 8, 4, false), DoubleFormatter.Format(100 * enthDiff, DoubleFormatter.DoubleFormat.Fixed, 10, 4, false), tempWindow, enthalpyWindow * 100));
                            }
                            else
                            {
                                // Passing positions also add a header line and a values line, so
                                // the notification lists every enabled position, not only the
                                // failures.
                                message.AppendLine(string.Format(((string)(Properties.Resources.ValidationPassedResultsDSCEnthalpyMulti)), this.GetTextStandardText(standardId)));
                                message.AppendLine(string.Format(((string)(Properties.Resources.ValidationFailedValuesDSCEnthalpyMulti)), Properties.Resources.A, DoubleFormatter.Format(tempDiff, DoubleFormatter.DoubleFormat.Fixed, 8, 4, false), DoubleFormatter.Format(100 * enthDiff, DoubleFormatter.DoubleFormat.Fixed, 10, 4, false), tempWindow, enthalpyWindow * 100));
                            }
                        }
                        else
                        {
                            // Temperature-only branch: the enthalpy difference is computed above
                            // but plays no part in the outcome or the message.
                            if (tempDiff > tempWindow)
                            {
                                message.AppendLine(string.Format(((string)(Properties.Resources.ValidationFailedResultsDSCMulti)), this.GetTextStandardText(standardId)));
                                failed = true;
                                calibrationResult = ThermalCommon.Calibration.AutoCalResult.Failure;
                                message.AppendLine(string.Format(((string)(Properties.Resources.ValidationValuesDSCMulti)), Properties.Resources.A, DoubleFormatter.Format(tempDiff, DoubleFormatter.DoubleFormat.Fixed, 8, 4, false), tempWindow));
                            }
                            else
                            {
                                message.AppendLine(string.Format(((string)(Properties.Resources.ValidationPassedResultsDSCMulti)), this.GetTextStandardText(standardId)));
                                message.AppendLine(string.Format(((string)(Properties.Resources.ValidationValuesDSCMulti)), Properties.Resources.A, DoubleFormatter.Format(tempDiff, DoubleFormatter.DoubleFormat.Fixed, 8, 4, false), tempWindow));
                            }
                        }
                    }

                    // Position B follows the same steps as A. Only the variable ids and the label
                    // resource differ, and the lines it appends follow A's in the same message.
                    if (sampleBOn)
                    {
                        double expectedTCell1 = 0;
                        double expectedTCell1Norm = 0;
                        // As for A, a failed fetch ends the whole run, even if position A already
                        // passed.
                        if (validateKCell.FetchAutoCalc(ThermalCommon.MultiSampleVariableConstants.IdTemperatureB, ThermalCommon.MultiSampleVariableConstants.NormalizedHeatFlowB, out expectedTCell1, out expectedTCell1Norm, out standardId) == false)
                        {
                            return ThermalCommon.Calibration.AutoCalResult.Failure;
                        }

                        if (Double.IsNaN(refEnthalpy) || refEnthalpy.IsZeroish() || Double.IsNaN(expectedTCell1))
                        {
                            return ThermalCommon.Calibration.AutoCalResult.Failure;
                        }

                        // Math absolute of enthalpy since it is sometimes accounted for in the vendor literature
                        expectedTCell1Norm = Math.Abs(expectedTCell1Norm);

                        double tempDiff = Math.Abs(expectedTCell1 - refTemp);
                        double enthDiff = Math.Abs((expectedTCell1Norm - refEnthalpy) / refEnthalpy);
                        if (enthalpyWindow != -0.01)
                        {
                            if (tempDiff > tempWindow || enthDiff > enthalpyWindow)
                            {
                                message.AppendLine(string.Format(((string)(Properties.Resources.ValidationFailedResultsDSCEnthalpyMulti)), this.GetTextStandardText(standardId)));
                                calibrationResult = ThermalCommon.Calibration.AutoCalResult.Failure;
                                failed = true;
                                message.AppendLine(string.Format(((string)(Properties.Resources.ValidationFailedValuesDSCEnthalpyMulti)), Properties.Resources.B, DoubleFormatter.Format(tempDiff, DoubleFormatter.DoubleFormat.Fixed, 8, 4, false), DoubleFormatter.Format(100 * enthDiff, DoubleFormatter.DoubleFormat.Fixed, 10, 4, false), tempWindow, enthalpyWindow * 100));
                            }
                            else
                            {
                                message.AppendLine(string.Format(((string)(Properties.Resources.ValidationPassedResultsDSCEnthalpyMulti)), this.GetTextStandardText(standardId)));
                                message.AppendLine(string.Format(((string)(Properties.Resources.ValidationFailedValuesDSCEnthalpyMulti)), Properties.Resources.B, DoubleFormatter.Format(tempDiff, DoubleFormatter.DoubleFormat.Fixed, 8, 4, false), DoubleFormatter.Format(100 * enthDiff, DoubleFormatter.DoubleFormat.Fixed, 10, 4, false), tempWindow, enthalpyWindow * 100));
                            }
                        }
                        else
                        {
                            if (tempDiff > tempWindow)
                            {
                                message.AppendLine(string.Format(((string)(Properties.Resources.ValidationFailedResultsDSCMulti)), this.GetTextStandardText(standardId)));
                                failed = true;
                                calibrationResult = ThermalCommon.Calibration.AutoCalResult.Failure;
                                message.AppendLine(string.Format(((string)(Properties.Resources.ValidationValuesDSCMulti)), Properties.Resources.B, DoubleFormatter.Format(tempDiff, DoubleFormatter.DoubleFormat.Fixed, 8, 4, false), tempWindow));
                            }
                            else
                            {
                                message.AppendLine(string.Format(((string)(Properties.Resources.ValidationPassedResultsDSCMulti)), this.GetTextStandardText(standardId)));
                                message.AppendLine(string.Format(((string)(Properties.Resources.ValidationValuesDSCMulti)), Properties.Resources.B, DoubleFormatter.Format(tempDiff, DoubleFormatter.DoubleFormat.Fixed, 8, 4, false), tempWindow));
                            }
                        }
                    }

                    // Position C repeats the same steps with its own ids and label, and its text
                    // comes last in the message.
                    if (sampleCOn)
                    {
                        double expectedTCell1 = 0;
                        double expectedTCell1Norm = 0;
                        // A failed fetch here also ends the run before the notification for this
                        // file is shown.
                        if (validateKCell.FetchAutoCalc(ThermalCommon.MultiSampleVariableConstants.IdTemperatureC, ThermalCommon.MultiSampleVariableConstants.NormalizedHeatFlowC, out expectedTCell1, out expectedTCell1Norm, out standardId) == false)
                        {
                            return ThermalCommon.Calibration.AutoCalResult.Failure;
                        }

                        if (Double.IsNaN(refEnthalpy) || refEnthalpy.IsZeroish() || Double.IsNaN(expectedTCell1))
                        {
                            return ThermalCommon.Calibration.AutoCalResult.Failure;
                        }

                        // Math absolute of enthalpy since it is sometimes accounted for in the vendor literature
                        expectedTCell1Norm = Math.Abs(expectedTCell1Norm);

                        double tempDiff = Math.Abs(expectedTCell1 - refTemp);
                        double enthDiff = Math.Abs((expectedTCell1Norm - refEnthalpy) / refEnthalpy);
                        if (enthalpyWindow != -0.01)
                        {
                            if (tempDiff > tempWindow || enthDiff > enthalpyWindow)
                            {
                                message.AppendLine(string.Format(((string)(Properties.Resources.ValidationFailedResultsDSCEnthalpyMulti)), this.GetTextStandardText(standardId)));
                                calibrationResult = ThermalCommon.Calibration.AutoCalResult.Failure;
                                failed = true;
                                message.AppendLine(string.Format(((string)(Properties.Resources.ValidationFailedValuesDSCEnthalpyMulti)), Properties.Resources.C, DoubleFormatter.Format(tempDiff, DoubleFormatter.DoubleFormat.Fixed, 8, 4, false), DoubleFormatter.Format(100 * enthDiff, DoubleFormatter.DoubleFormat.Fixed, 10, 4, false), tempWindow, enthalpyWindow * 100));
                            }
                            else
                            {
                                message.AppendLine(string.Format(((string)(Properties.Resources.ValidationPassedResultsDSCEnthalpyMulti)), this.GetTextStandardText(standardId)));
                                message.AppendLine(string.Format(((string)(Properties.Resources.ValidationFailedValuesDSCEnthalpyMulti)), Properties.Resources.C, DoubleFormatter.Format(tempDiff, DoubleFormatter.DoubleFormat.Fixed, 8, 4, false), DoubleFormatter.Format(100 * enthDiff, DoubleFormatter.DoubleFormat.Fixed, 10, 4, false), tempWindow, enthalpyWindow * 100));
                            }
                        }
                        else
                        {
                            if (tempDiff > tempWindow)
                            {
                                message.AppendLine(string.Format(((string)(Properties.Resources.ValidationFailedResultsDSCMulti)), this.GetTextStandardText(standardId)));
                                failed = true;
                                calibrationResult = ThermalCommon.Calibration.AutoCalResult.Failure;
                                message.AppendLine(string.Format(((string)(Properties.Resources.ValidationValuesDSCMulti)), Properties.Resources.C, DoubleFormatter.Format(tempDiff, DoubleFormatter.DoubleFormat.Fixed, 8, 4, false), tempWindow));
                            }
                            else
                            {
                                message.AppendLine(string.Format(((string)(Properties.Resources.ValidationPassedResultsDSCMulti)), this.GetTextStandardText(standardId)));
                                message.AppendLine(string.Format(((string)(Properties.Resources.ValidationValuesDSCMulti)), Properties.Resources.C, DoubleFormatter.Format(tempDiff, DoubleFormatter.DoubleFormat.Fixed, 8, 4, false), tempWindow));
                            }
                        }
                    }

                    // One notification is shown per file. calibrationResult is reset at the start
                    // of each file, so the level reflects only this file's positions.
                    MainAppNotify.NotifyDialog(calibrationResult == ThermalCommon.Calibration.AutoCalResult.Failure ? AppUtils.Enums.NotificationLevel.Warning : AppUtils.Enums.NotificationLevel.Information, 10833, message.ToString(), null, false, false);
                }

                // Evaluated only after every file has been notified. The per-file
                // calibrationResult of the last file does not decide the outcome; the accumulated
                // flag does.
                if (!failed)
                {
                    calibrationResult = ThermalCommon.Calibration.AutoCalResult.Success;
                }
                else
                {
                    return ThermalCommon.Calibration.AutoCalResult.Failure;
                }
            }

            // Reached with Success after a clean loop, or with the non-success value from
            // CanValidateEx when the loop never ran.
            return calibrationResult;
        }
        #endregion
    }
}
